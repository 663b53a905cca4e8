// Stand-in for the Unity engine (UnityEngine): seeded random numbers with Unity's range rules.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random(0);

		internal static void SetSeed(int seed)
		{
			rng = new System.Random(seed);
		}

		// The int form excludes max.
		public static int Range(int min, int max)
		{
			if (min == max)
				return min;
			return min < max ? rng.Next(min, max) : rng.Next(max + 1, min + 1);
		}

		// The float form includes max.
		public static float Range(float min, float max)
		{
			double t = rng.Next(0, int.MaxValue) / (double)(int.MaxValue - 1);
			return (float)(min + (max - min) * t);
		}
	}
}
