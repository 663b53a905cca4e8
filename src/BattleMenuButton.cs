/*
 * Drives one entry of the battle stage list. SetValues fills in the title, the entry price, the
 * lock or key icon and up to five enemy portraits for a stage index. The per-frame Update keeps
 * the entry's cost button enabled only while that stage can be played. Stage indexes -100, -101
 * and -102 pick the survival, puzzle and all-random modes, and every other index is a regular
 * stage. LoadLevel checks the equipped team and the energy, pays with energy or a key, and hands
 * off to the scene controller; LoadLeaderboard only acts for the three modes.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleMenuButton : MonoBehaviour 
{

    /// <summary>
    /// Stage index written by SetValues and read again by Update, LoadLeaderboard and LoadLevel, so
    /// SetValues has to run first. Values -100, -101 and -102 are the special modes.
    /// </summary>
    public int stage;
    public UILabel title;
    public UISprite cost;
    /// <summary>
    /// Price taken from GetStageCost. Zero or more is an energy cost, while -1, -2 and -3 stand for
    /// a bronze, silver or gold key that the stage uses up instead.
    /// </summary>
    public int stamCost;

    public UISprite[] enemyIcons;

    public UILabel energyValue;
    public UISprite energySprite;
    public UISprite keySprite;
    public UISprite lockSprite;

	void Start () 
    {
	    
	}
	
	/// <summary>
	/// Runs every frame, so the button follows save changes without another SetValues call. Energy
	/// stages unlock by progress, and key stages unlock only while the save holds a key of that
	/// tier. While the tutorial keeps progress negative, say -5, regular stage 1 stays disabled
	/// because -5 &lt; 1, but the modes at -100 and below pass the check.
	/// </summary>
	void Update () 
    {
        if (stamCost >= 0)
        {
            if (Controllers.GetSaveController().GetPlayerProgress() >= stage)
            {
                cost.gameObject.GetComponent<UIButton>().isEnabled = true;
            }
            else
            {
                cost.gameObject.GetComponent<UIButton>().isEnabled = false;
            }
        }
        else
        {
            if (Controllers.GetSaveController().hasKey(stamCost))
            {
                cost.gameObject.GetComponent<UIButton>().isEnabled = true;
            }
            else
            {
                cost.gameObject.GetComponent<UIButton>().isEnabled = false;
            }
        }
	}

    public void SetValues(GameObject bMenu, int _stage)
    {
        
        stage = _stage;
        //short titles and value labels
        if (stage <= -100)
        {
            if (stage == -100)
            {
                title.text = "Survival Mode";
            }
            else if (stage == -101)
            {
                title.text = "Puzzle Mode";
            }
            else if (stage == -102)
            {
                title.text = "All Random Battle";
            }
            // The modes take their title from the fixed strings above. Any other index at or below
            // -100 keeps the label's old title but still asks for a cost.
            stamCost = Controllers.GetStageController().GetStageCost(stage);
            
        }
        else
        {
            title.text = Controllers.GetStageController().GetStageName(stage);

            stamCost = Controllers.GetStageController().GetStageCost(stage);
        }
        

        // Key stages show only the key icon. Energy stages show the price once progress reaches
        // the stage and a lock otherwise: progress 3 with stage 5 shows the lock, and progress 5
        // with stage 5 shows the price.
        if (stamCost < 0)
        {
            energyValue.enabled = false;
            energySprite.enabled = false;
            keySprite.enabled = true;
            lockSprite.enabled = false;
        }
        else
        {
            if (Controllers.GetSaveController().GetPlayerProgress() >= stage)
            {
                energySprite.enabled = true;
                keySprite.enabled = false;
                energyValue.text = stamCost.ToString();
                lockSprite.enabled = false;
            }
            else
            {
                energyValue.enabled = false;
                energySprite.enabled = false;
                keySprite.enabled = false;
                lockSprite.enabled = true;
            }
        }

        // The key tier picks the sprite, and any other negative cost leaves the sprite name
        // unchanged.
        if (stamCost == -1)
        {
            keySprite.spriteName = "key bronze Flat";
        }
        else if (stamCost == -2)
        {
            keySprite.spriteName = "key silver Flat";
        }
        else if (stamCost == -3)
        {
            keySprite.spriteName = "key gold Flat";
        }


        if (stage <= -100)
        {
        }
        else
        {
            // Modes have no fixed enemy list, so portraits are filled only for regular stages.
            List<RockData> enemyList = Controllers.GetStageController().GetStageEnemyList(stage);
            // At most five portraits are set. With three enemies, icons 3 and 4 keep whatever
            // sprite they had before, and enemies past the fifth are not shown.
            for (int i = 0; i < 5; i++)
            {
                if (i < enemyList.Count)
                {
                    enemyIcons[i].spriteName = Controllers.GetDescriptions().GetSpriteName(enemyList[i].rockIndex, true);
                }
            }
        }
    }

    /// <summary>
    /// Only the three modes have leaderboards, so a regular stage index does nothing here.
    /// </summary>
    public void LoadLeaderboard()
    {
        if (stage <= -100)
        {
            if (stage == -100)
            {
                Controllers.GetSurvivalController().ShowLeaderboard();
            }
            else if (stage == -101)
            {
                Controllers.GetPuzzleController().ShowLeaderboard();
            }
            else if (stage == -102)
            {
                Controllers.GetAllRandomController().ShowLeaderboard();
            }
        }
    }

    public void LoadLevel()
    {
        Controllers.GetAudioController().PlayButtonSound();
        // The checks run in order: nothing equipped, then team weight over the limit, then energy.
        // Each failure shows a popup and stops the launch.
        if (Controllers.GetSaveController().GetEquippedWeight() <= 0)
        {
            Controllers.GetUIController().PopUpMenu.UpdateText("Warning!", "Visit your inventory to equip a monsterstone before engaging in combat!", "Overcost", 1);
        }
        else if (Controllers.GetSaveController().GetEquippedWeight() > Controllers.GetSaveController().GetTeamMaxWeight())
        {
            Controllers.GetUIController().PopUpMenu.UpdateText("Warning!", "Your team cost is over the allowed limit! Please reorganize your monster team", "Overcost", 1);
        }
        else
        {
            // Key stages have a negative cost, so this test only blocks them if the stored energy
            // is itself below that cost.
            if (Controllers.GetSaveController().GetEnergy() < Controllers.GetStageController().GetStageCost(stage))
            {
                Controllers.GetUIController().PopUpMenu.ShowConfirmationPopup("Insufficient Energy", "You do not have sufficient energy, visit the shop to purchase more?", "Energy Purchase");
            }
            else
            {
                // A positive cost spends energy. Otherwise the key of tier stamCost is removed, so
                // -2 removes a silver key.
                if (stamCost > 0)
                {
                    Controllers.GetSaveController().AddEnergy(-Controllers.GetStageController().GetStageCost(stage), false);
                }
                else
                {
                    Controllers.GetSaveController().RemoveKey(stamCost);
                }
                
                if (stage <= -100)
                {
                    if (stage == -100)
                    {
                        Controllers.GetSceneController().LoadSurvivalGame();
                    }
                    else if (stage == -101)
                    {
                        Controllers.GetSceneController().LoadPuzzleGame();
                    }
                    else if (stage == -102)
                    {
                        Controllers.GetSceneController().LoadAllRandomGame();
                    }
                }
                else
                {
                    Controllers.GetSceneController().LoadSinglePlayerGame(stage);
                }
                // The loading screen is turned on only after payment and the scene load request.
                Controllers.GetUIController().TurnOn("LoadingScreen");
            }
        }
    }
}
