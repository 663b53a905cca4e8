// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI; nothing is drawn headless.
using System;

namespace UnityEngine
{
	public static class GUI
	{
		public static GUISkin skin = new GUISkin();

		public static void DrawTexture(Rect position, Texture image)
		{
		}

		public static void Label(Rect position, string text)
		{
		}
	}
}
