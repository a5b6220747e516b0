/// <summary>
/// Overrides all five IData hooks with empty bodies, so it neither loads nor stores any settings.
/// </summary>
public class SettingData : IData {
    public SettingData() {
        
    }

    public override void GetData() {
    }

    public override void OnInit() {
    }

    public override void OnRelease() {
    }

    public override void OnUpdate() {
    }

    public override void SetData() {
    }
}
