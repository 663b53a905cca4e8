// Stand-in for the Unity engine (UnityEngine): base of the colliders; a sphere or a world-aligned box to Physics.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;

		// World-space bounding box.
		public Bounds bounds
		{
			get { return new Bounds(Center, Extents * 2f); }
		}

		internal virtual Vector3 Center { get { return transform.position; } }
		internal virtual Vector3 Extents { get { return Vector3.zero; } }

		// The world radius for a sphere; below 0 for a box.
		internal virtual float Radius { get { return -1f; } }
	}
}
