// Stand-in for the Unity engine (UnityEngine): a perspective camera mapping screen points (Screen.width x Screen.height) to the world and back.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		// Vertical field of view in degrees; the camera looks along its transform's forward (local +z).
		public float fieldOfView = 60f;

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.SceneObjects())
				{
					if (go.tag != "MainCamera" || !go.activeInHierarchy)
						continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled)
						return c;
				}
				return null;
			}
		}

		// Half the view's height and width at depth 1.
		float HalfHeight { get { return (float)Math.Tan(fieldOfView * Math.PI / 360); } }
		float HalfWidth { get { return HalfHeight * Screen.width / Screen.height; } }

		// z of the screen point is the depth in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float nx = 2f * p.x / Screen.width - 1f, ny = 2f * p.y / Screen.height - 1f;
			Vector3 local = new Vector3(nx * HalfWidth * p.z, ny * HalfHeight * p.z, p.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float nx = local.x / (local.z * HalfWidth), ny = local.y / (local.z * HalfHeight);
			return new Vector3((nx + 1f) * Screen.width / 2f, (ny + 1f) * Screen.height / 2f, local.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			p.z = 1f;
			return new Ray(transform.position, ScreenToWorldPoint(p) - transform.position);
		}
	}
}
