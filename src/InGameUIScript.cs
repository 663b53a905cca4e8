/*
 * Drives the in-match HUD: an intro that scales in the chest and options buttons and fades in the
 * name labels, a glow pulse when an item is gained, and a turn banner and last-seconds countdown
 * that run as coroutines. One popup panel shows either the loot chest or the options box, opened
 * by PopOut and closed by Continue through the poppingOut and poppingBack flags, with touch
 * controls off while it is up. The intro, fade and glow blocks in Update all advance the single
 * timer field, so starting one resets the clock the others read. Awake's ResetAll hides everything
 * until BeginInGameUI runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InGameUIScript : MonoBehaviour {

    public UIButton treasureChest;
    public UISprite glow;
    public UIButton options;
    public UILabel playerName;
    public UILabel enemyName;
    public UISprite turnSprite;
    public UISprite timeOutSprite;
    public Transform chestGrid;
    public UILabel chestMineralLabel;
    public GameObject rewardPrefab;
    public UISprite greyBackground;
    public UIAtlas stoneAtlas;
    public UIAtlas shopAtlas;
    public GameObject popupHolder;
    public GameObject lootChest;
    public GameObject optionBox;
    public int[] chestXLocation;

    /// <summary>
    /// Set by BeginInGameUI; when false, SetVisible leaves the enemy name's alpha alone.
    /// </summary>
    bool isOnlineBattle;
    bool begin;
    bool setVisible = false;
    bool setFadedOut = false;
    bool glowNow = false;
    bool inactive = false;
    float inactiveTimer = 0.0f;
    /// <summary>
    /// Shared clock for the intro (begin), the fade block and the glow pulse; ItemGained and
    /// BeginInGameUI reset it to zero.
    /// </summary>
    float timer = 0.0f;
    /// <summary>
    /// Drives the popup grow or shrink; it advances at three times real time, so each takes about a
    /// third of a second.
    /// </summary>
    float popupTimer = 0.0f;
    bool poppingOut = false;
    bool poppingBack = false;
    /// <summary>
    /// True from PopOut until the closing animation finishes; it blocks a second PopOut and makes
    /// Escape close the popup instead of opening options.
    /// </summary>
    public bool popUpActive = false;
    /// <summary>
    /// Cleared by ResetAll; while true, PopOut refuses to open the chest or options popup.
    /// </summary>
    public bool disableButtons = false;

    /// <summary>
    /// Deactivated by ResetAll and activated by BeginInGameUI, so the HUD stays hidden until a
    /// match begins.
    /// </summary>
    public GameObject[] allElements;

    void Awake()
    {
        ResetAll();
    }

    // Update is called once per frame
    void Update () {
        // Lerp clamps its t to 0..1, so for the first second (timer - 1) * 2 is negative and the
        // buttons stay at zero scale. They then grow to 1.2x by 1.5 s, e.g. timer 1.25 gives t 0.5
        // and scale 0.6, and settle back to 1 by 2 s.
        if (begin)
        {
            timer += Time.deltaTime;
            if (timer < 2.0f)
            {
                float extra = 1.2f;

                if (timer <= 1.5f)
                {
                    treasureChest.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one * extra, (timer - 1.0f) * 2.0f);
                    options.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one * extra, (timer - 1.0f) * 2.0f);
                }
                else if(timer <= 2.0f)
                {
                    treasureChest.transform.localScale = Vector3.Slerp(Vector3.one * extra, Vector3.one, ((timer -1.5f) * 2.0f));
                    options.transform.localScale = Vector3.Slerp(Vector3.one * extra, Vector3.one, (timer - 1.5f) * 2.0f);
                }
                // Clamped the same way: alpha is 0 until 1 s and reaches 1 at 2 s, overriding the
                // 1 that BeginInGameUI set.
                playerName.alpha = Mathf.Lerp(0.0f, 1.0f, timer - 1.0f);
                // Enemy name fades in only in online battles; offline it keeps the alpha 1 set by
                // BeginInGameUI, so the challenge modes' count shows.
                if (isOnlineBattle)
                    enemyName.alpha = Mathf.Lerp(0.0f, 1.0f, timer - 1.0f);
            }
            else
            {
                // When the intro ends, the idle countdown starts from zero.
                begin = false;
                inactive = true;
                inactiveTimer = 0.0f;
            }
        }

        // setFadedOut is never set to true; SetFadedOut has an empty body, so
        // this block does not run.
        if (setFadedOut)
        {
            timer += Time.deltaTime * 2.0f;
            float fadeAmount = Mathf.Lerp(1.0f, 0.5f, timer);
            playerName.alpha = fadeAmount;
            if(isOnlineBattle)
                enemyName.alpha = fadeAmount;
            treasureChest.gameObject.GetComponent<UISprite>().alpha = fadeAmount;
            options.gameObject.GetComponent<UISprite>().alpha = fadeAmount;
            if (timer >= 1.0f)
                setFadedOut = false;
        }

        // The glow pulse from ItemGained grows from half to full size in the first 0.25 s, then
        // follows Lerp(1, 0, timer), e.g. 0.5 at timer 0.5, reaching zero at 1 s, where the idle
        // state is re-armed.
        if (glowNow)
        {
            timer += Time.deltaTime;
            if (timer < 0.25f)
            {
                glow.transform.localScale = Vector3.Lerp(Vector3.one * 0.5f, Vector3.one, timer * 4);
            }   
            else
            {
                glow.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, timer);
            }
            if (timer >= 1.0f)
            {
                glowNow = false;
                inactive = true;
            }
        }

        // After three seconds without a click or a new item, the idle state ends and SetFadedOut
        // is called.
        if (inactive)
        {
            inactiveTimer += Time.deltaTime;
            if (inactiveTimer > 3.0f)
            {
                inactive = false;
                SetFadedOut();
            }
        }

        // Popup animations advance only while the UI controller reports no other popup over the
        // in-game layer; otherwise they pause where they are.
        if (Controllers.GetUIController().NoPopUpsActive("In Game"))
        {
            if (poppingOut)
            {
                popupTimer += Time.deltaTime * 3;
                greyBackground.alpha = Mathf.Lerp(0.0f, 1.0f, popupTimer);
                popupHolder.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, popupTimer);
                if (popupTimer >= 1.0f)
                {
                    greyBackground.alpha = 1.0f;
                    poppingOut = false;
                }
            }

            if (poppingBack)
            {
                popupTimer += Time.deltaTime * 3;
                greyBackground.alpha = Mathf.Lerp(1.0f, 0.0f, popupTimer);
                popupHolder.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, popupTimer);
                // Only once fully shrunk is the popup marked closed and touch input given back, so
                // a new PopOut cannot start mid-close.
                if (popupTimer >= 1.0f)
                {
                    poppingBack = false;
                    popUpActive = false;
                    Controllers.GetTouchController().ActivateTouchControls(true);
                }
            }
        }

        // In a started match outside the tutorial, Escape opens options when nothing is up and the
        // game has not ended, and otherwise closes the open popup; during a tutorial it only shows
        // a notice.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if (Controllers.GetGameController().gameStarted)
            {
                if (!Controllers.GetTutorialController().IsTutorial())
                {
                    if (!popUpActive)
                    {
                        if (Controllers.GetGameController().gameState != "Game Ended")
                        {
                            OpenOptions();
                        }
                    }            
                    else
                        Continue();
                }
                else
                    Controllers.GetUIController().PopUpMenu.ShowGeneralPopup("Tutorial in Progress", "Please complete the tutorial objectives to move on");
            }
        }
    }

    /// <summary>
    /// Plays the warning sound and starts the countdown by name; the string form is what lets
    /// StopTurnTimeoutCountdown stop it.
    /// </summary>
    public void StartTurnTimeoutCountdown()
    {
        Controllers.GetAudioController().PlayTurnEnding();
        StartCoroutine("RunningOutOfTime");
    }

    public void StopTurnTimeoutCountdown()
    {
        Controllers.GetAudioController().StopTurnEnding();
        StopCoroutine("RunningOutOfTime");
        // Hides whatever digit was showing when the coroutine was cut off.
        timeOutSprite.alpha = 0;
    }

    /// <summary>
    /// Counts down from 6 s. The sprite shows the whole-second digit and its alpha is the
    /// fractional part, so each digit fades from 1 to 0 over its second, e.g. 4.3 s shows number4
    /// at alpha 0.3. The loop stops once the timer is at or below 1, and the sprite keeps its last
    /// state until StopTurnTimeoutCountdown clears it.
    /// </summary>
    IEnumerator RunningOutOfTime()
    {
        float timeOutTimer = 6.0f;

        while(timeOutTimer > 1.0f)
        {
            timeOutTimer -= Time.deltaTime;
            int display = Mathf.FloorToInt(timeOutTimer);
            timeOutSprite.spriteName = "number" + display;
            timeOutSprite.alpha = (timeOutTimer - Mathf.FloorToInt(timeOutTimer));
            yield return null;
        }

    }

    /// <summary>
    /// Resets the banner to fully opaque and zero width before choosing the player or opponent
    /// image, so ShowTurnImage wipes it in from nothing.
    /// </summary>
    public void ChangeTurn(bool myTurn)
    {
        turnSprite.alpha = 1;
        turnSprite.width = 0;

        if (myTurn)
            turnSprite.spriteName = "turn1";
        else
            turnSprite.spriteName = "turn2";

       
        StartCoroutine("ShowTurnImage");
    }

    public void StopTurnTimer()
    {
        StopCoroutine("ShowTurnImage");
    }

    /// <summary>
    /// Runs for 1.5 s. Width grows from 0 to 562 in the first half second (t = time * 2, clamped),
    /// then holds, and alpha fades from 1 to 0 between 1.0 and 1.5 s.
    /// </summary>
    IEnumerator ShowTurnImage()
    {
        float turnShowTimer = 0.0f;
        while(turnShowTimer < 1.5f)
        {
            turnShowTimer += Time.deltaTime;
            turnSprite.width = Mathf.RoundToInt( Mathf.Lerp(0, 562, turnShowTimer * 2));
            if(turnShowTimer > 1.0f)
            {
                turnSprite.alpha = Mathf.Lerp(1.0f, 0.0f, (turnShowTimer - 1.0f )*2);
            }
            yield return null;
        }
    }

    /// <summary>
    /// Restarts the shared timer for the glow pulse and suspends the idle countdown until the pulse
    /// ends.
    /// </summary>
    public void ItemGained()
    {
        glowNow = true;
        inactive = false;
        timer = 0.0f;
    }

    /// <summary>
    /// Any HUD click restores full visibility and restarts the three-second idle countdown.
    /// </summary>
    public void ClickedUI()
    {
        inactive = true;
        inactiveTimer = 0.0f;
        SetVisible();
    }

    /// <summary>
    /// Does nothing unless a popup is up; otherwise it starts the shrink animation, and Update
    /// re-enables touch when that completes.
    /// </summary>
    public void Continue()
    {
        if (popUpActive)
        {
            Controllers.GetAudioController().PlayButtonSound();
            poppingBack = true;
            popupTimer = 0.0f;
            inactive = true;
            inactiveTimer = 0.0f;
        }
    }

    /// <summary>
    /// Closes the popup first. Level -100 takes the survival path: the share of red rocks no longer
    /// alive is recorded as the run result, e.g. 3 of 4 dead gives 0.75, and the run is ended
    /// instead of showing the normal defeat.
    /// </summary>
    public void Concede()
    {
        Continue();
        if (Controllers.GetGameController().currentSinglePlayerLevel == -100)
        {
            Controllers.GetUIController().ShowLegendaryDefeat("You have been defeated on Wave " + Controllers.GetSurvivalController().GetCurrWave() + ".");
            int enemiesKilled = 0;
            List<RockControllerScript> enemyRocks = Controllers.GetSceneController().GetRedRocks();
            for (int enemy = 0; enemy < enemyRocks.Count; enemy++)
            {
                if (!enemyRocks[enemy].isAlive())
                    enemiesKilled++;
            }
            float percentWon = (float)enemiesKilled / (float)enemyRocks.Count;
            Controllers.GetSurvivalController().IncreaseWins(percentWon);
            Controllers.GetSurvivalController().SurvivalRunEnded();
            return;
        }
        Controllers.GetUIController().ShowDefeat(false);
    }

    /// <summary>
    /// Shows the chest rewards; the save gets them once, at victory (EndMatchPopup.ShowVictory).
    /// </summary>
    public void OpenChest()
    {
        if (Controllers.GetTutorialController().IsTutorial())
        {
            Controllers.GetUIController().PopUpMenu.ShowGeneralPopup("Disabled", "This feature is disabled during tutorials");
            return;
        }
        Controllers.GetAudioController().PlayButtonSound();
        // Clears sprites from any earlier opening so rewards are not listed twice.
        foreach (Transform child in chestGrid.transform)
        {
            Destroy(child.gameObject);
        }

        InGameResourceController resources = Controllers.GetRewardController();
        chestMineralLabel.text = resources.GetMineralRewards().ToString();
        
        //stone Rewards
        int [,] stoneRewards = resources.GetStoneRewards();

        // Each stoneRewards row is [stone id, count]; one sprite per kind.
        for (int stone = 0; stone < stoneRewards.GetLength(0); stone++)
        {
            if (stoneRewards[stone, 1] > 0)
            {
                SpawnRewardSprite(stoneRewards[stone, 0], true, stoneRewards[stone, 1], 1.0f, 160);
            }
        }

        // GetItemRewards must return at least five rows, since rows 3 and 4 are indexed directly
        // below.
        int[,] itemRewards = resources.GetItemRewards();
        // Rows 0-2 are stored items; the sprite uses the row number as the shop id.
        for (int item = 0; item < 3; item++)
        {
            if (itemRewards[item, 1] > 0)
            {
                SpawnRewardSprite(item, false, itemRewards[item, 1], 2.2222f, 160);
            }
        }
        // Rows 3 and 4 are rubies and energy, with their own aspect ratio and width.
        if (itemRewards[3, 1] > 0)
        {
            SpawnRewardSprite(itemRewards[3, 0], false, itemRewards[3, 1], 1.0f, 100);
        }
        if (itemRewards[4, 1] > 0)
        {
            SpawnRewardSprite(itemRewards[4, 0], false, itemRewards[4, 1], 51.0f / 92.0f, 74);
        }

        // repositionNow makes the grid lay out the new children on its next update.
        chestGrid.GetComponent<UIGrid>().repositionNow = true;
        // The chest and options share one popup holder, and only the active content box differs.
        // The rewards are rebuilt even if PopOut below declines to open the popup.
        lootChest.SetActive(true);
        optionBox.SetActive(false);
        SetVisible();
        PopOut();
    }

    /// <summary>
    /// Creates one reward icon in the chest grid. It picks the stone or shop atlas and the sprite
    /// name for id, sizes the icon by width and aspect ratio, and stores the count on its
    /// RewardSpriteData.
    /// </summary>
    private void SpawnRewardSprite(int id, bool isStone, int count, float aspectRatio, int width)
    {
        GameObject reward = (GameObject)Instantiate(rewardPrefab);
        reward.transform.parent = chestGrid.transform;

        if (isStone)
            reward.GetComponent<UISprite>().atlas = stoneAtlas;
        else
            reward.GetComponent<UISprite>().atlas = shopAtlas;

        reward.GetComponent<UISprite>().spriteName = Controllers.GetDescriptions().GetSpriteName(id, isStone);
        reward.GetComponent<UISprite>().aspectRatio = aspectRatio;
        reward.GetComponent<UISprite>().width = width;
        reward.GetComponent<RewardSpriteData>().count = count;
        // Reparenting keeps the world transform, so local scale is reset to one to fit the grid.
        reward.transform.localScale = Vector3.one;
    }

    public void OpenOptions()
    {
        if (Controllers.GetTutorialController().IsTutorial())
        {
            Controllers.GetUIController().PopUpMenu.ShowGeneralPopup("Disabled", "This feature is disabled during tutorials");
            return;
        }
        lootChest.SetActive(false);
        optionBox.SetActive(true);
        SetVisible();
        PopOut();
    }

    /// <summary>
    /// Opens the popup only if none is open, buttons are enabled and the game has not ended; touch
    /// controls stay off until the close animation finishes.
    /// </summary>
    void PopOut()
    {
        if (!popUpActive && !disableButtons && Controllers.GetGameController().gameState != "Game Ended")
        {
            Controllers.GetTouchController().ActivateTouchControls(false);
            popUpActive = true;
            poppingOut = true;
            popupTimer = 0.0f;
        }
    }

    /// <summary>
    /// Sets begin and the timer, then ResetAll zeroes and hides everything before the names are set
    /// to full alpha and all elements are reactivated. The chest's x position is read from
    /// chestXLocation by terrain index, so that array needs an entry for each terrain.
    /// </summary>
    public void BeginInGameUI(bool hasOpponent, string OpponentName)
    {
        playerName.text = Controllers.GetSaveController().GetPlayerName();
        enemyName.text = OpponentName;
        isOnlineBattle = hasOpponent;
        begin = true;
        timer = 0.0f;
        ResetAll();
        playerName.alpha = 1.0f;
        enemyName.alpha = 1.0f;

        Vector3 position = treasureChest.transform.localPosition;
        position.x = chestXLocation[Controllers.GetSceneController().currentTerrain];
        treasureChest.transform.localPosition = position;

        foreach (GameObject element in allElements)
        {
            element.SetActive(true);
        }
    }

	/// <summary>
	/// Zeroes alpha and scale on the names, buttons and glow, stops the idle and popup animations,
	/// re-enables buttons and deactivates allElements. It leaves begin, glowNow and popUpActive as
	/// they are.
	/// </summary>
	public void ResetAll () {
        playerName.alpha = 0.0f;
        enemyName.alpha = 0.0f;
        treasureChest.transform.localScale = Vector3.zero;
        options.transform.localScale = Vector3.zero;
        inactive = false;
        poppingOut = false;
        poppingBack = false;
        disableButtons = false;
        glow.transform.localScale = Vector3.zero;
        foreach (GameObject element in allElements)
        {
            element.SetActive(false);
        }
    }

    /// <summary>
    /// Restores full alpha on the names and both buttons, and on the enemy name only in online
    /// battles.
    /// </summary>
    void SetVisible()
    {
        playerName.alpha = 1.0f;
        if(isOnlineBattle)
            enemyName.alpha = 1.0f;
        treasureChest.GetComponent<UISprite>().alpha = 1.0f;
        options.gameObject.GetComponent<UISprite>().alpha = 1.0f;
    }

    void SetFadedOut()
    {
    }
}
