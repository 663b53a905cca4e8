/*
 * Drives the game through its text host to check the monsterstone box and the shop. It covers a
 * pull's question, charge, reveal and saved result, and the ten-pull grid. It also covers refusals
 * for too few rubies or no bag space, shop purchases of keys, energy and bag slots, and ruby packs
 * that fail unless Unibiller allows the next purchase. Each test starts from Begin, which writes a
 * save and restarts so the game loads it. Do runs commands and returns the screen that follows
 * them, and several tests call Restart at the end to prove a result reached the save.
 */
using System.Collections.Generic;
using Xunit;

// Pandaro's box, the shop with rubies and the paid rubies.
public class BoxAndShopTests : GameTest
{
	// A saved game past the tutorial, holding this many rubies.
	void Begin(int rubies)
	{
		Save.SetPlayerProgress(0);
		Save.AddRuby(rubies);
		// Written before Restart, which starts the host again on the same save folder, so the
		// restarted game loads these values.
		Save.SaveDataToFile();
		Restart();
	}

	// Runs the commands, then shows the screen.
	string Do(params string[] commands)
	{
		Run(commands);
		// Only the output of the final show is returned; whatever the commands themselves printed
		// is dropped.
		return Run("show");
	}

	/// <summary>
	/// Expected rarity banner for a stone id. The checks run in order, so 30 and 33, though
	/// multiples of 3, are Really Common rather than Rare. Other ids fall to id % 3: 0 gives Rare,
	/// 1 gives Super Rare and 2 gives Legendary, so 4 is Super Rare and 26 Legendary.
	/// </summary>
	static string Rarity(int id)
	{
		if (id == 30 || id == 33) return "Really Common";
		if (id == 31 || id == 34) return "Common";
		if (id == 32 || id == 35 || id == 36 || id == 37 || id % 3 == 0) return "Rare";
		return id % 3 == 1 ? "Super Rare" : "Legendary";
	}

	// What the reveal of stone id shows: its name, description and rarity banner.
	static void AssertRevealed(string screen, int id)
	{
		Assert.Contains("StoneTitle: " + Controllers.GetDescriptions().GetName(id, true), screen);
		Assert.Contains("AbilityText: " + Controllers.GetDescriptions().GetDescription(id, true), screen);
		// The trailing newline pins the end of the label, so a banner with more text after the
		// expected rarity does not pass.
		Assert.Contains("RarityLabel: " + Rarity(id) + "\n", screen);
	}

	[Fact]
	public void SinglePullChargesFiveRubiesOnTheSwipeAndRevealsTheSavedStone()
	{
		Begin(60);

		string asked = Do("click EmbodifierButton", "click OnePullButton");
		Assert.Contains("Spend 5 rubies to create a random monsterstone?", asked);
		// Yes and two seconds only bring up the lever; the rubies are still 60, so the charge
		// waits for the swipe.
		string ready = Do("click YesButton", "wait 2");
		Assert.Contains("PullLabel: Swipe to pull the lever!", ready);
		Assert.Contains("Rubies: 60", ready);

		Assert.Contains("Rubies: 55", Do("swipe 0 100"));
		Assert.Single(Save.GetStonesInBag());
		// The reveal is checked against the stone the save holds, so the test does not depend on
		// which stone the pull chose.
		int id = Save.GetStonesInBag()[0].rockIndex;
		AssertRevealed(Do("wait 8"), id);

		string after = Do("click DictionaryOkButton");
		Assert.DoesNotContain("DictionaryPopup", after);
		Assert.DoesNotContain("RarityLabel", after);
		// A button printed as its name followed straight by a newline takes clicks; a disabled one
		// shows " (off)" after its name.
		Assert.Contains("[OnePullButton]\n", after);
		// Restarting reloads from the save folder, proving that both the stone and the 55 rubies
		// were written.
		Restart();
		Assert.Equal(id, Save.GetStonesInBag()[0].rockIndex);
		Assert.Equal(55, Save.GetRubyCount());
	}

	[Fact]
	public void LeavingTheBoxDuringAPullDropsWhatWasLeft()
	{
		Begin(60);
		Run("click EmbodifierButton", "click OnePullButton", "click YesButton", "wait 2", "swipe 0 100", "wait 1");
		// Going back one second after the swipe and reopening the box must not resume the Pandaro
		// animation; once a reveal's time has passed, the pull button is usable again.
		Assert.DoesNotContain("Pandaro Bounce", Do("click BackButton", "click EmbodifierButton", "wait 1"));
		Assert.Contains("[OnePullButton]\n", Do("wait 8"));
	}

	[Fact]
	public void TenPullRevealsTenStonesThenAGridWhoseCellsOpenTheirDescriptions()
	{
		Begin(60);

		Assert.Contains("Spend 50 rubies to create 10 random monsterstones?", Do("click EmbodifierButton", "click TenPullButton"));
		Run("click YesButton", "wait 2", "swipe 0 100", "wait 6");
		// 50 rubies for the ten: 60 - 50 = 10.
		Assert.Equal(10, Save.GetRubyCount());
		List<RockData> bag = Save.GetStonesInBag();
		Assert.Equal(10, bag.Count);
		// The tenth is always a final form: 2, 5, ... 26.
		Assert.Equal(2, bag[9].rockIndex % 3);
		Assert.InRange(bag[9].rockIndex, 2, 26);
		for (int i = 0; i < 10; i++)
		{
			// Reveals come in bag order: each Ok plus six seconds brings the next stone's card.
			AssertRevealed(Run("show"), bag[i].rockIndex);
			Run("click DictionaryOkButton", "wait 6");
		}

		string grid = Run("show");
		Assert.Contains("== TenshotPopup ==", grid);
		Assert.DoesNotContain("DictionaryPopup", grid);
		// While the grid is up, the single-pull button is disabled.
		Assert.Contains("[OnePullButton] (off)", grid);
		foreach (RockData stone in bag)
		{
			Assert.Contains("[" + stone.rockIndex + "]", grid);
		}
		// Grid cells are named by stone id, so clicking bag[3]'s id opens that stone's description
		// card.
		string cell = Do("click " + bag[3].rockIndex);
		Assert.Contains("StoneTitle: " + Controllers.GetDescriptions().GetName(bag[3].rockIndex, true), cell);
		Run("click DictionaryOkButton");
		string done = Do("click TenshotOkButton");
		Assert.DoesNotContain("TenshotPopup", done);
		Assert.Contains("[TenPullButton]\n", done);
	}

	[Fact]
	public void TooFewRubiesForAPullOffersTheRubyShop()
	{
		Begin(49);
		Run("click EmbodifierButton");

		// 49 rubies are short of the 50 for ten but enough for the 5 of one, so only the ten-pull
		// shows the shortage popup.
		string ten = Do("click TenPullButton");
		Assert.Contains("PopupTitle: Insufficient Rubies", ten);
		Assert.Contains("Purchase rubies now!", ten);
		Run("click NoButton");
		Assert.Contains("Spend 5 rubies", Do("click OnePullButton"));
		Run("click NoButton");
		// Drops the rubies from 49 to 4, below a single pull's 5.
		Save.AddRuby(-45);

		Assert.Contains("PopupTitle: Insufficient Rubies", Do("click OnePullButton"));
		string shop = Do("click YesButton");
		Assert.Contains("== Shop ==", shop);
		Assert.Contains("[SixRubiesButton]\n", shop);
		Assert.DoesNotContain("== Embodifier ==", shop);
		// The UI controller keeps the box as the menu the shop was opened from.
		Assert.Equal("Embodifier", Controllers.GetUIController().lastMenu);
		Assert.Empty(Save.GetStonesInBag());
	}

	[Fact]
	public void ShopSellsAKeyTheEnergyBoosterAndBagSlotsEachWithItsCard()
	{
		Begin(5);
		// A fresh save here has 20 energy, which the last test also asserts, so this leaves 5; the
		// booster's 20 then gives the 25 checked at the end.
		Save.AddEnergy(-15, false);

		Assert.Contains("Purchase silver key for 3 rubies?", Do("click ShopButton", "click SilverKeyButton"));
		string key = Do("click YesButton");
		// The silver key takes 3 of the 5 rubies; while its reward card is up, the energy booster
		// button is off.
		Assert.Contains("RewardText: Silver Key has been added to your inventory!", key);
		Assert.Contains("[EnergyBoosterButton] (off)", key);
		Assert.Contains("[EnergyBoosterButton]\n", Do("click RewardOkButton"));

		Assert.Contains("Purchase energy booster for 1 ruby?", Do("click EnergyBoosterButton"));
		Assert.Contains("You replenished 20 energy!", Do("click YesButton"));
		Run("click RewardOkButton");
		Assert.Contains("Purchase 5 inventory slots for 1 ruby?", Do("click 2_Inventory Slots"));
		Assert.Contains("You received 5 extra inventory slots!", Do("click YesButton"));
		string after = Do("click RewardOkButton");

		// 5 - 3 - 1 - 1 = 0 rubies; energy 5 + 20 = 25; space 20 + 5 = 25; the bag's one item is
		// the silver key, id 1.
		Assert.Contains("Rubies: 0", after);
		Assert.Contains("[2_Inventory Slots]\n", after);
		Assert.Equal(new List<int> { 1 }, Save.GetItemsInBag());
		Assert.Equal(25, Save.GetEnergy());
		Assert.Equal(25, Save.GetInventorySpace());
	}

	[Fact]
	public void KeysNeedAFreeBagCellAndEveryItemEnoughRubies()
	{
		Begin(2);
		// Adds bronze keys (item 0) up to the bag's space, so no item cell is free.
		Save.AddItem(0, Save.GetInventorySpace());
		int items = Save.GetItemsInBag().Count;
		string shop = Do("click ShopButton");
		// A key button takes clicks only while its price is there: bronze 1, silver 3, gold 5.
		Assert.Contains("[BronzeKeyButton]\n", shop);
		Assert.Contains("[SilverKeyButton] (off)", shop);

		// With a full item bag, the bronze key is refused only after Yes, and neither the rubies
		// nor the items change.
		string full = Do("click BronzeKeyButton", "click YesButton");
		Assert.Contains("PopupTitle: Insufficient Space", full);
		Assert.Contains("[BronzeKeyButton]\n", full);
		Assert.Equal(2, Save.GetRubyCount());
		Assert.Equal(items, Save.GetItemsInBag().Count);
		// The refusal, opened by the Yes that closed the question, stays until its Ok.
		Assert.DoesNotContain("PopupTitle", Do("click OkButton"));
		// A full bag does not stop bag slots from being bought.
		Assert.Contains("5 extra inventory slots", Do("click 2_Inventory Slots", "click YesButton"));
		Run("click RewardOkButton");

		// Cancelling spends nothing and gives the buttons back.
		string cancelled = Do("click EnergyBoosterButton", "click NoButton");
		Assert.Contains("[EnergyBoosterButton]\n", cancelled);
		Assert.Equal(1, Save.GetRubyCount());
		// One ruby was left after the slots; this takes it to 0, so the booster's price cannot be
		// met.
		Save.AddRuby(-1);
		string poor = Do("click EnergyBoosterButton", "click YesButton");
		Assert.Contains("PopupTitle: Insufficient Rubies", poor);
		Assert.Contains("[EnergyBoosterButton]\n", poor);
		Assert.Equal(20, Save.GetEnergy());
	}

	[Fact]
	public void AQuestionCardOrRewardTappedAwayWhileItGrowsIsGone()
	{
		Begin(60);
		Run("click EmbodifierButton");
		// UICamera.Click presses the button without stepping a frame, so the question card is only
		// starting to grow when TapWhileGrowing taps No.
		UICamera.Click(GameHost.Find("OnePullButton"));
		Assert.DoesNotContain("GeneralPopup", TapWhileGrowing("NoButton"));

		Run("click OnePullButton", "click YesButton", "wait 2", "swipe 0 100");
		Assert.DoesNotContain("DictionaryPopup", TapWhileGrowing("DictionaryOkButton"));

		Run("click BackButton", "click ShopButton", "click 2_Inventory Slots");
		UICamera.Click(GameHost.Find("YesButton"));
		Assert.DoesNotContain("RewardPopup", TapWhileGrowing("RewardOkButton"));
	}

	[Fact]
	public void EachRubyPackStartsAPurchaseThatFailsUnpaid()
	{
		Begin(0);
		Run("click ShopButton", "click ShopTabButton");

		// Each pack is tried with no purchase allowed; each one fails, offers an Ok and leaves its
		// button usable.
		foreach (string pack in new string[] { "OneRubyButton", "SixRubiesButton", "TwelveRubiesButton", "ThirtyRubiesButton", "EightyRubiesButton", "HundredRubiesButton" })
		{
			string failed = Do("click " + pack);
			Assert.Contains("PopupTitle: Purchase Failed!", failed);
			Assert.Contains("You will not be charged", failed);
			Assert.Contains("[" + pack + "]\n", failed);
			Run("click OkButton");
		}
		Assert.Equal(0, Save.GetRubyCount());
	}

	[Fact]
	public void AnAllowedPurchaseCreditsItsRubiesAndShowsTheCardOnce()
	{
		Begin(0);
		Run("click ShopButton", "click ShopTabButton");

		// Each AllowNextPurchase lets one purchase through: the hundred pack credits 175 and the
		// one pack 1, and the six pack after them fails again.
		Unibiller.AllowNextPurchase();
		string paid = Do("click HundredRubiesButton");
		Assert.Contains("RewardText: You received 175 rubies", paid);
		// While the reward card is up, the pack's button is off.
		Assert.Contains("[HundredRubiesButton] (off)", paid);
		Assert.Contains("[HundredRubiesButton]\n", Do("click RewardOkButton"));
		Unibiller.AllowNextPurchase();
		Assert.Contains("You received 1 ruby!", Do("click OneRubyButton"));
		Run("click RewardOkButton");

		Assert.Contains("Purchase Failed!", Do("click SixRubiesButton"));
		Restart();
		// 175 + 1 = 176, read back from the save after a restart.
		Assert.Equal(176, Save.GetRubyCount());
	}
}
