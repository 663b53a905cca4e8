/*
 * Tests persisted progress and settings by saving a game through Save, editing save.txt where time
 * must seem to pass, reloading with Restart and matching the text printed by the "show" command.
 * Saved builds a game past the tutorial and writes it to file. MoveStamp only has an effect when
 * it runs between that save and the Restart that reads it. Timed energy and battle points are
 * advanced with "wait" and "pause" commands, so each expected count and timer follows from the
 * game seconds that have passed.
 */
using System;
using System.Globalization;
using System.IO;
using Xunit;

// Levels, timed energy and battle points, the player's name, sound and app pauses, reset and the
// ruby cheat.
public class ProgressAndSettingsTests : GameTest
{
	// The first story stage, won in two swipes by a team of final forms at level 30.
	static readonly string[] StartFirstStage = { "click PlayButton", "click Penguin Training Grounds", "wait 8" };
	static readonly string[] WinTurns = { "swipe 0 300", "wait 15", "swipe 0 240", "wait 15" };

	// A saved game past the tutorial with a team of three; setup changes it before the save.
	void Saved(Action setup)
	{
		// A new game has negative progress while in the tutorial, so setting 5 keeps the tutorial
		// screens away.
		Save.SetPlayerProgress(5);
		for (int i = 0; i < 3; i++)
			Save.GetEquiped()[i] = new RockData(2 + 3 * i, 30, true);
		// setup runs after the defaults so it can override them, and before the save so that
		// Restart loads its changes.
		setup();
		Save.SaveDataToFile();
	}

	// Moves a stamp in the save file by minutes (back: the player was away that long).
	void MoveStamp(string stamp, double minutes)
	{
		string path = Path.Combine(saveDir, "save.txt");
		string[] lines = File.ReadAllLines(path);
		// FindIndex returns -1 when no line starts with the stamp, and the next line then throws,
		// so the stamp must already be in the saved file.
		int i = Array.FindIndex(lines, line => line.StartsWith(stamp + "="));
		// The text after "stamp=" is read as a round-trip ISO time. Subtracting 17 minutes makes
		// the game see 17 minutes away, and a negative value moves the stamp ahead of the clock.
		DateTime date = DateTime.Parse(lines[i].Substring(stamp.Length + 1), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
		lines[i] = stamp + "=" + date.AddMinutes(-minutes).ToString("o", CultureInfo.InvariantCulture);
		File.WriteAllLines(path, lines);
	}

	string Show(params string[] commands)
	{
		// Returns the screen as printed after all the commands have run.
		Run(commands);
		return Run("show");
	}

	string Taps(string button, int taps)
	{
		// Each tap is a separate click, so the game counts every one.
		for (int i = 0; i < taps; i++)
			Run("click " + button);
		return Run("show");
	}

	// Job 4 ---------------------------------------------------------------------------------

	[Fact]
	public void BattleExpFillsTheBarToLevelSevenWithItsRewardsAndTeamCostPopup()
	{
		// 1000 exp plus the 115 the stage pays makes 1115, which the test expects to reach level
		// 7.
		Saved(() => Save.SetPlayerExp(1000));
		Restart();

		Run(StartFirstStage);
		Assert.Contains("ExpReward: 115", Show(WinTurns));
		string menu = Show("click EndMatchContinueButton");
		Assert.Contains("PlayerLevel: 7", menu);
		Assert.Contains("Level Up", menu);
		// Energy is back at 20 here even though starting the stage cost energy.
		string popup = Show("wait 2");
		Assert.Contains("PopupMessage: Your team cost limit has increased to 4!", popup);
		Assert.Contains("EnergyCount: 20", popup);
		string card = Show("click OkButton");
		Assert.Contains("RewardText: You received 1 ruby!", card);
		Assert.Contains("RubyCount: 1", card);
		// The bare newline after the button matches a play button without "(off)", so the menu is
		// usable again.
		Assert.Contains("[PlayButton]\n", Show("click RewardOkButton"));
	}

	[Fact]
	public void LevelsEightNineAndTenGiveMaxEnergyASlotAStoneAndTheTenthLevelBonus()
	{
		// 1250 saved plus 470 queued makes 1720, enough for three levels. The queue is applied
		// after start-up.
		Saved(() => { Save.SetPlayerExp(1250); Save.AddExpToQueue(470); });
		Restart();

		Assert.Contains("RewardText: Maximum energy limit increased by 1", Show("wait 8"));
		Assert.Equal(10, Save.GetPlayerLevel());
		Assert.Contains("PopupMessage: Your team cost limit has increased to 6!", Show("click RewardOkButton"));
		// Max and current energy both end at 26, so the level-ups also fill energy to the new
		// maximum.
		Assert.Equal(26, Save.GetMaxEnergy());
		Assert.Equal(26, Save.GetEnergy());
		Assert.Equal(21, Save.GetInventorySpace());
		Assert.Contains(Save.GetStonesInBag(), stone => stone.rockIndex == 30);
	}

	[Fact]
	public void ExpLandingExactlyOnTheNextLevelLevelsUpWithItsReward()
	{
		// 150 exp lands exactly on level 2, so reaching the threshold is enough to level up.
		Saved(() => Save.AddExpToQueue(150));
		Restart();

		string screen = Show("wait 3");
		Assert.Contains("PlayerLevel: 2", screen);
		Assert.Contains("RewardText: Maximum energy limit increased by 1", screen);
	}

	[Fact]
	public void ExpShortOfTheNextLevelOnlyFillsTheBar()
	{
		Saved(() => Save.AddExpToQueue(100));
		Restart();

		string screen = Show("wait 3");
		Assert.Contains("PlayerLevel: 1", screen);
		// 100 of level 2's 150 exp is 66.7%, printed rounded as 67%.
		Assert.Contains("ExpBar: 67%", screen);
		Assert.DoesNotContain("Popup", screen);
		Assert.DoesNotContain("Level Up", screen);
		Assert.Contains("[PlayButton]\n", screen);
		// The queue is emptied even when no level is gained.
		Assert.Equal(0, Save.GetQueuedPlayerExp());
	}

	// Job 5 ---------------------------------------------------------------------------------

	[Fact]
	public void EnergyComesBackEachFiveMinutesAndABattlePointEachHour()
	{
		Saved(() => { });
		Restart();
		// What starting a stage and an online battle take.
		Save.AddEnergy(-6, false);
		Save.AddBattlePoints(-1);

		string screen = Show("wait 1");
		// 20 − 6 = 14. One second into the five-minute period the timer reads 4:59, which is
		// matched by its "4:5" prefix.
		Assert.Contains("EnergyCount: 14", screen);
		Assert.Contains("EnergyTimer: 4:5", screen);
		// With one point spent, the third battle point slot shows as empty.
		Assert.Contains("BattlePoint3: battle point0", screen);
		// 300 seconds complete one period, so energy reaches 15 and the timer starts over.
		screen = Show("wait 300");
		Assert.Contains("EnergyCount: 15", screen);
		Assert.Contains("EnergyTimer: 4:5", screen);
		Assert.Contains("EnergyCount: 16", Show("wait 300"));
		// 3601 seconds have passed in all. The last 3000 would add ten points, but energy stops at
		// 20, and the full hour has returned the battle point.
		screen = Show("wait 3000");
		Assert.Contains("EnergyCount: 20", screen);
		Assert.Contains("BattlePoint3: battle point1", screen);
	}

	[Fact]
	public void TimeAwayIsCreditedAtTheNextStartUpToTheMaxima()
	{
		Saved(() => { Save.AddEnergy(-6, false); Save.AddBattlePoints(-3); });
		// 17 minutes are three 5-minute periods plus 2 minutes, so energy rises from 14 to 17 and
		// about 3 minutes remain, shown as 2:5x.
		MoveStamp("energyStamp", 17);
		// 190 minutes cover three hours, which brings the battle points back to 3.
		MoveStamp("battlePointStamp", 190);
		Restart();

		string screen = Run("show");
		Assert.Contains("EnergyCount: 17", screen);
		Assert.Contains("EnergyTimer: 2:5", screen);
		Assert.Equal(3, Save.GetBattlePoints());
	}

	[Fact]
	public void AStampAheadOfTheClockStartsAgainFromNow()
	{
		Saved(() => Save.AddEnergy(-6, false));
		// A negative shift puts the stamp an hour in the future. The reload adds no points and
		// starts the five-minute period over from now.
		MoveStamp("energyStamp", -60);
		Restart();

		string screen = Run("show");
		Assert.Contains("EnergyCount: 14", screen);
		Assert.Contains("EnergyTimer: 4:5", screen);
	}

	[Fact]
	public void PointsDueAwayFromTheMainMenuComeOnReturningToIt()
	{
		Saved(() => Save.AddEnergy(-6, false));
		Restart();

		// 600 seconds in the shop earn two points, which are only credited once the main menu
		// shows again.
		Run("click ShopButton", "wait 600");
		Assert.Equal(14, Save.GetEnergy());
		Assert.Contains("EnergyCount: 16", Show("click BackButton"));
	}

	[Fact]
	public void SpendingFromFullRestartsTheClockAndFullEnergyHidesTheTimer()
	{
		Saved(() => { });
		// The aged stamp would owe points, but energy is already full, so nothing is added and no
		// timer shows.
		MoveStamp("energyStamp", 62);
		Restart();
		Assert.DoesNotContain("EnergyTimer", Run("show"));

		Save.AddEnergy(-1, false);
		// The period counts from the spend, not from the old stamp: 300 − 200 = 100 seconds, shown
		// as 1:40.
		Assert.Contains("EnergyTimer: 1:40", Show("wait 200"));
		Assert.Equal(19, Save.GetEnergy());
		// 110 more seconds pass the 300 mark, so the point returns, energy is full and the timer
		// is hidden.
		Assert.DoesNotContain("EnergyTimer", Show("wait 110"));
		Assert.Equal(20, Save.GetEnergy());
	}

	[Fact]
	public void TheTutorialGivesNoTimedPoints()
	{
		// No save is made, so this is a new game still in the tutorial.
		Save.AddEnergy(-6, false);

		string screen = Show("wait 400");
		Assert.Contains("Welcome to", screen);
		Assert.Contains("EnergyCount: 14", screen);
		Assert.DoesNotContain("EnergyTimer", screen);
	}

	// Job 6 ---------------------------------------------------------------------------------

	[Fact]
	public void TheNamePopupRenamesThePlayer()
	{
		Saved(() => { });
		Restart();

		// The input starts out holding the current name.
		Assert.Contains("NameInput input: \"Player\"", Show("click NameButton"));
		Run("type NameInput Ada Lovelace");
		Assert.Contains("PlayerName: Ada Lovelace", Show("click YesButton"));
		// The name survives a reload from file, so the rename was saved.
		Restart();
		Assert.Equal("Ada Lovelace", Save.GetPlayerName());
	}

	[Fact]
	public void NoKeepsTheName()
	{
		Saved(() => { });
		Restart();

		Run("click NameButton", "type NameInput Ada");
		// No closes the popup without applying the typed text.
		string screen = Show("click NoButton");
		Assert.Contains("PlayerName: Player", screen);
		Assert.DoesNotContain("NameInput", screen);
	}

	// Job 7 ---------------------------------------------------------------------------------

	[Fact]
	public void SoundOffInBattleSilencesTheLevelUpButNotTheMusic()
	{
		Saved(() => Save.SetPlayerExp(1000));
		Restart();

		Run(StartFirstStage);
		// Sound is turned off from the in-battle options before the winning turns.
		Run("click OptionsButton", "click SoundOffButton", "click ResumeButton");
		Run(WinTurns);
		string menu = Show("click EndMatchContinueButton");
		Assert.Contains("PlayerLevel: 7", menu);
		// The music is still listed among the sounds while the level-up sound is not.
		Assert.Contains("sounds: Menu Music", menu);
		Assert.DoesNotContain("Level Up", menu);
	}

	[Fact]
	public void SoundsOnAgainPlayAndAnAppPauseCountsForTheEnergy()
	{
		Saved(() => Save.AddEnergy(-6, false));
		Restart();
		AudioControllerScript audio = Controllers.GetAudioController();

		audio.TurnOffSounds();
		audio.PlayVictorySound();
		Assert.DoesNotContain("Victory", Run("show"));
		audio.TurnOnSounds();
		audio.PlayVictorySound();
		Assert.Contains("Victory", Run("show"));

		// A 100-second app pause counts as time passed: 300 − 100 = 200 seconds, less the moments
		// spent in setup, shows as 3:1x.
		Assert.Contains("EnergyTimer: 3:1", Show("pause 100"));
		// 700 seconds in all make two periods (14 → 16) plus the same 100-second remainder, so the
		// timer reads 3:1x again.
		string screen = Show("pause 600");
		Assert.Contains("EnergyCount: 16", screen);
		Assert.Contains("EnergyTimer: 3:1", screen);
	}

	// Job 8 ---------------------------------------------------------------------------------

	[Fact]
	public void TwentyOneCheatTapsGiveFiveRubiesAndTenResetTapsStartANewGame()
	{
		Saved(() => Save.SetPlayerName("Ada"));
		Restart();

		// Twenty taps give nothing, and the 21st gives five rubies.
		Assert.Contains("RubyCount: 0", Taps("CheatButton", 20));
		Assert.Contains("RubyCount: 5", Taps("CheatButton", 1));
		// The O key is expected to leave the rubies unchanged.
		Assert.Contains("RubyCount: 5", Run("key O", "show"));
		// Nine reset taps leave the game as it is, and the tenth starts a new one.
		Assert.Contains("PlayerName: Ada", Taps("ResetButton", 9));
		string screen = Taps("ResetButton", 1);
		Assert.Contains("PlayerName: Player", screen);
		Assert.Contains("RubyCount: 0", screen);
		Assert.Contains("Welcome to", screen);
		Restart();
		// Progress is still negative after a reload, so the reset was written to the save.
		Assert.True(Save.GetPlayerProgress() < 0);
	}

	[Fact]
	public void EachButtonKeepsItsOwnCountThatAMenuChangeClears()
	{
		Saved(() => Save.SetPlayerName("Ada"));
		Restart();

		Taps("ResetButton", 9);
		// Changing menu and coming back clears the nine reset taps, so one more tap does not
		// reset.
		Run("click InventoryButton", "click BackButton");
		Assert.Contains("PlayerName: Ada", Taps("ResetButton", 1));
		// The cheat taps leave the reset count alone: 1 + 8 reset taps make nine, and the next one
		// resets.
		Assert.Contains("RubyCount: 0", Taps("CheatButton", 20));
		Assert.Contains("PlayerName: Ada", Taps("ResetButton", 8));
		Assert.Contains("PlayerName: Player", Taps("ResetButton", 1));
	}
}
