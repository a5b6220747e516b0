/// <summary>
/// Abstract base for game systems with empty lifecycle hooks. gameMng is read from GameFacade once,
/// when each system is constructed.
/// </summary>
public abstract class ISystem {
    protected GameManager gameMng = UnityInstanceBase<GameFacade>.Instance.gameMng;

    public virtual void OnInit() {
    }
    public virtual void OnUpdate() {
    }
    public virtual void OnRelease() {
    }
}
