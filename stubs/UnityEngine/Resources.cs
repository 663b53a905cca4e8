// Stand-in for the Unity engine (UnityEngine): assets loaded by path: registered objects, else files under Resources/.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path)
		{
			Object found;
			if (Engine.resources.TryGetValue(path, out found))
				return found;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (!File.Exists(file))
				return null;
			Object o = new Object();
			o.name = Path.GetFileNameWithoutExtension(path);
			return o;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o = Load(path);
			return systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}
	}
}
