/*
 * Runs the battle-selection menu: Start zeroes the alpha of the menu's sprites and labels and
 * starts a fade-in that Update plays over about a third of a second. When the fade ends, Update
 * fills the button grid for the save's current cluster. ClusterChange maps the popup's shown text
 * back to a cluster number and rebuilds the grid through AddAdventures or AddChallenges. Each
 * rebuild clears the grid, spawns buttons, resets the scroll bar, sets the title and refills the
 * popup with unlocked cluster names. OnDisable hides everything again and OnEnable restarts the
 * fade.
 */
using UnityEngine;

public class BattleMenuScript : MonoBehaviour 
{
	public UILabel energyLabel;
	public UILabel maxEnergyLabel;
	public UILabel difficultyLabel;
	public UIGrid battleButtonGrid;
	public GameObject battleButtonPrefab;
	public GameObject legendaryBattleButtonPrefab;
	public UIScrollBar battleScrollBar;
	public UISprite[] allChildSprites;
	public UILabel[] allChildLabels;
	public UIPopupList listOfUnlocked;
	private bool fadeIn;
	private float timer;
	/// <summary>
	/// Set at the end of Start. On first activation Unity calls OnEnable before Start, so OnEnable
	/// only starts a fade on later re-enables.
	/// </summary>
	private bool instantiated;
	/// <summary>
	/// Indexed by cluster number minus one; the last two entries are also read by position, so
	/// their order matters.
	/// </summary>
	private string[] clusterNames = new string[]{ "Warrior Training Grounds", "Trials of a Warrior", "Veteran Training Grounds", "Trials of a Veteran", "Hero Training Grounds", "Trials of a Hero", "Legendary Challenges", "Special Dungeons" };
	
	void Start()
	{
		fadeIn = false;
		timer = 0f;
		TurnOff();
		FadeAllIn();
		instantiated = true;
	}
	
	void Update()
	{
		energyLabel.text = Controllers.GetSaveController().GetEnergy().ToString();
		maxEnergyLabel.text = "/" + Controllers.GetSaveController().GetMaxEnergy().ToString();
		
		if(fadeIn)
		{
			// Factor 3 makes the fade last about 1/3 s; Lerp clamps, so an overshooting timer
			// still gives alpha 1.
			timer += Time.deltaTime * 3f;
			float value = Mathf.Lerp(0f, 1f, timer);
			for(int i = 0; i < allChildSprites.Length; i++)
			{
				if(allChildSprites[i].gameObject.name != "Background" && allChildSprites[i].gameObject.name != "BackButton")
				{
					allChildSprites[i].alpha = value;
				}
			}
			for(int i = 0; i < allChildLabels.Length; i++)
			{
				if(allChildLabels[i].gameObject.name != "Title")
				{
					allChildLabels[i].alpha = value;
				}
			}
			// Buttons are built only once the fade finishes, never during it.
			if(timer >= 1f)
			{
				fadeIn = false;
				AddAdventures(Controllers.GetSaveController().GetCurrentCluster());
			}
		}
	}
	
	public void FadeAllIn()
	{
		fadeIn = true;
		timer = 0f;
	}
	
	public void ClusterChange()
	{
		// Text that matches none of these names leaves the grid unchanged.
		if(difficultyLabel.text == "Warrior Training Grounds")
		{
			AddAdventures(1);
		}
		else if(difficultyLabel.text == "Trials of a Warrior")
		{
			AddAdventures(2);
		}
		else if(difficultyLabel.text == "Veteran Training Grounds")
		{
			AddAdventures(3);
		}
		else if(difficultyLabel.text == "Trials of a Veteran")
		{
			AddAdventures(4);
		}
		else if(difficultyLabel.text == "Hero Training Grounds")
		{
			AddAdventures(5);
		}
		else if(difficultyLabel.text == "Trials of a Hero")
		{
			AddAdventures(6);
		}
		else if(difficultyLabel.text == "Special Dungeons")
		{
			AddAdventures(7);
		}
		else if(difficultyLabel.text == "Legendary Challenges")
		{
			AddChallenges();
		}
	}
	
	public void AddChallenges()
	{
		foreach (Transform child in battleButtonGrid.transform) 
		{
			Destroy(child.gameObject);
		}
		
		// Challenge buttons get ids -100, -101 and -102 instead of stage indices.
		for(int i = 0; i < 3; i++)
		{
			BattleMenuButton button = ((GameObject)Instantiate(legendaryBattleButtonPrefab)).GetComponent<BattleMenuButton>();
			button.SetValues(gameObject, -100 - i);
			// Reparenting keeps the world transform, so scale and position are reset to local
			// defaults afterwards.
			button.transform.parent = battleButtonGrid.transform;
			button.transform.localScale = new Vector3(1f, 1f, 1f);
			button.transform.localPosition = new Vector3(0, 0, 0);
		}
		
		battleButtonGrid.repositionNow = true;
		battleScrollBar.value = 0f;
		
		difficultyLabel.text = clusterNames[clusterNames.Length -2];
		
		// The popup lists the first N names for current cluster N, then the Legendary entry once
		// progress reaches 72, then Special Dungeons. For example, cluster 3 lists the first three
		// names.
		listOfUnlocked.Clear();
		for(int i = 0; i < Controllers.GetSaveController().GetCurrentCluster(); i++)
		{
			listOfUnlocked.AddItem(clusterNames[i]);
		}
		
		if(Controllers.GetSaveController().GetPlayerProgress() >= 72)
		{
			listOfUnlocked.AddItem(clusterNames[clusterNames.Length - 2]);
		}
		
		listOfUnlocked.AddItem(clusterNames[clusterNames.Length - 1]);
	}
	
	
	public void AddAdventures(int cluster)
	{
		foreach (Transform child in battleButtonGrid.transform) 
		{
			Destroy(child.gameObject);
		}
		
		// The stage range is half-open: start is included and end is excluded.
		for(int i = Controllers.GetStageController().GetClusterStart(cluster); i < Controllers.GetStageController().GetClusterEnd(cluster); i++)
		{
			BattleMenuButton button = ((GameObject)Instantiate(battleButtonPrefab)).GetComponent<BattleMenuButton>();
			button.SetValues(gameObject, i);
			button.transform.parent = battleButtonGrid.transform;
			button.transform.localScale = new Vector3(1f, 1f, 1f);
			button.transform.localPosition = new Vector3(0, 0, 0);
		}
		battleButtonGrid.repositionNow = true;
		battleScrollBar.value = 0f;
		
		// cluster must be at least 1; cluster 1 gives "Warrior Training Grounds".
		difficultyLabel.text = clusterNames[cluster - 1];
		if(cluster == 7)
		{
			difficultyLabel.text = clusterNames[clusterNames.Length - 1];
		}
		
		listOfUnlocked.Clear();
		for(int i = 0; i < Controllers.GetSaveController().GetCurrentCluster(); i++)
		{
			listOfUnlocked.AddItem(clusterNames[i]);
		}
		
		if(Controllers.GetSaveController().GetPlayerProgress() >= 72)
		{
			listOfUnlocked.AddItem(clusterNames[clusterNames.Length - 2]);
		}
		
		listOfUnlocked.AddItem(clusterNames[clusterNames.Length - 1]);
	}
	
	/// <summary>
	/// Background, BackButton and Title are skipped here and in the fade, so they stay visible.
	/// </summary>
	public void TurnOff()
	{
		foreach (Transform child in battleButtonGrid.transform) 
		{
			Destroy(child.gameObject);
		}
		
		for(int i = 0; i < allChildSprites.Length; i++)
		{
			if(allChildSprites[i].gameObject.name != "Background" && allChildSprites[i].gameObject.name != "BackButton")
			{
				allChildSprites[i].alpha = 0f;
			}
		}
		for(int i = 0; i < allChildLabels.Length; i++)
		{
			if(allChildLabels[i].gameObject.name != "Title")
			{
				allChildLabels[i].alpha = 0f;
			}
		}
	}
	
	void OnDisable()
	{
		TurnOff();
	}
	
	void OnEnable()
	{
		if(instantiated)
		{
			FadeAllIn();
		}
	}
}
