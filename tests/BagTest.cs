/*
 * Checks dressing weapons from the bag panel, reading the dressed ids from bagData and each card's
 * IsEquiped flag. Engine.Reset plus a restart shows that the choice is read back from the prefs
 * file, which outlives the reset.
 */
using UnityEngine;
using Xunit;

public class BagTest : GameTest
{
	static BagCard Card(string tab, int id) => GameObject.Find(tab + "/" + id).GetComponent<BagCard>();

	[Fact]
	public void DressingOneBigWeaponUndressesTheOtherAndTheChoicePersists()
	{
		StartGame();
		// Adding id 4 gives the big tab two cards, 3 (owned on a new save, as the clear-data test
		// shows) and 4.
		Game.dataMng.bagData.SetBagEquipIds(4);
		Click("MainPanel(Clone)/bagBtn");
		Assert.Equal(new[] { "3", "4" }, Children("BigContent"));

		Click("BigContent/4/DressBtn");

		Assert.Equal(new[] { 4 }, Game.dataMng.bagData.GetDressEquipIds());
		Assert.False(Card("BigContent", 3).IsEquiped);
		// The reset drops the scene but keeps the prefs file, so the restart has to load the saved
		// dress choice.
		Engine.Reset();
		StartGame();
		Click("MainPanel(Clone)/bagBtn");
		Assert.True(Card("BigContent", 4).IsEquiped);
		Assert.False(Card("BigContent", 3).IsEquiped);
		NoExceptions();
	}

	[Fact]
	public void ABombIsDressedBesideTheBigWeaponAndUndressingKeepsIt()
	{
		StartGame();
		// Owning bomb 1 fills the bomb tab, and dressing it keeps big weapon 3 dressed beside it,
		// giving ids 1 and 3.
		Game.dataMng.bagData.SetBagEquipIds(1);
		Click("MainPanel(Clone)/bagBtn");
		Click("Tabs/BombToggle");
		Assert.False(Shown("Contents/BigContent"));

		Click("BombContent/1/DressBtn");
		Assert.Equal(new[] { 1, 3 }, Game.dataMng.bagData.GetDressEquipIds());
		Click("Tabs/BigToggle");
		// Clicking dress on the already dressed big weapon 3 undresses it, which leaves only the
		// bomb.
		Click("BigContent/3/DressBtn");

		Assert.Equal(new[] { 1 }, Game.dataMng.bagData.GetDressEquipIds());
		Assert.False(Card("BigContent", 3).IsEquiped);
	}
}
