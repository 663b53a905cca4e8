// Stand-in for the Unity engine (UnityEngine): a screen rectangle.
using System;

namespace UnityEngine
{
	public struct Rect
	{
		public Rect(float x, float y, float width, float height)
		{
		}
	}
}
