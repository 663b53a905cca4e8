// Stand-in for the Unity engine (UnityEngine): a GUI skin; only its label style is used.
using System;

namespace UnityEngine
{
	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle();
	}
}
