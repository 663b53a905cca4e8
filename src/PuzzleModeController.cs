/*
 * Tracks a puzzle run with two counters: a wave counter that offsets from a fixed starting stage,
 * and a turn counter that becomes the run's score. StartPuzzle arms the run, and IncreaseTurns and
 * LoadNewWave advance it. PuzzleRunEnded reports the turn count only for an armed, won run, then
 * disarms it so a repeated call reports nothing.
 */
using UnityEngine;

public class PuzzleModeController : MonoBehaviour
{
    /// <summary>
    /// Since start and end are equal, IsThereNextStage is false from wave zero, because 58 &gt; 0 +
    /// 58 fails.
    /// </summary>
    private const int startStage    = 58;
    private const int endStage      = 58;

    private const string leaderboardID = "LEADERBOARD_ID";

    private bool hasPuzzleStarted;

    private int numOfTurns;
    private int currWave;

    // Use this for initialization
    void Start()
    {
        currWave = 0;
        numOfTurns = 0;

        hasPuzzleStarted = false;
    }

    void SaveToLeaderboard()
    {
        // The turn count is reported as the score, and the result callback is empty, so the
        // outcome is not acted on.
        UnityEngine.Social.ReportScore(numOfTurns, leaderboardID, success =>
        {
        });
    }

    public void ShowLeaderboard()
    {
        GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardID);
    }

    public void PuzzleRunEnded(bool won)
    {
        if (hasPuzzleStarted)
        {
            if (won)
            {
                Controllers.GetUIController().SetDebugLabel("Puzzle Run Ended With: " + numOfTurns);
                SaveToLeaderboard();
            }

            hasPuzzleStarted = false;
        }
    }

    public void ResetPuzzleMode()
    {
        currWave    = 0;
        numOfTurns = 0;

        hasPuzzleStarted = false;
    }

    public void LoadNewWave()
    {
        currWave++;
    }

    public void IncreaseTurns()
    {
        numOfTurns++;
    }

    public void StartPuzzle()
    {
        hasPuzzleStarted = true;
    }

    public bool IsThereNextStage()
    {
        if (endStage > currWave + startStage)
        {
            return true;
        }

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

    /// <summary>
    /// Returns a one-based value, while GetCurrStage uses the zero-based currWave as its offset.
    /// </summary>
    public int GetCurrWave()
    {
        return currWave+1;
    }

    public int GetNumOfTurns()
    {
        return numOfTurns;
    }

    public string GetLeaderboardID()
    {
        return leaderboardID;
    }
}
