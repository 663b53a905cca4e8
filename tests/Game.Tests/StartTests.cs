/*
 * Checks a first launch with no save and the reload of a saved game, reading the main menu through
 * "show".
 */
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void NewGameOpensTheMainMenuWithTheTutorialsFirstStep()
	{
		// With no save file, the game starts fresh with negative progress.
		string screen = Run("show");

		Assert.Contains("== MainMenu ==", screen);
		Assert.Contains("PlayerName: Player", screen);
		Assert.Contains("EnergyCount: 20", screen);
		Assert.Contains("Welcome to", screen);
		Assert.True(Save.GetPlayerProgress() < 0);
	}

	[Fact]
	public void SavedGameComesBackAsItWasSaved()
	{
		Save.SetPlayerProgress(5);
		Save.SetPlayerName("Ada");
		Save.AddMinerals(500);
		Save.AddStone(4);
		// The values are written to file here, and Restart reads them back.
		Save.SaveDataToFile();

		Restart();

		string screen = Run("show");
		Assert.Contains("PlayerName: Ada", screen);
		Assert.Contains("MineralCount: 500", screen);
		Assert.Equal(5, Save.GetPlayerProgress());
		Assert.DoesNotContain("Welcome to", screen);
		Assert.Contains(Save.GetStonesInBag(), s => s.rockIndex == 4);
	}
}
