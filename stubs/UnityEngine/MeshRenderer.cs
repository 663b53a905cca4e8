// Stand-in for the Unity engine (UnityEngine): a mesh renderer (state only).
using System;

namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
