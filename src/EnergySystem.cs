//体力
public class EnergySystem : ISystem {
	/// <summary>
	/// Declares only this empty constructor, so every lifecycle hook is ISystem's empty default.
	/// </summary>
	public EnergySystem() {
	}
}
