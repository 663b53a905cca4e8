using UnityEngine;
using System.Collections;

/// <summary>
/// A collectible that, once picked up, shows a popup, flies to the resource HUD and then credits
/// its value.
/// </summary>
public class ResourceObjectController : MonoBehaviour
{
	// in reference to which resource will be granted on use
	public int typeOfResource;
	public int value;
    public GameObject inGamePopUp;
	InGameResourceController resourceUI;
    InGameUIScript chestUI;

	// Use this for initialization
	void Start ()
	{
		resourceUI = GameObject.Find("SceneController").GetComponentInChildren<InGameResourceController>();
        chestUI = GameObject.Find("UIController").GetComponent<UIController>().gameUI;
	}

	// function to make the object head toward the UI
	IEnumerator SendToUI()
	{
        // prevent the object from being clicked twice and make it slide
        gameObject.collider.enabled = false;
        gameObject.rigidbody.isKinematic = true;

        // figure out the correct string portion
        string type;
        if (typeOfResource == (int)OBJECTS.MINERAL) { type = "Minerals!"; }
        else if (typeOfResource == (int)OBJECTS.BRONZEEXP || typeOfResource == (int)OBJECTS.SILVEREXP || typeOfResource == (int)OBJECTS.GOLDEXP) { type = "Exp Stone!"; }
        else if (typeOfResource == (int)OBJECTS.SILVEREVO || typeOfResource == (int)OBJECTS.GOLDEVO) { type = "Evolution Stone!"; }
        else if (typeOfResource == (int)OBJECTS.BRONZEKEY || typeOfResource == (int)OBJECTS.SILVERKEY || typeOfResource == (int)OBJECTS.GOLDKEY) { type = "Key!"; }
        else if (typeOfResource == (int)OBJECTS.ENERGY) { type = "Energy!"; }
        else if (typeOfResource == (int)OBJECTS.RUBY) { type = "Ruby!"; }
        else
        {
            type = "Undefined";
        }

        string displayText = "+" + value.ToString() + " " + type;
        Color greenColor = new Color(.12941176f, 1f, .45098039f);

        // display floating text
        GameObject tempText = Instantiate(inGamePopUp, transform.position, Quaternion.identity) as GameObject;
        tempText.transform.parent = transform.parent;
        tempText.GetComponent<GUITextController>().DisplayText(displayText, greenColor);

		Controllers.GetAudioController().PlayItemPickupSound();

		// Direction is fixed at start, so speed scales with the starting distance and the path is
		// a straight line.
		Vector3 dir = transform.position - resourceUI.transform.position;

		while(true)
		{
			float distance = (transform.position - resourceUI.transform.position).magnitude;
			// Stops within 2 units; a step never passes the target, however long the frame.
			if(distance < 2.0f)
			{
				break;
			}

			transform.position = Vector3.MoveTowards(transform.position, resourceUI.transform.position, dir.magnitude * Time.deltaTime * (3f));


			yield return 0;
		}
        yield return 0;

        // fade marker away
        gameObject.GetComponentInChildren<MarkerFadeScript>().StopPulse();
		// Value is credited only after arrival; destroying the object mid-flight skips the reward.
		resourceUI.AddValue(typeOfResource, value);
        chestUI.ItemGained();

        Destroy(gameObject);

       
	}

    public void PickUpObject()
    {
		StartCoroutine(SendToUI());
    }

	public void DestroyObject()
	{
		Destroy(gameObject);
	}
}
