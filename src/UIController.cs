/*
 * Central controller for the menu panels and the main-menu loop. TurnOn shows one panel from
 * allUIElements by name: index 0 is the main menu, 1 the inventory, 2 the shop, 3 the battle menu,
 * 4 the loading screen, 5 the Embodifier and 6 fusion. Other methods forward calls to the popups,
 * in-game UI, shop, Embodifier and network controller. Update animates queued player experience in
 * chunks, grants cluster rewards, re-enables menu buttons, shows the energy countdown and triggers
 * timed rewards. OnApplicationPause adds time spent in the background to that reward timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UIController : MonoBehaviour
{
    /// <summary>
    /// Read by the store purchase handlers. TrySingleShot and TryTenShot set it to "Embodifier"
    /// when rubies are short.
    /// </summary>
    public string lastMenu = "MainMenu";
    /// <summary>
    /// Name of the menu TurnOn last opened; TurnOn skips a request for the same name unless it is
    /// "MainMenu".
    /// </summary>
    public string curMenu = string.Empty;
    
    public GameObject[] allUIElements;

    public GameObject root, menuButtons;
    public UILabel debugLabel, energyTimeTracker;

    //Going to keep all UI panels under a single controller, that way there is no crazy linkage of panels
    public RewardScript rewardController;
    public InventoryController inventoryController;
    public FusionScript fusionController;
    public GeneralPopupScript PopUpMenu;
    public EndMatchPopup VictoryPopup;
    public DictionaryPopupScript dictionaryPopup;
    public TenshotPopup tenshotPopup;

    public InGameUIScript gameUI;
	
	private bool menuButtonsActive;
    /// <summary>
    /// Seconds counted toward the next timed reward. It starts at ENERGY_INTERVAL (300) and is
    /// compared against timeToNextEnergy, which Update treats as minutes.
    /// </summary>
    public float rewardTimer = ENERGY_INTERVAL;
    /// <summary>
    /// Stage whose cluster reward Update checks; -1 when none is pending.
    /// </summary>
    public int stageCompleted = -1;
	private const float ENERGY_INTERVAL = 300f; //This is in seconds

	public UIProgressBar extraExpBar;
	/// <summary>
	/// updateExp, expToUpdate, lvlUp and timer hold the state of one experience bar animation,
	/// which UpdatePlayerExp sets up and Update finishes.
	/// </summary>
	private bool updateExp;
	private int expToUpdate;
	private bool lvlUp;
	private float timer;

    public GlowScript glowSprite;
    public FadeInScript greyBackground;
    public bool giveClusterRewards;
    /// <summary>
    /// Speeds up timer so that one animation lasts 1 / timeModifier seconds.
    /// </summary>
    private float timeModifier;

	#region Initialisation

    void Start()
    {
        TurnOn("MainMenu");
		extraExpBar.value = 0;
    }
	
	#endregion
	#region Update Logic

	void Update()
	{
		//This is the update for when exp is being modified
		if(Controllers.GetSaveController().GetQueuedPlayerExp() > 0 && allUIElements[0].GetActive())
		{
			UpdatePlayerExp();
			if(menuButtonsActive)
			{
				SwitchMenuButtons(false);
			}
		}
        else if(giveClusterRewards && allUIElements[0].GetActive())
        {
            int rubyReward = Controllers.GetStageController().GetClusterReward(stageCompleted);
            // A result of -1 skips the reward; either way the request is cleared so it is handled
            // only once.
            if(rubyReward != -1)
            {
                Controllers.GetUIController().PopUpMenu.ShowGeneralPopup("Cluster Completion", "Congratulations!\nYou have completed " + Controllers.GetStageController().GetClusterName(stageCompleted) + "!");
                Controllers.GetSaveController().AddRuby(rubyReward);
                Controllers.GetUIController().rewardController.AddResourceReceived(rubyReward, false);
                Controllers.GetSaveController().MoveToNextCluster();
            }
            giveClusterRewards = false;
            stageCompleted = -1;
        }
		else if(!menuButtonsActive && !allUIElements[3].GetActive())
		{
			// During the tutorial menuButtonsActive stays false, so this branch runs every frame.
			if(!Controllers.GetTutorialController().IsTutorial())
			{
				SwitchMenuButtons(true);
			}
            greyBackground.FadeOut();
		}

		if(updateExp)
		{
			// timer goes from 0 to 1 over 1 / timeModifier seconds while the displayed gain is
			// lerped from 0 to expToUpdate.
			timer += Time.deltaTime * timeModifier;
			Controllers.GetSaveController().SetVisualAddExp(Mathf.RoundToInt(Mathf.Lerp(0, expToUpdate, timer)));
			if(timer >= 1)
			{
				updateExp = false;
				Controllers.GetAudioController().StopEXPGain();
				// Only the animated chunk is removed from the queue. If a level-up capped the
				// chunk, the rest stays queued and the next frame's Update starts a new animation
				// for it.
				Controllers.GetSaveController().AddPlayerExp(expToUpdate);
				Controllers.GetSaveController().AddExpToQueue(-expToUpdate);
				Controllers.GetSaveController().SetVisualAddExp(0);
				if(lvlUp)
				{
					Controllers.GetAudioController().PlayLevelUp();
                    glowSprite.GlowNow();
                    // A level-up that completes a tutorial objective goes to the tutorial instead
                    // of the level rewards, which are fetched after a one-second delay.
                    if (Controllers.GetTutorialController().IsTutorial() && Controllers.GetTutorialController().LevelUpObjective())
                    {
                        Controllers.GetTutorialController().LeveledUp();
                    }
                    else
                    {
                        StartCoroutine(GetPlayerRewards());
                    }
				}
			}
		}
		//End This is the update for when exp is being modified

		if(!Controllers.GetTutorialController().IsTutorial() && !Controllers.GetSaveController().AllTimedResourcesMaxed())
		{
            rewardTimer += Time.deltaTime;
			if(Controllers.GetSaveController().GetEnergy() >= Controllers.GetSaveController().GetMaxEnergy())
			{
                energyTimeTracker.enabled = false;
			}
			else
			{
                energyTimeTracker.enabled = true;
                // Seconds left until the next reward. With timeToNextEnergy 5 and rewardTimer
                // 174.6, s is 125.4, which displays as "2:05" with the seconds padded to two
                // digits.
                float s = Controllers.GetSaveController().timeToNextEnergy * 60 - rewardTimer;
                int minutesLeft = Mathf.FloorToInt(s / 60);
                int secondsLeft = Mathf.FloorToInt(s) % 60;
				if(secondsLeft < 10)
				{
					energyTimeTracker.text = minutesLeft.ToString() + ":0" + secondsLeft.ToString();
				}
				else 
				{
					energyTimeTracker.text = minutesLeft.ToString() + ":" + secondsLeft.ToString();
				}
			}

            // The reward fires only on the main menu once the save is loaded. Elsewhere
            // rewardTimer keeps growing, and the reward is given on the next frame spent on the
            // main menu.
            if(allUIElements[0].GetActive() && ((rewardTimer / 60) >= Controllers.GetSaveController().timeToNextEnergy 
                && Controllers.GetSaveController().gameLoaded))
            {
                Controllers.GetUIController().rewardTimer = 0;
                Controllers.GetSaveController().UpdateTimedRewards();
            }
		}
		else if(Controllers.GetSaveController().GetEnergy() >= Controllers.GetSaveController().GetMaxEnergy())
		{
			energyTimeTracker.enabled = false;
		}

		if(allUIElements[3].GetActive() && Input.GetKeyDown(KeyCode.Escape))
		{
			ReturnToMainMenu();
		}
		// This runs after the branches above, so until the save is loaded the menu buttons end
		// every frame disabled, even if something enabled them earlier in that frame.
		if(!Controllers.GetSaveController().gameLoaded)
        {
            SwitchMenuButtons(false);
        }
	}

    private IEnumerator GetPlayerRewards()
    {
        yield return new WaitForSeconds(1.0f);
        Controllers.GetPlayerLvlUpRewards().GetRewards();
    }

    private float resetToFactoryCount;
    /// <summary>
    /// A factory reset needs ten calls with no TurnOn in between, since TurnOn zeroes the count;
    /// the reset is then saved to file.
    /// </summary>
    public void ResetCommandGiven()
    {
        resetToFactoryCount++;
        if (resetToFactoryCount > 9)
        {
            Controllers.GetSaveController().ResetToFactory();
            resetToFactoryCount = 0;
            Controllers.GetSaveController().SaveDataToFile();
        }
    }

    private float cheatRubyCount;
    /// <summary>
    /// The 21st call since the last TurnOn adds 5 rubies and restarts the count.
    /// </summary>
    public void GiveCheatRuby()
    {
        cheatRubyCount++;
        if (cheatRubyCount > 20)
        {
            Controllers.GetSaveController().AddRuby(5);
            cheatRubyCount = 0;
        }
    }

	public void SetDebugLabel(string text)
    {
        debugLabel.text = text;
    }

	public void ReturnToMainMenu()
	{	TurnOn("MainMenu");	}

	/// <summary>
	/// Sets up one animation chunk and does nothing while one is running, even though Update calls
	/// it on every frame that experience is queued.
	/// </summary>
	private void UpdatePlayerExp()
	{
		//Setup up the animate the exp bar one time
		if(!updateExp)
		{
			updateExp = true;
			timer = 0;
			expToUpdate = Controllers.GetSaveController().GetQueuedPlayerExp();
			lvlUp = false;
            // If the queued experience would pass the next level's threshold, the chunk is cut to
            // reach that threshold exactly and lvlUp is set.
            if (expToUpdate + Controllers.GetSaveController().GetPlayerExp() >= Controllers.GetSaveController().GetLevelExp(Controllers.GetSaveController().GetPlayerLevel() + 1))
			{
				expToUpdate = Controllers.GetSaveController().GetLevelExp(Controllers.GetSaveController().GetPlayerLevel() + 1) - Controllers.GetSaveController().GetPlayerExp();
				lvlUp = true;
			}
            // The extra bar shows the fill the level bar will have once this chunk is added.
            extraExpBar.value = ((Controllers.GetSaveController().GetLvlProgressForeground() * 1f) + expToUpdate) / Controllers.GetSaveController().GetLvlProgressBackground();
            greyBackground.FadeIn();
            
            //Increased speed of gaining exp
            float baseMod = 1.8f;
            // Duration is 1.8 seconds times the chunk's share of the level bar, clamped to 0.1..1.
            // A chunk of 50 out of 200 takes 0.45 s. A chunk of 5 out of 200 is raised to 0.1 and
            // takes 0.18 s. Anything larger than the full bar takes 1.8 s.
            float percentExpGained = (expToUpdate * 1f) / Controllers.GetSaveController().GetLvlProgressBackground();
            if(percentExpGained < .1f)
            {
                percentExpGained = 0.1f;
            }
            else if(percentExpGained > 1)
            {
                percentExpGained = 1f;
            }
            float newTime = baseMod * percentExpGained;
            timeModifier = 1 / (newTime);
            Controllers.GetAudioController().PlayEXPGain();
		}
	}

    public bool InShop()
    {
        return allUIElements[2].GetActive();
    }
	#endregion

    public void TurnOn(string parentName)
    {
        resetToFactoryCount = 0;
        cheatRubyCount = 0;
		// Re-opening the current menu is skipped, except for MainMenu, which always re-runs so the
		// save and achievement checks repeat.
		if (curMenu != parentName || parentName == "MainMenu")
		{
			root.SetActive(true);
			for (int i = 0; i < allUIElements.Length; i++)
			{
				if (allUIElements[i].activeSelf)
				{
					allUIElements[i].SetActive(false);
				}
			}
			gameUI.ResetAll();

			// An unrecognised name leaves every panel off and curMenu unchanged.
			switch(parentName)
			{
			case "MainMenu":
				allUIElements[0].SetActive(true);
				if(Controllers.GetSaveController().gameLoaded)
				{
					Controllers.GetSaveController().SaveDataToFile();
				}
                if (!Controllers.GetTutorialController().IsTutorial())
                {
                    SwitchMenuButtons(true);
                    Controllers.GetAchievementController().CheckAchievements();
                }
				curMenu = "MainMenu";
				break;

            case "Inventory":
                allUIElements[1].SetActive(true);
                curMenu = "Inventory";
                Controllers.GetTutorialController().InventoryClicked();
                break;

            case "Shop":
                allUIElements[2].GetComponent<ShopController>().onRuby = false;
                allUIElements[2].SetActive(true);
                curMenu = "Shop";
                break;

			case "BattleMenu":
				// The battle menu opens over the main menu panel, with the main menu's buttons
				// disabled.
				allUIElements[0].SetActive(true);
				SwitchMenuButtons(false);
				allUIElements[3].SetActive(true);
				curMenu = "BattleMenu";
				Controllers.GetAudioController().PlayScrollSound();
				break;

            case "LoadingScreen":
                allUIElements[4].SetActive(true);
                // curMenu becomes "MainMenu" rather than the loading screen's name, so a repeated
                // loading-screen request is not skipped.
                curMenu = "MainMenu";
                break;

            case "Embodifier":
                allUIElements[5].SetActive(true);
                curMenu = "Embodifier";
                Controllers.GetTutorialController().PandaroEntered();
                break;

            case "Fusion":
                allUIElements[6].SetActive(true);
                curMenu = "Fusion";
                Controllers.GetTutorialController().FusionEntered();
                break;
			}
		}
    }

    //Returns true if no popups are active other than the popup passed in
    public bool NoPopUpsActive(string curPop)
    {
        // Each of the four popups blocks unless it is the one named by curPop ("General",
        // "Reward", "Dictionary" or "Tutorial").
        if (PopUpMenu.popUpActive && curPop != "General")
        {
            return false;
        }

        if(rewardController.popUpActive && curPop != "Reward")
        {
            return false;
        }

        if(dictionaryPopup.popUpActive && curPop != "Dictionary")
        {
            return false;
        }

        if(Controllers.GetTutorialController().popupActive && curPop != "Tutorial")
        {
            return false;
        }

        return true;
    }
    
    /// <summary>
    /// The named button gets the opposite state to the rest. Unlike the single-argument overload,
    /// this one does not update menuButtonsActive, so Update's re-enable check does not see the
    /// change.
    /// </summary>
    public void SwitchMenuButtons(bool on, string exceptForButtonName)
    {
        foreach (Transform i in menuButtons.transform)
        {
            if (i.gameObject.name == exceptForButtonName)
            {
                i.GetComponent<UIButton>().isEnabled = !on;
            }
            else
            {
                i.GetComponent<UIButton>().isEnabled = on;
            }
        }
    }

    public void SwitchMenuButtons(bool on)
    {
        foreach (Transform i in menuButtons.transform)
        {
            i.GetComponent<UIButton>().isEnabled = on;
        }
		// Update reads this flag to decide whether the buttons need re-enabling.
		menuButtonsActive = on;
    }

    public void TurnOnInGameUI(bool hasOpponent, string opponentName)
    {
        TurnOffUI();
        gameUI.BeginInGameUI(hasOpponent, opponentName);
    }

    public void TurnOffUI()
    {
        // Unlike TurnOn, this leaves root and the in-game UI untouched and does not change
        // curMenu.
        for (int i = 0; i < allUIElements.Length; i++)
        {
            allUIElements[i].SetActive(false);
        }
    }

    public void TryPVP()
    {
        Controllers.GetAudioController().PlayButtonSound();
        // Checks run in order and only the first failure is reported: level 10, at least one
        // equipped stone, weight within the team maximum, then a battle point. If all pass, the
        // confirmation is shown with the event "StartPVP".
        if (Controllers.GetSaveController().GetPlayerLevel() < 10)
            PopUpMenu.ShowGeneralPopup("Warning!", "You need to be level 10 to participate in online battles!");
        else if (Controllers.GetSaveController().GetEquippedWeight() <= 0)
        {
            PopUpMenu.ShowGeneralPopup("Warning!", "You must equip at least 1 monsterstone to participate in online play!");
        }
        else if(Controllers.GetSaveController().GetEquippedWeight() > Controllers.GetSaveController().GetTeamMaxWeight())
        {
			PopUpMenu.ShowGeneralPopup("Warning!", "Your team weight is over the allowed limit! Please reorganize your monster team");
        }
        else if (Controllers.GetSaveController().GetBattlePoints() <= 0)
        {
            PopUpMenu.ShowGeneralPopup("Online Play", "You require Battle Points to challenge players from parallel realms. Battle Points are gained over time.");
        }
        else
        {
            PopUpMenu.ShowConfirmationPopup("Online Play", "Spend 1 Battle Point to challenge players from parallel realms?", "StartPVP");
        }
    }

    public void TrySingleShot()
    {
        Controllers.GetAudioController().PlayButtonSound();
        // A single shot costs 5 rubies and a ten shot 50. Short of that, the confirmation offers a
        // ruby purchase instead and lastMenu is set to "Embodifier".
        if (Controllers.GetSaveController().GetRubyCount() >= 5)
        {
            PopUpMenu.ShowConfirmationPopup("Confirmation", "Spend 5 rubies to create a random monsterstone?", "Single Shot");
        }
        else
        {
            PopUpMenu.ShowConfirmationPopup("Insufficient Rubies", "You do not have enough rubies to use pandaros box! Purchase rubies now!", "Buy Ruby");
            lastMenu = "Embodifier";
        }
    }

    public void TryTenShot()
    {
        Controllers.GetAudioController().PlayButtonSound();
        if (Controllers.GetSaveController().GetRubyCount() >= 50)
        {
            PopUpMenu.ShowConfirmationPopup("Confirmation", "Spend 50 rubies to create 10 random monsterstones?", "Ten Shot");
        }
        else
        {
            PopUpMenu.ShowConfirmationPopup("Insufficient Rubies", "You do not have enough rubies to use pandaros box! Purchase rubies now!", "Buy Ruby");
            lastMenu = "Embodifier";
        }
    }

    //GameUIController
    public void TurnEnding()
    {
        gameUI.StartTurnTimeoutCountdown();
    }

    public void StopTurnEnding()
    {
        gameUI.StopTurnTimeoutCountdown();
    }

    public void ShowTurn(bool yourTurn)
    {
        gameUI.ChangeTurn(yourTurn);
    }

    public void TurnOnShopButtons()
    {
        // Shop button calls are ignored while the shop panel is inactive.
        if(allUIElements[2].GetActive())
            allUIElements[2].GetComponent<ShopController>().TurnOnButtons();
    }

    public void TurnOffShopButtons()
    {
        if(allUIElements[2].GetActive())
            allUIElements[2].GetComponent<ShopController>().TurnOffButtons();
    }

    public void BuyStoreItem()
    {
        allUIElements[2].GetComponent<ShopController>().BuyStoreItem();
    }

    public void ContinuePandaro()
    {
        if (allUIElements[5].GetActive())
        {
            allUIElements[5].GetComponent<Embodifier>().Continue();
        }
    }

    /// <summary>
    /// Does the same panel switch as TurnOn("Shop") but sets onRuby to true, and skips TurnOn's
    /// same-menu check and counter reset.
    /// </summary>
    public void TurnOnCashStore()
    {
        root.SetActive(true);
        for (int i = 0; i < allUIElements.Length; i++)
        {
            if (allUIElements[i].activeSelf)
            {
                allUIElements[i].SetActive(false);
            }
        }

        gameUI.ResetAll();

        allUIElements[2].GetComponent<ShopController>().onRuby = true;

        allUIElements[2].SetActive(true);
        curMenu = "Shop";
    }

    /// <summary>
    /// TenShot, SingleShot and Swiped call the Embodifier on panel 5 whether or not that panel is
    /// active, unlike ContinuePandaro.
    /// </summary>
    public void TenShot()
    { allUIElements[5].GetComponent<Embodifier>().TenEmbodifierClicked(); }

    public void SingleShot()
    {
        allUIElements[5].GetComponent<Embodifier>().SingleEmbodiferClicked();
    }

    public bool InPandaros()
    {
        return allUIElements[5].GetActive();
    }

    public void Swiped()
    {
        allUIElements[5].GetComponent<Embodifier>().Swiped();
    }

    public void ShowVictory(
		int[,] stoneRewards, int[,] itemRewards, int mineralRewards, int playerExpRewards, int stoneExpRewards)
    {
		VictoryPopup.ShowVictory(stoneRewards, itemRewards, mineralRewards, playerExpRewards, stoneExpRewards);
    }

    public void ShowDefeat()
    {
        // Revive is offered only outside online play.
        VictoryPopup.ShowDefeat(!Controllers.GetGameController().isOnlinePlay);
    }

    public void ShowDefeat(bool revive)
    {
        VictoryPopup.ShowDefeat(revive);
    }

    public void ShowLegendaryDefeat(string text)
    {
        VictoryPopup.ShowLegendaryDefeat(text);
    }

    public void ShowLegendaryVictory(string text)
    {
        VictoryPopup.ShowLegendaryVictory(text);
    }

    //Network Calls
    public void StartPVP()
    {
        Controllers.GetNetworkController().BeginServerConnections();
    }

    public void CancelPVP()
    {
        // The network state is set to GAME_ENDED before the network controller's CancelPVP runs.
        Controllers.GetNetworkController().networkState = NetworkState.GAME_ENDED;
        Controllers.GetNetworkController().CancelPVP();
    }

    //Generic Popup call
    public void UpdateGeneralPopupText(string _title, string _message, string _eventType, int _showbutton)
    {
        PopUpMenu.UpdateText(_title, _message, _eventType, _showbutton);
    }

    public void KillGeneralPopup()
    {
        PopUpMenu.Continue();
    }

    public void ChangePlayerName()
    {
        PopUpMenu.ChangePlayerName();
    }

    public void ChangePlayerNameFirstTime()
    {
        PopUpMenu.ChangePlayerName(true);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Update does not run while the application is paused, so on resume the real-time gap
        // measured by the time controller is added to rewardTimer; 120 seconds in the background
        // adds 120.
        if(pauseStatus)
        {
            Controllers.GetTimeController().LockTimeAtPause();
        }
        else
        {
            rewardTimer += Controllers.GetTimeController().GetPausedDuration();
        }
    }
}
