/*
 * Drives the loading screen each time its object is enabled. StartGame shows the loading widgets
 * with a random tip and fades the menu music. Update fills the progress bar over four seconds,
 * then runs a two-second black fade in and out before switching to the in-game UI. The flags
 * startGame and transitionToGame mark the two phases, which share one timer reset between them.
 * OnDisable reactivates the bar and label objects and restores the background colour for the next
 * showing.
 */
using UnityEngine;
using System;

public class LoadingScreenScript : MonoBehaviour {
    private bool startGame = false;
    private bool transitionToGame = false;
    private bool online = false;
    public UILabel loadLabel;
    public UIProgressBar progressBar;
    public UISprite background;
    public UISprite image;
    public UISprite black;
    private float timer = 0f;
    /// <summary>
    /// Filled in Awake; StartGame picks one uniformly, since integer Random.Range excludes the
    /// upper bound tips.Length.
    /// </summary>
    string[] tips;

    void Awake()
    {
        startGame = false;
        transitionToGame = false;

        int tipSize = 20;
        tips = new string[tipSize];
        tips[0] = "Abilties can only be used once per turn";
        tips[1] = "You can adjust turn order by rearranging stones in your equipped slots";
        tips[2] = "If you are defeated during battle, you will not recieve rewards for that battle";
        tips[3]="Experiment a lot and try to discover the best combinations for your playstyle!";
        tips[4] = "Did you know Rubies can drop from enemies?";
        tips[5] = "Try using stones without on hit abilities when fighting ghosts";
        tips[6] = "Always try to hit at least two stones with every swipe";
        tips[7] = "If a level gets too hard, try an easier one and power up your stones!";
        tips[8] = "Consider the 10 pull for a guarenteed Legendary monsterstone!";
        tips[9] = "Future patches will introduce more ways to get monsterstones and rubies!";
        tips[10] = "Consider rating us five stars for more development support!";
        tips[11] = "Try to focus the Cowstones asap so they cannot buff their allied stones too much";
        tips[12] = "Try to focus the Pigstones before they can heal their allies too much";
        tips[13] = "Try to kill the Orcstones in one turn so they can't benefit from their ability too much";
        tips[14] = "Try to focus the Draculastones so they can't lifesteal up to full health";
        tips[15] = "Watch out for the massive revenge damage from the skelestones";
        tips[16] = "The campaign can get pretty hard as you advance, try evolving and leveling your stones";
        tips[17] = "Your stones deal less damage when they hit the same mob again and again in the same turn";
        tips[18] = "Keep leveling up to increase your maximum team cost to bring stronger stones to battle";
        tips[19] = "Beating each set of adventures for the first time will give you more and more gems!";
        
    }

	/// <summary>
	/// Phase one: the bar shows timer/4, e.g. 0.5 at two seconds. On the frame the timer passes 4
	/// it switches phases and returns, so the bar is not updated that frame and the fade starts
	/// from zero.
	/// </summary>
	void Update () 
    {
        if (startGame)
        {
            timer += Time.deltaTime;
            if (timer > 4f)
            {
                startGame = false;
                timer = 0f;
                transitionToGame = true;
                return;
            }
            progressBar.value = timer / 4f;
        }

        if (transitionToGame)
        {
            timer += Time.deltaTime;

            // Past two seconds the fade ends: online or god fights show the opponent's name, and
            // the game controller is set to "Game Start" once.
            if (timer > 2f)
            {
                transitionToGame = false;
                if (Controllers.GetGameController().isOnlinePlay || Controllers.GetGameController().isFightingGod)
                {
                    Controllers.GetUIController().TurnOnInGameUI(true, Controllers.GetSceneController().opponentName);
                }
                else
                {
                    Controllers.GetUIController().TurnOnInGameUI(false, string.Empty);
                }
                GameObject.Find("GameController").GetComponent<GameControllerScript>().SetState("Game Start");
            }
            else if(timer <= 1f)
            {
                // First second: the black overlay fades in, e.g. alpha 0.5 at 0.5 s.
                float lerp = Mathf.Lerp(0, 1f, timer);
                black.alpha = lerp;
            }
            else if (timer > 1f && timer < 2f)
            {
                // Second second: the loading widgets are hidden behind the black, which then fades
                // out as alpha 1 - (timer - 1).
                TurnOffLoadingElements();
                float lerp = Mathf.Lerp(1f, 0f, timer - 1f);
                black.alpha = lerp;
            }
        }
	}

    private void TurnOffLoadingElements()
    {
        // The background's enabled state guards the rest, so the widgets and the bar's child
        // sprites are hidden only once per transition.
        if (background.enabled)
        {
            background.enabled = false;
            image.enabled = false;
            loadLabel.enabled = false;
            progressBar.enabled = false;
            UISprite[] sprites = progressBar.gameObject.GetComponentsInChildren<UISprite>();
            for (int i = 0; i < sprites.Length; i++)
            {
                sprites[i].enabled = false;
            }
        }
    }

    private void TurnOnLoadingElements()
    {
        background.enabled = true;
        image.enabled = true;
        loadLabel.enabled = true;
        progressBar.enabled = true;
        UISprite[] sprites = progressBar.gameObject.GetComponentsInChildren<UISprite>();
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].enabled = true;
        }
    }

    private void StartGame()
    {
        TurnOnLoadingElements();
        startGame = true;
        timer = 0f;
        loadLabel.text = "tip. " + tips[UnityEngine.Random.Range(0, tips.Length)];
        progressBar.value = 0f;
        Controllers.GetAudioController().FadeMenuMusic();
    }


    /// <summary>
    /// Every enable restarts the loading sequence from zero.
    /// </summary>
    void OnEnable()
    {
        StartGame();
    }

    void OnDisable()
    {
        // Resets for the next enable: bar and label objects active, background opaque white.
        progressBar.gameObject.SetActive(true);
        loadLabel.gameObject.SetActive(true);
        background.color = new Color(1f, 1f, 1f, 1f);
    }
}
