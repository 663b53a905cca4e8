// Stand-in for the Unity engine (UnityEngine): a shader known by name.
using System;

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}
}
