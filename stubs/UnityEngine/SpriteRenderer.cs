// Stand-in for the Unity engine (UnityEngine): a sprite renderer holding its tint.
using System;

namespace UnityEngine
{
	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}
}
