// Stand-in for the Unity engine (UnityEngine): a material holding its colour and shader.
using System;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Shader shader;

		public Material()
		{
			name = "Default-Material";
		}

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			shader = source.shader;
		}

		// Only the main colour property exists here.
		public void SetColor(string propertyName, Color value)
		{
			if (propertyName == "_Color")
				color = value;
		}
	}
}
