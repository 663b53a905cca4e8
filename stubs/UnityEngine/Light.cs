// Stand-in for the Unity engine (UnityEngine): a light holding its intensity.
using System;

namespace UnityEngine
{
	public class Light : Behaviour
	{
		public float intensity = 1f;
	}
}
