// Stand-in for the Unity engine (UnityEngine): a 2D texture (blank placeholder).
using System;

namespace UnityEngine
{
	public class Texture2D : Texture
	{
	}
}
