/*
 * Copies resources and player stats from the save controller into whichever labels, bars and
 * battle-point sprites are assigned, every frame.
 */
using UnityEngine;

public class ResourceUpdaterScript : MonoBehaviour
{
    public UISprite[] battlePoints;
    public UILabel rubyLabel;
    public UILabel mineralLabel;
    public UILabel energyLabel;
    public UILabel playerLevel;
    public UILabel playerName;
    public UIProgressBar energyProgress;
    public UIProgressBar playerEXP;

    private void Update()
    {
        // Each widget is optional; an unassigned one fails Unity's object truth test and is
        // skipped.
        if (rubyLabel)
        {
            rubyLabel.text = Controllers.GetSaveController().GetRubyCount().ToString();
        }

        if (energyLabel)
        {
            energyLabel.text = Controllers.GetSaveController().GetEnergy().ToString();
        }

        if (mineralLabel)
        {
            mineralLabel.text = Controllers.GetSaveController().GetMineralCount().ToString();
        }

        if (playerLevel)
        {
            playerLevel.text = Controllers.GetSaveController().GetPlayerLevel().ToString();
        }

        if (energyProgress)
        {
            // Multiplying by 1f forces float division, so 30 energy out of 60 gives 0.5.
            energyProgress.value = (Controllers.GetSaveController().GetEnergy() * 1f) / (Controllers.GetSaveController().GetMaxEnergy());
        }

        if (playerEXP)
        {
            // Shown experience adds GetVisualAddExp on top of the foreground progress.
            playerEXP.value = (Controllers.GetSaveController().GetLvlProgressForeground() * 1f + Controllers.GetSaveController().GetVisualAddExp()) / Controllers.GetSaveController().GetLvlProgressBackground();

        }

        if (playerName)
        {
            playerName.text = Controllers.GetSaveController().GetPlayerName();
        }

        int battlePointsCount = Controllers.GetSaveController().GetBattlePoints();

        // Fills the first battlePointsCount of three sprites: a count of 2 lights indices 0 and 1
        // and leaves 2 empty. This runs only when more than one sprite is assigned, and then reads
        // indices 0 to 2.
        for (int i = 0; i < 3; i++)
        {
            if (battlePoints.Length > 1)
            {
                if (i + 1 <= battlePointsCount)
                {
                    battlePoints[i].GetComponent<UISprite>().spriteName = "battle point1";
                }
                else
                {
                    battlePoints[i].GetComponent<UISprite>().spriteName = "battle point0";
                }
            }
        }
    }

}
