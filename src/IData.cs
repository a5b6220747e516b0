/// <summary>
/// Base for data holders, giving five empty virtual hooks that each subclass overrides only as it
/// needs.
/// </summary>
public class IData {
    public IData() {
        
    }
    public virtual void OnInit() {}
    public virtual void OnUpdate() {}
    public virtual void OnRelease() {}
    public virtual void GetData() {}
    public virtual void SetData() {}
}
