/*
 * Instantiates the first prefab in targetParticleEffects at a position, whatever name is passed;
 * the text method does nothing.
 */
using UnityEngine;

public class TargetedAbilityEffects : MonoBehaviour
{
	public GameObject[] targetParticleEffects;

	public void SpawnSpecificEffectAtLocation(string name, Vector3 position)
	{
		Instantiate(targetParticleEffects[0], position, Quaternion.identity);
	}

	public void SpawnSpecificTextAtLocation(string value, Vector3 position)
	{
	}
}
