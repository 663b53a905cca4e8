/*
 * Shows the end-of-match popup. ShowVictory, ShowDefeat and the two legendary variants choose
 * which panel is visible, and ShowVictory also pays the rewards into the save; all four then call
 * PopOut. PopOut disables touch and scales the popup and its grey backdrop in over a third of a
 * second. NextMenu, Continue and Revive start the reverse animation, and when it ends touch is
 * re-enabled and the panels are hidden. popUpActive blocks a second PopOut and gates the Escape
 * key.
 */
using UnityEngine;

public class EndMatchPopup : MonoBehaviour
{
    bool poppingOut = false;
    bool poppingBack = false;
    bool popUpActive = false;
    /// <summary>
    /// The open and close animations share this timer, and each entry point sets it back to zero.
    /// </summary>
    float timer = 0;

    public GameObject victoryObject;
    public GameObject defeatObject;
    public GameObject defeatNoReviveObject;
    public GameObject rewardPrefab;
    public InGameUIScript inGameUI;

    public UISprite greyBackground;
    public UILabel mineralLabel;
    public UILabel playerEXP;
    public UIGrid victoryGrid;
    public UIAtlas stoneAtlas;
    public UIAtlas itemAtlas;

    public GameObject legendaryVictoryObject;
    public UILabel legendaryVictoryLabel;
    public GameObject legendaryDefeatObject;
    public UILabel legendaryDefeatLabel;

    public bool revivedOnce = false;

    void Start()
    {

    }


    void Update()
    {
        if (poppingOut)
        {
            // At three times real speed the scale-in ends after about 0.33 s, and the alpha is
            // then fixed at exactly 1.
            timer += Time.deltaTime * 3;
            greyBackground.alpha = Mathf.Lerp(0, 1, timer);
            transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, timer);

            if (timer >= 1)
            {
                greyBackground.alpha = 1;
                poppingOut = false;
            }
        }
        if (poppingBack)
        {
            timer += Time.deltaTime * 3;
            greyBackground.alpha = Mathf.Lerp(1, 0, timer);
            transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, timer);

            // Touch is handed back only once the popup has fully shrunk.
            if (timer >= 1)
            {
                Controllers.GetTouchController().ActivateTouchControls(true);
                defeatNoReviveObject.SetActive(false);
                victoryObject.SetActive(false);
                defeatObject.SetActive(false);
                poppingBack = false;
                popUpActive = false;

            }

        }
        // Escape (the Android back key) acts like Continue while the popup is shown and not closing.
        if (popUpActive && !poppingBack && Input.GetKeyDown(KeyCode.Escape))
        {
            Continue();
        }
    }

    /// <summary>
    /// Each stoneRewards row holds [stone id, count]. itemRewards needs at least five [id, count]
    /// rows: rows 0 to 2 are items, row 3 is rubies and row 4 is energy.
    /// </summary>
    public void ShowVictory(int[,] stoneRewards, int[,] itemRewards, int _mineralReward, int _playerExpReward, int _stoneExpReward)
    {
        victoryObject.SetActive(true);
        defeatObject.SetActive(false);
        defeatNoReviveObject.SetActive(false);
        legendaryDefeatObject.SetActive(false);
        legendaryVictoryObject.SetActive(false);

        inGameUI.Continue();
        inGameUI.disableButtons = true;

        if (Controllers.GetGameController().isOnlinePlay)
        {
            Controllers.GetAchievementController().IncrementAchievement(ACHIEVEMENT_TYPE.TENPVP);
            Controllers.GetAchievementController().IncrementAchievement(ACHIEVEMENT_TYPE.GLADIATOR);
        }

        // Clears the tiles left from an earlier victory before the new ones are added.
        foreach (Transform child in victoryGrid.transform)
        {
            Destroy(child.gameObject);
        }

        for (int i = 0; i < stoneRewards.GetLength(0); i++)
        {
            if (stoneRewards[i, 1] > 0)
            {
                SpawnRewardSprite(stoneRewards[i, 0], true, stoneRewards[i, 1], 1, 160);
                // AddStone adds one stone per call, so a row of [id, 3] adds three copies.
                for (int c = 0; c < stoneRewards[i, 1]; c++)
                {
                    Controllers.GetSaveController().AddStone(stoneRewards[i, 0]);
                }
            }
        }

        for (int i = 0; i < 3; i++)
        {
            if (itemRewards[i, 1] > 0)
            {
                // For rows 0 to 2 the tile uses the row index as its sprite id, while the save
                // uses the id stored in column 0.
                SpawnRewardSprite(i, false, itemRewards[i, 1], 2.2222f, 160);
                Controllers.GetSaveController().AddItem(itemRewards[i, 0], itemRewards[i, 1]);
            }
        }


        if (itemRewards[3, 1] > 0)
        {
            SpawnRewardSprite(itemRewards[3, 0], false, itemRewards[3, 1], 81f / 81f, 100);
            Controllers.GetSaveController().AddRuby(itemRewards[3, 1]);
        }

        if (itemRewards[4, 1] > 0)
        {
            SpawnRewardSprite(itemRewards[4, 0], false, itemRewards[4, 1], 0.5543478f, 74);
            Controllers.GetSaveController().AddEnergy(itemRewards[4, 1], true);
        }

        mineralLabel.text = _mineralReward.ToString();
        Controllers.GetSaveController().AddMinerals(_mineralReward);
        playerEXP.text = _playerExpReward.ToString();
        Controllers.GetSaveController().AddExpToQueue(_playerExpReward);
        // Asks the grid to lay out the newly added tiles.
        victoryGrid.repositionNow = true;
        Controllers.GetAudioController().PlayVictorySound();
        PopOut();
    }

    /// <summary>
    /// Instantiates one reward tile under the grid, choosing the stone or item atlas, looking up
    /// the sprite for id, and applying the given aspect ratio, width and count. localScale is reset
    /// to one after the tile is parented.
    /// </summary>
    void SpawnRewardSprite(int id, bool isStone, int count, float aspectRatio, int width)
    {
        GameObject rewardObject = (GameObject)Instantiate(rewardPrefab);
        rewardObject.transform.parent = victoryGrid.transform;

        if (isStone)
        {
            rewardObject.GetComponent<UISprite>().atlas = stoneAtlas;
        }
        else
        {
            rewardObject.GetComponent<UISprite>().atlas = itemAtlas;
        }

        rewardObject.GetComponent<UISprite>().spriteName = Controllers.GetDescriptions().GetSpriteName(id, isStone);
        rewardObject.GetComponent<UISprite>().aspectRatio = aspectRatio;
        rewardObject.GetComponent<UISprite>().width = width;
        rewardObject.GetComponent<RewardSpriteData>().count = count;
        rewardObject.transform.localScale = Vector3.one;
    }

    public void ShowDefeat(bool allowRevive)
    {
        allowRevive = false;
        Controllers.GetAudioController().PlayDefeatSound();
        if (Controllers.GetGameController().isOnlinePlay)
        {
            Controllers.GetAchievementController().IncrementAchievement(ACHIEVEMENT_TYPE.TENPVP);
            Controllers.GetNetworkController().networkState = NetworkState.GAME_ENDED;   
        }

        victoryObject.SetActive(false);
        legendaryDefeatObject.SetActive(false);
        legendaryVictoryObject.SetActive(false);
        // The revivable defeat panel needs allowRevive and no god fight; every other case shows
        // the no-revive panel.
        if (allowRevive && !Controllers.GetGameController().isFightingGod)
        {
            victoryObject.SetActive(false);
            defeatNoReviveObject.SetActive(false);
            defeatObject.SetActive(true);
        }
        else
        {
            victoryObject.SetActive(false);
            defeatObject.SetActive(false);
            defeatNoReviveObject.SetActive(true);
        }
        PopOut();
    }

    public void ShowLegendaryVictory(string text)
    {
        Controllers.GetAudioController().PlayVictorySound();
        victoryObject.SetActive(false);
        defeatObject.SetActive(false);
        defeatNoReviveObject.SetActive(false);
        legendaryDefeatObject.SetActive(false);
        legendaryVictoryObject.SetActive(true);


        legendaryVictoryLabel.text = text;
        PopOut();
    }

    public void ShowLegendaryDefeat(string text)
    {
        Controllers.GetAudioController().PlayDefeatSound();
        victoryObject.SetActive(false);
        defeatObject.SetActive(false);
        defeatNoReviveObject.SetActive(false);
        legendaryDefeatObject.SetActive(true);
        legendaryVictoryObject.SetActive(false);
        legendaryDefeatLabel.text = text;
        PopOut();
    }

    /// <summary>
    /// Ignored while the popup is already up, so a second Show call swaps the panel without
    /// restarting the animation or touching input again.
    /// </summary>
    void PopOut()
    {
        if (!popUpActive)
        {
            Controllers.GetTouchController().ActivateTouchControls(false);
            popUpActive = true;
            poppingOut = true;
            timer = 0;
        }
    }

    /// <summary>
    /// Closes the popup and nothing more; Continue also returns to the main menu and sets the game
    /// state to Destroy Scene.
    /// </summary>
    public void NextMenu()
    {
        poppingOut = false;
        poppingBack = true;
        timer = 0;
    }

    public void Continue()
    {
        poppingOut = false;
        poppingBack = true;
        timer = 0;
        Controllers.GetAudioController().PlayButtonSound();
        Controllers.GetUIController().TurnOn("MainMenu");
        Controllers.GetGameController().SetState("Destroy Scene");

    }

    /// <summary>
    /// If any rubies are left, spends one and calls ReviveAllBlue; otherwise offers the purchase
    /// popup. The popup closes in both cases.
    /// </summary>
    public void Revive()
    {

        if (Controllers.GetSaveController().GetRubyCount() > 0)
        {
            Controllers.GetSaveController().AddRuby(-1);
			Controllers.GetSceneController().ReviveAllBlue();
        }
        else
        {
            Controllers.GetUIController().PopUpMenu.ShowConfirmationPopup("Cash Purchase", "You are out of rubies, buy one for $0.99?", "PaymentScreen");
        }
        NextMenu();
    }

}
