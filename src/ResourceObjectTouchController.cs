/*
 * Lets the player tap or click a dropped resource to collect it, and removes it if it is left
 * alone. On start it switches every material to a transparent shader and starts a timer. The timer
 * waits out any tutorial pause, then after a delay fades all materials and destroys the parent
 * resource unless it was collected. Input is read each frame, touch on Android and iOS and the
 * mouse elsewhere, and a hit on this object's collider hands off to the parent's
 * ResourceObjectController. The hasBeenCollected flag blocks a second pickup and the timeout
 * destroy once either has happened.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResourceObjectTouchController : MonoBehaviour
{
	private bool hasBeenCollected = false;
	Renderer[] colorRenderers;
	Color[] originalMaterialColors;
	float timeBeforeFade = 2.0f;
	List<Material> materialList;

	// Use this for initialization
	void Start ()
	{
		GetAllMaterialsAndColors();
        StartCoroutine(TimeoutTimer());
	}

	IEnumerator TimeoutTimer()
	{
        while (Controllers.GetTutorialController().pauseTimer)
        {
            yield return null;
        }

        // Outside tutorials the delay is 2 s. In a tutorial it is 6 s in the third stage and 4 s
        // in the fifth, and any other stage keeps the 2 s field default.
        if (Controllers.GetTutorialController().IsTutorial())
        {
            if (Controllers.GetTutorialController().InThirdTutorial())
            {
                timeBeforeFade = 6.0f;
            }
            else if (Controllers.GetTutorialController().isFifthTutorial())
            {
                timeBeforeFade = 4.0f;
            }
        }
        else
        {
            timeBeforeFade = 2.0f;
        }

		yield return new WaitForSeconds(timeBeforeFade);

		for(int i = 0; i < materialList.Count; i++)
		{
			StartCoroutine(FadeMaterialOut(i));
		}
		// One second matches the fade, because a fully opaque material loses alpha at one unit per
		// second.
		yield return new WaitForSeconds(1.0f);

		ResourceObjectController tempResource = (transform.parent.gameObject.GetComponent<ResourceObjectController>());
		// Loot tapped during the fade is already flying to the chest and is credited on arrival.
		if(tempResource != null && !hasBeenCollected)
		{
			hasBeenCollected = true;
			tempResource.DestroyObject();
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			CheckTouchInput();
		}
		else
		{
			CheckMouseInput();
		}
	}

	// NEW FUNCTIONS FOR NEW TOUCH UPDATE
	void CheckTouchInput()
	{
		if(!hasBeenCollected)
		{
			if(Input.touchCount > 0)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Began)
				{
					Ray tempRay = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
					RaycastHit hit;
					Physics.Raycast(tempRay, out hit);
					// Only the first touch, on the frame it begins, counts, so dragging or a
					// second finger does not collect.
					if(hit.collider == gameObject.collider)
					{
						ResourceObjectController tempResource = (transform.parent.gameObject.GetComponent<ResourceObjectController>());
						if(tempResource != null)
						{
							tempResource.PickUpObject();
							hasBeenCollected = true;
						}
					}
				}
			}
		}
	}

	void CheckMouseInput()
	{
		if(!hasBeenCollected)
		{
			if(Input.GetMouseButtonDown(0))
			{
				Ray tempRay = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				Physics.Raycast(tempRay, out hit);
				if(hit.collider == this.collider)
				{
					ResourceObjectController tempResource = (transform.parent.gameObject.GetComponent<ResourceObjectController>());
					if(tempResource != null)
					{
						tempResource.PickUpObject();
						hasBeenCollected = true;
					}
				}
			}
		}
	}

	void GetAllMaterialsAndColors()
	{
		// get all
		colorRenderers = GetComponentsInChildren<Renderer>();
		materialList = new List<Material>();

		// for each given, get material and color and store
		for(int i = 0; i < colorRenderers.Length; i++)
		{
			Material[] tempMaterials = colorRenderers[i].materials;

			for(int k = 0; k < tempMaterials.Length; k++)
			{
				// Renderer.materials gives per-renderer copies, so the shader swap and later fades
				// affect this object only; the transparent shader is what lets the alpha changes
				// show.
				tempMaterials[k].shader = Shader.Find("Transparent/Diffuse");

				materialList.Add(tempMaterials[k]);
			}
		}

		// setup size
		originalMaterialColors = new Color[materialList.Count];

		// store the original colors to transition back to
		for(int i = 0; i < originalMaterialColors.Length; i++)
		{
			originalMaterialColors[i] = materialList[i].color;
		}
	}

	IEnumerator FadeMaterialOut(int index)
	{
		Color currentColor;

		while(materialList[index].color.a > 0)
		{
			currentColor = materialList[index].color;
			currentColor.a -= (Time.deltaTime);
			materialList[index].color = currentColor;
			yield return 0;
		}
	}
}
