// Stand-in for the Unity engine (UnityEngine): a sphere collider, radius scaled by the largest axis of the object's scale.
using System;

namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override Vector3 Extents { get { return Vector3.one * Radius; } }

		internal override float Radius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}
}
