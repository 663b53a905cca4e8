// Stand-in for the Unity engine (UnityEngine): how Rigidbody.AddForce applies its vector.
using System;

namespace UnityEngine
{
	public enum ForceMode
	{
		Impulse = 1
	}
}
