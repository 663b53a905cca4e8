// Stand-in for the Unity engine (UnityEngine): axes a rigidbody may not move or turn on.
using System;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezePosition = 14,
		FreezeRotation = 112
	}
}
