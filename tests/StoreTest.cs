/*
 * Checks the store panel: buying a weapon after the confirm tip, refusing when money is short,
 * switching between the weapon and pay card tabs, and pay cards that fail without granting
 * anything. Results are read from capital, bag ids and the children of the content lists.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StoreTest : GameTest
{
	[Fact]
	public void BuyingAfterTheConfirmTakesThePriceAndPutsTheWeaponInTheBag()
	{
		StartGame();
		Game.dataMng.capitalData.SetPlayerCapital(true, CapitalType.Diamond, 100);
		Click("MainPanel(Clone)/storeBtn");
		Assert.Equal(new[] { "1", "4" }, Children("EquipContent"));

		Click("EquipContent/4/BuyBtn");
		Assert.True(Shown("TipsPanel(Clone)/ShowTxt \"确认要购买冰霜雪球炮?\""));
		Click("TipsPanel(Clone)/okBtn");

		// Weapon 4 takes all 100 diamonds, and once bought it moves to the bag and leaves the
		// list.
		Assert.Equal(0, Capital(CapitalType.Diamond));
		Assert.Equal(new[] { 3, 4 }, Game.dataMng.bagData.GetBagEquipIds());
		Assert.Equal(new[] { "1" }, Children("EquipContent"));
		Assert.True(Shown("RewardPanel(Clone)/countTxt \"1\""));
		NoExceptions();
	}

	[Fact]
	public void WithTooLittleMoneyTheStoreSaysSoAndTakesNothing()
	{
		StartGame();
		Game.dataMng.capitalData.SetPlayerCapital(true, CapitalType.Gold, 299);
		Click("MainPanel(Clone)/storeBtn");

		Click("EquipContent/1/BuyBtn");
		Assert.True(Shown("TipsPanel(Clone)/ShowTxt \"您的钻石不足！\""));
		Click("TipsPanel(Clone)/okBtn");

		Assert.False(Shown("TipsPanel(Clone)"));
		// The shortage tip closes on ok, and the 299 gold, the bag and the list are unchanged.
		Assert.Equal(299, Capital(CapitalType.Gold));
		Assert.Equal(new[] { 3 }, Game.dataMng.bagData.GetBagEquipIds());
		Assert.Equal(new[] { "1", "4" }, Children("EquipContent"));
	}

	[Fact]
	public void TheTabsSwitchBetweenWeaponsAndPayCards()
	{
		StartGame();
		Click("MainPanel(Clone)/storeBtn");

		Click("Tabs/OtherToggle");
		Assert.False(Shown("Contents/EquipContent"));
		Assert.Equal(new[] { "1", "2" }, Children("OtherContent"));
		Assert.True(Shown("OtherContent/2/AllTxt/Dec \"100钻石+礼包炸弹\""));

		Click("Tabs/EquipToggle");
		Assert.True(Shown("Contents/EquipContent"));
		Assert.False(Shown("Contents/OtherContent"));
	}

	[Fact]
	public void APayCardIsNeverPaidHereAndGrantsNothing()
	{
		StartGame();
		Click("MainPanel(Clone)/storeBtn");
		Click("Tabs/OtherToggle");

		Click("OtherContent/2/PayBtn");
		Assert.True(Shown("Message \"支付失败\""));
		Click("OtherContent/1/PayOverBtn");

		// Both the pay and pay-over buttons show the failure message, so it appears twice in the
		// shown tree. The saved pay card ids remain NullPayCard.
		Assert.Equal(2, Engine.Show().Split('\n').Count(line => line == "Canvas/Message \"支付失败\""));
		Assert.Equal(0, Capital(CapitalType.Diamond));
		Assert.Equal(new[] { 3 }, Game.dataMng.bagData.GetBagEquipIds());
		Assert.Equal("NullPayCard", PrefsTool.GetPayCardIds());
		Assert.Equal(new[] { "1", "2" }, Children("OtherContent"));
		NoExceptions();
	}
}
