// Stand-in for the Unity engine (UnityEngine): 3D text holding its string and colour.
using System;

namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}
}
