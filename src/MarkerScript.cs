/*
 * Spawns a marker object from the Primary_Marker resource, hidden until an open method tints it
 * red or blue and shows it. Each frame the marker sits 2.4 units below this object, and while open
 * its alpha pulses between 0.1 and 0.5 on a two-second cycle. CloseMarker hides it and resets
 * timer and alpha.
 */
using UnityEngine;

public class MarkerScript : MonoBehaviour {

	private GameObject marker;

	private bool openMarker;
	private bool closeMarker;
	private bool markerOpened;
	private float timer;
	private float markerAlpha;
	private bool isAlive;
	private Color targetColor;
	private float maxAlpha;
	private float minAlpha;
	private float curAlpha;
	private int flashCount;

	private Color redHealthColor = new Color(208f/255f, 74f/255f, 74f/255f);
	private Color blueHealthColor = new Color(33f/255f, 132f/255f, 225f/255f);

	void Awake()
	{
		openMarker = false;
		closeMarker = false;
		markerOpened = false;
		isAlive = true;
		maxAlpha = 0.5f;
		minAlpha = 0.1f;
		curAlpha = minAlpha;
		flashCount = 0;
		marker = (GameObject)Instantiate(Resources.Load("Primary_Marker", typeof(GameObject)));
		marker.renderer.enabled = false;
		// Parenting to this object's parent makes the marker a sibling, so it does not move with
		// this transform; Update copies the position instead.
		marker.transform.parent = this.transform.parent;
	}

	void Update()
	{
		marker.transform.position = this.transform.position - new Vector3(0f, 2.4f, 0f);

		if(openMarker)
		{
			timer += Time.deltaTime;
			// Alpha climbs over the first second and falls over the second; at timer 1.5 it is
			// Lerp(0.5, 0.1, 0.5) = 0.3.
			if(timer <= 1f)
			{
				curAlpha = Mathf.Lerp(minAlpha, maxAlpha, timer);
			} else
			{
				curAlpha = Mathf.Lerp(maxAlpha, minAlpha, timer - 1f);
				if(timer > 2f)
				{
					// Each completed two-second cycle restarts the pulse and counts one flash.
					timer = 0f;
					flashCount++;
				} else if (timer > 5f)
				{
					timer = 0;
					flashCount = 0;
				}
			}
			targetColor.a = curAlpha;
			marker.renderer.material.color = targetColor;
		}
	}

	public void OpenRedMarker()
	{
		targetColor = redHealthColor;
		marker.renderer.enabled = true;
		openMarker = true;
		timer = 0f;
	}

	public void OpenBlueMarker()
	{
		targetColor = blueHealthColor;
		marker.renderer.enabled = true;
		openMarker = true;
		timer = 0f;
	}

	public void CloseMarker()
	{
		marker.renderer.enabled = false;
		openMarker = false;
		curAlpha = minAlpha;
		timer = 0f;
	}

	public void SetDead()
	{
		isAlive = false;
	}

	public void SetAlive()
	{
		isAlive = true;
	}

	public void SetSize(int size)
	{
		marker.transform.localScale = new Vector3(1f, 1f, 1f);
	}


}
