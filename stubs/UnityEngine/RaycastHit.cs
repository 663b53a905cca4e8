// Stand-in for the Unity engine (UnityEngine): what a raycast hit.
using System;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider;
		public float distance;

		// The rigidbody's transform when the collider belongs to one, else the collider's own.
		public Transform transform
		{
			get
			{
				Rigidbody body = Physics.Body(collider);
				return body != null ? body.transform : collider.transform;
			}
		}
	}
}
