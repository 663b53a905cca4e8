/*
 * Tracks one survival run: waves step through stage indices from 34 to 71, wins build up as a
 * float, and the run's score is reported to a Google Play Games leaderboard. StartSurvival starts
 * the run, LoadNewWave and IncreaseWins advance it, and SurvivalRunEnded reports the score once
 * and ends the run.
 */
using UnityEngine;
using GooglePlayGames;

public class SurvivalModeController : MonoBehaviour {

    const int startStage = 34;
    const int endStage = 71;
    const string leaderboardID = "YOUR_LEADERBOARD_ID";

    bool hasSurvivalStarted;

    float numOfWins;

    int currWave;
	
    // Use this for initialization
	void Start () {
        hasSurvivalStarted = false;
        currWave = 0;
        numOfWins = 0;
	}
	
    void SaveToLeaderboard()
    {
        // The score is wins times 100 truncated to a long; for example, 2.5 wins reports 250.
        Social.ReportScore((long)(numOfWins * 100), leaderboardID, (bool success) =>
        {
             
        });
    }

    public void ShowLeaderboard()
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardID);
    }

    public void SurvivalRunEnded()
    {
        // Reports only for a started run; later calls do nothing until StartSurvival runs again.
        if(hasSurvivalStarted)
        {
            Controllers.GetUIController().SetDebugLabel("Survival Run Ended With: " + numOfWins);

            SaveToLeaderboard();

            hasSurvivalStarted = false;
        }
    }

    public void ResetSurvivalMode()
    {
        currWave = 0;
        numOfWins = 0;
        hasSurvivalStarted = false;
    }


    public void LoadNewWave()
    {
        currWave++;
    }

    public void IncreaseWins(float value)
    {
        numOfWins = numOfWins + value;
    }

    public void StartSurvival()
    {
        hasSurvivalStarted = true;
    }

    public bool IsThereNextStage()
    {
        // The comparison is strict: at wave counter 37 the current stage is 71, the end stage, so
        // this returns false.
        if (endStage > currWave + startStage)
            return true;

        return false;
    }

    public int GetInitialStage()
    {
        return startStage;
    }

    public int GetEndStage()
    {
        return endStage;
    }


    public int GetCurrStage()
    {
        return startStage + currWave;
    }

    public int GetCurrWave()
    {
        // Returned one-based for display, while the counter itself starts at 0.
        return currWave + 1;
    }

    public float GetNumOfWins()
    {
        return numOfWins;
    }
    public string GetLeaderboardID()
    {
        return leaderboardID;
    }

}
