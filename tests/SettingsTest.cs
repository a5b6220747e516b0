/*
 * Checks the settings buttons from the main menu: each sound or music toggle swaps which of its
 * two buttons is shown, clear data empties the prefs, and Escape opens the quit panel, whose
 * buttons cancel or request a quit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SettingsTest : GameTest
{
	[Fact]
	public void SoundOffSilencesEffectsUntilItIsTurnedOnAgain()
	{
		StartGame();
		Click("MainPanel(Clone)/settingBtn");
		// Sound off hides setBtns0 and shows setBtns1, and the sign reward then logs no GetReward
		// sound.
		Click("setting/setBtns0");
		Assert.False(Shown("setting/setBtns0"));
		Assert.True(Shown("setting/setBtns1"));
		Click("MainPanel(Clone)/signBtn");
		Click("SignPanel(Clone)/Root/signBtn");
		Assert.DoesNotContain("[Sound] GetReward", Lines);

		Click("RewardPanel(Clone)/exitBtn");
		Click("SignPanel(Clone)/Root/closeBtn");
		Click("setting/setBtns1");
		// 100 diamonds let the store purchase go through, and with sound on its reward logs
		// GetReward again.
		Game.dataMng.capitalData.SetPlayerCapital(true, CapitalType.Diamond, 100);
		Click("MainPanel(Clone)/storeBtn");
		Click("EquipContent/4/BuyBtn");
		Click("TipsPanel(Clone)/okBtn");

		Assert.True(Shown("setting/setBtns0"));
		Assert.Contains("[Sound] GetReward", Lines);
	}

	[Fact]
	public void MusicOffMutesTheMusicAndOnBringsItBack()
	{
		StartGame();
		Click("MainPanel(Clone)/settingBtn");

		Click("setting/setBtns2");
		Assert.False(Shown("setting/setBtns2"));
		Assert.True(Shown("setting/setBtns3"));
		Click("setting/setBtns3");

		Assert.True(Shown("setting/setBtns2"));
		// Exactly two Bgm02 plays are expected over the start and the off and on clicks.
		Assert.Equal(2, Lines.Count(line => line == "[Sound] Bgm02"));
	}

	[Fact]
	public void ClearDataEmptiesTheSavedDataSoTheNextStartIsNew()
	{
		StartGame();
		Game.dataMng.capitalData.SetPlayerCapital(true, CapitalType.Gold, 50);
		Click("MainPanel(Clone)/settingBtn");

		Click("setting/clearBtn");

		// After clearing, IsGive is gone and gold reads 0; a restart then owns only weapon 3, as
		// on a new save.
		Assert.False(PlayerPrefs.HasKey("IsGive"));
		Assert.Equal(0, Capital(CapitalType.Gold));
		Engine.Reset();
		StartGame();
		Assert.Equal(new[] { 3 }, Game.dataMng.bagData.GetBagEquipIds());
	}

	[Fact]
	public void EscapeAsksToQuitNoReturnsAndOkQuits()
	{
		StartGame();
		Engine.PressKey(KeyCode.Escape);
		Engine.Frame();
		// After two Escape presses, each followed by a frame, the quit panel is shown and the
		// panel stack holds 2.
		Engine.PressKey(KeyCode.Escape);
		Engine.Frame();
		Assert.True(Shown("QuitPanel(Clone)/Txt \"确定要退出游戏吗？\""));
		Assert.Equal(2, Game.uiMng._stackBasePanel.Count);

		Click("QuitPanel(Clone)/No");
		// No closes the panel without a quit request; Ok, after Escape opens it again, sets the
		// engine's quit request.
		Assert.False(Shown("QuitPanel(Clone)"));
		Assert.False(Engine.QuitRequested);
		Engine.PressKey(KeyCode.Escape);
		Engine.Frame();
		Click("QuitPanel(Clone)/Ok");

		Assert.True(Engine.QuitRequested);
		NoExceptions();
	}
}
