// Stand-in for the Unity engine (UnityEngine): game time, advancing by Engine.FrameTime each frame; real time also counts app pauses.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime
		{
			get { return Engine.FrameTime; }
		}

		public static float time
		{
			get { return (float)(Engine.frames * (double)Engine.FrameTime); }
		}

		public static int frameCount
		{
			get { return Engine.frames; }
		}

		public static float realtimeSinceStartup
		{
			get { return time + Engine.pausedSeconds; }
		}
	}
}
