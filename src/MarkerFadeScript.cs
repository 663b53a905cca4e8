/*
 * Makes a marker pulse by moving its material alpha between 0.05 and 0.65 at one unit per second.
 * It also resets its rotation every frame to the one it had in Start, so any rotation applied
 * later is undone. StopPulse ends the coroutine's loops and hides the marker by setting alpha to
 * zero.
 */
using UnityEngine;
using System.Collections;

public class MarkerFadeScript : MonoBehaviour
{
    Quaternion originalRotation;
    Material marker;
    bool shouldPulse;
    float minAlpha = 0.05f;
    float maxAlpha = 0.65f;
    bool pulsingBackward;

    // Use this for initialization
    void Start()
    {
        shouldPulse = true;
        marker = renderer.material;
        StartCoroutine(Pulse());
        originalRotation = transform.rotation;
    }

    void Update()
    {
        this.transform.rotation = originalRotation;
    }

    /// <summary>
    /// pulsingBackward picks the direction. Each inner loop steps once per frame until its bound is
    /// crossed and then flips the direction, and the outer loop then runs the other leg. At 60 fps
    /// a step is about 0.017, so one leg takes roughly 0.6 seconds. Checking shouldPulse inside the
    /// inner loops lets StopPulse end a leg partway through.
    /// </summary>
    IEnumerator Pulse()
    {
        while (shouldPulse)
        {
            if (!pulsingBackward)
            {
                while (shouldPulse && marker.color.a < maxAlpha)
                {
                    Color storeColor = marker.color;
                    storeColor.a += 1 * Time.deltaTime;
                    marker.color = storeColor;

                    if (marker.color.a >= maxAlpha)
                    {
                        pulsingBackward = !pulsingBackward;
                    }
                    yield return 0;
                }
            }
            else
            {
                while (shouldPulse && marker.color.a > minAlpha)
                {
                    Color storeColor = marker.color;
                    storeColor.a -= 1 * Time.deltaTime;
                    marker.color = storeColor;

                    if (marker.color.a <= minAlpha)
                    {
                        pulsingBackward = !pulsingBackward;
                    }
                    yield return 0;
                }
            }

            yield return 0;
        }
    }

    public void StopPulse()
    {
        shouldPulse = false;
        Color storeColor = marker.color;
        storeColor.a = 0;
        marker.color = storeColor;
    }
}
