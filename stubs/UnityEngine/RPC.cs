// Stand-in for the Unity engine (UnityEngine): marks a method that Photon may call by name (a marker here).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RPC : Attribute
	{
	}
}
