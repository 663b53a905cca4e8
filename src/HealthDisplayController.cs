/*
 * Keeps a rock's health display following its rock at a fixed offset and redraws the bar and level
 * circle when health values change. SetRockControllerReference must be called first: it supplies
 * the rock to follow and the red or blue choice. Each redraw restarts a fade that shows every
 * child sprite and the text fully opaque for two seconds, then drops them to about half alpha.
 */
using UnityEngine;
using System.Collections;
public class HealthDisplayController : MonoBehaviour {

	private HealthDisplayBar displayBar;
	private HealthDisplayCircle displayCircle;
    private GameObject rockController;
    private SpriteRenderer[] healthBarSprites;
    private TextMesh healthBarText;
    private Color redHealthColor;
    private Color blueHealthColor;
    private Vector3 offSet;
	private int prevHealth;
	private int prevMaxHealth;
	private bool isHealthBarRed;

    // Use this for initialization
    void Start ()
    {
        displayBar = GetComponentInChildren<HealthDisplayBar>();
	    displayCircle = GetComponentInChildren<HealthDisplayCircle>();
	    // The -1000 sentinels make the first DisplayHealth call always redraw.
	    prevHealth = -1000;
	    prevMaxHealth = -1000;
        redHealthColor = new Color( 208/255.0f, 74/255.0f, 74/255.0f);
        blueHealthColor = new Color( 33/255.0f, 132/255.0f, 225/255.0f);
        healthBarSprites = GetComponentsInChildren<SpriteRenderer>();
        healthBarText= GetComponentInChildren<TextMesh>();
        StartCoroutine("ToggleSpriteFadeInAndOut");
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Until a rock is linked, the display stays where it was placed.
        if(rockController != null)
        {
            this.gameObject.transform.position = rockController.transform.position + offSet;
        }    
	}

    /// <summary>
    /// Alpha falls by 2 per second, so after the two-second hold it takes about a quarter second to
    /// go from 1.0 to 0.5.
    /// </summary>
    IEnumerator ToggleSpriteFadeInAndOut()
    {
        for(int i =0;i<healthBarSprites.Length;i++)
        {
             Color tempColor = healthBarSprites[i].color;
            tempColor.a = 1.0f;
            healthBarSprites[i].color = tempColor;
        }
        Color textColor = healthBarText.color;
        textColor.a = 1.0f;
        healthBarText.color = textColor;

        yield return new WaitForSeconds(2.0f);
        // Only the first sprite's alpha is checked; the loop ends once it reaches 0.5 or less.
        if (healthBarSprites[0] != null)
        {
            while (healthBarSprites[0].color.a > 0.5f)
            {
                for(int i = 0; i < healthBarSprites.Length; i++)
                {
                    Color tempColor = healthBarSprites[i].color;
                    tempColor.a -= Time.deltaTime * 2.0f;
                    healthBarSprites[i].color = tempColor;
                }

                Color tempTextColor = healthBarText.color;
                tempTextColor.a -= Time.deltaTime * 2.0f;
                healthBarText.color = tempTextColor;
                
                yield return 0;
            }
        }
    }

	public void SetRockControllerReference(GameObject parentRock, int playerID)
	{
		rockController = parentRock;
		// The offset is taken from both positions at link time, and Update keeps it constant as
		// the rock moves.
		offSet = this.gameObject.transform.position - parentRock.transform.position;

		// For player 0 the rock's isRed flag is inverted before choosing the bar color.
		if(playerID == 0)
		{
			isHealthBarRed = !rockController.GetComponent<RockControllerScript>().isRed;
		}
		else
		{
			isHealthBarRed = rockController.GetComponent<RockControllerScript>().isRed;
		}
	}

    public void FadeInForShow()
    {
        StopCoroutine("ToggleSpriteFadeInAndOut");
        StartCoroutine("ToggleSpriteFadeInAndOut");
    }
	
	public void DisplayHealth(int currHealth, int maxHealth, int currLevel)
	{
		// Redraws only when current or max health changes; a level change alone is not shown.
		// Example: 30 of 120 gives a bar width of 0.25. A max of 0 gives a non-finite scale from
		// float division.
		if(currHealth != prevHealth || maxHealth != prevMaxHealth)
		{
            StopCoroutine("ToggleSpriteFadeInAndOut");
            StartCoroutine("ToggleSpriteFadeInAndOut");

            float healthPercent = (float)currHealth/(float)maxHealth;
            Color barColor = Color.green;

			if(isHealthBarRed)
            {
                barColor = redHealthColor;
            }
			else
            {
                barColor = blueHealthColor;
            }

			displayBar.SetBarColor(barColor);
			displayBar.SetBarScale(healthPercent);
			displayCircle.SetCircleColor(barColor);

			// Blue bars get the level text flipped upside down; red bars keep it upright.
			if(barColor == blueHealthColor)
			{
				displayCircle.SetCircleLevel(currLevel, true);
			}
			else
			{
				displayCircle.SetCircleLevel(currLevel, false);
			}


			prevHealth = currHealth;
			prevMaxHealth = maxHealth;
		}


	}
}
