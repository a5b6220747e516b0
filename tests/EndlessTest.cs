/*
 * Checks endless mode, entered from the main menu, and also TimerTool's Remove. Endless repeats
 * its waves on a timer, ends only after the player dies and refuses revival, and starts no repeat
 * while 60 fighters are alive.
 */
using UnityEngine;
using Xunit;

public class EndlessTest : BattleGame
{
	void EnterEndless()
	{
		StartGame();
		Click("MainPanel(Clone)/endLessBtn");
		Engine.RunSeconds(3);
	}

	[Fact]
	public void TheEndlessButtonRepeatsTheWavesOfStage0AndOnlyThePlayersDeathEndsIt()
	{
		EnterEndless();
		Assert.Equal(BattleType.EndLess, MediaTool.Instance.battleType);
		// The wave text starts fully transparent.
		Assert.Equal(0, GameObject.Find("BattlePanel(Clone)/waveTxt").GetComponent<UnityEngine.UI.Text>().color.a);
		Assert.Equal(22, Player.AllRoleCount);

		// 64 s brings wave 4, and 16 s more brings wave 5.
		Engine.RunSeconds(64);
		Assert.Equal("第4波", Text("BattlePanel(Clone)/waveTxt"));
		Engine.RunSeconds(16);
		Assert.Equal("第5波", Text("BattlePanel(Clone)/waveTxt"));
		// Kills equal to all fighters do not end endless mode, so no result panel opens.
		Player.MkillCount = Player.AllRoleCount;
		Engine.RunSeconds(1);
		Assert.Null(Panel<CastPanel>(PanelType.CastPanel));

		TakeLethalHit();
		// Refusing revival after the lethal hit opens the result panel as a loss.
		Click("RelivePanel(Clone)/noBtn");
		Engine.RunSeconds(2.5f);
		Assert.NotNull(Panel<CastPanel>(PanelType.CastPanel));
		Assert.False(Game.gameMng.battleSystem.IsWin);
		NoExceptions();
	}

	[Fact]
	public void EndlessStartsNoRepeatWhile60FightersAreAlive()
	{
		EnterEndless();
		Engine.RunSeconds(46);
		Assert.Equal("第3波", Text("BattlePanel(Clone)/waveTxt"));
		// Adds fighters with ids from 1000 until the battle holds 60, which keeps the next repeat
		// from starting.
		for (int id = 1000; Game.characterMng.GetAllBattleCha().Count < 60; id++) Game.characterMng.AddCha(id, Player);

		Engine.RunSeconds(20);
		Assert.Equal("第3波", Text("BattlePanel(Clone)/waveTxt"));
		Assert.Contains("[Warning] -------------****【无尽模式 数量NO不可以克隆】****-------------------", Lines);
	}

	[Fact]
	public void RemoveDropsEveryTimerOfThatCallback()
	{
		StartGame();
		int fired = 0;
		System.Action count = () => fired++;
		TimerTool.Instance.Invoke(0.1f, count);
		TimerTool.Instance.Invoke(0.1f, count, true);

		// Removing the callback drops both the one-shot timer and the repeating timer registered
		// with it.
		TimerTool.Instance.Remove(count);
		Engine.RunSeconds(0.5f);

		Assert.Equal(0, fired);
	}
}
