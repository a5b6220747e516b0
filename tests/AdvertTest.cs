/*
 * Drives the main menu's two advert buttons on empty saved data. The advert button only shows a
 * message. The watch-over button pays 100 diamonds, but only once for each stored day.
 */
using UnityEngine;
using Xunit;

public class AdvertTest : GameTest
{
	[Fact]
	public void NoAdvertCanBeClaimedButTheWatchOverPays100DiamondsOnceADay()
	{
		StartGame();
		Click("MainPanel(Clone)/advertBtn");
		Assert.True(Shown("Message \"当前无法领取\""));

		Click("MainPanel(Clone)/watchOverBtn");
		// The payout gets 3.5 s of game time before it is checked against both the capital data
		// and the menu's text.
		Engine.RunSeconds(3.5f);
		Assert.Equal(100, Capital(CapitalType.Diamond));
		Assert.Equal("100", Text("MainPanel(Clone)/realGoldTxt"));
		Assert.True(Shown("RewardPanel(Clone)/countTxt \"100\""));

		// The reward panel is closed first so that the button can be clicked again; a second watch
		// on the same day leaves the diamonds at 100.
		Click("RewardPanel(Clone)/exitBtn");
		Click("MainPanel(Clone)/watchOverBtn");
		Engine.RunSeconds(3.5f);
		Assert.Equal(100, Capital(CapitalType.Diamond));
		NoExceptions();
	}

	[Fact]
	public void AWatchOverOnANewDayPaysAgain()
	{
		// Storing yesterday as the last advert date makes today a new day, so the first watch pays
		// 0 to 100.
		PrefsTool.SetAdvertData(Yesterday);
		StartGame();

		Click("MainPanel(Clone)/watchOverBtn");
		Engine.RunSeconds(3.5f);

		Assert.Equal(100, Capital(CapitalType.Diamond));
	}
}
