/*
 * Plays stages through BattleGame's helpers and checks the battle as the engine runs it. It covers
 * scene and camera setup, wave timers, the order of enemy states, hits with their damage numbers,
 * supply boxes, cherry splits, the blast of a dying tomato, and the pause dialog. Each test starts
 * from empty saved data, and BattleGame's fixed random seed keeps the spawns repeatable.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BattleTest : BattleGame
{
	[Fact]
	public void TheBattleButtonLoadsTheStageWithThePlayerAtTheCameraAndItsWaveOnTimers()
	{
		EnterStage();

		// Build index 3 is the battle scene; the menu is index 2, as the pause test shows.
		Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
		Assert.Same(Player.transform, Camera.main.transform.parent);
		Assert.Equal(new Vector3(0, -5, 0), Player.transform.position);
		Assert.Equal(new[] { "Big1001(Clone)" }, Children("MainCamera/BigPos/Pos"));
		Assert.True(Shown("BattlePanel(Clone)/waveTxt \"第1波\""));
		Assert.True(Shown("BattlePanel(Clone)/Root/AllRole/Tomato"));
		Assert.False(Shown("BattlePanel(Clone)/Root/AllRole/Cherry"));
		// The big weapon's text shows a clip of 10 over a reserve of 150.
		Assert.True(Shown("Weapons/bigToggle/BigBack/Txt \"10/150\""));

		// One tomato is there after 5 s, and three after 15 s.
		Engine.RunSeconds(5);
		Assert.Single(Enemies);
		Engine.RunSeconds(10);
		Assert.Equal(3, Enemies.Count(enemy => enemy is Tomato));
		NoExceptions();
	}

	[Fact]
	public void AStageOfTwoGroupsStartsItsSecondWave16sAfterTheFirst()
	{
		// At 15 s stage 3 still shows its first wave; by 16.5 s the second has started, and six
		// fighters are counted in all.
		EnterStage(3);
		Engine.RunSeconds(15);
		Assert.True(Shown("BattlePanel(Clone)/waveTxt \"第1波\""));

		Engine.RunSeconds(1.5f);
		Assert.True(Shown("BattlePanel(Clone)/waveTxt \"第2波\""));
		Assert.Equal(6, Player.AllRoleCount);
	}

	[Fact]
	public void EnemiesGoFromBornThroughMoveFillAndRoteToAtkAndTheirSnowballsHurtThePlayer()
	{
		EnterStage();
		Assert.True(RunUntil(() => Enemies.Count > 0, 6));
		ICharacter tomato = Enemies[0];
		var states = new List<string>();
		RunUntil(() =>
		{
			string state = StateOf(tomato);
			// A state is recorded only when it differs from the last one, so a state held over
			// many frames appears once.
			if (state != null && states.LastOrDefault() != state) states.Add(state);
			return state == "Atk";
		}, 60);

		// BeHurt is dropped and repeats removed, so hits or re-entered states cannot break the
		// order check.
		Assert.Equal(new[] { "Born", "Move", "Fill", "Rote", "Atk" }, states.Where(s => s != "BeHurt").Distinct());
		Assert.True(RunUntil(() => Player.CurrAttr.Hp < 1000, 60));
		// One snowball takes 10 Hp from the player's 1000.
		Assert.Equal(990, Player.CurrAttr.Hp);
	}

	[Fact]
	public void ABigBallFliesStraightIntoATomatoThatGoesToBeHurtAndDiesWhenItsHpRunsOut()
	{
		EnterStage();
		// Waiting for Move makes sure the tomato has left Born before it is aimed at.
		Assert.True(RunUntil(() => Enemies.Count > 0 && StateOf(Enemies[0]) == "Move", 6));
		ICharacter tomato = Enemies[0];
		Aim(tomato.transform.position);
		Fire();
		// The fire point of the big weapon model under the camera; the ball's flight direction is
		// measured from here.
		Vector3 start = Camera.main.transform.Find("BigPos/Pos").GetChild(0).Find("Model/FriePos").position;
		ISnowBall ball = Engine.ActiveComponents<BigBall>().Single();
		Engine.RunSeconds(0.1f);
		// After 0.1 s the ball's offset from the fire point lies within 1 degree of the camera's
		// forward, so it flies straight.
		Assert.True(AngleBetween(Camera.main.transform.forward, ball.transform.position - start) < 1);

		Assert.True(RunUntil(() => StateOf(tomato) == "BeHurt", 2));
		// Worked number: 80 − 50·50/(50+10) = 80 − 41.667 ≈ 38.333, checked to 3 decimals.
		Assert.Equal(80 - 50f * 50 / (50 + 10), tomato.CurrAttr.Hp, 3);
		Kill(tomato);
		// 1.1 s lets the dead tomato be destroyed, after which it compares equal to null.
		Engine.RunSeconds(1.1f);
		Assert.True(tomato == null);
		Assert.Equal(1, Player.MkillCount);
		// After the one kill, the count kept for tomatoes reads 2.
		Assert.Equal(2, Game.characterMng.GetAllBattleCurTCha()[RoleType.Tomato]);
	}

	[Fact]
	public void ASupplyBoxFalls30sIntoTheBattleAndTheBallThatHitsItGrantsItsAward()
	{
		EnterStage();
		// False for the first 30 s, then true within the next 5, places the box's fall between 30
		// and 35 s.
		Assert.False(RunUntil(() => Engine.ActiveComponents<SupplyBox>().Any(), 30));
		Assert.True(RunUntil(() => Engine.ActiveComponents<SupplyBox>().Any(), 5));
		SupplyBox box = Engine.ActiveComponents<SupplyBox>().Single();
		// The box counts as landed once its Rigidbody is gone.
		Assert.True(RunUntil(() => box.GetComponent<Rigidbody>() == null, 15));
		// Hp and reserve are read before the hit, so either award can be checked as a difference.
		float hp = Player.CurrAttr.Hp;
		int reserve = Player.CurBigBCap;

		Aim(box.transform.position);
		Fire();
		Assert.True(RunUntil(() => box == null, 2));

		SupplyModel award = box.supplyModel;
		// Both awards are checked because either can come: +200 Hp or +20 big balls in reserve.
		if (award.SupplyType == SupplyType.Hp)
		{
			Assert.Equal(hp + 200, Player.CurrAttr.Hp);
			Assert.True(Shown("BattlePanel(Clone)/awardTxt \"增加血量200\""));
		}
		else
		{
			Assert.Equal(SupplyType.Ball, award.SupplyType);
			Assert.Equal(reserve + 20, Player.CurBigBCap);
			Assert.True(Shown("BattlePanel(Clone)/awardTxt \"奖励子弹20\""));
		}
		// Another box falls within 30 s after this one is taken.
		Assert.True(RunUntil(() => Engine.ActiveComponents<SupplyBox>().Any(), 30));
	}

	[Fact]
	public void ACherrySummonsThreeSplitCherriesOnce()
	{
		// Stage 4 brings a cherry within 26 s, and its split cherries within 12 s more.
		EnterStage(4);
		Assert.True(RunUntil(() => Enemies.Any(enemy => enemy is Cherry), 26));
		Assert.True(RunUntil(() => Enemies.Any(enemy => enemy is SplitCherry), 12));

		Engine.RunSeconds(20);
		// After 20 s more there are still exactly three split cherries, so the summon ran only
		// once; the fighter count is 8.
		Assert.Equal(3, Game.characterMng.GetAllBattleCha().Values.Count(fighter => fighter is SplitCherry));
		Assert.Equal(8, Player.AllRoleCount);
		Assert.True(Shown("BattlePanel(Clone)/Root/AllRole/SplitCherry"));
		NoExceptions();
	}

	[Fact]
	public void ADyingTomatoBlastsTheEnemiesNearIt()
	{
		EnterStage();
		Assert.True(RunUntil(() => Enemies.Count == 3 && Enemies.Exists(enemy => StateOf(enemy) == "Fill"), 40));
		ICharacter dying = Enemies.Find(enemy => StateOf(enemy) == "Fill");
		ICharacter near = Enemies.Find(enemy => enemy != dying), far = Enemies.FindLast(enemy => enemy != dying);
		Kill(dying);
		float nearHp = near.CurrAttr.Hp, farHp = far.CurrAttr.Hp;
		// Three units along the line from the player through the dying tomato, so whatever is
		// moved by it stands behind it.
		Vector3 behind = (dying.transform.position - Player.transform.position).normalized * 3;
		// The far enemy is put 30 units behind, and the check below shows it stays outside the
		// blast.
		far.transform.position = dying.transform.position + behind * 10;
		Assert.True(RunUntil(() =>
		{
			if (dying == null) return true;
			// The near enemy is pinned beside the dying tomato each frame until the tomato is
			// destroyed, so the blast finds it there.
			near.transform.position = dying.transform.position + behind;
			return false;
		}, 2));

		// Worked number: the near enemy loses 20·20/(20+10) ≈ 13.333 Hp, and the far one loses
		// nothing.
		Assert.Equal(nearHp - 20f * 20 / (20 + 10), near.CurrAttr.Hp, 3);
		Assert.Equal(farHp, far.CurrAttr.Hp);
	}

	[Fact]
	public void PauseAsksThroughTipsPanelWhoseCloseResumesAndWhoseOkLeavesToTheMenu()
	{
		EnterStage();
		Click("BattlePanel(Clone)/pauseBtn");
		Assert.True(Shown("TipsPanel(Clone)/ShowTxt \"确认离开战斗？\""));
		// The pause dialog stops game time by setting timeScale to 0; close sets it back to 1.
		Assert.Equal(0, Time.timeScale);

		Click("TipsPanel(Clone)/closeBtn");
		Assert.Equal(1, Time.timeScale);
		Fire();
		// A shot after closing spends a round, 10 to 9, so input works again.
		Assert.Equal(9, Player.CurBigSCap);

		Click("BattlePanel(Clone)/pauseBtn");
		Click("TipsPanel(Clone)/okBtn");
		Engine.RunSeconds(3);
		// Ok returns to the menu scene, index 2, and empties the battle's fighters.
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
		Assert.NotNull(Panel<MainPanel>(PanelType.MainPanel));
		Assert.Empty(Game.characterMng.GetAllBattleCha());
		NoExceptions();
	}
}
