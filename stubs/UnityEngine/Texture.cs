// Stand-in for the Unity engine (UnityEngine): base of textures (blank placeholders here).
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
	}
}
