/*
 * Shows up to five leaderboard rows through parallel name and score labels, blanks them all on
 * Start, and lets callers set a row by its zero-based position.
 */
using UnityEngine;

public class LeaderboardDisplay : MonoBehaviour {
    public UILabel[] names = new UILabel[5];
    public UILabel[] scores = new UILabel[5];

	// Use this for initialization
	void Start () 
    {
        for (int i = 0; i < names.Length; i++)
        {
            names[i].text = string.Empty;
            scores[i].text = string.Empty;
        }
	}

    public void SetName(int position, string name)
    {
        names[position].text = name;
    }

    public void SetScore(int position, string score)
    {
        scores[position].text = score;
    }
}
