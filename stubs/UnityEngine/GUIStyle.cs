// Stand-in for the Unity engine (UnityEngine): a GUI text style.
using System;

namespace UnityEngine
{
	public class GUIStyle
	{
		public int fontSize;
	}
}
