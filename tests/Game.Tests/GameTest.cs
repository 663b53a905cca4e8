using System;
using System.IO;
using UnityEngine;

// Starts the host's scene on a new save folder for each test, and ends it after.
public abstract class GameTest : IDisposable
{
	protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Directory.CreateDirectory(saveDir);
		GameHost.Start(saveDir, 1);
	}

	protected string Run(params string[] commands)
	{
		string output = "";
		foreach (string command in commands)
		{
			output += GameHost.Execute(command) + "\n";
		}
		return output;
	}

	protected void Restart()
	{
		GameHost.Start(saveDir, 1);
	}

	protected static SaveControllerScript Save
	{
		get { return Controllers.GetSaveController(); }
	}

	// Taps a popup's button on the first frame it is drawn, while the popup still grows; returns the screen once settled.
	protected string TapWhileGrowing(string button)
	{
		for (int i = 0; i < 300 && !Run("click " + button).StartsWith("clicked"); i++)
			Engine.Frame();
		return Run("show");
	}

	// Every stone weighs 1 in DescriptionScript, so a test raises one stone's weight to go over a team cost limit.
	protected static void SetStoneWeight(int stone, int weight)
	{
		int[] weights = (int[])typeof(DescriptionScript).GetField("stoneWeight", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Controllers.GetDescriptions());
		weights[stone] = weight;
	}

	public void Dispose()
	{
		Engine.Reset();
		Directory.Delete(saveDir, true);
	}
}
