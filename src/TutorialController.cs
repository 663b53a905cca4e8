/*
 * Runs the scripted first-play tutorial as a step machine kept in the save: while player progress
 * is negative, its absolute value is the current step, so -8 means step 8. InitializeTutorial
 * rewinds a resumed save to a checkpoint step and enables Update. Each frame, Update compares the
 * saved step with tutorialProgress and, on a change, plays the tutorial sound and sets up that
 * step's dialog, menus and gifts. Game code reports events through the hook methods, which act
 * only on their own step and mostly call MoveToNextObjective to push progress one further below
 * zero. Step 35 sets progress to 0 and ends the tutorial.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialController : MonoBehaviour 
{
    /// <summary>
    /// Dialog panel that the Translate coroutines move up and down; PopUp and PopBack scale this
    /// component's own transform instead.
    /// </summary>
    public Transform mainObject;
    public UILabel message;
    public UIButton okButton;
    public UILabel objective;
    public UISprite greyBackground;
    public GameObject tutorialExtraCollider;
    /// <summary>
    /// Local y targets for SetTutorialText locations: 2 uses botYValue, 1 centerYValue, 0
    /// topYValue, 3 coverRed, 4 coverBlue and 7 fusionBlock.
    /// </summary>
    private int botYValue = -735;
    private int centerYValue = -120;
    private int topYValue = 718;
    private int coverRed = 250;
    private int coverBlue = -200;
    private int fusionBlock = -706;
    /// <summary>
    /// Target for locations 5 and 6. Nothing in this class assigns it, so it keeps the int default
    /// of 0.
    /// </summary>
    private int combatCenter;
    /// <summary>
    /// Set true by PopUp only for location 6 and cleared by PopBack. While it is true,
    /// SetTutorialText moves the visible dialog without popping it up again.
    /// </summary>
    public bool popupActive;
    private bool hasBackground;

    /// <summary>
    /// Every hook compares against this field rather than the saved progress. A hook that fires
    /// after MoveToNextObjective but before the next frame still sees the old step.
    /// </summary>
    private int tutorialProgress; // location of tutorial waypoint you are located at
    private bool inTutorial; // a flag to tell if the tutorial sceen is currently on
    
    public bool unlimitedTurn; // used to override other options and allow the player unlimited turns for the tutorial stages

    /// <summary>
    /// Raised when step 20 is set up and lowered when step 21's dialog is cleared.
    /// </summary>
    public bool pauseTimer;
    /// <summary>
    /// Starts true, so ButtonHit does nothing until Update has set up a step. Update clears it on
    /// each new step and ButtonHit sets it again, so the OK button clears each step at most once.
    /// </summary>
    private bool hitOnce = true;

    /// <summary>
    /// Gate for Update. Only InitializeTutorial sets it, and only when the save is in the tutorial.
    /// </summary>
    private bool tutorialInitialized;

    private bool justReloaded = true;

	/// <summary>
	/// Polls every frame instead of being called by events. Any code that changes progress, such as
	/// MoveToNextObjective, DeathDealt or InitializeTutorial, gets its step set up on the next
	/// frame.
	/// </summary>
	void Update () 
    {
        if (Controllers.GetSaveController().gameLoaded && tutorialInitialized)
        {
            if (Controllers.GetSaveController().GetPlayerProgress() < 0)
            {
                // Progress -7 gives step 7.
                int step = Controllers.GetSaveController().GetPlayerProgress() * -1;

                // tutorialProgress is updated at the end of the setup, so the same step is not set
                // up again on the next frame.
                if (tutorialProgress != step)
                {
                    Controllers.GetAudioController().PlayNewTutorial();
                    if (step == 1)
                    {
                        Controllers.GetUIController().ChangePlayerNameFirstTime();
                        Controllers.GetUIController().SwitchMenuButtons(false);
                    }
                    else if (step == 2)//welcome message
                    {
                        // The last argument of SetTutorialText picks where the dialog goes; 6
                        // centres it over the grey backdrop.
                        SetTutorialText("Welcome to Monster Stones " + Controllers.GetSaveController().GetPlayerName() + "!\n" +
                                        "This tutorial will teach you everything you need to know!", string.Empty, true, 6);
                        Controllers.GetUIController().SwitchMenuButtons(false);

                    }
                    else if (step == 3)//before battle
                    {
                        SetTutorialText("Before we go into battle, you need a monster stone!", string.Empty, true, 6);
                        Controllers.GetUIController().SwitchMenuButtons(false);
                    }
                    else if (step == 4)//equip dragonstone to initial slot 1
                    {
                        SetTutorialText("Here have this one, it is very POWERFUL!", string.Empty, true, 6);
                        Controllers.GetUIController().SwitchMenuButtons(false);
                        // The gift goes straight into equipped slot 0, with the same RockData
                        // values that InitializeTutorial restores at later checkpoints.
                        Controllers.GetSaveController().GetEquiped()[0] = new RockData(0, 0, true);
                    }
                    else if (step == 5)//battle intro
                    {
                        SetTutorialText("Monster Stones is a game where you SWIPE your STONES at the CORRECT ANGLE and FORCE to DESTROY your enemies", string.Empty, true, 6);
                        Controllers.GetTouchController().ActivateTouchControls(false);
                    }
                    else if (step == 6)//puppet v simulated
                    {
                        SetTutorialText("Stones with BLUE health bars are under your control", string.Empty, true, 3);
                        Controllers.GetSceneController().FadeStoneHealthDisplay(false);
                    }
                    else if (step == 7)//puppet v opponent
                    {
                        SetTutorialText("Stones with RED health bars are enemies that must be destroyed!", string.Empty, true, 4);
                        Controllers.GetSceneController().FadeStoneHealthDisplay(true);

                    }
                    else if (step == 8)//Attack opponent ONCE
                    {
                        SetTutorialText("Swipe your stone at the ENEMY to damage them", string.Empty, true, 6);
                        // The extra collider stays on for the swipe practice from step 8 and is
                        // turned off again at step 12.
                        tutorialExtraCollider.SetActive(true);
                    }
                    else if (step == 10)//defend yourself
                    {
                        SetTutorialText("Great job! Now it is the ENEMYS turn", string.Empty, true, 6);
                    }
                    else if (step == 11)
                    {
                        SetTutorialText("When a stone of yours is HIGHLIGHTED IN BLUE then it is your turn and THAT STONE can ATTACK", string.Empty, true, 0);

                        Controllers.GetTouchController().ActivateTouchControls(false);
                    }
                    else if (step == 12)//kill your opponent to advance
                    {
                        SetTutorialText("Great! Defeat ALL ENEMIES to WIN the battle!", string.Empty, true, 6);
                        tutorialExtraCollider.SetActive(false);
                    }
                    else if (step == 14)//levele up a stone
                    {
                        SetTutorialText("Good job you leveled up! Keep leveling up to gain amazing rewards!", string.Empty, true, 6);
                    }
                    else if (step == 15) //receive a second starter stone
                    {
                        SetTutorialText("You are awesome! You deserve another POWERFUL monster stone!", string.Empty, true, 6);
                        // The bag is emptied before stone 12 is added, so after this step the bag
                        // holds only that gift, even when a resumed save replays step 15.
                        Controllers.GetSaveController().GetStonesInBag().Clear();
                        Controllers.GetSaveController().AddStone(12);
                    }
                    else if (step == 16) // enter inventory to get cubstone
                    {
                        Controllers.GetUIController().TurnOn("MainMenu");
                        SetTutorialText("A cubstone, One of my favourites! Let me show you how to equip it", "Tap on the Inventory button", false, 1);
                        Controllers.GetUIController().SwitchMenuButtons(false, "InventoryButton");
                    }
                    else if (step == 17) // see our equip dragonstone
                    {
                        SetTutorialText("You can see your dragonstone EQUIPPED above", string.Empty, true, 1);
                    }
                    else if (step == 18) // equip cubstone from inventory
                    {
                        SetTutorialText("Now equip your cubstone as well", "Drag your cubstone into an empty equipment slot", false, 2);
                    }
                    else if (step == 19) // second battle
                    {
                        SetTutorialText("Awesome! Let us dive right into another battle!", string.Empty, true, 6);

                        Controllers.GetUIController().SwitchMenuButtons(false);
                    }
                    else if (step == 20)
                    {
                        SetTutorialText("Each turn only one of your equipped stones will ACTIVATE. Defeat all enemies!", string.Empty, true, 6);
                        // The timer stays paused from here until step 21's dialog is cleared in
                        // ObjectiveCleared.
                        pauseTimer = true;
                    }
                    else if (step == 21)
                    {
                        SetTutorialText("When ENEMY stones are destroyed, RARE ITEMS may drop! Pick these items up before they VANISH!", string.Empty, true, 6);
                    }
                    else if (step == 22) // open inventory
                    {
                        SetTutorialText("Good job! Now let us practice LEVELING UP monster stones!", "Tap on the Inventory Button", false, 1);
                        Controllers.GetUIController().SwitchMenuButtons(false, "InventoryButton");
                    }
                    else if (step == 23) // find an equipped stone you want to level up
                    {
                        SetTutorialText("To level up a monster stone send it to the power up menu", "Select an EQUIPPED stone and tap the power up button", false, 1);
                    }
                    else if (step == 24) // select energy menu
                    {
                        SetTutorialText("Great! Now select a material stone to fuse with your monster stone", "Tap on the EXPSTONE", false, 1);
                    }
                    else if (step == 25) // fuse
                    {
                        SetTutorialText("Now fuse the expstone with your monster stone to level it up!", "Tap on the fuse button!", false, 2);
                    }
                    else if (step == 26) // post fusion dialog
                    {
                        SetTutorialText("Alright! Your monster stone has leveled up! Let us go for our final tutorial battle!", string.Empty, true, 6);
                    }
                    else if (step == 27) // peak at ability
                    {
                        SetTutorialText("Each monster stone has an ability", "TAP on one of your monster stones to see its ability!", false, 3);
                    }
                    else if (step == 28) // show ability
                    {
                        SetTutorialText("Trigger your monster stones ability!", "SWIPE your DRAGONSTONE onto your CUBSTONE to trigger its ability", false, 0);
                        // The game state is set directly and the turn made unlimited so the
                        // asked-for swipe can be made. AbilityTriggered takes both back.
                        Controllers.GetGameController().gameState = "Turn Processing";
                        unlimitedTurn = true;
                    }
                    else if (step == 29) // after ability explination then final battle
                    {
                        SetTutorialText("Superb! Learning to use abilities significantly improve your chances of victory! Defeat all enemies!", string.Empty, true, 6);
                    }
                    else if (step == 30) // end battle and give second team member
                    {
                        Controllers.GetUIController().SwitchMenuButtons(false);
                        // ObjectiveCleared at step 30 also calls AddResourceReceived with 7 for
                        // the reward display.
                        Controllers.GetSaveController().AddRuby(7);
                        Controllers.GetSaveController().AddStone(39);
                        SetTutorialText("Excellent, you must be my best student so far! Here's a super student starter pack!", string.Empty, true, 6);
                    }
                    else if (step == 31) // send to pandaro
                    {
                        Controllers.GetUIController().TurnOn("MainMenu");
                        Controllers.GetUIController().SwitchMenuButtons(false, "EmbodifierButton");
                        SetTutorialText("Now visit the almighty Pandaro to create your third monster stone!", "Tap on the Pandaro button", false, 1);

                        // Tops rubies up to 8: with 7 rubies one is added, and with 8 or more none
                        // are.
                        if (Controllers.GetSaveController().GetRubyCount() < 8)
                        {
                            Controllers.GetSaveController().AddRuby((8 - Controllers.GetSaveController().GetRubyCount()));
                        }
                    }
                    else if (step == 32) // give our stone
                    {
                        SetTutorialText("Pandaro devours rubies in order to create monster stones!", "Tap on the One Pull button", false, 0);
                    }
                    else if (step == 33) // swipe to get a stone
                    {
                        SetTutorialText("Now swipe down to create a monster stone", "Create a monster stone!", false, 2);
                    }
                    else if (step == 34) // got stone
                    {
                        SetTutorialText("Wow a pandastone, you got a full team of monster stones now! You are now ready to continue your journey alone!", string.Empty, true, 6);
                    }
                    else if (step == 35) // tutorial over
                    {
                        Controllers.GetUIController().PopUpMenu.ShowGeneralPopup("Parting Advice!", "Have fun exploring the world of Monster Stones!");
                        Controllers.GetUIController().rewardTimer = 0.0f;
                        // Progress 0 ends the tutorial. From now on Update's negative check fails,
                        // and the menu buttons are turned back on.
                        Controllers.GetSaveController().SetPlayerProgress(0);
                        Controllers.GetUIController().SwitchMenuButtons(true);
                        inTutorial = false;
                    }
                    hitOnce = false;
                    tutorialProgress = step;
                }
            }
        }
    }
    /// <summary>
    /// Runs after a save loads and rewinds a resumed tutorial to the start of its segment,
    /// restoring exp, team and bag to match. For example, saved progress -17 falls in 15 to 18: exp
    /// becomes 180, slot 0 gets the first gift, slots 1 and 2 are emptied and the bag is cleared.
    /// Progress becomes -15 and tutorialProgress 14, so the next Update replays step 15 and re-adds
    /// stone 12. Steps 34 and 35 match no range and resume unchanged.
    /// </summary>
    public void InitializeTutorial()
    {
        //load tutorial objective
        inTutorial = false;
        if (Controllers.GetSaveController().GetPlayerProgress() < 0)
        {

            Controllers.GetUIController().PopUpMenu.Continue();

            inTutorial = true;
            int step = Controllers.GetSaveController().GetPlayerProgress() * -1;
            // Any point from step 1 to 12, step 1 included, resumes at step 2 with exp reset to 0.
            if (step > 0 && step < 13)
            {
                Controllers.GetSaveController().SetPlayerExp(0);
                step = 2;//SKIP THE FIRST TUTORIAL
            }
            else if (step >= 13 && step <= 14)//redone 1
            {
                // Saves that reached the first level-up resume at step 14 with exp 180 and only
                // the first gift equipped.
                Controllers.GetSaveController().SetPlayerExp(180);
                Controllers.GetSaveController().toAddExp = 0;
                Controllers.GetSaveController().GetEquiped()[0] = new RockData(0,0,true);
                Controllers.GetSaveController().GetEquiped()[1] = new RockData(-1, 0, false);
                Controllers.GetSaveController().GetEquiped()[2] = new RockData(-1, 0, false);
                Controllers.GetSaveController().GetStonesInBag().Clear();
                step = 14;
            }
            else if (step >= 15 && step <= 18)//redone 2
            {
                step = 15;
                Controllers.GetSaveController().SetPlayerExp(180);
                Controllers.GetSaveController().toAddExp = 0;
                Controllers.GetSaveController().GetEquiped()[0] = new RockData(0, 0, true);
                Controllers.GetSaveController().GetEquiped()[1] = new RockData(-1, 0, false);
                Controllers.GetSaveController().GetEquiped()[2] = new RockData(-1, 0, false);
                Controllers.GetSaveController().GetStonesInBag().Clear();
            }
            else if (step >= 19 && step <= 21)//redone 3
            {
                // This sets step to 2 but the next line always overwrites it with 19, so the check
                // has no effect.
                if (Controllers.GetSaveController().GetEquiped()[0].rockIndex == -1)
                {
                    step = 2;
                }
                Controllers.GetSaveController().SetPlayerExp(180);
                Controllers.GetSaveController().toAddExp = 0;
                step = 19;
            }
            else if (step >= 22 && step <= 25)//redone 4
            {
                // Steps 22 to 25 resume at 22 and steps 26 to 29 at 26, both with exp 360.
                Controllers.GetSaveController().SetPlayerExp(360);
                Controllers.GetSaveController().toAddExp = 0;
                step = 22;
            }
            else if (step >= 26 && step <= 29)
            {
                Controllers.GetSaveController().SetPlayerExp(360);
                Controllers.GetSaveController().toAddExp = 0;
                step = 26;
            }
            else if (step >= 30 && step <= 33)
            {
                // Steps 30 to 33 resume at 31, which skips step 30's ruby gift; step 31 then tops
                // rubies up to 8.
                Controllers.GetSaveController().SetPlayerExp(540);
                Controllers.GetSaveController().toAddExp = 0;
                step = 31;
            }
            // One below the target step so Update sees a difference and replays the setup for that
            // step.
            tutorialProgress = step - 1;
            // The start date is stamped only when resuming at step 2, which covers every saved
            // step from 1 to 12.
            if (step == 2)
            {
                Controllers.GetSaveController().StampStartDate();
            }
            // Writes the checkpoint back so that the save and tutorialProgress agree on the step
            // Update is about to run.
            Controllers.GetSaveController().SetPlayerProgress(-step);
            tutorialInitialized = true;
            
        }
    }

    /// <summary>
    /// OK-button handler; hitOnce lets it through once per step.
    /// </summary>
    public void ButtonHit()
    {
        if (!hitOnce)
        {
            ObjectiveCleared();
            hitOnce = true;
        }
    }

    /// <summary>
    /// Advances by making progress one more negative, so -12 becomes -13. It only writes the save;
    /// tutorialProgress and the step's setup follow on the next Update.
    /// </summary>
    void MoveToNextObjective()
    {
        Controllers.GetSaveController().SetPlayerProgress(Controllers.GetSaveController().GetPlayerProgress() - 1);
    }

    /// <summary>
    /// Reacts to the OK button for the current step. The steps listed here do their own hand-off,
    /// such as hiding the dialog, changing game state, loading a stage or showing a reward, and
    /// leave advancing to a later hook. Every other step simply advances, and step 12 both hands
    /// off and advances.
    /// </summary>
    public void ObjectiveCleared()
    {
        // Step 4 hides the dialog and shows the reward for stone 0. RewardTaken then loads
        // tutorial stage 1, and GameStarted moves on to step 5.
        if (tutorialProgress == 4)
        {
            TurnOffTutorial();
            Controllers.GetUIController().rewardController.AddRewardReceived(0, true, false);
        }
        else if (tutorialProgress == 8) // second dialog
        {
            // The first OK at step 8 swaps the text for a swipe prompt with no OK button, and
            // DamageDealt then advances.
            SetTutorialText("Swipe your stone at an ENEMY to damage them", "Try SWIPING your STONE at the ENEMY now!", false, 0);
            unlimitedTurn = true;
            Controllers.GetGameController().gameState = "Turn Processing";
            Controllers.GetTouchController().ActivateTouchControls(true);// allow touch control
        }
        else if (tutorialProgress == 10)
        {
            TurnOffTutorial();
            // Step 10 hands the turn to the AI, and YourTurnStarted advances to 11 when play comes
            // back.
            Controllers.GetGameController().gameState = "Activating AI";
        }
        else if (tutorialProgress == 11) // attack enemy again
        {
            SetTutorialText("Attack the ENEMY again!", "SWIPE your STONE at the ENEMY", false, 0);
            unlimitedTurn = true;
            Controllers.GetGameController().gameState = "Your Turn";
            Controllers.GetTouchController().ActivateTouchControls(true);// allow touch control
        }
        else if (tutorialProgress == 12) // kill enemy 
        {
            TurnOffTutorial();
            Controllers.GetGameController().gameState = "Processing Move";
            Controllers.GetTouchController().ActivateTouchControls(true);// allow touch control
            MoveToNextObjective();
        }
        else if (tutorialProgress == 14) // talked about leveling
        {
            TurnOffTutorial();
            Controllers.GetPlayerLvlUpRewards().GetRewards();
        }
        else if (tutorialProgress == 15) // add the cubstone then give 
        {
            TurnOffTutorial();
            Controllers.GetUIController().rewardController.AddRewardReceived(12, true, false);

        }
        else if (tutorialProgress == 19)
        {
            TurnOffTutorial();
            Controllers.GetUIController().TurnOn("LoadingScreen");
            // Step 19 loads the second stage and GameStarted then advances to 20; step 26 does the
            // same with stage 3.
            Controllers.GetSceneController().LoadTutorialStage(2);
            Controllers.GetTouchController().ActivateTouchControls(false);
        }
        else if (tutorialProgress == 20) // get item elements
        {
            TurnOffTutorial();
            Controllers.GetGameController().gameState = "Turn Processing";
            Controllers.GetTouchController().ActivateTouchControls(true);// allow touch control
        }
        else if (tutorialProgress == 21)
        {
            TurnOffTutorial();
            Controllers.GetGameController().gameState = "Move Taken";//go into move taken
            Controllers.GetTouchController().ActivateTouchControls(true);// allow touch control
            pauseTimer = false;
        }
        else if (tutorialProgress == 26)
        {
            TurnOffTutorial();
            Controllers.GetUIController().TurnOn("LoadingScreen");
            Controllers.GetSceneController().LoadTutorialStage(3);
            Controllers.GetTouchController().ActivateTouchControls(true);// allow touch control
        }
        else if (tutorialProgress == 29)
        {
            TurnOffTutorial();
            Controllers.GetGameController().gameState = "Processing Move";
            Controllers.GetTouchController().ActivateTouchControls(true);// allow touch control
        }
        else if (tutorialProgress == 30) // post battle dialog
        {
            // Step 30's OK only shows the ruby reward, and RewardTaken advances to 31.
            Controllers.GetUIController().rewardController.AddResourceReceived(7, false);// add free rubies
            
            TurnOffTutorial();
        }
        else if (tutorialProgress == 34) // finished pandaro stone get and now end the tutorial
        {
            TurnOffTutorial();
            Controllers.GetUIController().TurnOn("MainMenu");
            // Step 34 waits for GeneralPopupClicked to move on to step 35.
            Controllers.GetUIController().PopUpMenu.ShowGeneralPopup("Tutorial Complete!", "You have completed the tutorial! Adventures unlocked!");
        }
        else
        {
            MoveToNextObjective();
        }
    }

    /// <summary>
    /// Only the completion popup at step 34 advances; any other general popup is ignored.
    /// </summary>
    public void GeneralPopupClicked()
    {
        if (tutorialProgress == 34)
        {
            MoveToNextObjective();
        }
    }

    /// <summary>
    /// At step 4 a collected reward loads the first battle without advancing. At steps 14, 15, 21,
    /// 29 and 30 it advances.
    /// </summary>
    public void RewardTaken()
    {
        if (tutorialProgress == 4)//battle 1
        {
            Controllers.GetUIController().TurnOn("LoadingScreen");
            Controllers.GetSceneController().LoadTutorialStage(1);
        }
        else if (tutorialProgress == 14 || tutorialProgress == 15 )
        {
            MoveToNextObjective();
        }
        else if (tutorialProgress == 21 || tutorialProgress == 29 || tutorialProgress == 30)
        {
            MoveToNextObjective();
        }
    }

    /// <summary>
    /// The three tutorial battles begin at steps 4, 19 and 26, and a started game moves each to the
    /// step that plays inside it.
    /// </summary>
    public void GameStarted()
    {
        if (tutorialProgress == 4 || tutorialProgress == 19|| tutorialProgress == 26)
        {   
        	MoveToNextObjective();
        }
    }

    /// <summary>
    /// Tells combat code whether a swipe hit counts as the objective, which is true at steps 8 and
    /// 11.
    /// </summary>
    public bool DamageObjective()
    {
        if (tutorialProgress == 8 || tutorialProgress == 11)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// At step 8 the hit closes the dialog, removes the unlimited turn and touch, and lets the move
    /// resolve; step 9 then waits for the opponent's turn. At step 11 the game is held in Wait
    /// instead, until ObjectiveCleared at step 12 sets Processing Move.
    /// </summary>
    public void DamageDealt()
    {
        if (tutorialProgress == 8)
        {
            TurnOffTutorial();
            MoveToNextObjective();
            unlimitedTurn = false;
            Controllers.GetTouchController().ActivateTouchControls(false);// turn off touch control
            Controllers.GetGameController().gameState = "Processing Move";
        }
        else if (tutorialProgress == 11)// kill opponent
        {
            MoveToNextObjective();
            unlimitedTurn = false;
            
            Controllers.GetGameController().gameState = "Wait";// stop the game for a moment
            Controllers.GetTouchController().ActivateTouchControls(false);// turn off touch control
        }
    }

    /// <summary>
    /// True for steps 2 to 13, the first battle segment.
    /// </summary>
    public bool IsFirstTutorial()
    {
        if (tutorialProgress > 1 && tutorialProgress <= 13)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// At step 9 the AI is held in Wait, step 10 announces the enemy turn, and ObjectiveCleared
    /// later starts the AI. At every other step the AI starts after StartOppTurn's delay.
    /// </summary>
    public void OpponentTurnStarted()
    {
        
        if (tutorialProgress == 9)
        {
            Controllers.GetGameController().gameState = "Wait";// stop the game for a moment
            MoveToNextObjective();
        }
        else
        {
            StartCoroutine(StartOppTurn());
        }

    }

    /// <summary>
    /// Waits one second of scaled game time, then switches the game to Activating AI.
    /// </summary>
    IEnumerator StartOppTurn()
    {
        yield return new WaitForSeconds(1.0f);
        Controllers.GetGameController().gameState = "Activating AI";
    }

    /// <summary>
    /// At step 10 the player's turn is held back: the game state is not set here, and
    /// ObjectiveCleared at step 11 sets it.
    /// </summary>
    public void YourTurnStarted()
    {
        if (tutorialProgress == 10)
        {
            MoveToNextObjective();
        }
        else
        {
            Controllers.GetGameController().gameState = "Your Turn";
        }

    }


    

    public bool LevelUpObjective()
    {
        if (tutorialProgress == 13)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Step 13 waits for the first level-up, and LeveledUp advances it to 14.
    /// </summary>
    public void LeveledUp()
    {
        if (tutorialProgress == 13)
        {
            MoveToNextObjective();
        }
        
    }

    /// <summary>
    /// Steps 16 and 22 both wait for the inventory button.
    /// </summary>
    public void InventoryClicked()
    {
        if (tutorialProgress == 16 || tutorialProgress == 22)
        {
            MoveToNextObjective();
        }
    }

    public void StoneEquipped()
    {
        if (tutorialProgress == 18)
        {
            MoveToNextObjective();
        }
    }

    /// <summary>
    /// True for steps 17, 18 and 19.
    /// </summary>
    public bool IsSecondTutorial()
    {
        if (tutorialProgress > 16 && tutorialProgress < 20)
        {
            return true;
        }
        return false;
    }

    public bool DeathObjective()
    {
        if (tutorialProgress == 20)
        {
            //yes=deathblow
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sets progress to -21 directly, which is the same as one MoveToNextObjective from step 20.
    /// The game stays in Wait with touch off until step 21's dialog is cleared.
    /// </summary>
    public void DeathDealt()
    {
        if (tutorialProgress == 20)
        {
            Controllers.GetGameController().gameState = "Wait";// stop the game for a moment
            Controllers.GetSaveController().SetPlayerProgress(-21);
            Controllers.GetTouchController().ActivateTouchControls(false);
        }
    }

    /// <summary>
    /// Steps 19 to 21; step 19 also counts for IsSecondTutorial.
    /// </summary>
    public bool InThirdTutorial()
    {
        if (tutorialProgress >= 19 && tutorialProgress < 22)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Steps 23, 24 and 25 form the power-up walkthrough, and each is advanced by its own menu
    /// event in that order.
    /// </summary>
    public void FusionEntered()
    {
        if (tutorialProgress == 23)
        {
            MoveToNextObjective();
        }
    }

    public void MaterialSelected()
    {
        if (tutorialProgress == 24)
        {
            MoveToNextObjective();
        }
    }

    public void StoneLeveledUp()
    {
        if (tutorialProgress == 25)
        {
            MoveToNextObjective();
        }
    }

    public void AbilitySeen()
    {
        if (tutorialProgress == 27)
        {
            MoveToNextObjective();
        }
    }


    public bool AbilityObjective()
    {
        if (tutorialProgress == 28)
        {
            return true;
        }
        return false;
    }

    public void AbilityTriggered()
    {
        if (tutorialProgress == 28)
        {
            MoveToNextObjective();
            unlimitedTurn = false;
            Controllers.GetTouchController().ActivateTouchControls(false);// turn off touch control
            Controllers.GetGameController().gameState = "Wait";
        }
    }

    /// <summary>
    /// True for steps 27 to 29, the third battle.
    /// </summary>
    public bool isFifthTutorial()
    {
        if (tutorialProgress >= 27 && tutorialProgress < 30)
        {
            return true;
        }
        return false;
    }

    public void PandaroEntered()
    {
        if (tutorialProgress == 31)
        {
            MoveToNextObjective();
        }
    }

    public void PandaroRubyGiven()
    {
        if (tutorialProgress == 32)
        {
            MoveToNextObjective();
        }
    }
    /// <summary>
    /// At step 33 the swipe only hides the dialog. PandaroStoneReceived advances to 34 when the
    /// stone arrives.
    /// </summary>
    public void PandaroSwiped()
    {
        if (tutorialProgress == 33)
        {
            TurnOffTutorial();
        }
    }

    public void PandaroStoneReceived()
    {
        if (tutorialProgress == 33)
        {
            MoveToNextObjective();
        }
    }

    public void InventoryBought()
    {
    }




    /// <summary>
    /// True from InitializeTutorial on a tutorial save until step 35 clears it.
    /// </summary>
    public bool IsTutorial()
    {
        return inTutorial;
    }
    
    /// <summary>
    /// Hides the dialog through PopBack without changing the step.
    /// </summary>
    public void TurnOffTutorial()
    {
        StartCoroutine(PopBack());
    }

    /// <summary>
    /// Sets the message and objective text and shows the OK button only when asked. It pops the
    /// dialog in unless popupActive is set, then starts the slide for locations 0 to 7; any other
    /// location leaves the dialog where it is.
    /// </summary>
    void SetTutorialText(string _message, string _objectiveText, bool haveOkButton, int location)
    {
        message.text = _message;
        objective.text = _objectiveText;
        okButton.gameObject.SetActive(haveOkButton);
        if (!popupActive)
        {
            StartCoroutine(PopUp(location));
        }

        if (location == 0)
        {
            StartCoroutine(TranslateToTop());
        }
        else if (location == 1)
        {
            StartCoroutine(TranslateToCenter());
        }
        else if (location == 2)
        {
            StartCoroutine(TranslateToBottom());
        }
        else if (location == 3)//upper area cover stones
        {
            StartCoroutine(TranslateToCoverRed());
        }
        else if (location == 4)
        {
            StartCoroutine(TranslateToCoverBlue());
        }
        else if (location == 5)
        {
            StartCoroutine(TranslateToCombatCenter());
        }
        else if (location == 6)
        {
            StartCoroutine(TranslateToCombatCenterWithBackground());
        }
        else if (location == 7)
        {
            StartCoroutine(TranslateToFusionBlock());
        }
    }


    /// <summary>
    /// The same one-second delayed hand-off to the AI as StartOppTurn.
    /// </summary>
    IEnumerator ChangeToAITurn()
    {
        yield return new WaitForSeconds(1.0f);
        Controllers.GetGameController().gameState = "Activating AI";
    }

    /// <summary>
    /// Waits frame by frame until the UI reports no popup other than the tutorial, then grows the
    /// transform to full scale. timer rises by twice the frame time, so the growth takes about half
    /// a second. Lerping from the current scale eases it out, and the last pass lands exactly on
    /// one because Lerp clamps t to 1.
    /// </summary>
    IEnumerator PopUp(int location)
    {
        while (!Controllers.GetUIController().NoPopUpsActive("Tutorial"))
        {
            yield return 0;
        }
        if (location == 6)
        {
            popupActive = true;
        }
        float timer = 0;
        while (timer < 1.0f)
        {
            timer += Time.deltaTime * 2;

            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, timer);
            yield return null;
        }
    }

    /// <summary>
    /// Shrinks the dialog to zero scale and fades the backdrop over about half a second. It then
    /// clears popupActive, so the next SetTutorialText pops the dialog up again.
    /// </summary>
    IEnumerator PopBack()
    {
        float timer = 0;
        while (timer < 1.0f)
        {
            timer += Time.deltaTime * 2;

            if (greyBackground.alpha != 0)
            {
                greyBackground.alpha = Mathf.Lerp(1, 0, timer);
            }

            transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, timer);
            yield return null;
        }
        popupActive = false;
    }

    /// <summary>
    /// Each Translate coroutine moves only mainObject's local y toward its target over about half a
    /// second. Unless the grey backdrop is already at 0, it fades it from 1 down to 0, and it
    /// records that no backdrop remains.
    /// </summary>
    IEnumerator TranslateToCenter()
    {
        float timer = 0;
        while (timer < 1.0f)
        {
            timer += Time.deltaTime * 2;

            if (greyBackground.alpha != 0)
            {
                greyBackground.alpha = Mathf.Lerp(1, 0, timer);
            }

            // Lerping from the current y with a rising t gives an ease-out. When t reaches 1, y
            // lands exactly on centerYValue.
            float yLoc = Mathf.Lerp(mainObject.transform.localPosition.y, centerYValue, timer);

            Vector3 tempVec = mainObject.transform.localPosition;

            tempVec.y = yLoc;

            mainObject.transform.localPosition = tempVec;
            yield return null;
        }
        hasBackground = false;
    }

    /// <summary>
    /// Same slide with target botYValue, used for location 2.
    /// </summary>
    IEnumerator TranslateToBottom()
    {
        float timer = 0;
        while (timer < 1.0f)
        {
            timer += Time.deltaTime * 2;

            if (greyBackground.alpha != 0)
            {
                greyBackground.alpha = Mathf.Lerp(1, 0, timer);
            }

            float yLoc = Mathf.Lerp(mainObject.transform.localPosition.y, botYValue, timer);

            Vector3 tempVec = mainObject.transform.localPosition;

            tempVec.y = yLoc;

            mainObject.transform.localPosition = tempVec;
            yield return null;
        }
        hasBackground = false;
    }

    /// <summary>
    /// Same slide with target topYValue, used for location 0.
    /// </summary>
    IEnumerator TranslateToTop()
    {
        float timer = 0;
        while (timer < 1.0f)
        {
            timer += Time.deltaTime * 2;

            if (greyBackground.alpha != 0)
            {
                greyBackground.alpha = Mathf.Lerp(1, 0, timer);
            }
            
            float yLoc = Mathf.Lerp(mainObject.transform.localPosition.y, topYValue, timer);

            Vector3 tempVec = mainObject.transform.localPosition;

            tempVec.y = yLoc;

            mainObject.transform.localPosition = tempVec;
            yield return null;
        }
        hasBackground = false;
    }
    
    /// <summary>
    /// Same slide with target coverRed, used for location 3.
    /// </summary>
    IEnumerator TranslateToCoverRed()
    {
        float timer = 0;

        while (timer < 1.0f)
        {
            timer += Time.deltaTime * 2;

            if (greyBackground.alpha != 0)
            {
                greyBackground.alpha = Mathf.Lerp(1, 0, timer);
            }

            float yLoc = Mathf.Lerp(mainObject.transform.localPosition.y, coverRed, timer);

            Vector3 tempVec = mainObject.transform.localPosition;
            tempVec.y = yLoc;
            mainObject.transform.localPosition = tempVec;
            yield return null;
        }
        hasBackground = false;
    }

    /// <summary>
    /// Same slide with target coverBlue, used for location 4.
    /// </summary>
    IEnumerator TranslateToCoverBlue()
    {
        float timer = 0;

        while (timer < 1.0f)
        {
            timer += Time.deltaTime * 2;

            if (greyBackground.alpha != 0)
            {
                greyBackground.alpha = Mathf.Lerp(1, 0, timer);
            }

            float yLoc = Mathf.Lerp(mainObject.transform.localPosition.y, coverBlue, timer);

            Vector3 tempVec = mainObject.transform.localPosition;
            tempVec.y = yLoc;
            mainObject.transform.localPosition = tempVec;
            yield return null;
        }
        hasBackground = false;
    }

    /// <summary>
    /// Same slide with target combatCenter, used for location 5.
    /// </summary>
    IEnumerator TranslateToCombatCenter()
    {
        float timer = 0;

        while (timer < 1.0f)
        {
            timer += Time.deltaTime * 2;

            if (greyBackground.alpha != 0)
            {
                greyBackground.alpha = Mathf.Lerp(1, 0, timer);
            }

            float yLoc = Mathf.Lerp(mainObject.transform.localPosition.y, combatCenter, timer);

            Vector3 tempVec = mainObject.transform.localPosition;
            
            tempVec.y = yLoc;
            mainObject.transform.localPosition = tempVec;
            yield return null;
        }
        hasBackground = false;
    }

    /// <summary>
    /// The only slide that fades the grey backdrop in, to alpha 1, and sets hasBackground. It
    /// serves location 6, which is also the only location that marks popupActive in PopUp.
    /// </summary>
    IEnumerator TranslateToCombatCenterWithBackground()
    {
        float timer = 0;

        while (timer < 1.0f)
        {
            timer += Time.deltaTime * 2;

            if (greyBackground.alpha != 1)
            {
                greyBackground.alpha = Mathf.Lerp(0, 1, timer);
            }

            float yLoc = Mathf.Lerp(mainObject.transform.localPosition.y, combatCenter, timer);

            Vector3 tempVec = mainObject.transform.localPosition;

            tempVec.y = yLoc;
            mainObject.transform.localPosition = tempVec;
            yield return null;
        }
        hasBackground = true;
    }

    /// <summary>
    /// Same slide with target fusionBlock, used for location 7.
    /// </summary>
    IEnumerator TranslateToFusionBlock()
    {
        float timer = 0;
        while (timer < 1.0f)
        {
            timer += Time.deltaTime * 2;

            if (greyBackground.alpha != 0)
            {
                greyBackground.alpha = Mathf.Lerp(1, 0, timer);
            }

            float yLoc = Mathf.Lerp(mainObject.transform.localPosition.y, fusionBlock, timer);

            Vector3 tempVec = mainObject.transform.localPosition;

            tempVec.y = yLoc;

            mainObject.transform.localPosition = tempVec;
            yield return null;
        }
        hasBackground = false;
    }
}
