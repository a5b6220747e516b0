/// <summary>
/// Panel whose four lifecycle overrides are all empty, so entering, pausing, resuming and exiting
/// do nothing.
/// </summary>
public class SaberPanel : BasePanel
{
    public override void OnEnter()
    {
        
    }

    public override void OnPause()
    {
        
    }

    public override void OnResume()
    {
        
    }

    public override void OnExit()
    {
        
    }
}
