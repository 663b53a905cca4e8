/*
 * Destroys its own GameObject timeTillDestroy seconds after Start runs.
 */
using UnityEngine;
using System.Collections;

public class DestroyTimer : MonoBehaviour
{

    public float timeTillDestroy;

	// Use this for initialization
	void Start ()
    {
        StartCoroutine(DestroyThisObject());
	}

    IEnumerator DestroyThisObject()
    {
        yield return new WaitForSeconds(timeTillDestroy);
        Destroy(this.gameObject);
    }
}
