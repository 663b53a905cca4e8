// Stand-in for the NGUI UI toolkit: a handler wired in the scene, a public method named on a target.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate()
	{
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute()
	{
		if (target == null || string.IsNullOrEmpty(methodName)) return;
		MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
		if (m == null) throw new MissingMethodException(target.GetType().Name, methodName);
		m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
	}

	public static void Execute(List<EventDelegate> list)
	{
		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i] != null) list[i].Execute();
		}
	}
}
