// Stand-in for Photon PUN classic (PhotonView): this client is alone in its room, so an RPC to All or MasterClient runs here at once and one to Others reaches nobody.
using System;
using System.Reflection;
using UnityEngine;

public class PhotonView : MonoBehaviour
{
	public bool isMine;
	public object[] instantiationData;

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (target == PhotonTargets.Others)
			return;
		foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
		{
			for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			{
				foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (method.Name == methodName && method.IsDefined(typeof(RPC), false) && method.GetParameters().Length == parameters.Length)
						method.Invoke(behaviour, parameters);
				}
			}
		}
	}
}
