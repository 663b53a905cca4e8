// Stand-in for the Unity engine (UnityEngine): Instantiate's deep copy, following Unity's serialisation rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).go;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Copy(source, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position ?? source.transform.position;
			copy.transform.rotation = rotation ?? source.transform.rotation;
			Engine.RefreshTree(copy);
			return map[original];
		}

		static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.active = source.active;
			go.tag = source.tag;
			Transform t = go.transform, s = source.transform;
			map[source] = go;
			map[s] = t;
			t.localPosition = s.localPosition;
			t.localRotation = s.localRotation;
			t.localScale = s.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = go;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in s.children)
			{
				Transform ct = Copy(child.go, map).transform;
				ct.parentT = t;
				t.children.Add(ct);
			}
			return go;
		}

		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			for (Type t = type; t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serialised(f.FieldType))
						f.SetValue(to, Value(f.GetValue(from), f.FieldType, map));
		}

		static bool Serialised(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			// Jagged arrays and nested lists pass this check by recursion (List<List<int>> checks
			// List<int>, then int) and get copied; Unity does not serialise nested containers, so
			// its clone would not copy them.
			if (t.IsArray)
				return t.GetArrayRank() == 1 && Serialised(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Serialised(t.GetGenericArguments()[0]);
			// Every struct counts as serialised, decimal and structs without [Serializable]
			// included, whereas Unity copies only its own structs and [Serializable] ones.
			if (t.IsValueType)
				return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
		}

		static object Value(object v, Type t, Dictionary<Object, Object> map)
		{
			if (v == null || t.IsValueType || v is string)
				return v;
			Object o = v as Object;
			if ((object)o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			if (t.IsArray)
			{
				Array a = (Array)v;
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					n.SetValue(Value(a.GetValue(i), t.GetElementType(), map), i);
				return n;
			}
			if (v is IList)
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v)
					list.Add(Value(item, t.GetGenericArguments()[0], map));
				return list;
			}
			object c = Activator.CreateInstance(v.GetType(), true);
			CopyFields(v, c, v.GetType(), map);
			return c;
		}
	}
}
