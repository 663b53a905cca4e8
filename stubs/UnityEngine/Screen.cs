// Stand-in for the Unity engine (UnityEngine): the screen of a phone in landscape.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width
		{
			get { return 1280; }
		}

		public static int height
		{
			get { return 720; }
		}
	}
}
