/*
 * Tracks whether an all-random run is in progress and, when a started run ends in a win, adds to
 * the saved win count and reports the total to a leaderboard. StartAllRandom must come before
 * AllRandomRunEnded for a win to count, and ending a run clears the flag whether it was won or
 * lost.
 */
using System;
using UnityEngine;

public class AllRandomController : MonoBehaviour
{
    const string leaderboardID = "LEADERBOARD_ID_PLACEHOLDER";

    private bool hasAllRandomStarted;

    void Start()
    {
        hasAllRandomStarted = false;
    }

    void SaveToLeaderboard(int randomWins)
    {
        Social.ReportScore(randomWins, leaderboardID, (bool success) => { });
    }

    public void ShowLeaderboard()
    {
        GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardID);
    }

    public void AllRandomRunEnded(bool win)
    {
        if (hasAllRandomStarted)
        {
            if (win)
            {
                Controllers.GetSaveController().AddAllRandomWins();
                // The count is read back after AddAllRandomWins, so the label and the leaderboard
                // both get the saved value as it stands after that call.
                var wins = Controllers.GetSaveController().GetAllRandomWins();
                Controllers.GetUIController().SetDebugLabel("All Random Run Ended With: " + wins);
                SaveToLeaderboard(wins);
            }
            hasAllRandomStarted = false;
        }
    }

    public void ResetAllRandomMode()
    {
        hasAllRandomStarted = false;
    }

    public void StartAllRandom()
    {
        hasAllRandomStarted = true;
    }

    public string GetLeaderboardID()
    {
        return leaderboardID;
    }
}
