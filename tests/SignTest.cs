/*
 * Checks the daily sign-in panel by clicking through the main menu and reading gold, diamonds, the
 * saved sign count and the SignOver marks. Sign history is seeded through PrefsTool and the
 * User1001SignData key, before or after StartGame.
 */
using UnityEngine;
using Xunit;

public class SignTest : GameTest
{
	const string Panel = "SignPanel(Clone)/Root/";

	[Fact]
	public void SigningTodayGrantsTheFirstDaysGoldAndShowsTheReward()
	{
		StartGame();
		Click("MainPanel(Clone)/signBtn");
		Assert.True(Shown(Panel + "SignGroup/Sign07/AwardBox/SignAward(Clone)/Count \"X500\""));
		Assert.False(Shown(Panel + "SignGroup/Sign01/SignOver"));

		Click(Panel + "signBtn");

		// Day one pays 100 gold and moves the count from 0 to 1, so only Sign01 gets its mark.
		Assert.Equal(100, Capital(CapitalType.Gold));
		Assert.Equal(1, PrefsTool.GetSignCount());
		Assert.True(Shown(Panel + "SignGroup/Sign01/SignOver"));
		Assert.False(Shown(Panel + "SignGroup/Sign02/SignOver"));
		Assert.True(Shown("Message \"第1天签到成功\""));
		Assert.True(Shown("RewardPanel(Clone)/countTxt \"100\""));
		NoExceptions();
	}

	[Fact]
	public void ASecondSignTheSameDayGrantsNothing()
	{
		StartGame();
		Click("MainPanel(Clone)/signBtn");
		Click(Panel + "signBtn");
		Click("RewardPanel(Clone)/exitBtn");

		Click(Panel + "signBtn");

		// A repeat sign on the same day leaves gold at 100 and the count at 1.
		Assert.Equal(100, Capital(CapitalType.Gold));
		Assert.Equal(1, PrefsTool.GetSignCount());
		Assert.True(Shown("Message \"今天已经签到过了\""));
	}

	[Fact]
	public void TheSeventhDayPaysBothItsGoldAndDiamonds()
	{
		// A count of 6 signed yesterday makes today day 7, so the count becomes 7 and both 500
		// gold and 50 diamonds are paid.
		PrefsTool.SetSignCount(6);
		PlayerPrefs.SetString("User1001SignData", Yesterday);
		StartGame();
		Click("MainPanel(Clone)/signBtn");

		Click(Panel + "signBtn");

		Assert.Equal(500, Capital(CapitalType.Gold));
		Assert.Equal(50, Capital(CapitalType.Diamond));
		Assert.Equal(7, PrefsTool.GetSignCount());
	}

	[Fact]
	public void ANewDayAfterAFullWeekStartsTheCycleAgain()
	{
		// A count of 7 from yesterday wraps back to 1 and pays day one's 100 gold.
		PrefsTool.SetSignCount(7);
		PlayerPrefs.SetString("User1001SignData", Yesterday);
		StartGame();
		Click("MainPanel(Clone)/signBtn");
		Assert.False(Shown(Panel + "SignGroup/Sign07/SignOver"));

		Click(Panel + "signBtn");

		Assert.Equal(1, PrefsTool.GetSignCount());
		Assert.Equal(100, Capital(CapitalType.Gold));
	}

	[Fact]
	public void AfterMidnightPastTheSeventhDayTheNextSignStartsTheCycleAgain()
	{
		PrefsTool.SetSignCount(7);
		PrefsTool.SetSignData();
		StartGame();
		// The date is set to yesterday only after loading, so the wrap has to be decided when
		// signing.
		PlayerPrefs.SetString("User1001SignData", Yesterday);
		Click("MainPanel(Clone)/signBtn");

		Click(Panel + "signBtn");

		Assert.Equal(1, PrefsTool.GetSignCount());
		Assert.Equal(100, Capital(CapitalType.Gold));
		NoExceptions();
	}

	[Fact]
	public void TheAwardIconsKeepTheirOwnScaleOnAScaledCanvas()
	{
		StartGame();
		GameObject.Find("Canvas").transform.localScale = new Vector3(0.5f, 0.5f, 1);

		Click("MainPanel(Clone)/signBtn");

		// Halving the canvas scale must leave the award icon's own x scale at 1.
		Assert.Equal(1, GameObject.Find(Panel + "SignGroup/Sign01/AwardBox/SignAward(Clone)").transform.localScale.x);
	}
}
