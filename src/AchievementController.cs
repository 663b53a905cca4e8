/*
 * Maps achievement enum values to Google Play Games achievement ID strings and reports them to the
 * cloud. Unlocks go through Social.ReportProgress at 100 percent, while counted achievements are
 * raised one step at a time through PlayGamesPlatform; both only log whether the report succeeded.
 * CheckAchievements handles the two achievements that depend on saved state: it asks the save
 * controller and unlocks each one whose check passes.
 */
using UnityEngine;
using GooglePlayGames;

public class AchievementController : MonoBehaviour
{

    // names from google play game services api
	private const string tutorialComplete = "ACHIEVEMENT_ID_TUTORIAL";
	private const string warriorComplete = "ACHIEVEMENT_ID_WARRIOR";
	private const string veteranComplete = "ACHIEVEMENT_ID_VETERAN";
	private const string heroComplete = "ACHIEVEMENT_ID_HERO";
	private const string hoarderComplete = "ACHIEVEMENT_ID_HOARDER";
	private const string tenPVPDone = "ACHIEVEMENT_ID_TEN_PVP";
    private const string legendaryComplete = "ACHIEVEMENT_ID_LEGENDARY";
    private const string gladiatorComplete = "ACHIEVEMENT_ID_GLADIATOR";
	private const string rankOneComplete = "ACHIEVEMENT_ID_RANK_ONE";

	// Use this for initialization
	void Start ()
	{
		
	}

	// Update is called once per frame
	void Update ()
	{
		
	}

	/// <summary>
	/// Values handled only by IncrementAchievement, such as TENPVP, match no branch here and report
	/// nothing.
	/// </summary>
	public void UnlockAchievement(ACHIEVEMENT_TYPE ach)
	{
        // figure out what to call
		if(ach == ACHIEVEMENT_TYPE.TUTORIAL) { UnlockAchievementOnCloud(tutorialComplete); }
        else if (ach == ACHIEVEMENT_TYPE.WARRIOR) { UnlockAchievementOnCloud(warriorComplete); }
        else if (ach == ACHIEVEMENT_TYPE.VETERAN) { UnlockAchievementOnCloud(veteranComplete); }
        else if (ach == ACHIEVEMENT_TYPE.HERO) { UnlockAchievementOnCloud(heroComplete); }
        else if (ach == ACHIEVEMENT_TYPE.HOARDER) { UnlockAchievementOnCloud(hoarderComplete); }
        else if (ach == ACHIEVEMENT_TYPE.LEGENDARY) { UnlockAchievementOnCloud(legendaryComplete); }
	}

    public void IncrementAchievement(ACHIEVEMENT_TYPE ach)
    {
        // figure out what to call
        if (ach == ACHIEVEMENT_TYPE.TENPVP) { IncrementAchievementOnCloud(tenPVPDone); }
        else if (ach == ACHIEVEMENT_TYPE.GLADIATOR) { IncrementAchievementOnCloud(gladiatorComplete); }
    }

    // function for checking the achievement that cant be checked through incrementation
    public void CheckAchievements()
    {
        // These checks run on every call, so an achievement that is already unlocked is reported
        // again each time its saved-state check still passes.
        CheckLegendary();
        CheckHoarder();
    }

    void CheckHoarder()
    {
        if (Controllers.GetSaveController().IsHoarder())
        {
            UnlockAchievement(ACHIEVEMENT_TYPE.HOARDER);
        }
    }

    void CheckLegendary()
    {
        if (Controllers.GetSaveController().HasLegendary())
        {
            UnlockAchievement(ACHIEVEMENT_TYPE.LEGENDARY);
        }
    }

	void UnlockAchievementOnCloud(string ach)
	{
        // A progress of 100.0 marks the achievement as fully unlocked; the callback runs later,
        // once the platform answers.
        Social.ReportProgress(ach, 100.0, (bool success) => 
        {
            if(success)
            {
                Debug.Log("Achievement unlocked");
            }
            else
            {
                Debug.Log("Could not unlock achievement");
            }
        });
	}

	void IncrementAchievementOnCloud(string ach)
	{
        // Each call adds a single step, so a multi-step achievement completes only when the number
        // of calls reaches the step count set on the service.
        PlayGamesPlatform.Instance.IncrementAchievement(ach, 1, (bool success) =>
        {
            if(success)
            {
                Debug.Log("Achievement incremented");
            }
            else
            {
                Debug.Log("Achievement increment failed");
            }
        });
	}
}
