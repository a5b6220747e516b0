/*
 * Checks what a first and a second StartGame leave: the main menu scene, the diamond label, and
 * starter equipment 3 put in the bag and dressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTest : GameTest
{
	[Fact]
	public void TheLoadingPanelLeadsToTheMainMenuWithTheStarterGift()
	{
		StartGame();

		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
		Assert.NotNull(Game.uiMng.GetPanel<MainPanel>(PanelType.MainPanel));
		Assert.Equal(Capital(CapitalType.Diamond).ToString(), Text("Canvas/MainPanel(Clone)/realGoldTxt"));
		Assert.Equal(new[] { 3 }, Game.dataMng.bagData.GetBagEquipIds());
		Assert.Contains(3, Game.dataMng.bagData.GetDressEquipIds());
		NoExceptions();
	}

	[Fact]
	public void ASecondStartKeepsTheSavedDataAndGrantsNothingAgain()
	{
		StartGame();
		Game.dataMng.capitalData.SetPlayerCapital(true, CapitalType.Gold, 50);
		Game.dataMng.bagData.DressClear();

		// After Engine.Reset the saved 50 gold stays, the bag still holds only 3, and the cleared
		// dress list is not refilled.
		Engine.Reset();
		StartGame();

		Assert.Equal(50, Capital(CapitalType.Gold));
		Assert.Equal(new[] { 3 }, Game.dataMng.bagData.GetBagEquipIds());
		Assert.Null(Game.dataMng.bagData.GetDressEquipIds());
	}
}
