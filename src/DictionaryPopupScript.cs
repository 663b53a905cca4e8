/*
 * Shows one stone's name, ability text, sprite and stars in a popup that grows and fades in from
 * nothing. Update only animates while the UI controller reports no blocking popup for
 * "Dictionary". Touch controls are off from PopOut until the closing animation ends. Continue,
 * called directly or on Escape, starts that closing animation.
 */
using UnityEngine;

public class DictionaryPopupScript : MonoBehaviour
{
	public UISprite stoneSprite;
	public UILabel nameLabel;
	public UILabel ability;
	public GameObject[] stars;
	public UISprite greyBackground;
	private bool poppingOut;
	private bool poppingBack;
	public bool popUpActive;
	private float timer;
	private int index;
	
	void Start()
	{
		popUpActive = false;
	}
	
	void Update()
	{
		// While this check fails, the animations, timer and Escape handling all pause.
		if(Controllers.GetUIController().NoPopUpsActive("Dictionary"))
		{
			if(poppingOut)
			{
				timer += Time.deltaTime * 3f;
				
				greyBackground.alpha = Mathf.Lerp(0, 1, timer);
				transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, timer);
				
				if(timer >= 1f)
				{
					greyBackground.alpha = 1f;
					poppingOut = false;
					Controllers.GetAudioController().PlayPopupSound();
				}
			}
			
			if(poppingBack)
			{
				timer += Time.deltaTime * 3f;
				
				greyBackground.alpha = Mathf.Lerp(1, 0, timer);
				transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, timer);
				
				if(timer >= 1f)
				{
					poppingBack = false;
					popUpActive = false;
					Controllers.GetTouchController().ActivateTouchControls(true);
				}
			}
			
			if(popUpActive && Input.GetKeyDown(KeyCode.Escape))
			{
				Continue();
			}
		}
	}
	
	private void PopOut()
	{
		if(!popUpActive)
		{
			Controllers.GetTouchController().ActivateTouchControls(false);
			popUpActive = true;
			poppingOut = true;
			timer = 0f;
		}
	}
	
	public void PopThisStoneData(int stoneIndex)
	{
		nameLabel.text = Controllers.GetDescriptions().GetName(stoneIndex, true);
		ability.text = Controllers.GetDescriptions().GetDescription(stoneIndex, true);
		stoneSprite.spriteName = Controllers.GetDescriptions().GetSpriteName(stoneIndex, true);
		foreach(GameObject star in stars)
		{
			star.SetActive(false);
		}
		// Star count is id % 3 plus 3, so ids 0, 1, 2 show 3, 4, 5 stars. Exp and Mineral tiers
		// override this to 1–3, and Evolvestones to 3. Only stars[starCount - 1] is shown, so
		// stars needs at least five entries.
		int starCount = (stoneIndex % 3) + 3;
		if(stoneIndex == 30 || stoneIndex == 33)
		{
			starCount = 1;
		}
		else if(stoneIndex == 31 || stoneIndex == 34)
		{
			starCount = 2;
		}
		else if(stoneIndex == 32 || stoneIndex == 35 || stoneIndex == 36 || stoneIndex == 37)
		{
			starCount = 3;
		}
		stars[starCount - 1].SetActive(true);
		index = stoneIndex;
		
		PopOut();
	}
	
	public void Continue()
	{
		// Ignores repeat calls while closing, so the timer and sound do not restart.
		if(!poppingBack)
		{
			poppingOut = false;
			poppingBack = true;
			timer = 0f;
			Controllers.GetAudioController().PlayButtonSound();
			
			Controllers.GetUIController().ContinuePandaro();
			
			if(Controllers.GetTutorialController().IsTutorial())
			{
				Controllers.GetTutorialController().AbilitySeen();
				Controllers.GetTutorialController().PandaroStoneReceived();
			}
		}
	}
}
