// Stand-in for Photon PUN classic (GameObjectExtensions, from its Extensions.cs): GetActive() is activeInHierarchy.
using UnityEngine;

public static class GameObjectExtensions
{
	public static bool GetActive(this GameObject target)
	{
		return target.activeInHierarchy;
	}
}
