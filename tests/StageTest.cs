/*
 * Checks the stage select panel: which cells unlock and show stars from saved pass records, what
 * the details show for a chosen stage, how the arrows and a drag page through the cell boxes, and
 * that the battle button loads the chosen stage. Pass records are written with PrefsTool before
 * StartGame, and PageX tells which page is showing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StageTest : GameTest
{
	const string Box1 = "Content/ShowCellBox1/";

	static float PageX => GameObject.Find("ViewPort/Content").transform.localPosition.x;

	[Fact]
	public void StagesUnlockUpToThePassedOnesPlusOneWithTheirStars()
	{
		// Stage 1 passed with flags 1,0,1 shows its second star but not its third. Stage 2 unlocks
		// as passed plus one, and stage 3 stays locked and refuses a click.
		PrefsTool.SetStagePassMsg(1, 1, 0, 1);
		StartGame();

		Click("MainPanel(Clone)/stageBtn");
		Engine.RunSeconds(0.1f);

		Assert.True(Shown(Box1 + "StageCell1/Start/ItemStar02"));
		Assert.False(Shown(Box1 + "StageCell1/Start/ItemStar03"));
		Assert.False(Shown(Box1 + "StageCell2/ItemLockBack"));
		Assert.True(Shown(Box1 + "StageCell3/ItemLockBack"));
		Assert.True(Shown("ShowCellBox3/StageCell8/ItemNum \"3-8\""));
		Assert.False(Engine.Click(Box1 + "StageCell3"));
		// With no cell clicked, the details show the next stage to play, 1-2.
		Assert.Equal("1-2 雪原", Text("Root/rightTitleTxt"));
		NoExceptions();
	}

	[Fact]
	public void AClickOnAStageShowsItsNameLimitsAndAwards()
	{
		PrefsTool.SetStagePassMsg(1, 1, 1, 1);
		StartGame();
		Click("MainPanel(Clone)/stageBtn");
		Engine.RunSeconds(0.1f);

		Click(Box1 + "StageCell1");

		Assert.Equal(1, MediaTool.Instance.ID);
		Assert.Equal("1-1 雪原", Text("Root/rightTitleTxt"));
		Assert.Equal("在60s内通关", Text("RightCell01/Txt"));
		Assert.Equal("通关血量保持800以上", Text("RightCell02/Txt"));
		Assert.Equal("击杀3个怪物", Text("RightCell03/Txt"));
		Assert.Equal(new[] { "StageAward(Clone)", "StageAward(Clone)" }, Children("Root/AwardContent"));
		Assert.True(Shown("AwardContent/StageAward(Clone)/Count \"X5\""));
	}

	[Fact]
	public void TheArrowsAndADragTurnThePages()
	{
		StartGame();
		Click("MainPanel(Clone)/stageBtn");

		Click("Root/rightBtn");
		Engine.RunSeconds(0.4f);
		Assert.Equal("2/3", Text("Root/pageTxt"));
		// Pages sit 440 apart: page 1 at 440, page 2 at 0 and page 3 at -440.
		Assert.Equal(0, PageX);
		Click("Root/leftBtn");
		Engine.RunSeconds(0.4f);
		Assert.Equal("1/3", Text("Root/pageTxt"));
		Assert.Equal(440, PageX);

		// A drag of -700 moves two pages at once, from page 1 to page 3.
		Assert.True(Engine.Drag("LeftBack/ViewPort", -700, 0));
		Engine.RunSeconds(0.3f);
		Assert.Equal("3/3", Text("Root/pageTxt"));
		Assert.Equal(-440, PageX);
	}

	[Fact]
	public void ThePanelOpensOnThePageOfTheNextStage()
	{
		// With stages 1 to 8 passed, the next is the first cell of page 2, titled 2-1.
		for (int stage = 1; stage <= 8; stage++) PrefsTool.SetStagePassMsg(stage, 1, 1, 1);
		StartGame();

		Click("MainPanel(Clone)/stageBtn");
		Engine.RunSeconds(0.5f);

		Assert.Equal("2/3", Text("Root/pageTxt"));
		Assert.Equal(0, PageX);
		Assert.Equal("2-1 冰湖", Text("Root/rightTitleTxt"));
	}

	[Fact]
	public void TheBattleButtonLoadsTheBattleOfTheChosenStage()
	{
		StartGame();
		Click("MainPanel(Clone)/stageBtn");
		Click(Box1 + "StageCell1");

		Click("Root/battleBtn");
		Engine.RunSeconds(3);

		Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
		Assert.Equal(1, MediaTool.Instance.ID);
		Assert.Equal(BattleType.Stage, MediaTool.Instance.battleType);
		Assert.NotNull(Game.uiMng.GetPanel<BattlePanel>(PanelType.BattlePanel));
	}

	[Fact]
	public void AnotherUsersPassCountAndAwardFlagsAreHisOwn()
	{
		// The trailing 1002 selects another user, so the default user's count stays 0.
		// StageClear(1002) resets only that user's award flag.
		PrefsTool.SetStagePassMsg(1, 1, 1, 1, 1002);
		Assert.Equal(1, PrefsTool.GetPassStageCount(1002));
		Assert.Equal(0, PrefsTool.GetPassStageCount());

		PrefsTool.SetStageAwardId(1, true);
		PrefsTool.SetStageAwardId(1, true, 1002);
		PrefsTool.StageClear(1002);
		Assert.Equal("0", PrefsTool.GetStageAwardId(1, 1002));
		Assert.Equal("1", PrefsTool.GetStageAwardId(1));
	}
}
