// Stand-in for the Unity engine (UnityEngine): a box collider, seen by Physics as the world-aligned box around it.
using System;

namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Vector3 Center { get { return transform.TransformPoint(center); } }

		internal override Vector3 Extents
		{
			get
			{
				Quaternion q = transform.rotation;
				Vector3 h = Vector3.Scale(size, transform.lossyScale) * 0.5f;
				return Abs(q * new Vector3(h.x, 0, 0)) + Abs(q * new Vector3(0, h.y, 0)) + Abs(q * new Vector3(0, 0, h.z));
			}
		}

		static Vector3 Abs(Vector3 v)
		{
			return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
		}
	}
}
