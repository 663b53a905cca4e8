/*
 * Plays the tutorial and the story battles through the text host, waiting on screen text rather
 * than fixed times. Until polls the screen one game second at a time. Ok, Reward, SwipeAt and Play
 * all use it to wait for their text before they click or swipe. Story writes a save past the
 * tutorial with a chosen progress, cluster and level-10 team, then reloads it. The tutorial tests
 * instead save a negative progress that names the step to resume. Debug mode must be on before a
 * battle so that LeftShift+E wins it and LeftShift+F loses it.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The tutorial, the battle menu's story stages and the end of a battle, played through the host.
// Battles are won and lost with the scene's debug keys (GameController.DebugMode, as `--debug` sets it).
public class TutorialAndStoryTests : GameTest
{
	public TutorialAndStoryTests()
	{
		// Turns on the debug keys for the game started without a reload; Story sets them again
		// after its own reload.
		Controllers.GetGameController().DebugMode = true;
	}

	// Plays until the screen shows text (bounded), lets it settle and returns the screen.
	string Until(string text)
	{
		// Polls at most 30 times, one game second apart, before the test fails.
		for(int i = 0; i < 30; i++)
		{
			string screen = Run("show");
			if(screen.Contains(text))
			{
				// The screen returned is the one from before this extra second, which lets the
				// screen settle before the next command.
				Run("wait 1");
				return screen;
			}
			Run("wait 1");
		}
		// Assert.Fail throws with the current screen, so the return below is never reached.
		Assert.Fail("never showed '" + text + "':\n" + Run("show"));
		return null;
	}

	void Ok(string step)
	{
		Until(step);
		// The host answers an accepted click with text containing "clicked", so a refused click
		// fails here.
		Assert.Contains("clicked", Run("click TutorialOkButton"));
	}

	void Reward(string card)
	{
		Until(card);
		Assert.Contains("clicked", Run("click RewardOkButton"));
	}

	// Swipes the active stone at a stone, aimed by the screen points that show prints.
	void SwipeAt(string stone)
	{
		// The active stone's line ends with "<- to play" right after its screen point.
		string screen = Until("<- to play");
		Vector2 from = Point(screen, @"at (\d+),(\d+)  <- to play");
		// The stone name goes into the pattern as it is, so it must hold no regex symbols.
		Vector2 to = Point(screen, stone + @" .* at (\d+),(\d+)");
		// The swipe is the offset from the active stone to the target: from 100,200 to 300,250 it
		// sends "swipe 200 50".
		Run("swipe " + (to.x - from.x) + " " + (to.y - from.y));
	}

	static Vector2 Point(string screen, string pattern)
	{
		Match m = Regex.Match(screen, pattern);
		Assert.True(m.Success, pattern + " not in:\n" + screen);
		// Groups 1 and 2 are the x and y digits.
		return new Vector2(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value));
	}

	// A game past the tutorial at story progress and cluster, level 10, Dragonstone and Cubstone equipped.
	void Story(int progress, int cluster)
	{
		Save.SetPlayerProgress(progress);
		// Cluster 1 needs no moves, and cluster 2 needs one.
		for(int i = 1; i < cluster; i++)
		{
			Save.MoveToNextCluster();
		}
		// Exp is set exactly to level 10's threshold.
		Save.SetPlayerExp(Save.GetLevelExp(10));
		// Stone 0 shows in battle as the Baby Dragonstone and stone 12 as the Cubstone.
		Save.NewEquipedList(new List<RockData> { new RockData(0, 10, true), new RockData(12, 10, true) });
		Save.SaveDataToFile();
		Restart();
		// Debug mode is set again on the reloaded game, as the constructor does.
		Controllers.GetGameController().DebugMode = true;
		// Waits for the main menu with an enabled play button.
		Until("[PlayButton]\n");
	}

	// Starts a stage of a cluster from the battle menu and plays until the player's first turn.
	string Play(string cluster, string stage)
	{
		// Picking the cluster in the list makes its stages the buttons clicked next.
		Run("click PlayButton", "pick ClusterList " + cluster);
		Assert.Contains("clicked", Run("click " + stage));
		// Returns the battle screen at the player's first turn.
		return Until("(Your Turn)");
	}

	// ------------------------------------------------------------------ the tutorial

	[Fact]
	public void NewGameGoesThroughTheTutorialToItsPartingAdvice()
	{
		Ok("Welcome to Monster Stones Player!");
		Ok("you need a monster stone!");
		Ok("Here have this one");
		Reward("Baby Dragonstone has been added");

		// first battle: one hit, the enemy's turn, a second hit, then the rest
		Ok("SWIPE your STONES at the CORRECT ANGLE");
		Ok("BLUE health bars");
		Ok("RED health bars");
		Ok("Swipe your stone at the ENEMY to damage them");
		// Aims the active stone at enemy red1, using the points the screen shows.
		SwipeAt("red1");
		Ok("Now it is the ENEMYS turn");
		Ok("HIGHLIGHTED IN BLUE");
		Until("Attack the ENEMY again!");
		SwipeAt("red1");
		Ok("Defeat ALL ENEMIES to WIN");
		// LeftShift+E wins the battle at once in debug mode.
		Run("key LeftShift+E");
		Until("Victory!");
		Run("click EndMatchContinueButton");
		Ok("Good job you leveled up!");
		Reward("Maximum energy limit increased by 1");

		// the inventory: a Cubstone to equip
		Ok("You deserve another POWERFUL monster stone!");
		Reward("Cubstone has been added");
		string screen = Until("Tap on the Inventory button");
		// While the tutorial asks for the inventory, the play button is off.
		Assert.Contains("[PlayButton] (off)", screen);
		Run("click InventoryButton");
		Ok("You can see your dragonstone EQUIPPED above");
		Until("Drag your cubstone into an empty equipment slot");
		// Drags the stone listed as 12_1 into the empty second slot, which later shows up as stone
		// 12 equipped.
		Run("drag 12_1 EquipSlot2");

		// second battle: a kill, and its loot
		Ok("Let us dive right into another battle!");
		Ok("Each turn only one of your equipped stones will ACTIVATE");
		Run("key LeftShift+E");
		Ok("RARE ITEMS may drop!");
		screen = Until("Victory!");
		// The Expstone is this battle's drop, listed among the rewards.
		Assert.Contains("RewardIcon: Exp_0", screen);
		Run("click EndMatchContinueButton");
		Reward("You received an extra inventory slot!");

		// fusion: the Expstone powers up the Dragonstone
		Until("Tap on the Inventory Button");
		// Selects the stone listed as 00_1 and opens power-up; the next steps fuse the Expstone
		// into it.
		Run("click InventoryButton", "click 00_1", "click PowerUpButton");
		Until("Tap on the EXPSTONE");
		Run("click Exp_0");
		Until("Tap on the fuse button!");
		Run("click FuseButton", "click YesButton");
		Ok("Your monster stone has leveled up!");

		// third battle: an ability
		Until("TAP on one of your monster stones to see its ability!");
		// Tapping the second team stone opens its ability card.
		Run("tap blue2");
		Until("When hit by an ally");
		Run("click DictionaryOkButton");
		Until("SWIPE your DRAGONSTONE onto your CUBSTONE");
		SwipeAt("blue2");
		Ok("Superb!");
		Run("key LeftShift+E");
		Until("Victory!");
		Controllers.GetGameController().DebugMode = false;
		Run("click EndMatchContinueButton");
		Reward("You received 1 ruby!");

		// the box: rubies, one pull and a swipe
		Ok("super student starter pack!");
		Reward("You received 7 rubies");
		Until("Tap on the Pandaro button");
		Run("click EmbodifierButton");
		Until("Tap on the One Pull button");
		Run("click OnePullButton", "click YesButton");
		Until("Swipe to pull the lever!");
		Run("swipe 0 -300");
		Until("Trainee Pandastone");
		Run("click DictionaryOkButton");
		Ok("you got a full team of monster stones now!");
		Until("You have completed the tutorial! Adventures unlocked!");
		Run("click OkButton");
		screen = Until("Parting Advice!");

		// Progress 0 marks the tutorial as finished.
		Assert.Equal(0, Save.GetPlayerProgress());
		Assert.Contains("[PlayButton]\n", screen);
		// The 1 and 7 rubies received make 8, and the one pull leaves 3.
		Assert.Contains("RubyCount: 3", screen);
		// The third slot holds -1 because it is empty, and the fusion has raised the Dragonstone
		// to level 2.
		Assert.Equal(new int[] { 0, 12, -1 }, Save.GetEquipedRockIDData());
		Assert.Equal(2, Save.GetEquiped()[0].GetCurrentLevel());
		// Stone 39 is the one the pull gave.
		Assert.Contains(Save.GetStonesInBag(), s => s.rockIndex == 39);
	}

	// A game reloaded in the middle of the tutorial starts again at the head of its section.
	[Theory]
	[InlineData(9, "Welcome to Monster Stones", 0)]
	[InlineData(17, "You deserve another POWERFUL monster stone!", 180)]
	[InlineData(24, "Now let us practice LEVELING UP", 360)]
	[InlineData(32, "visit the almighty Pandaro", 540)]
	public void ReloadedTutorialRestartsItsSection(int step, string shown, int exp)
	{
		// Progress holds the step negated. Stone 5 is added to see whether the section's stones
		// are handed out again.
		Save.SetPlayerProgress(-step);
		Save.AddStone(5);
		Save.SaveDataToFile();
		Restart();

		string screen = Until(shown);
		// Each section restarts with the exp it began with, 180 more per section.
		Assert.Equal(exp, Save.GetPlayerExp());
		if(step == 17)
		{
			// the section's stones are given again: the bag holds only the new Cubstone
			Assert.Equal(new int[] { 12 }, Save.GetStonesInBag().ConvertAll(s => s.rockIndex).ToArray());
		}
		if(step == 32)
		{
			// The 8 rubies are the 1 from the third battle plus the 7 from the starter pack.
			Assert.Contains("RubyCount: 8", screen);
		}
	}

	[Fact]
	public void EscapeDuringTheTutorialShowsAReminderUntilItIsClosed()
	{
		// Step 15 is the start of the inventory section; its OK and reward lead up to the
		// inventory request.
		Save.SetPlayerProgress(-15);
		Save.SaveDataToFile();
		Restart();
		Ok("You deserve another POWERFUL monster stone!");
		Reward("Cubstone has been added");
		Until("Tap on the Inventory button");
		// Escape opens a reminder popup, and OK closes it.
		Assert.Contains("PopupTitle: Tutorial In Progress", Run("key Escape", "show"));
		Assert.DoesNotContain("GeneralPopup", Run("click OkButton", "show"));
	}

	[Fact]
	public void TutorialRefusesWhatItsStepDoesNotAskFor()
	{
		Save.SetPlayerProgress(-15);
		Save.SaveDataToFile();
		Restart();
		Ok("You deserve another POWERFUL monster stone!");
		Reward("Cubstone has been added");
		string screen = Until("Tap on the Inventory button");
		// A step that asks for a button tap shows no tutorial OK button, and other menu buttons
		// are off.
		Assert.DoesNotContain("[TutorialOkButton]", screen);
		Assert.Contains("[ShopButton] (off)", screen);

		Run("click InventoryButton", "click 00_1");
		screen = Until("You can see your dragonstone EQUIPPED above");
		// Only the equip step is allowed here, so power-up and sell are off.
		Assert.Contains("[PowerUpButton] (off)", screen);
		Assert.Contains("[SellButton] (off)", screen);
		Run("click BackButton");
		screen = Until("Please finish the tutorial tasks to move on");
		Assert.Contains("== Inventory ==", screen);
		// Back is refused with a message, the screen stays on the inventory and progress stays at
		// step 17.
		Assert.Equal(-17, Save.GetPlayerProgress());
	}

	// ------------------------------------------------------------------ choosing a story stage

	[Fact]
	public void PlayListsTheClustersStagesAndStartsAnUnlockedOne()
	{
		// Progress 10 in cluster 2 leaves its first stage open and its second locked.
		Story(10, 2);
		string screen = Run("click PlayButton", "show");
		Assert.Contains("ClusterName: Trials of a Warrior", screen);
		Assert.Contains("items: Warrior Training Grounds | Trials of a Warrior | Special Dungeons", screen);
		Assert.Contains("[PlayStage] \"Warrior Trial 1\"\n  EnergyCost: 7\n  EnergyIcon: energy\n  Enemy1: Mummy_0\n  Enemy2: Mummy_0\n  Enemy3: Panther_0", screen);
		Assert.Contains("[PlayStage] \"Warrior Trial 2\" (off)\n  LockIcon: lock\n  Enemy1: Vampire_0", screen);
		// A locked stage refuses the click.
		Assert.Contains("takes no clicks", Run("click Warrior Trial 2"));

		screen = Run("pick ClusterList Special Dungeons", "show");
		// The special dungeon stage shows a key icon and is off.
		Assert.Contains("[PlayStage] \"Gold Evolvestone Farm\" (off)\n  KeyIcon: key gold Flat", screen);
		screen = Run("pick ClusterList Warrior Training Grounds", "show");
		// Stages of the earlier cluster stay open, with no lock.
		Assert.Contains("[PlayStage] \"Skeleton Training Grounds\"\n  EnergyCost: 6", screen);
		Assert.DoesNotContain("LockIcon", screen);

		Run("pick ClusterList Trials of a Warrior");
		screen = Run("click Warrior Trial 1", "show");
		Assert.Contains("== LoadingScreen ==", screen);
		// The 7-energy stage takes its cost as it starts: 20 − 7 = 13.
		Assert.Equal(13, Save.GetEnergy());
		screen = Until("(Your Turn)");
		// The team keeps level 10, and the enemies shown are at level 10 too.
		Assert.Contains("blue1 (yours) Baby Dragonstone lv 10", screen);
		Assert.Contains("blue2 (yours) Cubstone lv 10", screen);
		Assert.Contains("red1 Mummystone lv 10", screen);
		Assert.Contains("red3 Cubstone lv 10", screen);
	}

	[Fact]
	public void StageRefusesAnEmptyTeamAnOvercostTeamAndTooLittleEnergy()
	{
		Story(1, 1);
		// Keeps a copy of the team to equip again below.
		List<RockData> team = new List<RockData>(Save.GetEquiped());
		Save.NewEquipedList(new List<RockData>());
		Run("click PlayButton", "click Penguin Training Grounds");
		Until("Visit your inventory to equip a monsterstone");
		Assert.Contains("== Inventory ==", Run("click OkButton", "show"));

		// every stone weighs 1 and the slots follow the limit, so only a heavier stone goes over it
		Save.NewEquipedList(team);
		// At level 10 the team cost limit is 6, as the level-up test shows, so stones weighing 1
		// and 6 make 7 and go over it.
		SetStoneWeight(12, 6);
		Run("click BackButton", "click PlayButton", "click Penguin Training Grounds");
		Until("Your team cost is over the allowed limit!");
		Assert.Contains("== Inventory ==", Run("click OkButton", "show"));
		// The weight is set back to 1 so that the next refusal comes from energy alone.
		SetStoneWeight(12, 1);

		// Sets energy to 5, one short of this stage's cost of 6.
		Save.AddEnergy(5 - Save.GetEnergy(), false);
		Run("click BackButton", "click PlayButton", "click Penguin Training Grounds");
		Until("You do not have sufficient energy, visit the shop to purchase more?");
		Assert.Contains("== Shop ==", Run("click YesButton", "show"));
		// The refusal takes no energy and starts no battle; Yes opens the shop.
		Assert.Equal(5, Save.GetEnergy());
		Assert.DoesNotContain("== Battle", Run("show"));
	}

	// ------------------------------------------------------------------ the end of a battle

	[Fact]
	public void WinningTheClustersLastStageUnlocksTheNextAndPaysItsRubies()
	{
		// Progress 9 in cluster 1 leaves its last stage, Skeleton Training Grounds, still to win.
		Story(9, 1);
		Play("Warrior Training Grounds", "Skeleton Training Grounds");
		Run("key LeftShift+E");
		string screen = Until("Victory!");
		// Only a floor of 15 is checked for the mineral reward, and the shown amount must later
		// match the saved count.
		int minerals = int.Parse(Regex.Match(screen, @"MineralReward: (\d+)").Groups[1].Value);
		Assert.True(minerals >= 15);
		Assert.Contains("ExpReward: 115", screen);
		// At victory the exp is only queued, while progress moves to 10 at once.
		Assert.Equal(115, Save.GetQueuedPlayerExp());
		Assert.Equal(10, Save.GetPlayerProgress());

		Run("click EndMatchContinueButton");
		Until("You have completed Warrior Training Grounds!");
		Run("click OkButton");
		// Completing the cluster pays 3 rubies.
		Reward("You received 3 rubies");
		Assert.Equal(3, Save.GetRubyCount());
		Assert.Equal(minerals, Save.GetMineralCount());
		// Continuing applies the queued 115 on top of level 10's threshold.
		Assert.Equal(Save.GetLevelExp(10) + 115, Save.GetPlayerExp());
		screen = Run("click PlayButton", "show");
		Assert.Contains("ClusterName: Trials of a Warrior", screen);
		Assert.Contains("[PlayStage] \"Warrior Trial 1\"\n", screen);
	}

	// Victory credits the battle's tally once: minerals, stones, keys, rubies and energy; an
	// earlier stage cleared again leaves the progress and pays no cluster rubies.
	[Fact]
	public void VictoryCreditsTheTallyAndAReplayKeepsTheProgress()
	{
		Story(10, 2);
		Play("Warrior Training Grounds", "Skeleton Training Grounds");
		// Values added to the in-battle tally before the win are credited along with the stage's
		// own rewards.
		InGameResourceController tally = Controllers.GetRewardController();
		// Slot 0 holds minerals: 100 here plus at least 15 from the stage gives the floor of 115
		// checked below.
		tally.AddValue(0, 100);
		// The other slots filled here come back as two stones of index 30, item 1, one ruby and
		// two energy.
		tally.AddValue(1, 2);
		tally.AddValue(7, 1);
		tally.AddValue(10, 1);
		tally.AddValue(9, 2);
		// Energy is read after the stage's cost, so the +2 is measured from this value.
		int energy = Save.GetEnergy();
		Run("key LeftShift+E");
		string screen = Until("Victory!");
		Assert.Contains("RewardIcon: Exp_0\n", screen);
		Run("click EndMatchContinueButton");
		screen = Until("[PlayButton]\n");

		// Replaying an earlier stage gives no cluster completion, so the single ruby comes only
		// from the tally.
		Assert.DoesNotContain("Cluster Completion", screen);
		Assert.Equal(10, Save.GetPlayerProgress());
		Assert.Equal(2, Save.GetCurrentCluster());
		Assert.Equal(2, Save.GetStonesInBag().FindAll(s => s.rockIndex == 30).Count);
		Assert.Equal(new List<int> { 1 }, Save.GetItemsInBag());
		Assert.Equal(1, Save.GetRubyCount());
		Assert.Equal(energy + 2, Save.GetEnergy());
		Assert.True(Save.GetMineralCount() >= 115);
	}

	[Fact]
	public void DefeatGivesNothingAndKeepsTheProgress()
	{
		// Penguin Training Grounds costs 6, so energy falls from 20 to 14 and is not given back on
		// defeat.
		Story(3, 1);
		Play("Warrior Training Grounds", "Penguin Training Grounds");
		// LeftShift+F loses the battle in debug mode.
		Run("key LeftShift+F");
		string screen = Until("DefeatText: Defeat");
		// A defeat shows no rewards and queues no exp.
		Assert.DoesNotContain("MineralReward", screen);
		Run("click EndMatchContinueButton");
		screen = Until("[PlayButton]\n");
		Assert.Contains("MineralCount: 0", screen);
		Assert.Equal(0, Save.GetQueuedPlayerExp());
		Assert.Equal(3, Save.GetPlayerProgress());
		Assert.Equal(14, Save.GetEnergy());
	}
}
