// Stand-in for Google Play Games (PlayGamesPlatform): keeps incremental achievement steps and prints each report, answers callbacks with true, and prints a board's kept scores for ShowLeaderboardUI.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance { get; private set; }

		// Steps reported so far, by achievement id.
		public Dictionary<string, int> steps = new Dictionary<string, int>();

		static PlayGamesPlatform()
		{
			Instance = new PlayGamesPlatform();
			Engine.Resetting += () => Instance = new PlayGamesPlatform();
		}

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			int kept;
			this.steps.TryGetValue(achievementID, out kept);
			this.steps[achievementID] = kept + steps;
			Console.WriteLine("Achievement " + achievementID + ": +" + steps + " step(s), " + this.steps[achievementID] + " in all");
			callback(true);
		}

		public void ShowLeaderboardUI(string lbId)
		{
			List<long> kept;
			if (Social.scores.TryGetValue(lbId, out kept))
				Console.WriteLine("Leaderboard " + lbId + ": " + string.Join(", ", kept));
			else
				Console.WriteLine("Leaderboard " + lbId + ": no scores");
		}
	}
}
