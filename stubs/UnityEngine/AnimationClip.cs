// Stand-in for the Unity engine (UnityEngine): a blank animation clip with a length in seconds.
using System;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length;
	}
}
