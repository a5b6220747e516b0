/*
 * Plays stage battles to a win or a loss and checks the result panel, its stars and buttons, the
 * saved pass record, stage and task awards, experience and level, and the revive choices.
 * EnterStage seeds saved state through its callback, WinStage and TakeLethalHit end the battle,
 * and Time.timeScale is 0 while a result or revive panel is up.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class WinLoseTest : BattleGame
{
	const string Stars = "CastPanel(Clone)/Root/StartBack/Start0";

	/// <summary>Waits out the result panel's slide-in, after which its buttons work and the game pauses.</summary>
	static void SettleCastPanel() => Engine.RunSeconds(1.5f);

	[Fact]
	public void KillingEveryEnemyOpensCastPanelWithStarsRecordAndAwardAndContinueLoadsTheNextStage()
	{
		EnterStage(1, () => TodaysTasks("4|5|6"));
		WinStage();
		SettleCastPanel();

		Assert.True(Game.gameMng.battleSystem.IsWin);
		// A full win earns all three stars, records 1|1|1, counts one passed stage and pays stage
		// 1's 100 gold and 5 diamonds.
		Assert.True(Shown(Stars + "1") && Shown(Stars + "2") && Shown(Stars + "3"));
		Assert.Equal("1|1|1", PrefsTool.GetStagePassMsg(1));
		Assert.Equal(1, PrefsTool.GetPassStageCount());
		Assert.Equal(100, Capital(CapitalType.Gold));
		Assert.Equal(5, Capital(CapitalType.Diamond));
		Assert.True(Shown("RewardPanel(Clone)/countTxt \"100\""));
		Assert.Equal(0, Time.timeScale);

		Click("CastPanel(Clone)/ContinueBtn");
		Engine.RunSeconds(3);
		Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
		Assert.Equal(2, MediaTool.Instance.ID);
		Assert.Equal(5, Player.AllRoleCount);
		Assert.Equal(1, Time.timeScale);
		NoExceptions();
	}

	[Fact]
	public void AWinPastTheTimeAndHpLimitsEarnsOnlyTheKillStar()
	{
		EnterStage();
		// 61 seconds and 799 Hp miss the 60 second and 800 Hp limits. Only the kill flag is left,
		// in the middle slot of 0|1|0.
		Player.liveTime = 61;
		Player.CurrAttr.Hp = 799;
		WinStage();
		SettleCastPanel();

		Assert.True(Shown(Stars + "1"));
		Assert.False(Shown(Stars + "2"));
		Assert.False(Shown("ShowPassUI/TimeTxt/UpRight"));
		Assert.False(Shown("ShowPassUI/HpTxt/MidRight"));
		Assert.True(Shown("ShowPassUI/KilledTxt/DownRight"));
		Assert.Equal("0|1|0", PrefsTool.GetStagePassMsg(1));
	}

	[Fact]
	public void MainGoesBackToTheMenuAndEachStagesAwardIsPaidOnlyOnItsFirstWin()
	{
		EnterStage(1, () => TodaysTasks("4|5|6"));
		WinStage();
		SettleCastPanel();
		Click("RewardPanel(Clone)/exitBtn");
		Click("CastPanel(Clone)/MainBtn");
		Engine.RunSeconds(3);
		Assert.NotNull(Panel<MainPanel>(PanelType.MainPanel));

		Click("MainPanel(Clone)/stageBtn");
		Click("ShowCellBox1/StageCell1");
		Click("StagePanel(Clone)/Root/battleBtn");
		Engine.RunSeconds(3);
		WinStage();
		SettleCastPanel();

		Assert.Equal(1, MediaTool.Instance.ID);
		// Winning stage 1 a second time pays nothing and shows no reward panel, so gold stays 100
		// and the pass count stays 1.
		Assert.Equal(100, Capital(CapitalType.Gold));
		Assert.Equal(5, Capital(CapitalType.Diamond));
		Assert.Equal(1, PrefsTool.GetPassStageCount());
		Assert.False(Shown("RewardPanel(Clone)"));

		Click("CastPanel(Clone)/ContinueBtn");
		Engine.RunSeconds(3);
		WinStage();
		SettleCastPanel();
		// Stage 2's first win adds another 100 gold and raises the count to 2.
		Assert.Equal(200, Capital(CapitalType.Gold));
		Assert.Equal(2, PrefsTool.GetPassStageCount());
	}

	[Fact]
	public void AWinCountsThePlayersKillsTowardTheDaysTasksAndTheirAwardsRaiseTheLevel()
	{
		EnterStage(4, () =>
		{
			TodaysTasks("4|9|3");
			PrefsTool.SetPlayerExp(60);
		});
		// Waits up to 26 seconds for a Cherry to appear, so that its kill reaches the tasks.
		Assert.True(RunUntil(() => Enemies.Exists(enemy => enemy is Cherry), 26));
		Kill(Enemies.Find(enemy => enemy is Cherry));
		WinStage();
		SettleCastPanel();

		// Task 4 records one kill but is not done, while task 9 finishes. Its award lifts the 60
		// experience to grade 2 with 10 left over.
		Assert.Equal("0|1", PrefsTool.GetTaskMsg(4));
		Assert.Equal("1|1", PrefsTool.GetTaskMsg(9));
		Assert.Equal(2, PrefsTool.GetPlayerGrade());
		Assert.Equal(10, PrefsTool.GetPlayerExp());
	}

	[Fact]
	public void ATomatoKilledWithTheBigSnowballCountsForThePlayersTomatoKillTasksNotForItsOwnBlast()
	{
		EnterStage(1, () => TodaysTasks("1|2|9"));
		Assert.True(RunUntil(() => Enemies.Count > 0, 6));
		Kill(Enemies[0]);
		TakeLethalHit();
		Click("RelivePanel(Clone)/noBtn");
		Engine.RunSeconds(2.5f);

		// The one tomato kill counts once toward tasks 1 and 2, even though the battle ends in a
		// loss.
		Assert.Equal("0|1", PrefsTool.GetTaskMsg(1));
		Assert.Equal("0|1", PrefsTool.GetTaskMsg(2));
	}

	[Fact]
	public void TaskAwardsAddExperienceButRaiseTheLevelNoHigherThan5()
	{
		EnterStage(1, () =>
		{
			TodaysTasks("9|4|5");
			PrefsTool.SetPlayerGrade(5);
			PrefsTool.SetPlayerExp(480);
		});
		TakeLethalHit();
		Click("RelivePanel(Clone)/noBtn");
		Engine.RunSeconds(2.5f);

		Assert.Equal(5, PrefsTool.GetPlayerGrade());
		// Experience still rises from 480 to 530, but the grade stays at 5.
		Assert.Equal(530, PrefsTool.GetPlayerExp());
	}

	[Fact]
	public void TheFirstLethalHitPausesIntoRelivePanelWhoseNoEndsInALossThatContinueRetries()
	{
		EnterStage();
		TakeLethalHit();
		Assert.True(Shown("RelivePanel(Clone)/noBtn"));
		// The first lethal hit pauses the game behind the revive panel instead of killing at once.
		Assert.Equal(0, Time.timeScale);

		Click("RelivePanel(Clone)/noBtn");
		Assert.True(Player.IsDie);
		Engine.RunSeconds(1);
		SettleCastPanel();
		Assert.False(Game.gameMng.battleSystem.IsWin);
		Assert.True(Shown("CastPanel(Clone)/ContinueBtn"));
		Assert.False(Shown(Stars + "1"));
		// A loss records no pass and leaves stage 1's award flag at 0. Continue then retries stage
		// 1 at the full 1000 Hp.
		Assert.Equal(0, PrefsTool.GetPassStageCount());
		Assert.Equal("0", PrefsTool.GetStageAwardId(1));

		Click("CastPanel(Clone)/ContinueBtn");
		Engine.RunSeconds(3);
		Assert.Equal(1, MediaTool.Instance.ID);
		Assert.Equal(1000, Player.CurrAttr.Hp);
		NoExceptions();
	}

	[Fact]
	public void OkWithNoAdvertToWatchAlsoEndsInDeath()
	{
		EnterStage();
		TakeLethalHit();
		Click("RelivePanel(Clone)/okBtn");

		// With no advert available, ok shows the message and the player dies, just as with no.
		Assert.True(Shown("Message \"无法观看广告\""));
		Assert.True(Player.IsDie);
		Engine.RunSeconds(1);
		SettleCastPanel();
		Assert.NotNull(Panel<CastPanel>(PanelType.CastPanel));
		Assert.False(Game.gameMng.battleSystem.IsWin);
	}

	[Fact]
	public void TheWatchOverTestButtonRevivesToFullHpAndAmmoOnceAndTheNextLethalHitKills()
	{
		EnterStage();
		Fire();
		TakeLethalHit();
		Click("RelivePanel(Clone)/watchOverBtn");
		Engine.RunSeconds(3);

		Assert.Equal(1000, Player.CurrAttr.Hp);
		// Fire spends ammo first, so a count of 10 shows that the revive refilled it.
		Assert.Equal(10, Player.CurBigSCap);
		Assert.Equal(1, Time.timeScale);
		Assert.False(Shown("RelivePanel(Clone)"));
		Assert.True(Shown("Message \"复活成功\""));

		TakeLethalHit();
		// Revival is offered once, and the second lethal hit kills without the panel.
		Assert.False(Shown("RelivePanel(Clone)"));
		Assert.True(Player.IsDie);
		Engine.RunSeconds(1);
		SettleCastPanel();
		Assert.False(Game.gameMng.battleSystem.IsWin);
	}
}
