// Stand-in for Unity's Social API as Google Play Games serves it: keeps each board's reported scores and each achievement's progress, prints each achievement report, and answers callbacks with true.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Social
	{
		// Scores in the order reported, by leaderboard id (the code does not say which end of a board is best),
		// and progress in percent by achievement id.
		public static Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();
		public static Dictionary<string, double> progress = new Dictionary<string, double>();

		static Social()
		{
			Engine.Resetting += () =>
			{
				scores.Clear();
				progress.Clear();
			};
		}

		public static void ReportProgress(string achievementID, double percent, Action<bool> callback)
		{
			double kept;
			progress.TryGetValue(achievementID, out kept);
			progress[achievementID] = Math.Max(kept, percent);
			Console.WriteLine("Achievement " + achievementID + ": " + percent + "%");
			callback(true);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!scores.ContainsKey(board))
				scores[board] = new List<long>();
			scores[board].Add(score);
			callback(true);
		}
	}
}
