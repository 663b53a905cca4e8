// Stand-in for the Unity engine (UnityEngine): a renderer; it draws nothing but keeps its switch and materials.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[] { new Material() };
		bool own;

		// As in Unity, reading material(s) gives this renderer its own copies first, so fading one
		// object does not fade every object sharing the material.
		public Material[] materials
		{
			get
			{
				if (!own)
				{
					own = true;
					for (int i = 0; i < sharedMaterials.Length; i++)
						sharedMaterials[i] = new Material(sharedMaterials[i]);
				}
				return sharedMaterials;
			}
		}

		public Material material
		{
			get { return materials[0]; }
		}
	}
}
