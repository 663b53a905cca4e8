/*
 * Checks the inventory screen, the team slots, selling, bag overflow and stone fusion. It drives
 * the game's text host and reads both the printed screen and the save. Player writes a save with a
 * progress, minerals, a team of level-1 stones and a bag, then restarts on it; Many and Join build
 * long bag lists, and Count tallies how often a label appears. Each stone prints as <id_level>,
 * with the id in two digits, followed by its art name, its level in quotes and the place it lies.
 * A button that takes no clicks prints (off), so each check reads state straight from those lines.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The inventory, equipping, selling, overflow and fusion.
public class InventoryAndFusionTests : GameTest
{
	// A player past the tutorial (or at the tutorial step given) with this team, bag and minerals.
	void Player(int progress, int minerals, int[] team, params int[] bag)
	{
		Save.SetPlayerProgress(progress);
		Save.SetMineralCount(minerals);
		List<RockData> equiped = new List<RockData>();
		foreach (int id in team)
			equiped.Add(new RockData(id, 1, true));
		Save.NewEquipedList(equiped);
		foreach (int id in bag)
			Save.AddStone(id);
		Save.SaveDataToFile();
		Restart();
	}

	static int[] Many(int count, int id)
	{
		int[] ids = new int[count];
		for (int i = 0; i < count; i++)
			ids[i] = id;
		return ids;
	}

	static int[] Join(params int[][] lists)
	{
		List<int> all = new List<int>();
		foreach (int[] list in lists)
			all.AddRange(list);
		return all.ToArray();
	}

	static int Count(string text, string part)
	{
		// Pieces after splitting, less one: "a<x>b<x>" split on "<x>" gives 3 pieces, so 2.
		return text.Split(part).Length - 1;
	}

	// ------------------------------------------------------------------ browse, select, describe

	[Fact]
	public void InventoryShowsSlotsBagAndItemsAndDescribesTheSelectedStone()
	{
		Player(5, 0, new int[] { 0, 3 }, 6, 30);
		Save.AddItem(0, 1);

		string screen = Run("click InventoryButton", "show");
		// Team stones fill the slots from EquipSlot1 on, in team order.
		Assert.Contains("<00_1> Dragon_0 \"1\" in EquipSlot1", screen);
		Assert.Contains("<03_1> Penguin_0 \"1\" in EquipSlot2", screen);
		Assert.Contains("<06_1> Cow_0 \"1\" in StoneBag", screen);
		// Slots 4 and 5 are locked; the bag's 20 cells less its two stones leave 18 free.
		Assert.Contains("drop onto: EquipSlot1, EquipSlot2, EquipSlot3, EquipSlot4 (off), EquipSlot5 (off), StoneBag (18 free cells)", screen);
		// Each stone weighs 1, so two team stones cost 2 against a limit of 3.
		Assert.Contains("TeamCost: team cost 2/3", screen);
		// Nothing is selected yet, so Power Up takes no clicks.
		Assert.Contains("[PowerUpButton] (off)", screen);

		screen = Run("click 06_1", "show");
		RockData cow = Save.GetStonesInBag()[0];
		Assert.Contains("SelectedName: <<Baby Cowstone>>", screen);
		Assert.Contains("StoneLevel: 1", screen);
		// Damage and HP are read from the saved stone, so the check follows the game's own
		// formulas.
		Assert.Contains("StoneDamage: " + cow.GetDamage(), screen);
		Assert.Contains("StoneHP: " + cow.GetMaxHP(), screen);
		Assert.Contains("StoneCost: 1", screen);
		Assert.Contains("Stars3", screen);
		Assert.Contains("[SellButton]\n", screen);

		// A double click opens the stone's dictionary card.
		screen = Run("doubleclick 00_1", "show");
		Assert.Contains("== DictionaryPopup ==", screen);
		Assert.Contains("StoneTitle: Baby Dragonstone", screen);

		// The item tab lists items by item id in place of the stone cells.
		screen = Run("click DictionaryOkButton", "click TabButton", "click 0", "show");
		Assert.Contains("<0> key bronze Flat", screen);
		Assert.DoesNotContain("<06_1>", screen);
		Assert.Contains("SelectedName: Bronze Key", screen);
		Assert.Contains("ItemDescription: ", screen);
	}

	[Fact]
	public void ASlowSecondTapDeselectsAndMaterialStonesShowFixedStars()
	{
		Player(5, 0, new int[] { 0 }, 7, 31, 35);
		Save.AddItem(1, 1);

		string screen = Run("click InventoryButton", "click 07_1", "show");
		Assert.Contains("SelectedName: <<Adult Cowstone>>", screen);
		// Stone 7 shows four stars; the materials 31 and 35 show their fixed two and three.
		Assert.Contains("Stars4", screen);
		Assert.Contains("Stars2", Run("click 31_1", "show"));
		Assert.Contains("Stars3", Run("click 35_1", "show"));

		// A second tap in a separate command counts as slow, so it deselects instead of opening
		// the dictionary, and Sell turns off with nothing selected.
		screen = Run("click 35_1", "show");
		Assert.DoesNotContain("SelectedName", screen);
		Assert.Contains("[SellButton] (off)", screen);
		Assert.DoesNotContain("DictionaryPopup", screen);

		// On the item tab a second tap always deselects.
		Assert.Contains("SelectedName: Silver Key", Run("click TabButton", "click 1", "show"));
		Assert.DoesNotContain("SelectedName", Run("click 1", "show"));
	}

	// ------------------------------------------------------------------ equip, unequip, reorder

	[Fact]
	public void DraggingEquipsReordersAndUnequipsAndTheOrderIsTheTurnOrder()
	{
		Player(5, 0, new int[] { 0, 3 }, 6);

		string screen = Run("click InventoryButton", "drag 06_1 EquipSlot3", "show");
		Assert.Contains("<06_1> Cow_0 \"1\" in EquipSlot3", screen);
		Assert.Contains("team cost 3/3", screen);

		// Dropping the slot-1 dragon on slot 2 swaps it with the penguin already there.
		screen = Run("drag 00_1 EquipSlot2", "show");
		Assert.Contains("<03_1> Penguin_0 \"1\" in EquipSlot1", screen);
		Assert.Contains("<00_1> Dragon_0 \"1\" in EquipSlot2", screen);

		screen = Run("drag 06_1 StoneBag", "show");
		Assert.Contains("<06_1> Cow_0 \"1\" in StoneBag", screen);
		Assert.Contains("team cost 2/3", screen);
		// Unequipping leaves -1 in the freed slot; the order that remains is penguin 3, then
		// dragon 0.
		Assert.Equal(new int[] { 3, 0, -1 }, Save.GetEquipedRockIDData());

		screen = Run("click BackButton", "click PlayButton", "click Penguin Training Grounds", "wait 10", "show");
		Assert.Contains("blue1 (yours) Penguinstone lv 1", screen);
		// The to-play marker falls between blue1 and blue2, so the penguin in slot 1 moves first.
		Assert.Contains("<- to play", screen.Substring(screen.IndexOf("blue1"), screen.IndexOf("blue2") - screen.IndexOf("blue1")));
		Assert.Contains("blue2 (yours) Baby Dragonstone lv 1", screen);
	}

	[Fact]
	public void AStoneDraggedToASlotAndBackIsSavedOnce()
	{
		Player(5, 0, new int[] { 0, 3 }, 6);

		Run("click InventoryButton", "drag 06_1 EquipSlot3", "drag 06_1 StoneBag", "click BackButton");
		Restart();
		// The cow is equipped and unequipped before leaving, then the game restarts; it must
		// appear once, not once per move.
		Assert.Equal(1, Count(Run("click InventoryButton", "show"), "<06_1>"));
	}

	[Fact]
	public void MaterialStonesAreRefusedOnEmptyAndTakenSlots()
	{
		Player(5, 0, new int[] { 0 }, 30);

		// Tried on an empty slot and on the dragon's slot; both refuse and leave every stone where
		// it was.
		foreach (string slot in new string[] { "EquipSlot2", "EquipSlot1" })
		{
			string screen = Run("click InventoryButton", "drag 30_1 " + slot, "show");
			Assert.Contains("PopupTitle: Unable to Equip", screen);
			Assert.Contains("This is a material stone, material stones cannot be equipped", screen);
			Assert.Contains("<30_1> Exp_0 \"1\" in StoneBag", screen);
			Assert.Contains("<00_1> Dragon_0 \"1\" in EquipSlot1", screen);
			Run("click OkButton");
		}
		Assert.Equal(new int[] { 0, -1, -1 }, Save.GetEquipedRockIDData());
	}

	[Fact]
	public void DropsWithNoPlaceGoBackBagToBagOrIntoAFullBag()
	{
		// 20 cows fill all 20 bag cells.
		Player(5, 0, new int[] { 0 }, Many(20, 6));

		// A drop from the bag onto the bag changes nothing, and the dragon dropped on the full bag
		// returns to slot 1.
		string screen = Run("click InventoryButton", "drag 06_1 StoneBag", "drag 00_1 StoneBag", "show");
		Assert.Contains("<00_1> Dragon_0 \"1\" in EquipSlot1", screen);
		Assert.Equal(20, Count(screen, "<06_1> Cow_0 \"1\" in StoneBag"));
		Assert.Equal(0, Save.GetEquipedRockIDData()[0]);
		Assert.Equal(20, Save.GetStonesInBag().Count);
	}

	[Fact]
	public void TheTutorialBlocksSwapsAndSelling()
	{
		// A negative progress puts the save in the tutorial, where Power Up works but selling and
		// drag swaps do not.
		Player(-22, 0, new int[] { 0 }, 6);

		string screen = Run("click InventoryButton", "click 06_1", "show");
		Assert.Contains("SelectedName: <<Baby Cowstone>>", screen);
		Assert.Contains("[PowerUpButton]\n", screen);
		Assert.Contains("[SellButton] (off)", screen);

		screen = Run("drag 06_1 EquipSlot1", "show");
		Assert.Contains("<00_1> Dragon_0 \"1\" in EquipSlot1", screen);
		Assert.Contains("<06_1> Cow_0 \"1\" in StoneBag", screen);
	}

	[Fact]
	public void TeamCostTurnsRedOverTheLimit()
	{
		// Every stone weighs 1 in the game's table, so no team of unlocked slots goes over the
		// limit in play; a heavier Cowstone shows the label's other branch.
		Player(5, 0, new int[] { 0 }, 6);
		SetStoneWeight(6, 3);

		// The newline right after 1/3 shows that no red flag is printed under the limit.
		Assert.Contains("TeamCost: team cost 1/3\n", Run("click InventoryButton", "show"));
		// A cowstone of weight 3 beside the dragon's 1 makes 4 against the limit of 3, which
		// prints (red).
		Assert.Contains("TeamCost: team cost 4/3 (red)", Run("drag 06_1 EquipSlot2", "show"));
	}

	// ------------------------------------------------------------------ sell

	[Fact]
	public void SellingAStoneNamesThePriceRemovesItAndPaysOnce()
	{
		Player(5, 100, new int[] { 0 }, 6, 33);

		string screen = Run("click InventoryButton", "click 33_1", "click SellButton", "show");
		// Stone 33 sells for 100, not the usual 50.
		Assert.Contains("PopupMessage: Sell Bronze Mineralstone for 100 minerals?", screen);

		screen = Run("click YesButton", "show");
		Assert.Contains("RewardText: You received 100 minerals!", screen);
		// 100 + 100 = 200, paid once, and both shown and saved.
		Assert.Contains("Minerals: 200", screen);
		Assert.DoesNotContain("<33_1>", screen);
		Assert.Equal(200, Save.GetMineralCount());
		Assert.DoesNotContain(Save.GetStonesInBag(), s => s.rockIndex == 33);
	}

	[Fact]
	public void PricesAreFiftyOrTheMineralstonesWorthAndEquippedStonesCannotBeSold()
	{
		Player(5, 0, new int[] { 0 }, 6, 34, 35);

		string screen = Run("click InventoryButton", "click 00_1", "show");
		// The equipped dragon is selected, yet Sell is off.
		Assert.Contains("[SellButton] (off)", screen);
		// An ordinary stone sells for 50, silver Mineralstone 34 for 300 and gold 35 for 500.
		Assert.Contains("Sell Baby Cowstone for 50 minerals?", Run("click 06_1", "click SellButton", "show"));
		Assert.Contains("Sell Silver Mineralstone for 300 minerals?", Run("click NoButton", "click 34_1", "click SellButton", "show"));
		Assert.Contains("Sell Gold Mineralstone for 500 minerals?", Run("click NoButton", "click 35_1", "click SellButton", "show"));
		Run("click NoButton");
		// Every question was answered No, so all three stones and the 0 minerals remain.
		Assert.Equal(3, Save.GetStonesInBag().Count);
		Assert.Equal(0, Save.GetMineralCount());
	}

	// ------------------------------------------------------------------ overflow

	[Fact]
	public void AFullBagAsksToBuySpaceAndBuyingKeepsEverything()
	{
		// 22 stones and 21 items against 20 cells each: 2 stones and 1 item over.
		Player(5, 0, new int[] { 0 }, Many(22, 6));
		Save.AddItem(0, 21);
		Save.AddRuby(1);

		string screen = Run("click InventoryButton", "show");
		Assert.Contains("PopupTitle: Inventory Full!", screen);
		Assert.Contains("You have 2 stones and 1 item that will be destroyed! Buy inventory space?", screen);

		// Yes opens the shop, and the bag slots cost the 1 ruby given.
		screen = Run("click YesButton", "click 2_Inventory Slots", "click YesButton", "show");
		Assert.Contains("You received 5 extra inventory slots!", screen);
		screen = Run("click RewardOkButton", "click BackButton", "show");
		Assert.Contains("== Inventory ==", screen);
		Assert.DoesNotContain("Inventory Full", screen);
		// 25 cells less 22 stones leave 3 free, and nothing was destroyed.
		Assert.Contains("StoneBag (3 free cells)", screen);
		Assert.Equal(22, Save.GetStonesInBag().Count);
		Assert.Equal(21, Save.GetItemsInBag().Count);
	}

	[Fact]
	public void DismissingTheOverflowTrashesTheExtras()
	{
		Player(5, 0, new int[] { 0 }, Join(Many(20, 6), new int[] { 9 }));
		Save.AddItem(0, 20);
		Save.AddItem(2, 2);

		string screen = Run("click InventoryButton", "show");
		// 20 cows then stone 9, and 20 bronze keys then two of item 2: one stone and two items
		// over.
		Assert.Contains("You have 1 stone and 2 items that will be destroyed!", screen);

		screen = Run("click NoButton", "show");
		Assert.DoesNotContain("Inventory Full", screen);
		Assert.Equal(20, Save.GetStonesInBag().Count);
		// The entries added last are the ones destroyed: stone 9 and both item-2 entries go, while
		// the cows and bronze keys stay.
		Assert.DoesNotContain(Save.GetStonesInBag(), s => s.rockIndex == 9);
		Assert.Equal(Many(20, 0), Save.GetItemsInBag().ToArray());
	}

	// ------------------------------------------------------------------ fusion

	[Fact]
	public void PowerUpWithABronzeExpstoneGivesExpForMineralsAndUsesTheStone()
	{
		Player(5, 100, new int[] { 0 }, 6, 30, 30);

		string screen = Run("click InventoryButton", "click 06_1", "click PowerUpButton", "show");
		Assert.Contains("StoneName: Baby Cowstone", screen);
		Assert.Contains("Level: 1", screen);
		// Two bronze Expstones are listed; there are no gold ones (Exp_2), so that button is red
		// and off.
		Assert.Contains("[Exp_0] \"x2\"\n", screen);
		Assert.Contains("[Exp_2] \"x0\" (red) (off)", screen);
		Assert.Contains("[FuseButton] (off)", screen);

		screen = Run("click Exp_0", "show");
		// A bronze Expstone gives 1000 exp for 40 minerals.
		Assert.Contains("Gain: gain 1,000 exp (consumes 1)", screen);
		Assert.Contains("FuseCost: 40\n", screen);
		Assert.Contains("[FuseButton]\n", screen);

		Assert.Contains("PopupMessage: Fuse to give Baby Cowstone 1000 experience?", Run("click FuseButton", "show"));
		// Fuse is refused while the fusion plays
		UICamera.Click(GameHost.Find("YesButton"));
		Engine.Frame();
		UICamera.Click(GameHost.Find("FuseButton"));
		UICamera.Click(GameHost.Find("YesButton"));
		screen = Run("wait 2", "show");
		// Only one fuse happened: level 1 to 2, minerals 100 - 40 = 60, and one Expstone left on
		// the screen.
		Assert.Contains("Level: 2", screen);
		Assert.Contains("Minerals: 60", screen);
		Assert.Contains("[Exp_0] \"x1\"\n", screen);
		// The save's bag still lists both Expstones while the fusion screen is open; after Back
		// the inventory shows one.
		Assert.Equal(2, Save.GetStonesInBag().FindAll(s => s.rockIndex == 30).Count);

		screen = Run("click BackButton", "show");
		Assert.Contains("<06_2> Cow_0 \"2\" in StoneBag", screen);
		Assert.Equal(1, Count(screen, "<30_1>"));
		Assert.Equal(60, Save.GetMineralCount());
	}

	[Fact]
	public void PowerUpTakesTheSelectedStoneAfterDrags()
	{
		Player(5, 100, new int[] { 0 }, 30, 39, 6, 3);

		// A stone not dragged, behind one dragged to a slot
		Assert.Contains("StoneName: Baby Cowstone", Run("click InventoryButton", "drag 39_1 EquipSlot2", "click 06_1", "click PowerUpButton", "show"));
		Run("click Exp_0", "click FuseButton", "click YesButton", "wait 2");
		// The cow, not the stone dragged to slot 2, received the fuse.
		Assert.Equal(2, Save.GetStonesInBag().Find(s => s.rockIndex == 6).GetCurrentLevel());
		// A stone dragged back to the bag while another waits to leave it
		Run("click BackButton", "drag 03_1 EquipSlot3", "drag 00_1 StoneBag", "click 00_1");
		Assert.Contains("StoneName: Baby Dragonstone", Run("click PowerUpButton", "show"));
	}

	[Fact]
	public void SilverAndGoldExpstonesGiveMoreExpForMore()
	{
		Player(5, 375, new int[] { 0 }, 6, 31, 32);

		// A silver fuse costs 100: minerals go from 375 to 275 and the level from 1 to 4.
		Run("click InventoryButton", "click 06_1", "click PowerUpButton", "click Exp_1", "click FuseButton");
		UICamera.Click(GameHost.Find("YesButton"));
		Engine.Frame();
		// A material picked while the fusion plays is refused
		UICamera.Click(GameHost.Find("Exp_2"));
		string screen = Run("wait 2", "show");
		// Level 4 and 275 minerals show that only the silver fuse ran; the gold pick made
		// mid-fusion had no effect.
		Assert.Contains("Level: 4", screen);
		Assert.Contains("Minerals: 275", screen);
		Assert.Contains("[Exp_1] \"x0\"", screen);
		screen = Run("click Exp_2", "show");
		// Gold gives 10,000 exp; it costs the remaining 275 and lifts the cow from level 4 to 14.
		Assert.Contains("Gain: gain 10,000 exp (consumes 1)", screen);
		screen = Run("click FuseButton", "click YesButton", "wait 2", "show");
		Assert.Contains("Level: 14", screen);
		Assert.Contains("Minerals: 0", screen);
	}

	[Fact]
	public void EvolvestonesEvolveABasicThenAnAdvancedStone()
	{
		// Five basic Evolvestones (36), five advanced ones (37) and 4500 minerals.
		Player(5, 4500, new int[] { 0 }, Join(new int[] { 6 }, Many(5, 36), Many(5, 37)));

		string screen = Run("click InventoryButton", "click 06_1", "click PowerUpButton", "click Evolution_1", "click FuseButton", "show");
		Assert.Contains("PopupMessage: Fuse to evolve your Baby Cowstone into a Adult Cowstone?", screen);
		screen = Run("click YesButton", "wait 2", "show");
		Assert.Contains("RewardText: Adult Cowstone has been added to your inventory!", screen);
		Assert.Contains("StoneName: Adult Cowstone", screen);
		Assert.Contains("Evolution: advance", screen);
		// The first evolution costs 1000 and uses all five 36s, so Evolution_1 shows x0.
		Assert.Contains("Minerals: 3500", screen);
		Assert.Contains("[Evolution_1] \"x0\" (red) (off)", screen);

		screen = Run("click RewardOkButton", "click Evolution_2", "click FuseButton", "show");
		Assert.Contains("Fuse to evolve your Adult Cowstone into a Chieftan Cowstone?", screen);
		screen = Run("click YesButton", "wait 2", "click RewardOkButton", "show");
		Assert.Contains("Evolution: MAX (red)", screen);
		// The second costs the remaining 3500 and leaves no further evolution, so the label reads
		// MAX.
		Assert.Contains("Minerals: 0", screen);

		screen = Run("key Escape", "show");
		// Escape leaves fusion for the inventory, which holds one stone, 8 at level 1, with every
		// material used.
		Assert.Contains("<08_1> Cow_2 \"1\" in StoneBag", screen);
		Assert.DoesNotContain("Evolution_", screen);
		Assert.Single(Save.GetStonesInBag());
	}

	[Fact]
	public void FusionRefusesWhatMaterialsMineralsOrLevelDoNotAllow()
	{
		// Only four 36s, five 37s, 30 minerals and a level-30 penguin.
		Player(5, 30, new int[] { 0 }, Join(new int[] { 6, 30 }, Many(4, 36), Many(5, 37)));
		Save.AddStone(new RockData(3, 30, true));

		string screen = Run("click InventoryButton", "click 30_1", "show");
		Assert.Contains("SelectedName: <<Bronze Expstone>>", screen);
		// A selected material stone cannot be powered up.
		Assert.Contains("[PowerUpButton] (off)", screen);

		screen = Run("click 06_1", "click PowerUpButton", "show");
		// Four 36s are not enough; five sufficed in the test above.
		Assert.Contains("[Evolution_1] \"x4\" (red) (off)", screen);
		// Five 37s show no red, yet the button is off on this basic stone; above, Evolution_2 was
		// used only on the Adult Cowstone.
		Assert.Contains("[Evolution_2] \"x5\" (off)", screen);
		screen = Run("click Exp_0", "show");
		// 30 minerals fall short of the 40 a bronze fuse costs.
		Assert.Contains("FuseCost: 40 (red)", screen);
		Assert.Contains("[FuseButton] (off)", screen);

		screen = Run("click BackButton", "click 03_30", "click PowerUpButton", "show");
		// At level 30 the penguin shows no exp to the next level, its Expstone cannot be picked,
		// and it is still a basic stone.
		Assert.Contains("ExpToNext: MAX (red)", screen);
		Assert.Contains("[Exp_0] \"x1\" (off)", screen);
		Assert.Contains("Evolution: basic", screen);
	}
}
