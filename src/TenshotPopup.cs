/*
 * Popup that scales in to show ten rewards and scales out on Continue, keeping the Embodifier's
 * useOne and useTen buttons disabled while shown. SetRewardSprites fills the boxes and calls
 * PopOut, which turns off touch controls and starts the grow. Continue starts the shrink, and
 * Update turns touch controls back on once it finishes. Both animations advance timer at three
 * times real time, so each takes about a third of a second.
 */
using UnityEngine;

public class TenshotPopup : MonoBehaviour
{
    public Embodifier pandaroController;
    public DictionarySprite[] rewardBoxes;
    private bool poppingOut, poppingBack;
    public bool popUpActive;
    float timer;

    // Use this for initialization
    void Start()
    {
        popUpActive = false;
    }


    void Update()
    {
		// Buttons are forced off every frame while shown, but not during the shrink, so Continue's
		// re-enabling is not undone.
		if(popUpActive && !poppingBack)
		{
			if(pandaroController.useOne.isEnabled)
			{
				pandaroController.useOne.isEnabled = false;
			}
			
			if(pandaroController.useTen.isEnabled)
			{
				pandaroController.useTen.isEnabled = false;
			}
		}

        if (poppingOut)
        {
            timer += Time.deltaTime * 3;
            this.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, timer);
            if (timer >= 1)
            {
                Controllers.GetAudioController().PlayPopupSound();
                poppingOut = false;
            }
        }

        if (poppingBack)
        {
            timer += Time.deltaTime * 3;
            this.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, timer);
            if (timer >= 1)
            {
                poppingBack = false;
                popUpActive = false;
                Controllers.GetTouchController().ActivateTouchControls(true);
            }
        }
    }

    void PopOut()
    {
        if (!popUpActive)
        {
			Controllers.GetTouchController().ActivateTouchControls(false);
            popUpActive = true;
            poppingOut = true;
            timer = 0;
			pandaroController.useOne.isEnabled = false;
			pandaroController.useTen.isEnabled = false;
        }
    }

    public void SetRewardSprites(int[] rewards)
    {
        // Exactly ten boxes are filled, so both rewards and rewardBoxes must hold at least ten
        // entries.
        for (int i = 0; i < 10; i++)
        {
            rewardBoxes[i].GetComponent<UISprite>().spriteName = Controllers.GetDescriptions().GetSpriteName(rewards[i], true);
			rewardBoxes[i].GetComponent<UIButton>().normalSprite = rewardBoxes[i].GetComponent<UISprite>().spriteName;
            rewardBoxes[i].gameObject.name = rewards[i].ToString();
            // Index 1 skips the box's own UISprite, which GetComponentsInChildren returns along
            // with its children.
            UISprite rank = rewardBoxes[i].GetComponentsInChildren<UISprite>()[1];
            // Rank is the id modulo 3 plus 3, giving 3 to 5, except ids 30 to 37, which map to 1
            // to 3. For example, id 7 gives 4 and a silver star, id 8 gives 5 and a gold star, and
            // id 33 gives 1 and no star.
            int rankNum = (rewards[i] % 3) + 3;
            if (rewards[i] == 30 || rewards[i] == 33) rankNum = 1;
            if (rewards[i] == 31 || rewards[i] == 34) rankNum = 2;
            if (rewards[i] == 32 || rewards[i] == 35 || rewards[i] == 36 || rewards[i] == 37) rankNum = 3;
            if (rankNum == 4)
                rank.spriteName = "silver_star";
            else if (rankNum == 5)
                rank.spriteName = "gold_star";
            else
                rank.spriteName = string.Empty;
        }
        PopOut();
    }

    public void Continue()
    {
        poppingBack = true;
        timer = 0;
		pandaroController.useOne.isEnabled = true;
		if(!Controllers.GetTutorialController().IsTutorial())
		{
			pandaroController.useTen.isEnabled = true;
		}
		else
		{
			pandaroController.useTen.isEnabled = false;
		}
		Controllers.GetAudioController().PlayButtonSound();
    }
}
