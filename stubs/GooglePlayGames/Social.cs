// Stand-in for Unity's Social API as Google Play Games serves it: keeps each board's best score and each achievement's progress, and answers callbacks with true.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Social
	{
		// Best score by leaderboard id, and progress in percent by achievement id.
		public static Dictionary<string, long> scores = new Dictionary<string, long>();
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
			callback(true);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			long best;
			if (!scores.TryGetValue(board, out best) || score > best)
				scores[board] = score;
			callback(true);
		}
	}
}
