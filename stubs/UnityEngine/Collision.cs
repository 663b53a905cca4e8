// Stand-in for the Unity engine (UnityEngine): what OnCollisionEnter receives: the other object and the contact.
using System;

namespace UnityEngine
{
	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}
}
