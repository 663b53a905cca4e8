// Stand-in for the Unity engine (UnityEngine): position, rotation, scale and the parent/child hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		Vector3 pos = new Vector3(0, 0, 0);
		Quaternion rot = Quaternion.identity;
		Vector3 scale = new Vector3(1, 1, 1);

		public Vector3 localPosition
		{
			get { return pos; }
			set { pos = value; }
		}

		public Quaternion localRotation
		{
			get { return rot; }
			set { rot = value; }
		}

		public Vector3 localScale
		{
			get { return scale; }
			set { scale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return rot.eulerAngles; }
			set { rot = Quaternion.Euler(value.x, value.y, value.z); }
		}

		internal Vector3 lossyScale
		{
			get { return parentT == null ? scale : Vector3.Scale(parentT.lossyScale, scale); }
		}

		// A point given in this transform's space, in world space.
		internal Vector3 TransformPoint(Vector3 local)
		{
			// This stub scales by lossyScale, the plain product of the local scales, and then
			// rotates. Unity applies each parent's scale in that parent's own rotated frame, so
			// results differ when a non-uniform scale sits above a rotated child.
			return position + rotation * Vector3.Scale(local, lossyScale);
		}

		public Vector3 position
		{
			get { return parentT == null ? pos : parentT.TransformPoint(pos); }
			set
			{
				if (parentT == null)
					pos = value;
				else
					pos = Div(Quaternion.Inverse(parentT.rotation) * (value - parentT.position), parentT.lossyScale);
			}
		}

		public Quaternion rotation
		{
			get { return parentT == null ? rot : parentT.rotation * rot; }
			set { rot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				Vector3 s = lossyScale;
				if (parentT != null)
					parentT.children.Remove(this);
				parentT = value;
				if (value != null)
					value.children.Add(this);
				position = p;
				rotation = r;
				scale = value == null ? s : Div(s, value.lossyScale);
				Engine.RefreshTree(go);
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public void Translate(Vector3 translation)
		{
			position = position + rotation * translation;
		}

		// Componentwise a / b, where a zero scale gives zero.
		static Vector3 Div(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}
}
