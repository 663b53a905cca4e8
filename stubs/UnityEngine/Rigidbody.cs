// Stand-in for the Unity engine (UnityEngine): a body moved by Physics.Simulate (velocity, drag, gravity, frozen axes).
using System;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public Vector3 velocity;
		public RigidbodyConstraints constraints;
		public bool isKinematic;
		public bool useGravity = true;

		// An impulse, the only mode the scripts use.
		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity = velocity + force / mass;
		}

		// No spin is simulated, so the point of application does not matter.
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
		{
			AddForce(force, mode);
		}

		// 1 on the axes the body may move along, 0 on frozen ones.
		internal Vector3 Free
		{
			get
			{
				return new Vector3((constraints & RigidbodyConstraints.FreezePositionX) != 0 ? 0 : 1,
					(constraints & RigidbodyConstraints.FreezePositionY) != 0 ? 0 : 1,
					(constraints & RigidbodyConstraints.FreezePositionZ) != 0 ? 0 : 1);
			}
		}
	}
}
