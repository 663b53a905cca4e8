using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// A game past the tutorial with a team equipped, and the player's moves in its battles.
public abstract class BattleTest : GameTest
{
	protected static GameControllerScript Game
	{
		get { return Controllers.GetGameController(); }
	}

	// Saves progress, level 10 (five slots) and the team as (stone id, level) pairs, then restarts on that save.
	protected void Team(int progress, params int[] stones)
	{
		Save.SetPlayerProgress(progress);
		Save.SetPlayerExp(Save.GetLevelExp(10));
		List<RockData> team = new List<RockData>();
		for(int i = 0; i < stones.Length; i += 2)
		{
			team.Add(new RockData(stones[i], stones[i + 1], true));
		}
		Save.NewEquipedList(team);
		Save.SaveDataToFile();
		Restart();
	}

	// Starts a story stage with the team, and plays until the first stone may be swiped.
	protected string Battle(string stage, params int[] stones)
	{
		Team(9, stones);
		Run("click PlayButton", "click " + stage);
		return WaitForTurn();
	}

	// Plays until the player may swipe again, and returns the screen then.
	protected string WaitForTurn()
	{
		for(int i = 0; i < 40; i++)
		{
			string screen = Run("wait 1", "show");
			if(screen.Contains("(Your Turn)"))
			{
				return screen;
			}
		}
		Assert.Fail("the player's turn never came");
		return null;
	}

	// Swipes the active stone at a stone, aimed by the screen points that show prints; returns the screen after.
	protected string Swipe(string at)
	{
		string screen = Run("show");
		Vector2 from = Point(screen, "<- to play");
		Vector2 to = Point(screen, at + " ");
		return Run("swipe " + (to.x - from.x) + " " + (to.y - from.y), "show");
	}

	static Vector2 Point(string screen, string line)
	{
		Match m = Regex.Match(screen, "^(?=.*" + Regex.Escape(line) + ").* at (\\d+),(\\d+)", RegexOptions.Multiline);
		Assert.True(m.Success, line + " not in " + screen);
		return new Vector2(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value));
	}
}

public class BattleTests : BattleTest
{
	[Fact]
	public void StoryBattleLoadsTakesTurnsAndDropsLootIntoTheChest()
	{
		Team(5, 0, 5, 9, 5, 12, 5);

		string loading = Run("click PlayButton", "click Orc Training Grounds", "show");
		Assert.Contains("== LoadingScreen ==", loading);
		Assert.Contains("LoadingTip: tip. ", loading);
		Assert.NotNull(GameObject.Find("Terrain_0(Clone)"));
		Assert.Contains("blue1 (yours) Baby Dragonstone lv 5  HP 116/116", loading);
		Assert.Contains("red2 Orcstone lv 7  HP 37/37", loading);
		Assert.Equal(14, Save.GetEnergy());

		string turn = WaitForTurn();
		Assert.Contains("blue1 (yours) Baby Dragonstone lv 5  HP 116/116  at 391,192  <- to play", turn);
		string hit = Swipe("red1");
		Assert.Contains("[TreasureChest]", hit);
		Assert.Contains("red1 Orcstone lv 7  HP 13/37", hit);
		Assert.Contains("texts: -24 Health, Bloodlust!", hit);

		// The wounded Orcstone, in bloodlust, hits the nearest of the player's stones; then the next of them is up.
		turn = WaitForTurn();
		Assert.Contains("blue2 (yours) Pigletstone lv 5  HP 82/116  at 515,192  <- to play", turn);

		Swipe("red1");
		Assert.Contains("red1 Orcstone lv 7  HP -11/37", Run("wait 0.5", "show"));
		// Tapped as it fades, it still reaches the chest
		Assert.Contains("+100 Minerals!", Run("wait 2.6", "tap Mineral", "show"));
		Assert.Contains("ChestMinerals: 100", Run("wait 1", "click TreasureChest", "show"));
		Assert.Equal(0, Save.GetMineralCount());
	}

	[Fact]
	public void ABattleWonByASwipeLeavesTheNextBattlesTurnTimerToRun()
	{
		Battle("Penguin Training Grounds", 5, 70);
		Swipe("red1");
		WaitForTurn();
		Swipe("red2");
		Assert.Contains("VictoryText: Victory!", Run("wait 8", "show"));
		Run("click EndMatchContinueButton", "wait 3", "click PlayButton", "click Penguin Training Grounds");
		WaitForTurn();
		Assert.Contains("Turn Ending", Run("wait 994", "show"));
	}

	[Fact]
	public void CritsHitOneAndAHalfAndRepeatedHitsOnAStoneDiminish()
	{
		Battle("Penguin Training Grounds", 0, 5, 9, 5, 12, 5);

		// A seed whose first draw is a crit (RockData: one hit in ten)
		int seed = 0;
		do
		{
			Engine.Seed(++seed);
		} while(Random.Range(0f, 1f) >= 0.1f);
		Engine.Seed(seed);
		Assert.Contains("texts: -36 Health", Swipe("red1"));

		// Each further hit on a stone in a turn halves; ability damage passes whole and counts no hit.
		RockControllerScript stone = Game.redRocks[1];
		Assert.Equal(new int[] { 4, 2, 1, 4 }, Hits(stone, false, false, false, true));
		// A new turn starts over, and a DR debuff lets one more hit through whole.
		stone.EndOfTurnEvent();
		stone.SetDiminishingReturnsDebuff(1, false);
		Assert.Equal(new int[] { 4, 4, 2 }, Hits(stone, false, false, false));
	}

	// What each 4 point hit takes off the stone (true: ability damage)
	static int[] Hits(RockControllerScript stone, params bool[] ability)
	{
		return System.Array.ConvertAll(ability, a =>
		{
			int hitpoints = stone.hitpoints;
			stone.TakeDamage(4, false, null, a);
			return hitpoints - stone.hitpoints;
		});
	}

	[Fact]
	public void AnEndPanelTappedAwayWhileItGrowsIsGone()
	{
		Battle("Penguin Training Grounds", 0, 5);
		Run("wait 1", "click OptionsButton");
		UICamera.Click(GameHost.Find("ConcedeButton"));
		string menu = TapWhileGrowing("EndMatchContinueButton");
		Assert.Contains("== MainMenu ==", menu);
		Assert.DoesNotContain("EndMatchPopup", menu);
	}

	[Fact]
	public void OptionsResumeOrConcede()
	{
		Battle("Penguin Training Grounds", 0, 5, 9, 5, 12, 5);
		Assert.Contains("[ResumeButton]", Run("wait 1", "click OptionsButton", "show"));
		string resumed = Run("click ResumeButton", "show");
		Assert.DoesNotContain("[ConcedeButton]", resumed);
		Assert.Contains("(Your Turn)", resumed);
		Assert.Contains("[ConcedeButton]", Run("key Escape", "show"));
		string conceded = Run("click ConcedeButton", "show");
		Assert.Contains("DefeatText: Defeat", conceded);
		Assert.DoesNotContain("[ConcedeButton]", conceded);
	}

	[Fact]
	public void TapOnAStoneShowsItsDescriptionAndSoDoesATooQuickSwipe()
	{
		Battle("Penguin Training Grounds", 0, 5, 9, 5, 12, 5);

		string tapped = Run("tap blue2", "show");
		Assert.Contains("StoneTitle: Pigletstone", tapped);
		Assert.Contains("AbilityText: When hit by an ally, heals all other friendly units!", tapped);
		string flicked = Run("click DictionaryOkButton", "swipe 0 343 0.1", "show");
		Assert.Contains("StoneTitle: Penguinstone", flicked);
		Assert.Contains("blue1 (yours) Baby Dragonstone lv 5  HP 116/116  at 391,192  <- to play", flicked);
	}

	[Fact]
	public void DebugKeysKillAndLoadTheDebugStageOnlyInDebugMode()
	{
		Battle("Penguin Training Grounds", 0, 5, 9, 5, 12, 5);
		Assert.DoesNotContain("dead", Run("key Keypad1", "key LeftShift+E", "show"));

		Game.DebugMode = true;
		Assert.Contains("red1 Penguinstone lv 1  HP 0/25  at 391,535  dead", Run("key Keypad1", "show"));
		Assert.Contains("DefeatText: Defeat", Run("key LeftShift+F", "wait 5", "show"));

		string debugStage = Run("click EndMatchContinueButton", "key L", "show");
		Assert.Contains("blue5 (yours) Adult Dragonstone lv 70", debugStage);
		Assert.Contains("red2 King Penguinstone lv 70", debugStage);
		WaitForTurn();
		Assert.Contains("VictoryText: Victory!", Run("key LeftShift+E", "wait 8", "show"));
	}

	[Fact]
	public void SpecialDungeonTakesAKeyAndItsStonesBurstIntoLoot()
	{
		Save.AddItem(0, 1);
		Team(5, 5, 70, 5, 70, 5, 70);
		Run("click PlayButton", "pick ClusterList Special Dungeons", "click Bronze Mineralstone Farm");
		Assert.Empty(Save.GetItemsInBag());
		Assert.Equal(20, Save.GetEnergy());

		string turn = WaitForTurn();
		Assert.Contains("red3 Bronze Mineralstone lv 30  HP 108/108", turn);
		// Each kill throws its drop and its ability's mineral balls; every piece of each burst is tapped at once.
		int burst = 0;
		for(int i = 1; i <= 3; i++)
		{
			if(i > 1)
			{
				WaitForTurn();
			}
			Swipe("red" + i);
			string loot = Regex.Match(Run("wait 0.5", "show"), "loot \\(tap NAME\\): (.*)").Groups[1].Value;
			Assert.StartsWith("Mineral, Mineral, Mineral", loot);
			foreach(GameObject go in Engine.SceneObjects())
			{
				ResourceObjectController piece = go.GetComponent<ResourceObjectController>();
				burst += piece != null && piece.collider.enabled ? piece.value : 0;
			}
			Assert.DoesNotContain("loot (tap NAME)", Run("tap " + loot.Replace(",", ""), "show"));
		}
		string victory = Run("wait 5", "show");
		Assert.Contains("VictoryText: Victory!", victory);
		Assert.Contains("MineralReward: " + (burst + 10), victory);
		Assert.Contains("ExpReward: 0", victory);
	}

	[Fact]
	public void EachDungeonOpensOnlyWithItsKey()
	{
		Team(5, 5, 70);
		string locked = Run("click PlayButton", "pick ClusterList Special Dungeons", "show");
		Assert.Contains("[PlayStage] \"Bronze Expstone Farm\" (off)", locked);
		Assert.Contains("takes no clicks", Run("click Bronze Expstone Farm"));

		Save.AddItem(1, 1);
		string silver = Run("wait 0.1", "show");
		Assert.Contains("[PlayStage] \"Bronze Expstone Farm\" (off)", silver);
		Assert.Contains("[PlayStage] \"Silver Evolvestone Farm\"\n", silver);
		Assert.Contains("[PlayStage] \"Gold Evolvestone Farm\" (off)", silver);
		Run("click Silver Evolvestone Farm");
		Assert.Empty(Save.GetItemsInBag());
		// Stages past 48 stand on the second terrain.
		Assert.NotNull(GameObject.Find("Terrain_1(Clone)"));
		Assert.Contains("red3 Advanced Evolvestone lv 50", Run("show"));
	}

	[Fact]
	public void ChestShowsTheLootAndVictoryGivesItOnce()
	{
		Save.AddItem(0, 1);
		Team(5, 5, 70, 5, 70, 5, 70);
		Run("click PlayButton", "pick ClusterList Special Dungeons", "click Bronze Expstone Farm");
		WaitForTurn();
		Swipe("red1");
		Assert.Contains("texts: +1 Exp Stone!\n", Run("wait 0.5", "tap BronzeExp", "show"));
		// No key drops in this game's loot, so one is put in the tally as a pickup would.
		Controllers.GetRewardController().AddValue((int)OBJECTS.BRONZEKEY, 1);

		for(int i = 0; i < 2; i++)
		{
			string chest = Run("wait 1", "click TreasureChest", "show");
			Assert.Contains("RewardIcon: Exp_0\n  Count: x1", chest);
			Assert.Contains("RewardIcon: key bronze Flat\n  Count: x1", chest);
			Run("click CloseChestButton");
		}
		Assert.Empty(Save.GetStonesInBag());
		Assert.Empty(Save.GetItemsInBag());

		Game.DebugMode = true;
		Assert.Contains("VictoryText: Victory!", Run("key LeftShift+E", "wait 5", "show"));
		Assert.Single(Save.GetStonesInBag(), s => s.rockIndex == 30);
		Assert.Equal(new int[] { 0 }, Save.GetItemsInBag());
	}
}
