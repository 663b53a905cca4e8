/*
 * Plays a stone draw paid for in rubies. SingleEmbodiferClicked or TenEmbodifierClicked rolls
 * reward ids with GenerateReward and spawns the first stone, and Swiped charges the rubies and
 * saves the stones. Update then advances one phase per frame through a chain of flags (eyeRed,
 * animateTexts, shakeAnimation, revealStone, showRarity) that all share one timer and
 * timeModifier. Each phase clears its own flag and sets the next, so only the first true flag in
 * the else-if chain runs. Continue, called after a stone is shown, either readies the next of ten
 * stones or returns to idle through ResetAll, whose resetAll flag keeps the buttons off until the
 * pandaro animation ends.
 */
using UnityEngine;

public class Embodifier : MonoBehaviour {
	public GameObject	embodifier3dObjects;
	public GameObject	fadeToBlackObject;
	public SpriteRenderer logo;
	public Light		dirLight;
	public GameObject 	pandaro;
	public Material 	eyeMaterial;
	public Transform 	stoneStartTransform;
	public Transform 	stoneEndTransform;
	public UIButton 	useOne;
	public UIButton 	useTen;
	public UILabel 		pullLabel;
	public UISprite		arrowSprite;
	public UILabel 		rarityLabel;
	public UISprite		raritySprite;
	public Color[] 		eyeColors;
	public GameObject[] meshPrefabs;
	/// <summary>
	/// The stone on show, parented under pandaro; Continue and ResetAll destroy it and set it to
	/// null before another is spawned.
	/// </summary>
	private EmbodifierMeshScript currentCreation;
	private float 		timer = 0;
	/// <summary>
	/// Either +1 or -1; it sets the direction the ping-pong phases move timer, so the prompt pulse
	/// and the shake swing back and forth between 0 and 1.
	/// </summary>
	private int 		timeModifier = 1;
	/// <summary>
	/// Index into reward of the stone being shown; it rises after each rarity display, so it
	/// reaches 10 after a ten-shot and 1 after a single draw.
	/// </summary>
	private int 		shotCount = 0;
	private bool 		tenShot = false;
	private bool 		eyeRed = false;
	private bool 		animateTexts = false;
	private bool 		readyForSwipe = false;
	private bool 		shakeAnimation = false;
	private bool		playOnce = false;
    private bool        playSoundOnce = false;
	private int 		numShakes = 0;
	private int 		maxShakes = 20;
	private int 		curEyeColor = 0;
	/// <summary>
	/// Stone ids rolled at click time: one for a single draw, ten for a ten-shot. Each id also
	/// indexes meshPrefabs.
	/// </summary>
	private int[] 		reward;
	private bool 		revealStone = false;
	private bool 		showRarity = false;
	private bool 		resetAll = false;
	/// <summary>
	/// Start sets this once the clips exist. OnEnable runs before Start on the first enable, and
	/// calling ResetAll at that point would play the Idle clip before it had been added.
	/// </summary>
	private bool		animationsClipped = false;
	/// <summary>
	/// False only between the Instantiate in CreateStone and SetCurrentStoneParent, so each stone
	/// is parented and placed once.
	/// </summary>
	private bool		stoneInstantiated = true;
    /// <summary>
    /// Negative ruby amount set at click time and charged in Swiped, then zeroed so the automatic
    /// swipes later in a ten-shot cost nothing; it stays 0 in debug mode.
    /// </summary>
    private int         rubyCost = 0;

	void Start() {
		// Cuts the single imported take into named clips by frame range; the rest of the class
		// plays these clips by name.
		pandaro.animation.AddClip (pandaro.animation.GetClip ("Take 001"), "Idle", 31, 32);		//IDLE
		pandaro.animation.AddClip (pandaro.animation.GetClip ("Take 001"), "Swipe", 0, 24);			//SWIPE
		pandaro.animation.AddClip (pandaro.animation.GetClip ("Take 001"), "OpenBox", 32, 48);	//OPEN BOX
		pandaro.animation.AddClip (pandaro.animation.GetClip ("Take 001"), "HandDown", 11, 12);	//HAND DOWN
		pandaro.animation.AddClip (pandaro.animation.GetClip ("Take 001"), "HandUp", 12, 24);		//HAND UP
		animationsClipped = true;
		ResetAll ();
	}

	void Update() {
		// Return-to-idle phase, which waits for the current animation to end. On the first pass
		// (playOnce, set by ResetAll) it plays HandDown. On the next pass it enables the draw
		// buttons or, in the middle of a ten-shot, spawns the next stone and swipes it
		// automatically.
		if (resetAll && !pandaro.animation.isPlaying) {
			if(playOnce){
				pandaro.animation.Play ("HandDown");
				Controllers.GetAudioController().PlayPandaroHandUpSound();
				playOnce = false;
			} else {
				// During a ten-shot the buttons stay off, and the tutorial allows only the single
				// draw.
				if (!tenShot) {
					useOne.isEnabled = true;
					if (Controllers.GetTutorialController ().IsTutorial ())
							useTen.isEnabled = false;
					else useTen.isEnabled = true;
				}
				resetAll = false;
				// Continue leaves playOnce false between ten-shot stones, so this runs as soon as
				// Idle ends; readyForSwipe is forced true so that Swiped accepts the call.
				if(tenShot){
					CreateStone(shotCount);
					readyForSwipe = true;
					Swiped();
				}
			}
		}else if (eyeRed) {
			// Red-eye phase: after one second it shows the pull prompt, tints the eye and raises
			// the hand, then hands over to the prompt pulse.
			timer += Time.deltaTime;
			if (timer >= 1) {
				eyeRed = false;
				timer = 0;
				pullLabel.enabled = true;
				arrowSprite.enabled = true;
				animateTexts = true;
				eyeMaterial.color = new Color(1,0,0,0.6f);
				pandaro.animation.Play ("HandUp");
				Controllers.GetAudioController().PlayPandaroHandUpSound();
			}
		} else if (animateTexts) {
			// The prompt pulses at three times real speed, so one swing from 0 to 1 takes about a
			// third of a second; timer can overshoot slightly before the direction flips.
			timer += Time.deltaTime * 3 * timeModifier;
			pullLabel.fontSize = Mathf.RoundToInt(Mathf.Lerp(50, 75, timer));
			arrowSprite.color = Color.Lerp(Color.white, Color.grey, timer);
			if(timer >= 1 || timer <= 0) {
				timeModifier = timeModifier * -1;
				// A swipe is accepted only once the first swing has finished.
				readyForSwipe = true;
			}
		} else if(shakeAnimation && !pandaro.animation.isPlaying) {
			// The shake phase starts once the Swipe clip has ended. Each swing moves the figure 5
			// units along z in about 1/6 s, and every turn counts as one shake and gives the eye a
			// random color.
			timer += Time.deltaTime * 6 * timeModifier;
			pandaro.transform.localPosition = Vector3.Lerp(new Vector3(-10,30,70), new Vector3(-10,30,75), timer);
			if((timer >= 1 && timeModifier == 1) || (timer <= 0 && timeModifier == -1)) {
				Controllers.GetAudioController().PlayPandaroBounceSound();
				timeModifier = timeModifier * -1;
				numShakes++;
				eyeMaterial.SetColor("_Color", new Color((Random.Range(0,1.0f)),(Random.Range(0,1.0f)),(Random.Range(0,1.0f)),0.6f));
				curEyeColor++;
				if(curEyeColor >= eyeColors.Length) curEyeColor = 0;
				// maxShakes is 20 for a single draw and 12 for a ten-shot. The last shake sets the
				// eye to eyeColors[id % 3], so eyeColors needs at least three entries.
				if(numShakes >= maxShakes) {
					shakeAnimation = false;
					eyeMaterial.SetColor("_Color", eyeColors[reward[shotCount] % 3]);
					RevealStone();
				}
			}
		} else if (revealStone && !pandaro.animation.isPlaying) {
				// Reveal phase, which starts after OpenBox ends; playSoundOnce lets the fly sound
				// play only on the phase's first frame.
				if(playSoundOnce) {
					Controllers.GetAudioController().PlayPandaroStoneFlySound();
					playSoundOnce = false;
				}
				// The doubled speed makes the fly-out last half a second.
				timer += Time.deltaTime * 2;
				currentCreation.transform.localPosition = Vector3.Lerp(stoneStartTransform.localPosition, stoneEndTransform.localPosition, timer*1);
				currentCreation.transform.localRotation = Quaternion.Slerp(stoneStartTransform.localRotation, stoneEndTransform.localRotation, timer);
				currentCreation.transform.localScale = Vector3.Lerp(stoneStartTransform.localScale, stoneEndTransform.localScale, timer);
				// The backdrop darkens only in the second half: at timer 0.75, (0.75-0.5)*2 = 0.5,
				// which is halfway to the dark color.
				if (timer > 0.5f)
						fadeToBlackObject.renderer.material.color = Color.Lerp (new Color (0, 0, 0,0), new Color (0.05f, 0.05f, 0.05f,1), (timer-0.5f)*2);
				float alphaValue = Mathf.Lerp (0f, 0.8f, timer);
				logo.material.color = new Color (1f, 1f, 1f, alphaValue);
				if (timer >= 1) {
						revealStone = false;
						showRarity = true;
						timer = 0;
						//RARITY UPDATE
						int tmpRarity = reward [shotCount] % 3 + 3;
						//get the rarity from the stone. And a value to that stone if it is a evolution or super stone
						if (reward [shotCount] == 30 || reward [shotCount] == 33) {
								tmpRarity = 1;		//super Explosion and Evolution Stone are Really Common
						} else if (reward [shotCount] == 31 || reward [shotCount] == 34) {
								tmpRarity = 2;		//super Echtion and Impression Stone are Common
						} else if (reward [shotCount] == 32 || reward [shotCount] == 35 || reward [shotCount] == 36 || reward [shotCount] == 37) {
								tmpRarity = 3;		//super Expression, Irrupt, Creation, Kreation Stone are Rare
						}
                        //end ultra rares are generated by GenerateReward(true) here is no special case needed

                        if (tmpRarity == 1) {
                                rarityLabel.text = "Really Common";
                                raritySprite.spriteName = "rarity1";

                        }else if (tmpRarity == 2)
				            {
                            rarityLabel.text = "Common";
                            raritySprite.spriteName = "rarity1";
                        }else if (tmpRarity == 3){
                            rarityLabel.text = "Rare";
                            raritySprite.spriteName = "rarity2";
                        }else if (tmpRarity == 4){
                            rarityLabel.text = "Super Rare";
                            raritySprite.spriteName = "rarity2";
                        }else {
                            rarityLabel.text = "Legendary";
							raritySprite.spriteName = "rarity3";
                        }
                        Controllers.GetAudioController().PlayPandaroRaritySound();
                }
		} else if (showRarity) {
			// Rarity phase: the label and banner grow to full size within the first quarter second
			// (timer * 4, which Lerp clamps) and stay until two seconds have passed.
			timer += Time.deltaTime;
				
				rarityLabel.fontSize = Mathf.RoundToInt(Mathf.Lerp(0, 81, timer*4));
            raritySprite.width = Mathf.RoundToInt(Mathf.Lerp(0, 1230, timer * 4));

				if(timer >= 2) {
						// Hands the shown id to the dictionary popup and advances shotCount. With
						// every flag now clear, Update does nothing until Continue or a button
						// starts a new phase.
						Controllers.GetUIController().dictionaryPopup.PopThisStoneData(reward[shotCount]);
						Controllers.GetAudioController().PlayRewardGainSound();
						shotCount++;
						showRarity = false;
						timer = 0;
				}
		}
	}
	
	/// <summary>
	/// Starts the reveal phase; revealStone then waits in Update until the OpenBox clip finishes.
	/// </summary>
	void RevealStone() {
		revealStone = true;
		timer = 0;
		timeModifier = 1;
		pandaro.animation.Play ("OpenBox");
		Controllers.GetAudioController().PlayPandaroDoorOpenSound();
        playSoundOnce = true;
	}
	
	void CreateStone(int index) {
		// Spawns the prefab for reward[index], so every rolled id must be a valid index into
		// meshPrefabs.
		currentCreation = ((GameObject)Instantiate(meshPrefabs[reward[index]],stoneStartTransform.position,Quaternion.identity)).GetComponent<EmbodifierMeshScript>();
		stoneInstantiated = false;
		SetCurrentStoneParent();
	}

	void SetCurrentStoneParent() {
		// Parents the new stone under pandaro and copies the start transform's local values, which
		// is the pose the reveal Lerp starts from.
		if(stoneInstantiated == false) {
			stoneInstantiated = true;
			currentCreation.transform.parent = pandaro.transform;
			currentCreation.transform.localPosition = stoneStartTransform.localPosition;
			currentCreation.transform.localRotation = stoneStartTransform.localRotation;
			currentCreation.transform.localScale = stoneStartTransform.localScale;
		}
	}


	/// <summary>
	/// Called after a stone is shown. In a ten-shot with stones left, it clears the last stone and
	/// the visuals and sets resetAll without playOnce, so Update spawns and swipes the next stone
	/// once Idle ends. After the tenth stone it sends all ten ids to the ten-shot popup. A single
	/// draw resets unless that popup is open.
	/// </summary>
	public void Continue() {
		if (tenShot) {
			if (shotCount == 10) {
				Controllers.GetUIController().tenshotPopup.SetRewardSprites(reward);
				ResetAll ();
			} else {
								if (currentCreation != null) {
										currentCreation.Destroy ();
										currentCreation = null;
								}
								rarityLabel.fontSize = 0;
                raritySprite.width = 0;
				timer = 0;
				timeModifier = 1;
				numShakes = 0;
				curEyeColor = 0;
				pandaro.animation.Play ("Idle");
				fadeToBlackObject.renderer.material.color = new Color (0f, 0f, 0f, 0f);
				logo.material.color = new Color (1f, 1f, 1f, 0f);
				eyeMaterial.color = new Color(0,0,0,0);
				useOne.isEnabled = false;
				useTen.isEnabled = false;
				resetAll = true;
			}
		} else if (!Controllers.GetUIController ().tenshotPopup.popUpActive) {
						ResetAll ();
				}
	}

	/// <summary>
	/// Single draw: sets a 5-ruby charge (except in debug mode), rolls one id, spawns its stone and
	/// starts the red-eye phase. The rubies are taken only on the swipe.
	/// </summary>
	public void SingleEmbodiferClicked() {
        if (!Controllers.GetGameController().DebugMode)
        {
            rubyCost = -5;
        }
		useOne.isEnabled = false;
		useTen.isEnabled = false;


		eyeRed = true;
		timer = 0;
		timeModifier = 1;
		reward = new int[1];
		reward[0] = GenerateReward (false);
		CreateStone (0);
		maxShakes = 20;
        if (Controllers.GetTutorialController().IsTutorial())
        {
            Controllers.GetTutorialController().PandaroRubyGiven();
        }
	}

	/// <summary>
	/// Ten-shot: sets a 50-ruby charge and rolls nine normal ids plus a tenth forced to the super
	/// rare roll. tenShot keeps the buttons off until all ten have been shown.
	/// </summary>
	public void TenEmbodifierClicked() {
        if (!Controllers.GetGameController().DebugMode)
        {
            rubyCost = -50;
        }
		useOne.isEnabled = false;
		useTen.isEnabled = false;
		eyeRed = true;
		timer = 0;
		timeModifier = 1;
		tenShot = true;
		maxShakes = 12;
		reward = new int[10];
		for (int i = 0; i < 9; i++) {
			reward[i] = GenerateReward(false);
		}
		reward[9] = GenerateReward(true);
		CreateStone(0);
	}

	public void Swiped() {
		// Ignored until the prompt has pulsed once. It charges rubyCost, hides the prompt and
		// starts the Swipe clip, and shakeAnimation waits for that clip to end.
		if (readyForSwipe) {
			Controllers.GetAudioController ().PlayPandaroPullLeverSound ();
			Controllers.GetSaveController ().AddRuby (rubyCost);
			rubyCost = 0;
			pullLabel.enabled = false;
			arrowSprite.enabled = false;
			animateTexts = false;
			timer = 0;
			timeModifier = 1;
			readyForSwipe = false;
			pandaro.animation.enabled = true;
			pandaro.animation.Play ("Swipe");
			shakeAnimation = true;
			if (Controllers.GetTutorialController ().IsTutorial ()) {
				Controllers.GetTutorialController().PandaroSwiped();
			} else if (shotCount == 0) {
				for(int i = 0; i < reward.Length; i++) {
					Controllers.GetSaveController().AddStone(reward[i]);
				}
				Controllers.GetSaveController().SaveDataToFile();
			}
		}
	}


	/// <summary>
	/// Returns to idle: clears every phase flag and visual, destroys the shown stone and disables
	/// the buttons. resetAll and playOnce then make Update play HandDown and re-enable the buttons
	/// once the animations end.
	/// </summary>
	public void ResetAll() {
		pullLabel.enabled = false;
		arrowSprite.enabled = false;
		rarityLabel.fontSize = 0;
        raritySprite.width = 0;
		animateTexts = false;
		timer = 0;
		timeModifier = 1;
		numShakes = 0;
		showRarity = false;
		curEyeColor = 0;
		readyForSwipe = false;
		eyeRed = false;
		shakeAnimation = false;
		revealStone = false;
		rubyCost = 0;
		resetAll = true;
		playOnce = true;
		tenShot = false;
		shotCount = 0;
		pandaro.animation.Play ("Idle");
		fadeToBlackObject.renderer.material.color = new Color (0f, 0f, 0f, 0f);
		logo.material.color = new Color (1f, 1f, 1f, 0f);
		eyeMaterial.color = new Color(0,0,0,0);
		useOne.isEnabled = false;
		useTen.isEnabled = false;
		if (currentCreation != null) {
						currentCreation.Destroy ();
						currentCreation = null;
				}
	}

	/// <summary>
	/// Brightens the light and shows the 3D set while this object is active. OnDisable tests its
	/// references first, because a destroyed Unity object compares equal to null.
	/// </summary>
	void OnEnable() {
		dirLight.intensity = 0.75f;
		embodifier3dObjects.SetActive (true);
		if (animationsClipped) {
						ResetAll ();
				}
	}
	
	void OnDisable() {
		if (dirLight)
			dirLight.intensity = 0.6f;
		if (embodifier3dObjects)
			embodifier3dObjects.SetActive (false);
	}
/// <summary>
/// Rolls one stone id, and the tutorial always gets 39. A sure super rare is (1..9)*3-1, because
/// Random.Range with int bounds excludes the max; a roll of 4 gives 11. Otherwise a roll of 1..100
/// picks a bucket by running totals: up to 10 gives 30 (Range(10,11) is always 10), up to 30 gives
/// 31, up to 70 gives one of 32, 35, 36 or 37, up to 85 gives (1..9)*3-2, up to 95 gives (1..9)*3,
/// and 96 to 100 use the super rare roll.
/// </summary>
int GenerateReward(bool sureSuperRare) {
    int num = 0;
    if (Controllers.GetTutorialController().IsTutorial())
    {
        return 39;
    }
    if(sureSuperRare)  {
        num = (Random.Range(1,10)*3)-1;
    }
    else{
        int rarity1Chance = 10;
        int rarity2Chance = 20;
        int rarity3Chance = 40;
        int rarityR1Chance = 15;
        int rarityR2Chance = 10;
        int random = Random.Range(1,101);
        if (random <= rarity1Chance) {
            num = (Random.Range(10,11)*3);
        }else if (random <= rarity1Chance + rarity2Chance) {
            num = (Random.Range(10,11)*3)+1;
        }else if (random <= rarity1Chance + rarity2Chance + rarity3Chance) {
            int random2 = Random.Range(1,5);
						if(random2 == 1)	num = 32;
						else if(random2 == 2)	num = 35;
						else if(random2 == 3)	num = 36;
						else if(random2 == 4)	num = 37;
						else 	 num = 39;
        }else if (random <= rarity1Chance + rarity2Chance + rarity3Chance + rarityR1Chance) {
            int random2 = Random.Range(1,11);
            if(random2 == 11)        num = 40;
            else    num = (Random.Range(1,10)*3)-2;
        }else if (random <= rarity1Chance + rarity2Chance + rarity3Chance + rarityR1Chance + rarityR2Chance) {
            int random2 = Random.Range(1,11);
            if(random2 == 11)        num = 41;
            else    num = (Random.Range(1,10)*3);
        }else {
        //the remaining chance yields a super rare stone
            num = GenerateReward (true);
        }
    }
    return num;
}
}
