// Stand-in for the Unity engine (UnityEngine): a point where two colliders touch.
using System;

namespace UnityEngine
{
	public struct ContactPoint
	{
		public Vector3 point;
	}
}
