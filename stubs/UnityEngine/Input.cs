// Stand-in for the Unity engine (UnityEngine): keys, mouse and touch that the host feeds for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static Touch touch;
		internal static bool mouseDown, mouseUp;

		public static Vector3 mousePosition { get; internal set; }
		public static int touchCount { get; internal set; }

		public static bool GetKey(KeyCode key)
		{
			return keys.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keys.Contains(key);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && mouseDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && mouseUp;
		}

		public static Touch GetTouch(int index)
		{
			return touch;
		}

		internal static void Clear()
		{
			keys.Clear();
			touchCount = 0;
			mouseDown = mouseUp = false;
		}
	}
}
