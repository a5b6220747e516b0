// Battle helpers over GameTest: enter a stage or the endless mode from the main menu, aim with the
// look pad and fire with atkBtn as a player would, and read the fighters of the battle.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public abstract class BattleGame : GameTest
{
	protected BattleGame()
	{
		UnityEngine.Random.InitState(7);
	}

	protected Player Player => Game.characterMng.GetAllBattleCha().TryGetValue(0, out ICharacter player) ? player as Player : null;

	/// <summary>The living enemies of the battle: not the player, not dying.</summary>
	protected List<ICharacter> Enemies => Game.characterMng.GetAllBattleCha().Values.Where(c => !(c is Player) && !c.IsDie).ToList();

	protected T Panel<T>(PanelType type) where T : BasePanel => Game.uiMng.GetPanel<T>(type);

	/// <summary>From the main menu through the stage panel's battle button into the loaded battle of this stage,
	/// chosen as the panel's stage buttons choose it.</summary>
	protected void EnterStage(int stage = 1, Action beforeBattle = null)
	{
		StartGame();
		beforeBattle?.Invoke();
		Click("MainPanel(Clone)/stageBtn");
		MediaTool.Instance.ID = stage;
		MediaTool.Instance.battleType = BattleType.Stage;
		Click("StagePanel(Clone)/Root/battleBtn");
		Engine.RunSeconds(3);
	}

	/// <summary>Sets today's three tasks, so that a battle's end counts toward these.</summary>
	protected static void TodaysTasks(string ids)
	{
		PrefsTool.SetTaskDate(DateTime.Now.Date.ToString());
		PrefsTool.SetTaskIds(ids);
	}

	/// <summary>Runs frames until the condition holds, at most the given game time; tells whether it holds.</summary>
	protected static bool RunUntil(Func<bool> condition, float seconds)
	{
		for (int frame = 0; frame < seconds / Time.fixedDeltaTime && !condition(); frame++) Engine.Frame();
		return condition();
	}

	/// <summary>Drags the look pad so that the screen centre points at this world point.</summary>
	protected void Aim(Vector3 target)
	{
		Vector3 to = target - Camera.main.transform.position, now = Camera.main.transform.forward;
		float yaw = Degrees(to.x, to.z) - Degrees(now.x, now.z);
		float pitchDown = Degrees(-to.y, Flat(to)) - Degrees(-now.y, Flat(now));
		Assert.True(Engine.Drag("BattlePanel(Clone)/MoveTouch", ((yaw + 540) % 360 - 180) / 0.5f, -pitchDown / 0.3f));
		Engine.Frame();
	}

	static float Degrees(float y, float x) => MathF.Atan2(y, x) * 180 / MathF.PI;

	static float Flat(Vector3 v) => MathF.Sqrt(v.x * v.x + v.z * v.z);

	/// <summary>The angle between two directions, in degrees.</summary>
	protected static float AngleBetween(Vector3 a, Vector3 b) => MathF.Acos(Math.Clamp(Vector3.Dot(a.normalized, b.normalized), -1, 1)) * 180 / MathF.PI;

	protected void Fire() => Click("BattlePanel(Clone)/atkBtn");

	/// <summary>Aims at the enemy and fires, once each cooldown, until it dies.</summary>
	protected void Kill(ICharacter enemy)
	{
		for (int shot = 0; shot < 60 && enemy != null && !enemy.IsDie; shot++)
		{
			Aim(enemy.transform.position);
			Fire();
			Engine.RunSeconds(0.5f);
		}
		Assert.True(enemy == null || enemy.IsDie, "still alive: " + enemy?.name);
	}

	/// <summary>Kills each enemy as it comes until the result panel opens.</summary>
	protected void WinStage()
	{
		while (Panel<CastPanel>(PanelType.CastPanel) == null)
		{
			Assert.True(RunUntil(() => Enemies.Count > 0 || Panel<CastPanel>(PanelType.CastPanel) != null, 30));
			if (Enemies.Count > 0) Kill(Enemies[0]);
		}
	}

	/// <summary>Leaves the player one Hp and waits for an enemy snowball to land.</summary>
	protected void TakeLethalHit()
	{
		Player.CurrAttr.Hp = 1;
		Assert.True(RunUntil(() => Player.CurrAttr.Hp <= 0, 120));
	}

	/// <summary>The fighter's current state, e.g. "Move": the type of its state machine's current state.</summary>
	protected static string StateOf(ICharacter fighter)
	{
		object fsm = typeof(ICharacter).GetField("fsm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fighter);
		return fsm?.GetType().GetField("currentState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fsm)?.GetType().Name;
	}
}
