/*
 * Plays the legendary challenges and online mode through the text host and checks what they
 * report. That covers end messages, scores posted to Social.scores under each leaderboard id,
 * achievement progress in Social.progress and steps in PlayGamesPlatform.Instance.steps. Player
 * writes a save with a chosen progress, level, battle points and team, then restarts on it, and
 * Challenge walks the menus into a challenge's battle. Play then swipes the current stone at the
 * first enemy still standing on each turn until the wanted screen appears. Enemies and Reds put
 * the expected and the shown enemy lists into one format, so whole lineups compare as strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using GooglePlayGames;
using UnityEngine;
using Xunit;

// The legendary challenges (survival, puzzle, all random), their leaderboards, online play with
// the Pandaro fallback, and achievements.
public class ChallengeAndOnlineTests : GameTest
{
	/// <summary>
	/// Leaderboard ids, used as keys into Social.scores and matched in the lines the leaderboard
	/// buttons print.
	/// </summary>
	const string SurvivalBoard = "YOUR_LEADERBOARD_ID", PuzzleBoard = "LEADERBOARD_ID", RandomBoard = "LEADERBOARD_ID_PLACEHOLDER";

	// A saved player at the given story progress and level with the given team (level-70 stones, but
	// stone 0 at level 1, a weak team; -1 an empty slot), battle points spent down to bp; the game is
	// started again on that save.
	void Player(int progress, int level, int bp, params int[] team)
	{
		Save.SetPlayerProgress(progress);
		Save.SetPlayerExp(Save.GetLevelExp(level));
		// Adds the difference to land on bp exactly: with 5 points held and bp 3, it adds -2.
		Save.AddBattlePoints(bp - Save.GetBattlePoints());
		List<RockData> stones = new List<RockData>();
		foreach (int id in team)
			stones.Add(new RockData(id, id == 0 ? 1 : 70, true));
		Save.NewEquipedList(stones);
		Save.SaveDataToFile();
		Restart();
	}

	// Three level-70 legendary stones.
	void Veteran()
	{
		Player(72, 10, 3, 29, 26, 23);
	}

	// From the main menu to the battle of a legendary challenge card.
	void Challenge(string mode)
	{
		// The last six-second wait gives the battle time to come up before the caller reads the
		// screen.
		Run("click PlayButton", "wait 2", "pick ClusterList Legendary Challenges", "click " + mode, "wait 6");
	}

	// Plays as a player does: on each turn swipes the stone to play at the first living enemy, until done;
	// then gives what came up (a popup) the second it takes to open.
	string Play(Func<string, bool> done)
	{
		// Bounded at 300 steps, so a battle that never reaches the wanted screen throws with that
		// screen instead of running on.
		for (int i = 0; i < 300; i++)
		{
			string screen = Run("show");
			if (done(screen))
				return screen + Run("wait 1");
			// The stone whose turn it is carries the "<- to play" marker after its coordinates.
			Match me = Regex.Match(screen, @"at (-?\d+),(-?\d+)  <- to play");
			// The line must end in coordinates, so an enemy printed as dead (its line ends in
			// "dead") is skipped and the first living red is chosen.
			Match foe = Regex.Match(screen, @"^  red\d.* at (-?\d+),(-?\d+)\r?$", RegexOptions.Multiline);
			if (screen.Contains("(Your Turn)") && me.Success && foe.Success)
				Run("swipe " + (Int(foe, 1) - Int(me, 1)) + " " + (Int(foe, 2) - Int(me, 2)));
			else
				Run("wait 1");
		}
		throw new Exception("the battle did not get there: " + Run("show"));
	}

	static int Int(Match m, int group)
	{
		return int.Parse(m.Groups[group].Value);
	}

	/// <summary>
	/// Text of the first Legendary…Text label, trimmed; it is an empty string when the screen has
	/// no such label, which the tests read as not yet ended.
	/// </summary>
	static string Ended(string screen)
	{
		return Regex.Match(screen, @"Legendary\w+Text: (.*)").Groups[1].Value.Trim();
	}

	static int Count(string screen, string pattern)
	{
		return Regex.Matches(screen, pattern, RegexOptions.Multiline).Count;
	}

	// What the stand-in services print to the console while the commands run.
	string Printed(params string[] commands)
	{
		// Console.Out is put back in finally, so it is restored even when a command throws.
		TextWriter was = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try { Run(commands); }
		finally { Console.SetOut(was); }
		return printed.ToString();
	}

	/// <summary>
	/// Builds the stage's enemy list in the form Reds cuts from a battle screen, for example "red1
	/// &lt;name&gt; lv 70  red2 …", with two spaces after each entry.
	/// </summary>
	static string Enemies(int stage)
	{
		string lines = "";
		List<RockData> enemies = Controllers.GetStageController().GetStageEnemyList(stage);
		for (int i = 0; i < enemies.Count; i++)
			lines += "red" + (i + 1) + " " + Controllers.GetDescriptions().GetName(enemies[i].rockIndex, true) + " lv " + enemies[i].rockLevel + "  ";
		return lines;
	}

	static string Reds(string screen)
	{
		string lines = "";
		// Takes each red line up to where HP begins, so the two lists can be compared as whole
		// strings.
		foreach (Match m in Regex.Matches(screen, @"^  (red\d .* lv \d+  )HP", RegexOptions.Multiline))
			lines += m.Groups[1].Value;
		return lines;
	}

	// ---------------------------------------------------------------- survival

	[Fact]
	public void SurvivalFightsTheStoryStagesWaveByWaveAndConcedingReportsPartialCredit()
	{
		Veteran();
		Challenge("Survival Mode");
		string screen = Run("show");
		Assert.Contains("BattleEnemyName: Wave: 1", screen);
		Assert.Equal(10, Save.GetEnergy());
		// Wave 1 is story stage 34, and wave 2 below is stage 35.
		Assert.Equal(Enemies(34), Reds(screen));

		screen = Play(s => s.Contains("Starting Wave 2"));
		Assert.Contains("PopupTitle: Survival", screen);
		Assert.Contains("You have defeated this wave.", screen);
		Assert.Equal(Enemies(35), Reds(screen));

		// The new wave starts over: its number shows and the player moves first.
		screen = Run("click OkButton", "wait 2", "show");
		Assert.Contains("BattleEnemyName: Wave: 2", screen);
		Assert.Contains("(Your Turn)", screen);
		// Plays on until some enemy of wave 2 is dead and the turn is back with the player, so a
		// partial kill is on the board at the concession.
		screen = Play(s => s.Contains("dead") && s.Contains("(Your Turn)"));
		// Share of this wave's enemies that are dead; 1 of 3 gives 0.333.
		float killed = (float)Count(screen, @"^  red.*dead\r?$") / Count(screen, @"^  red\d");
		screen = Run("click OptionsButton", "click ConcedeButton", "show");
		Assert.Equal("You have been defeated on Wave 2.", Ended(screen));
		// The score is (waves cleared + that share) × 100: with 1 of 3 killed, (1 + 0.333) × 100
		// truncates to 133.
		Assert.Equal(new long[] { (long)((1 + killed) * 100) }, Social.scores[SurvivalBoard]);
		Assert.Contains("== MainMenu ==", Run("click EndMatchContinueButton", "wait 3", "show"));
	}

	[Fact]
	public void SurvivalIsClosedBeforeStoryProgress72()
	{
		Player(71, 10, 3, 28);
		string said = Run("click PlayButton", "wait 2", "pick ClusterList Legendary Challenges");
		// Before progress 72 the Legendary Challenges entry is missing from the cluster list, and
		// the pick command reports that.
		Assert.Contains("has no item 'Legendary Challenges'", said);
	}

	[Fact]
	public void SurvivalClearingTheLastStoryStageCompletesTheChallenge()
	{
		Veteran();
		Challenge("Survival Mode");
		// Waves 1 to 37 counted as won: the run stands at its last wave.
		SurvivalModeController survival = Controllers.GetSurvivalController();
		// Calling LoadNewWave 37 times moves the run from wave 1 to wave 38, and IncreaseWins
		// records the 37 already won. KillAllEnemy then clears the board, so Play only waits for
		// the ending.
		for (int wave = 1; wave < 38; wave++)
			survival.LoadNewWave();
		survival.IncreaseWins(37);
		Controllers.GetSceneController().KillAllEnemy();
		string screen = Play(s => Ended(s) != "");
		Assert.Equal("You have completed all the stages in this challenge!", Ended(screen));
		// 38 waves at 100 each: the last wave, cleared, counts in full.
		Assert.Equal(new long[] { 3800 }, Social.scores[SurvivalBoard]);
	}

	// A level-1 stone against the challenge's enemies: beaten in battle.
	[Theory]
	[InlineData("Survival Mode", "You have been defeated on Wave 1.", SurvivalBoard)]
	[InlineData("Puzzle Mode", "You have been defeated.\n Try again next time!", null)]
	public void LosingAChallengeInBattle(string mode, string message, string board)
	{
		Player(72, 10, 3, 0);
		Challenge(mode);
		string screen = Play(s => Ended(s) != "");
		// Line breaks in a label print as " / " on the screen, so the expected message is
		// converted the same way.
		Assert.Equal(message.Replace("\n", " / "), Ended(screen));
		if (board == null)
		{
			// A lost puzzle posts no score to any board.
			Assert.Empty(Social.scores);
		}
		else
		{
			// Partial credit: the share of this wave's enemies killed.
			float killed = (float)Count(screen, @"^  red.*dead\r?$") / Count(screen, @"^  red\d");
			// With no wave cleared, the score is the share alone; 1 of 3 killed gives 33.
			Assert.Equal(new long[] { (long)(killed * 100) }, Social.scores[board]);
		}
	}

	// ---------------------------------------------------------------- puzzle and leaderboards

	[Fact]
	public void PuzzleCountsTurnsAndReportsThemOnAWinThenEachCardShowsItsBoard()
	{
		Veteran();
		Challenge("Puzzle Mode");
		string screen = Run("show");
		Assert.Contains("BattleEnemyName: Turn: 1", screen);
		Assert.Equal(Enemies(58), Reds(screen));
		Play(s => s.Contains("BattleEnemyName: Turn: 2"));

		screen = Play(s => Ended(s) != "");
		// Reads the turn count from the final screen, then expects both the message and the puzzle
		// score to carry that same number.
		string turns = Regex.Match(screen, @"BattleEnemyName: Turn: (\d+)").Groups[1].Value;
		Assert.Equal("You have completed the challenge in " + turns + " turns.", Ended(screen));
		Assert.Equal(new long[] { long.Parse(turns) }, Social.scores[PuzzleBoard]);

		Run("click EndMatchContinueButton", "wait 3", "click PlayButton", "wait 2", "pick ClusterList Legendary Challenges");
		// Each card's leaderboard button prints its board; only the puzzle board has a score, the
		// one just posted.
		Assert.Contains("Leaderboard " + PuzzleBoard + ": " + turns, Printed("click Puzzle Mode/LeaderboardButton"));
		Assert.Contains("Leaderboard " + SurvivalBoard + ": no scores", Printed("click Survival Mode/LeaderboardButton"));
		Assert.Contains("Leaderboard " + RandomBoard + ": no scores", Printed("click All Random Battle/LeaderboardButton"));
	}

	[Fact]
	public void AStoryWinAfterALegendaryWinShowsTheVictoryPanelAlone()
	{
		Veteran();
		// In debug mode, LeftShift+E ends the current battle: first the puzzle, then a story
		// battle at Orc Training Grounds.
		Controllers.GetGameController().DebugMode = true;
		Challenge("Puzzle Mode");
		Run("key LeftShift+E", "wait 8", "click EndMatchContinueButton", "wait 3", "click PlayButton", "wait 2", "click Orc Training Grounds", "wait 6");
		string screen = Run("key LeftShift+E", "wait 8", "show");
		Assert.Contains("VictoryText: Victory!", screen);
		// Ended is empty: no legendary ending text from the puzzle appears on the story victory
		// panel.
		Assert.Equal("", Ended(screen));
	}

	// ---------------------------------------------------------------- all random

	[Fact]
	public void AllRandomPitsThreeRandomFinalFormsAgainstFiveAndCountsTheWin()
	{
		Veteran();
		Challenge("All Random Battle");
		string screen = Run("show");
		Assert.Contains("BattleEnemyName: Wins: 0", screen);
		// Three of the player's stones and five enemies, all at level 70.
		Assert.Equal(3, Count(screen, @"^  blue\d \(yours\) .* lv 70 "));
		Assert.Equal(5, Count(screen, @"^  red\d .* lv 70 "));
		// Both sides hold only final forms, which are ids leaving 2 when divided by 3.
		foreach (RockControllerScript stone in Controllers.GetSceneController().GetBlueRocks())
			Assert.Equal(2, stone.rockData.rockIndex % 3);
		foreach (RockControllerScript stone in Controllers.GetSceneController().GetRedRocks())
			Assert.Equal(2, stone.rockData.rockIndex % 3);

		screen = Play(s => Ended(s) != "");
		Assert.Equal("You have completed the challenge 1 times.", Ended(screen));
		Assert.Equal(new long[] { 1 }, Social.scores[RandomBoard]);
		Run("click EndMatchContinueButton", "wait 3");
		Restart();
		// The win count is read after a restart, so it was saved.
		Assert.Equal(1, Save.GetAllRandomWins());
	}

	// ---------------------------------------------------------------- online play

	[Fact]
	public void OnlineWithNoChallengerFallsBackToADuelWithPandaro()
	{
		Veteran();
		Assert.Contains("Spend 1 Battle Point", Run("click OnlineButton", "show"));
		string screen = Run("click YesButton", "show");
		// The Battle Point is taken when Yes is pressed: 3 - 1 = 2.
		Assert.Equal(2, Save.GetBattlePoints());
		Assert.Contains("PopupMessage: Searching for challenger", screen);
		Assert.Contains("[CancelButton]", screen);
		// After 9.5 seconds of searching with no challenger, the game falls back to Pandaro.
		Assert.Contains("No challengers found! /  / Challenging Pandaro to a duel!", Run("wait 9.5", "show"));

		screen = Run("wait 9", "show");
		Assert.Contains("BattleEnemyName: Pandaro", screen);
		// Pandaro fields three to five level-70 stones.
		Assert.InRange(Count(screen, @"^  red\d .* lv 70 "), 3, 5);

		screen = Play(s => s.Contains("== EndMatchPopup =="));
		Assert.Contains("VictoryText: Victory!", screen);
		// The duel pays 100 minerals and no experience; the spent point is not refunded, and no
		// achievement step is counted.
		Assert.Contains("MineralReward: 100", screen);
		Assert.Contains("ExpReward: 0", screen);
		screen = Run("click EndMatchContinueButton", "wait 3", "show");
		Assert.Contains("MineralCount: 100", screen);
		Assert.Contains("EnergyCount: 23", screen);
		Assert.Equal(2, Save.GetBattlePoints());
		Assert.Empty(PlayGamesPlatform.Instance.steps);
	}

	[Theory]
	[InlineData(9, 28, 3, "You need to be level 10 to participate in online battles!")]
	[InlineData(10, -1, 3, "You must equip at least 1 monsterstone to participate in online play!")]
	[InlineData(10, 28, 0, "You require Battle Points to challenge players from parallel realms.")]
	public void OnlineIsRefused(int level, int stone, int bp, string message)
	{
		// Each row breaks one condition: level 9 instead of 10, an empty team (-1), or no battle
		// points.
		Player(72, level, bp, stone);
		string screen = Run("click OnlineButton", "show");
		Assert.Contains(message, screen);
		Assert.Contains("[OkButton]", screen);
		Assert.Equal(bp, Save.GetBattlePoints());
		// After Ok nothing searches, even past the time a search would take.
		Assert.DoesNotContain("Searching", Run("click OkButton", "wait 12", "show"));
	}

	[Fact]
	public void OnlineIsRefusedATeamOverItsCostLimit()
	{
		Player(72, 10, 3, 28);
		// Every stone weighs 1 in the game's data, so one is made heavier than the level-10 limit of 6.
		SetStoneWeight(28, 7);
		Assert.Contains("Your team weight is over the allowed limit!", Run("click OnlineButton", "show"));
		Assert.Equal(3, Save.GetBattlePoints());
	}

	[Fact]
	public void OnlineConnectsThenSearchesAndCancellingRefundsTheBattlePoint()
	{
		Veteran();
		Run("click OnlineButton");
		// Clicking without running a frame, then stepping exactly one frame, catches the
		// connecting message before the search text replaces it.
		UICamera.Click(GameHost.Find("YesButton"));
		Engine.Frame();
		Assert.StartsWith("Entering dimensional rift", Controllers.GetUIController().PopUpMenu.message.text);
		Assert.Contains("Searching for challenger", Run("wait 1", "show"));
		Assert.Equal(2, Save.GetBattlePoints());

		string screen = Run("click CancelButton", "wait 12", "show");
		// Cancelling gives the point back (2 to 3) and disconnects, and no Pandaro fallback or
		// other popup follows.
		Assert.Equal(3, Save.GetBattlePoints());
		Assert.False(PhotonNetwork.connected);
		Assert.DoesNotContain("Pandaro", screen);
		Assert.DoesNotContain("== GeneralPopup ==", screen);
	}

	// ---------------------------------------------------------------- achievements

	[Fact]
	public void ClearingTheLastStageOfTrialsOfAWarriorUnlocksWarrior()
	{
		// Moves the save to the next cluster before Player writes it and restarts, so the
		// restarted game is in that cluster.
		Save.MoveToNextCluster();
		Player(23, 10, 3, 28, 25, 22);
		Run("click PlayButton", "wait 2", "pick ClusterList Trials of a Warrior", "click " + Controllers.GetStageController().GetStageName(23), "wait 6");
		Play(s => s.Contains("VictoryText: Victory!"));
		// Winning alone unlocks nothing; the achievement comes once Continue leads on to the
		// completion message.
		Assert.Empty(Social.progress);

		string screen = Run("click EndMatchContinueButton", "wait 6", "show");
		Assert.Contains("You have completed Trials of a Warrior!", screen);
		Assert.Equal(100.0, Social.progress["ACHIEVEMENT_ID_WARRIOR"]);
	}

	// Checked each time the main menu opens.
	[Theory]
	[InlineData(50, 4, "ACHIEVEMENT_ID_HOARDER")]
	[InlineData(1, 5, "ACHIEVEMENT_ID_LEGENDARY")]
	[InlineData(49, 4, null)]
	public void MainMenuUnlocksHoarderAndLegendary(int stones, int id, string achievement)
	{
		// Stones go into the save before Player writes it and restarts, so the first main menu
		// after the restart sees them.
		for (int i = 0; i < stones; i++)
			Save.AddStone(id);
		Player(10, 10, 3, 28);
		// 50 copies of stone 4 unlock Hoarder and 49 unlock nothing; a single stone 5, a final
		// form, unlocks Legendary.
		Assert.Equal(achievement == null ? new string[0] : new[] { achievement }, Social.progress.Keys);
	}

	// Only a battle against another player counts (the Pandaro duel above does not): both ends of it
	// count an online battle, a win also a gladiator step.
	[Fact]
	public void OnlineBattleEndsStepTenPvpAndGladiator()
	{
		Veteran();
		// Sets online play directly and calls the end screens, with no battle played.
		Controllers.GetGameController().isOnlinePlay = true;
		Controllers.GetUIController().ShowDefeat();
		Assert.Equal(new Dictionary<string, int> { { "ACHIEVEMENT_ID_TEN_PVP", 1 } }, PlayGamesPlatform.Instance.steps);
		Controllers.GetUIController().ShowVictory(new int[0, 2], new int[5, 2], 0, 0, 0);
		// Steps add up per achievement: the defeat gave one pvp step, and the victory a second one
		// plus the first gladiator step.
		Assert.Equal(new Dictionary<string, int> { { "ACHIEVEMENT_ID_TEN_PVP", 2 }, { "ACHIEVEMENT_ID_GLADIATOR", 1 } }, PlayGamesPlatform.Instance.steps);
	}
}
