/*
 * Runs one battle as a string-keyed state machine that Update steps once per frame. Each case does
 * its work and usually names the next state. Coroutines and outside callers also move it on: the
 * turn countdowns, the half-second wait after a rock is activated, SetState, SetSelfTurnEnd,
 * SetOpponentTurnEnd and DeclareWinner. Turn parity (turnCount % 2) compared with playerID decides
 * whose turn it is, and subTurnID picks which rock acts. When the battle ends, the controller
 * waits for pickups to be collected, then shows victory or defeat and works out rewards; Destroy
 * Scene tears the battle down and calls ResetController.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System;

public class GameControllerScript : MonoBehaviour
{
    /// <summary>
    /// Both rock lists are set through SetRockLists and indexed by currActiveRock in
    /// GetCurrentRedRock and GetCurrentBlueRock.
    /// </summary>
    public List<RockControllerScript> redRocks;
    public List<RockControllerScript> blueRocks;
    /// <summary>
    /// Key of the state machine. Values with no case in Update's switch ("Wait", "Waiting For Reset
    /// Command", the empty string) leave the machine idle until something outside the switch
    /// assigns a new state.
    /// </summary>
    public string gameState;

    private string camState;
    /// <summary>
    /// Compared against turnCount % 2, so in the turn logic it is effectively 0 or 1;
    /// ResetController sets it to 1.
    /// </summary>
    public int playerID;
    /// <summary>
    /// Set to 1 in Game Start and raised by one in Turn Ended, so its parity alternates the active
    /// side.
    /// </summary>
    private int turnCount;
    /// <summary>
    /// Used for debugging purposes, tracks the last observed turn count
    /// </summary>
    private int traceTurnCount;
    /// <summary>
    /// Index of the acting rock in the rock lists; it is set to -1 when the opponent's turn starts.
    /// </summary>
    private int currActiveRock;
    private string traceGameState;
    /// <summary>
    /// Turn lengths in seconds: 999 offline and 15 online. Both countdown coroutines raise the
    /// turn-ending warning 6 seconds before the end.
    /// </summary>
    private const float timeGivenSinglePlayerTurn = 999f;
    private const float timeGivenMultiplayerTurn = 15f;
    private bool yourTurn;
    public int activePlayer;
    private int oppID;
    /// <summary>
    /// Per-side counters indexed by turn parity. They start at {-1, -1} after ResetController and
    /// are passed to GetNextID to choose the next acting rock.
    /// </summary>
    public int[] subTurnCount;
    public int subTurnID;
    public bool gameStarted;
    public bool isWinner;
    public bool isOnlinePlay;
    public bool streamActive;
    public int currentSinglePlayerLevel;

    /// <summary>
    /// Negative level codes for the three challenge modes. Checks written as "&lt;= survivalMode"
    /// catch all of them (-100, -101, -102) while leaving ordinary stages and the special levels -1
    /// and -10 out.
    /// </summary>
    private const int survivalMode = -100;
    private const int puzzleMode = -101;
    private const int allRandomMode = -102;

    public bool paidToContinue;
    public bool quit;

    public bool isFightingGod;
    public bool DebugMode;

    /// <summary>
    /// The Opponent Turn case runs every frame, so these flags stop a countdown from being started
    /// again. They are cleared in Begin Turn Transition, SetSelfTurnEnd/SetOpponentTurnEnd and
    /// ResetController.
    /// </summary>
    private bool hasSelfCountdownStarted;
    private bool hasOpponentCountdownStarted;
    private int turnCounter;
    /// <summary>
    /// Shared by both countdown coroutines and recomputed at the start of each.
    /// </summary>
    private float timeGivenEachTurn;

    // Use this for initialization
    void Start()
    {
		gameState = "Menus";
		camState = "Stationary";
		// ResetController also sets the network controller's state to DISCONNECTED, so that
		// controller must be reachable when Start runs.
		ResetController ();
        traceGameState = "Menus";
    }

    // Update is called once per frame
    void Update()
    {
        //Debug - Clear Money
        if(Controllers.GetGameController().DebugMode && Input.GetKeyDown(KeyCode.O))
        {
            // Pressing O in a debug build adds the negative of the current ruby count, which
            // brings the balance to zero.
            Controllers.GetSaveController().AddRuby(-Controllers.GetSaveController().GetRubyCount());
        }

        // In debug mode, gameState and turnCount are copied into the trace fields whenever they
        // change; nothing else in this class reads those copies.
        if(Controllers.GetGameController().DebugMode)
        {
            if(gameState != traceGameState)
            {
                traceGameState = gameState;
            }

            if(turnCount != traceTurnCount)
            {
                traceTurnCount = turnCount;
            }
        }

        // Cases that only assign the next state take effect on the following frame, so a full turn
        // spans several frames.
        switch (gameState)
        {
		case "Menus":
			break;
		case "Transition To Menu":
            gameState = "Menus";
            Controllers.GetUIController().TurnOn("MainMenu");
            camState = "Stationary";
            break;
        // Starts a battle on turn 1 with side 1 active. A tutorial replaces the normal Turn
        // Processing step with Wait and hands control to the tutorial controller.
        case "Game Start":
            gameStarted = true;
            turnCount = 1;
            activePlayer = 1;
            isWinner = false;
            Controllers.GetAudioController().PlayBattleMusic();

            if(isOnlinePlay)
            {
                Controllers.GetNetworkController().networkState = NetworkState.GAME_STARTED;
            }
            gameState = "Turn Processing";
            if (Controllers.GetTutorialController ().IsTutorial()) {
                gameState = "Wait";
                Controllers.GetTutorialController().GameStarted();
            }

            break;
        case "Turn Processing":
            // Example: with playerID 1, turn 1 gives 1 % 2 == 1, so it is your turn, and turn 2
            // gives 0, so it is the opponent's. With playerID 0 the player moves on even turns.
            if (turnCount % 2 == playerID)
            {
                yourTurn = true;
                gameState = "Turn Start";
                activePlayer = playerID;

                if (isOnlinePlay)
                {
                    Controllers.GetNetworkController().SetStreamActive(false);
                }
            }
            else
            {
                yourTurn = false;
                activePlayer = oppID;
                // Offline, the opponent path goes through Transition To Wait and Opp Turn Start to
                // the AI. Online, it goes straight to Opponent Turn and waits on the network
                // countdown.
                gameState = "Transition To Wait";

                if(isOnlinePlay)
                {
                    gameState = "Opponent Turn";
                }
            }

            // Runs for both branches and picks the acting rock for whichever side owns this turn,
            // using that side's subTurnCount entry.
            subTurnID = Controllers.GetSceneController().GetNextID(turnCount % 2, subTurnCount[turnCount % 2]);
            break;

        case "Transition To Wait":
            gameState = "Opp Turn Start";
            camState = "Stationary";
            break;
        case "Turn Start":

            // In puzzle mode the turn counter is raised on every odd turn (1, 3, 5, ...), and the
            // enemy name label is reused to show it.
            if (turnCount % 2 == 1 && currentSinglePlayerLevel == puzzleMode)
            {
                Controllers.GetPuzzleController().IncreaseTurns();
				Controllers.GetUIController().gameUI.enemyName.text = "Turn: " + Controllers.GetPuzzleController ().GetNumOfTurns().ToString();
            }

            // The survival wave and all-random win labels are written only on the first turn of a
            // battle.
            if(turnCount == 1 && currentSinglePlayerLevel == survivalMode)
            {
				Controllers.GetUIController().gameUI.enemyName.text = "Wave: " + Controllers.GetSurvivalController().GetCurrWave().ToString();
            }

            if (turnCount == 1 && currentSinglePlayerLevel == allRandomMode)
            {
                Controllers.GetUIController().gameUI.enemyName.text = "Wins: " + Controllers.GetSaveController().GetAllRandomWins().ToString();
            }

            // Activates the rock and records it as current. WaitForActiveAnimation immediately
            // empties gameState, so this case runs once per turn rather than every frame.
            Controllers.GetSceneController().SetActive(true, subTurnID, playerID);

            if (isOnlinePlay)
            {
                Controllers.GetNetworkController().TurnOnRedMarker(subTurnID, playerID);
            }
            currActiveRock = subTurnID;
            StartCoroutine(WaitForActiveAnimation(true));

            // Tutorials never get a turn timer. The flag stops a second self countdown while one
            // is already running.
            if (!hasSelfCountdownStarted && !Controllers.GetTutorialController().IsTutorial())
            {
                StartCoroutine("StartSelfCountdown");
            }

            break;
        case "Opp Turn Start":
            Controllers.GetSceneController().SetActive(false, subTurnID, oppID);
            currActiveRock =-1;

            // The first tutorial parks the opponent's turn in Wait and lets the tutorial
            // controller drive it; otherwise the half-second wait leads to Activating AI.
            if(Controllers.GetTutorialController().IsFirstTutorial())
            {
                gameState = "Wait";
                Controllers.GetTutorialController().OpponentTurnStarted();
                break;
            }
            StartCoroutine(WaitForActiveAnimation(false));

            
            break;
        case "Your Turn":
            
            break;
        case "Opponent Turn":
            // Only online games time the opponent. The flag makes the countdown start once even
            // though this case repeats every frame.
            if (isOnlinePlay && !hasOpponentCountdownStarted)
            {
                StartCoroutine("StartOpponentCountdown");
            }

            break;
        case "Activating AI":
            // Calls ActivateAI on every frame for as long as the state stays Activating AI.
            Controllers.GetAIController().ActivateAI(subTurnID);
            break;
        // Records the move for the current side and rock, stops the player's countdown and its
        // warning (both skipped in tutorials), tells an online opponent the turn is over, then
        // moves to Move Taken.
        case "Processing Move":
            Controllers.GetNetworkController().IncreaseSubturnCount(turnCount % 2,subTurnID);

            if (!Controllers.GetTutorialController().IsTutorial())
            {
                // Stopping by name reaches the countdown because it was started by name in Turn
                // Start.
                StopCoroutine("StartSelfCountdown");
                Controllers.GetUIController().StopTurnEnding();
            }
            
            if(isOnlinePlay)
            {
                Controllers.GetNetworkController().TellOpponentYourTurnHasEndedOverNetwork();
            }

            SetState("Move Taken");
            break;

        case "Move Taken":
            
                // Returns -1 while nobody has won, otherwise the id of the winning side; a cleared
                // survival or puzzle wave spawns the next one and sets "Game Start", which is kept.
                int endState = Controllers.GetSceneController().GameEnded();

                // Polls each frame until the scene is ready. The state re-check keeps a state set
                // inside GameEnded, such as a new wave's Game Start, from being overwritten with a
                // turn transition.
                if (Controllers.GetSceneController().ReadyForTurnTransition() && gameState == "Move Taken")
                {
                    if (endState == -1)
                    {
                        yourTurn = false;
                        gameState = "Begin Turn Transition";
                    }
                    else
                    {
                        // A win is reported with the player's own id, and a loss with the
                        // opponent's id.
                        if (endState == GetPlayerID())
                        {
                            Controllers.GetNetworkController().DeclareWinner(GetPlayerID());
                        }
                        else
                        {
                            Controllers.GetNetworkController().DeclareLoser(GetOppID());
                        }
                    }
                }

           
            break;

        // Hides unit markers, syncs stones and starts the network-side transition, then clears
        // both countdown flags so the next turn can start fresh timers. The state is not changed
        // here, so this case repeats until another caller moves it on.
        case "Begin Turn Transition":

            Controllers.GetSceneController().TurnOffUnitMarkers();
            Controllers.GetSceneController().SyncOnlineStones();
            Controllers.GetNetworkController().BeginTurnTransition();
            hasSelfCountdownStarted = false;
            hasOpponentCountdownStarted = false;
            break;

        case "Turn Ended":
            // Raising the count flips the parity, which hands the next Turn Processing pass to the
            // other side.
            turnCount++;
            gameState = "Turn Processing";
            Controllers.GetSceneController().PlayEndOfTurnEvents();
            break;

        case "Game Ended":

            gameStarted = false;

            // Stays in Game Ended, checking every frame, until no pickups remain. It then moves to
            // Waiting For Reset Command, which has no case, so the result screen is shown only
            // once.
            if (Controllers.GetRewardController().HaveAllItemsBeenPicked())
            {
                Controllers.GetAudioController().FadeBattleMusic();
                gameState = "Waiting For Reset Command";

                if (isWinner)
                {
                    //you won
                    //show win panel
                    ShowVictory();
                }
                else if (currentSinglePlayerLevel <= survivalMode)
                {
                    ShowDefeat();
                }
                else
                {
                    Controllers.GetUIController().ShowDefeat(!Controllers.GetGameController().isOnlinePlay);
                }
            }

            break;

        case "Destroy Scene":
            // Clears the state first so no case runs again while the network disconnects, the
            // scene is destroyed and the fields are reset.
            gameState = string.Empty;
            Controllers.GetNetworkController().DisconnectFromPhoton();
            Controllers.GetSceneController().DestroyScene();
            ResetController();
            break;
        }
    }

    /// <summary>
    /// Example online: 15 seconds gives a 9-second wait, the turn-ending warning, 6 more seconds,
    /// then a turn-end message over the network. Offline the first wait is 993 seconds. Processing
    /// Move stops this coroutine by its name.
    /// </summary>
    public IEnumerator StartSelfCountdown()
    {
        if (isOnlinePlay)
        {
            timeGivenEachTurn = timeGivenMultiplayerTurn;
        }
        else
        {
            timeGivenEachTurn = timeGivenSinglePlayerTurn;
        }

        hasSelfCountdownStarted = true;
        yield return new WaitForSeconds(timeGivenEachTurn - 6);
        Controllers.GetUIController().TurnEnding();
        yield return new WaitForSeconds(6);
        Controllers.GetNetworkController().SetSelfTurnEndOverNetwork();
        yield return 0;
    }

    /// <summary>
    /// Same timing as the self countdown, but it ends the opponent's turn;
    /// StopOpponentCoroutineTimer stops it by name.
    /// </summary>
    public IEnumerator StartOpponentCountdown()
    {
        if (isOnlinePlay)
        {
            timeGivenEachTurn = timeGivenMultiplayerTurn;
        }
        else
        {
            timeGivenEachTurn = timeGivenSinglePlayerTurn;
        }
        hasOpponentCountdownStarted = true;
        yield return new WaitForSeconds(timeGivenEachTurn - 6);
        Controllers.GetUIController().TurnEnding();
        yield return new WaitForSeconds(6);
        Controllers.GetNetworkController().SetOpponentTurnEndOverNetwork();
        yield return 0;
    }

    /// <summary>
    /// Advances only from Your Turn, so a timeout that arrives after a move has already moved the
    /// state does not trigger a second transition. The flag is cleared in every case.
    /// </summary>
    public void SetSelfTurnEnd()
    {
        if (gameState == "Your Turn")
        {
            gameState = "Begin Turn Transition";
        }
        hasSelfCountdownStarted = false;
    }

    /// <summary>
    /// Advances only from Opponent Turn, for the same reason, and always clears the opponent
    /// countdown flag.
    /// </summary>
    public void SetOpponentTurnEnd()
    {
        if (gameState == "Opponent Turn")
        {
            gameState = "Begin Turn Transition";
        }
        hasOpponentCountdownStarted = false;
    }

    public void StopOpponentCoroutineTimer()
    {
        StopCoroutine("StartOpponentCountdown");
        Controllers.GetUIController().StopTurnEnding();

    }

    /// <summary>
    /// Restores battle defaults: offline, player 1, level -1, subTurnCount {-1, -1} and all flags
    /// off. It leaves gameState, oppID, activePlayer and gameStarted as they are.
    /// </summary>
    public void ResetController()
    {
        turnCount = 0;  
        subTurnCount = new int[] { -1, -1};
        subTurnID = 0;
        playerID = 1;
        yourTurn = false;
        isWinner = false;
        streamActive = false;
        isOnlinePlay = false;
        currentSinglePlayerLevel = -1;
        traceTurnCount = 0;
        isFightingGod = false;
        traceGameState = "Menus";
        paidToContinue = false;
        quit = false;
        hasSelfCountdownStarted = false;
        hasOpponentCountdownStarted = false;
        Controllers.GetNetworkController().networkState = NetworkState.DISCONNECTED;
     }


    /// <summary>
    /// Sets Game Ended so the next frame waits for pickups and then shows the result; isWinner
    /// records whether the winner id equals the player's id.
    /// </summary>
    public void DeclareWinner(int winner)
    {
        gameState = "Game Ended";

        if(isOnlinePlay || isFightingGod)
        {
            Controllers.GetNetworkController().networkState = NetworkState.GAME_ENDED;
        }

        if (winner == GetPlayerID())
        {
            isWinner = true;
            
        }
        else
        {
            isWinner = false;
        }
    }

    /// <summary>
    /// Empties gameState so Update's switch does nothing during the half-second pause. It then sets
    /// Your Turn, Wait (in a tutorial, with the tutorial controller told) or Activating AI for the
    /// opponent.
    /// </summary>
    IEnumerator WaitForActiveAnimation(bool isYourTurn)
    {
        this.gameState = string.Empty;
        yield return new WaitForSeconds(.5f);

        if (isYourTurn)
        {
            if (!Controllers.GetTutorialController().IsTutorial())
            {
                gameState = "Your Turn";
            }
            else
            {
                gameState = "Wait";
                Controllers.GetTutorialController().YourTurnStarted();
            }
        }
        else
        {
            gameState = "Activating AI";
        }
    }

    /// <summary>
    /// Builds a defeat message only for the challenge modes: the wave reached in survival, and a
    /// generic line for puzzle and all-random.
    /// </summary>
    private void ShowDefeat()
    {
        if (currentSinglePlayerLevel <= survivalMode)
        {
            string message = string.Empty;

            if (currentSinglePlayerLevel == survivalMode)
            {
                message = "You have been defeated on Wave " + Controllers.GetSurvivalController().GetCurrWave() + ".";
            }
            else if (currentSinglePlayerLevel == puzzleMode)
            {
                message = "You have been defeated.\n Try again next time!";
            }
            else if (currentSinglePlayerLevel == allRandomMode)
            {
				message = "You have been defeated.\n Try again next time!";
            }

            Controllers.GetUIController().ShowLegendaryDefeat(message);
        }
    }

    /// <summary>
    /// Grants cluster rewards when the beaten level equals stored progress and is below 72. It also
    /// advances progress to level + 1 outside tutorials. Example: progress 10 and level 10 gives
    /// rewards for stage 10 and progress 11. Level 72 changes neither. With progress above 57 in
    /// cluster 5, the reward stage is set to 57.
    /// </summary>
    private void ShowVictory()
    {
        if (currentSinglePlayerLevel == Controllers.GetSaveController().GetPlayerProgress() && currentSinglePlayerLevel < 72)
        {
            Controllers.GetUIController().giveClusterRewards = true;
            Controllers.GetUIController().stageCompleted = currentSinglePlayerLevel;
            print("Giving Cluster Rewards");
        }
        if(Controllers.GetSaveController().GetPlayerProgress() > 57 && Controllers.GetSaveController().GetCurrentCluster() == 5)
        {
            Controllers.GetUIController().giveClusterRewards = true;
            Controllers.GetUIController().stageCompleted = 57;
        }

        if (!Controllers.GetTutorialController().IsTutorial() && currentSinglePlayerLevel != -1 && currentSinglePlayerLevel + 1 > Controllers.GetSaveController().GetPlayerProgress() && currentSinglePlayerLevel < 72)
        {
            Controllers.GetSaveController().SetPlayerProgress(currentSinglePlayerLevel + 1);
        }

        var minerals = 0;
        var exp = 0;
        var stoneExp = 0;
        var rewardController = Controllers.GetRewardController();

        // Level -1 gives a flat 100 minerals plus what was picked up, three energy, and a one in
        // five chance of a ruby.
        if (currentSinglePlayerLevel == -1)
        {
            exp = 0;
            minerals = 100 + rewardController.GetMineralRewards();
            stoneExp = 0;
            rewardController.AddValue((int)OBJECTS.ENERGY, 3);

            if(UnityEngine.Random.Range(0,5) == 0)
            {
                rewardController.AddValue((int)OBJECTS.RUBY, 1);
            }
        }
        else if (currentSinglePlayerLevel == -10)
        {
            exp = 180;
            minerals = 200 + rewardController.GetMineralRewards();
            stoneExp = 0;

            if (Controllers.GetTutorialController().InThirdTutorial())
            {
                rewardController.AddValue((int)OBJECTS.BRONZEEXP, 1);
            }
        }
        else if (currentSinglePlayerLevel <= survivalMode)
        {
            minerals = rewardController.GetMineralRewards();
            exp = 200;
            stoneExp = 200;
        }
        else
        {
            // Ordinary stages take their mineral, player exp and stone exp values from the stage
            // controller for this level, with picked-up minerals added.
            minerals = rewardController.GetMineralRewards() + Controllers.GetStageController().GetMineralRewards(currentSinglePlayerLevel);
            exp = Controllers.GetStageController().GetPlayerEXP(currentSinglePlayerLevel);
            stoneExp = Controllers.GetStageController().GetStoneEXP(currentSinglePlayerLevel);
        }

        // Challenge modes show a message-only victory; every other level shows the reward screen
        // with stone, item, mineral and exp amounts.
        if (currentSinglePlayerLevel <= survivalMode)
        {
            string message = string.Empty;

            if (currentSinglePlayerLevel == survivalMode)
            {
                message =  "You have completed all the stages in this challenge!";
            }
            else if (currentSinglePlayerLevel == puzzleMode)
            {
                message = "You have completed the challenge in " + Controllers.GetPuzzleController().GetNumOfTurns() + " turns.";
            }
            else if (currentSinglePlayerLevel == allRandomMode)
            {
                message = "You have completed the challenge " + Controllers.GetSaveController().GetAllRandomWins() + " times.";
            }

            Controllers.GetUIController().ShowLegendaryVictory(message);
        }
        else
        {
                Controllers.GetUIController().ShowVictory(rewardController.GetStoneRewards(), rewardController.GetItemRewards(), minerals, exp, stoneExp);
        }




    }

    /// <summary>
    /// Stores the given list references, so later changes made through either reference are seen by
    /// both sides.
    /// </summary>
    public void SetRockLists(List<RockControllerScript> _redRocks, List<RockControllerScript> _blueRocks)
    {
        redRocks = _redRocks;
        blueRocks = _blueRocks;
    }

    public void SetState(string newState)
    {
        gameState = newState;
    }

    public string GetState()
    {
        return gameState;
    }

    public void SetPlayerID(int id, int opID)
    {
        playerID = id;
        oppID = opID;
    }

    public int GetPlayerID()
    {
        return playerID;
    }

    public int GetOppID()
    {
        return oppID;
    }

    public int GetCurrentActiveRockID()
    {
        return currActiveRock;
    }

    public RockControllerScript GetCurrentBlueRock()
    {
        return blueRocks[currActiveRock];
    }

    public RockControllerScript GetCurrentRedRock()
    {
        return redRocks[currActiveRock];
    }

    public bool isYourTurn()
    {
        return yourTurn;
    }

    public List<RockControllerScript> GetRedRocks()
    {
        return redRocks;
    }

    public List<RockControllerScript> GetBlueRocks()
    {
        return blueRocks;
    }
    
}
