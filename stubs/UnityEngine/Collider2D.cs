// Stand-in for the Unity engine (UnityEngine): a 2D collider; only its enabled switch is used (by NGUI).
using System;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
	}
}
