/*
 * Waits delayFade seconds, then lowers the renderer's material alpha by fadeSpeed per second, one
 * step per frame, until alpha reaches zero or below; the object itself is left in place.
 */
using UnityEngine;
using System.Collections;

public class DecalFadeScript : MonoBehaviour
{
    public float delayFade;
    public float fadeSpeed;

	// Use this for initialization
	void Start ()
    {
        StartCoroutine(FadeDecalOut());	
	}

    IEnumerator FadeDecalOut()
    {
        yield return new WaitForSeconds(delayFade);

        Material decalMat = this.GetComponent<Renderer>().material;

        while (decalMat.color.a > 0)
        {
            Color tempColor = decalMat.color;
            tempColor.a -= Time.deltaTime * fadeSpeed;
            decalMat.color = tempColor;

            yield return 0;
        }        
    }
}
