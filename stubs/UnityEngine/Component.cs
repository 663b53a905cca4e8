// Stand-in for the Unity engine (UnityEngine): a part attached to a GameObject.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started, live;

		public override string name
		{
			get { return go.name; }
			set { go.name = value; }
		}

		public GameObject gameObject
		{
			get { return go; }
		}

		public Transform transform
		{
			get { return go.transform; }
		}

		public T GetComponent<T>()
		{
			return go.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return go.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return go.GetComponentsInChildren<T>();
		}

		public Rigidbody rigidbody
		{
			get { return go.rigidbody; }
		}

		public Collider collider
		{
			get { return go.collider; }
		}

		public Renderer renderer
		{
			get { return go.renderer; }
		}
	}
}
