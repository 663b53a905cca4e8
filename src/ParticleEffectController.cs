/*
 * Spawns the stone-hit particle prefab at a position and removes that instance after two seconds,
 * running one coroutine per call.
 */
using UnityEngine;
using System.Collections;

public class ParticleEffectController : MonoBehaviour
{
    [SerializeField] private GameObject stoneHitParticleEffect;

    private IEnumerator SpawnAndDestroy(Vector3 position)
    {
        GameObject particle = Instantiate(stoneHitParticleEffect, position, Quaternion.identity) as GameObject;

        // This waits in scaled time, so pausing with timeScale also delays the removal.
        yield return new WaitForSeconds(2f);

        Destroy(particle);
    }

    public void SpawnStoneHitEffect(Vector3 position)
    {
        StartCoroutine(SpawnAndDestroy(position));
    }
}
