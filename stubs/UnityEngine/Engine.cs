// Stand-in for the Unity engine (UnityEngine): the player loop and scene registry that the console host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs a reduced player loop. Each Frame runs scheduled actions, one physics step of
	/// FrameTime, Start, Update, coroutines, a single OnGUI call and then the deferred destruction.
	/// Unlike Unity, it never calls FixedUpdate or LateUpdate, and OnGUI runs once per frame rather
	/// than once per GUI event.
	/// </summary>
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;
		public static event Action Resetting;
		public static string PersistentDataPath { get; set; }

		internal static int frames;
		internal static float pausedSeconds;
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static List<GameObject> scene = new List<GameObject>();
		static List<GameObject> templates = new List<GameObject>();
		static List<Object> doomed = new List<Object>();
		static List<Action> scheduled = new List<Action>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static bool loading;

		public static void Reset()
		{
			// Reset marks every object destroyed without sending OnDisable or OnDestroy, while
			// unloading a scene in Unity sends both.
			foreach (GameObject go in scene)
				Kill(go);
			foreach (GameObject go in templates)
				Kill(go);
			scene.Clear();
			templates.Clear();
			doomed.Clear();
			scheduled.Clear();
			coroutines.Clear();
			resources.Clear();
			Input.Clear();
			Input.mousePosition = new Vector3(0, 0, 0);
			frames = 0;
			pausedSeconds = 0;
			loading = false;
			if (Resetting != null)
				Resetting();
		}

		static void Kill(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components)
				c.destroyed = true;
			foreach (Transform t in go.transform.children)
				Kill(t.go);
		}

		public static void BeginLoad()
		{
			loading = true;
		}

		public static void EndLoad()
		{
			loading = false;
			List<GameObject> objs = new List<GameObject>(scene);
			foreach (GameObject go in objs)
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour && !c.awoken && !c.destroyed)
					{
						c.awoken = true;
						Call((MonoBehaviour)c, "Awake", null);
					}
				}
			}
			foreach (GameObject go in objs)
				foreach (Component c in go.components.ToArray())
					Refresh(c);
		}

		public static GameObject MakeTemplate(GameObject go)
		{
			Transform t = go.transform;
			if (t.parentT != null)
				t.parentT.children.Remove(t);
			t.parentT = null;
			MarkTemplate(t);
			templates.Add(go);
			return go;
		}

		static void MarkTemplate(Transform t)
		{
			t.go.template = true;
			scene.Remove(t.go);
			foreach (Transform child in t.children)
				MarkTemplate(child);
		}

		public static void Frame()
		{
			Coroutine[] waiting = coroutines.ToArray();
			Action[] actions = scheduled.ToArray();
			scheduled.Clear();
			foreach (Action a in actions)
				a();
			Physics.Simulate(FrameTime);
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject go in scene.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour && c.live)
						scripts.Add((MonoBehaviour)c);
			foreach (MonoBehaviour mb in scripts)
			{
				if (mb.live && !mb.started && !mb.destroyed)
				{
					mb.started = true;
					Call(mb, "Start", null);
				}
			}
			foreach (MonoBehaviour mb in scripts)
				if (mb.live && mb.started && !mb.destroyed)
					Call(mb, "Update", null);
			foreach (Coroutine co in waiting)
			{
				if (co.done || co.until > Time.time + 0.0001f)
					continue;
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy)
					co.done = true;
				else
					Step(co);
			}
			coroutines.RemoveAll(co => co.done);
			foreach (MonoBehaviour mb in scripts)
				if (mb.live && mb.started && !mb.destroyed)
					Call(mb, "OnGUI", null);
			while (doomed.Count > 0)
			{
				Object[] list = doomed.ToArray();
				doomed.Clear();
				foreach (Object o in list)
					Destroy(o);
			}
			scene.RemoveAll(go => go.destroyed);
			frames++;
			Input.Clear();
		}

		// The app goes to the background for seconds: OnApplicationPause(true), real time goes on
		// with no frame run (game time stands), then OnApplicationPause(false).
		public static void Pause(float seconds)
		{
			SendToAll("OnApplicationPause", true);
			pausedSeconds += seconds;
			SendToAll("OnApplicationPause", false);
		}

		public static void Schedule(Action a)
		{
			scheduled.Add(a);
		}

		public static void Send(GameObject go, string message, params object[] args)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
					Call((MonoBehaviour)c, message, args);
		}

		public static void SendToAll(string message, params object[] args)
		{
			foreach (GameObject go in scene.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					Send(go, message, args);
		}

		public static List<GameObject> SceneObjects()
		{
			return scene.FindAll(go => !go.destroyed);
		}

		public static void RegisterResource(string path, Object obj)
		{
			resources[path] = obj;
		}

		public static void Seed(int seed)
		{
			Random.SetSeed(seed);
		}

		public static void PressKey(KeyCode k)
		{
			Input.keys.Add(k);
		}

		public static void SetTouch(TouchPhase phase, Vector2 position)
		{
			Input.touch = new Touch(phase, position);
			Input.touchCount = 1;
			Input.mousePosition = position;
			Input.mouseDown = phase == TouchPhase.Began;
			Input.mouseUp = phase == TouchPhase.Ended;
		}

		internal static void Register(GameObject go)
		{
			scene.Add(go);
		}

		// Sends Awake, OnEnable and OnDisable as the component's active and enabled state now asks.
		internal static void Refresh(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || loading || c.go.template || c.destroyed)
				return;
			if (!c.awoken && c.go.activeInHierarchy)
			{
				c.awoken = true;
				Call(mb, "Awake", null);
			}
			bool on = mb.enabled && c.go.activeInHierarchy && !c.destroyed;
			if (on != c.live)
			{
				c.live = on;
				Call(mb, on ? "OnEnable" : "OnDisable", null);
			}
		}

		internal static void RefreshTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				Refresh(c);
				if (c is MonoBehaviour && !go.activeInHierarchy)
					StopCoroutines((MonoBehaviour)c, null, null);
			}
			foreach (Transform t in go.transform.children.ToArray())
				RefreshTree(t.go);
		}

		internal static void MarkDestroy(Object o)
		{
			if (!doomed.Contains(o))
				doomed.Add(o);
		}

		static void Destroy(Object o)
		{
			if (o.destroyed)
				return;
			GameObject go = o as GameObject;
			Component c = o as Component;
			if (go != null)
			{
				Transform t = go.transform;
				if (t.parentT != null)
					t.parentT.children.Remove(t);
				DestroyTree(go);
			}
			else if (c != null)
			{
				End(c);
				c.go.components.Remove(c);
			}
			o.destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				End(c);
			go.destroyed = true;
			foreach (Transform t in go.transform.children.ToArray())
				DestroyTree(t.go);
		}

		static void End(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (c.live)
				{
					c.live = false;
					Call(mb, "OnDisable", null);
				}
				if (c.awoken)
					Call(mb, "OnDestroy", null);
				StopCoroutines(mb, null, null);
			}
			c.destroyed = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (!owner.go.activeInHierarchy)
			{
				Console.WriteLine("Coroutine couldn't be started because the the game object '" + owner.go.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.routine = routine;
			co.methodName = methodName;
			coroutines.Add(co);
			Step(co);
			return co;
		}

		// With no routine and no name, stops every coroutine of the owner.
		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == owner && (routine == null || co.routine == routine) && (methodName == null || co.methodName == methodName))
					co.done = true;
		}

		static void Step(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext())
				{
					co.done = true;
					return;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
				co.done = true;
				return;
			}
			// Only WaitForSeconds delays a coroutine here. Any other yielded value, a yielded
			// Coroutine included, resumes it next frame, whereas Unity waits for a yielded
			// Coroutine to finish.
			WaitForSeconds wait = co.routine.Current as WaitForSeconds;
			co.until = wait == null ? 0 : Time.time + wait.seconds;
		}

		// The method that answers a message: the most-derived declaration, private ones included.
		internal static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> cache;
			if (!methods.TryGetValue(type, out cache))
				methods[type] = cache = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (cache.TryGetValue(name, out found))
				return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && found == null)
						found = m;
			cache[name] = found;
			return found;
		}

		static void Call(MonoBehaviour mb, string message, object[] args)
		{
			MethodInfo m = FindMethod(mb.GetType(), message);
			if (m == null)
				return;
			int n = m.GetParameters().Length;
			if (n != 0 && (args == null || args.Length != n))
				return;
			try
			{
				m.Invoke(mb, n == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException);
			}
		}
	}
}
