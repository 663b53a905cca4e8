using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Fusion screen: consumes material stones from the bag and minerals to add experience to, or
/// evolve, one primary stone from the bag or the equipped list.
/// </summary>
public class FusionScript : MonoBehaviour 
{
	//Modify the colors of text in the inventory here
	//False should be a redish color, and true should be whiteish
	public Color defaultColor;
			public Color wrongColor;
	
	//Index of the primary stone in the bag or equipment list
	int selectedStoneBagIndex;
	
	//Whether the primary stone comes from the equipped list
	bool isEquiped;
	
	//The cost to fuse with a primary stone and what the player gains...
	int costOfFusion, expGain;
	bool fusionOK;
	
	public UISprite primaryStone;
	
	//Image of the material used
	public UISprite materialStone;
	
	//Labels for numbers of materials
	public UILabel[] resourceCountLabels;
	
	//Labels that you'll see in the red/right side of screen
	public UILabel[] stoneStatisticLabels;
	
	//write what fusion will gain
	public UILabel gainLabel, stoneName;
	
	/// <summary>
	/// Counts per material slot, in button order: rock indices 30, 31, 32 give experience, 36 and
	/// 37 evolve. Counts are net of materials already used this session.
	/// </summary>
	int[] materials = new int[5];
	/// <summary>
	/// -1 means no material picked; FuseNow returns early on it.
	/// </summary>
	int materialIndex = -1;
	
	public FusionMaterial[] materialButtons;
	
	public UIButton fuseButton;
	
	// Use this for initialization
	void Start () 
	{
		
		
	}
	void Update ()
	{
		if(Input.GetKeyDown (KeyCode.Escape))
		{
			BackToInventory ();
		}
	}
	
	List<RockData> savedStoneData;
	List<RockData> bagStoneData;
	
	/// <summary>
	/// Entry point for the screen and also rerun after every fusion, so the labels and material
	/// counts refresh from save data each time.
	/// </summary>
	public void SetPrimaryStone(int _indexInBag, bool _isEquiped)
	{
		selectedStoneBagIndex = _indexInBag;
		isEquiped = _isEquiped;
		
		// Stays disabled until AddMaterial picks a material and the mineral count covers its cost.
		fuseButton.isEnabled = false;
		
		//if in bag
		if(isEquiped == false)
			savedStoneData = 
				Controllers.GetSaveController().GetStonesInBag();
		//else is equipted
		else
			savedStoneData = Controllers.GetSaveController().GetEquiped();
						
		//load all the appropriate fusion stone options
		LoadMaterials();
		
		//set the sprite to bring up "in fusion"
		primaryStone.spriteName = 
			Controllers.GetDescriptions().
			GetSpriteName(savedStoneData[selectedStoneBagIndex].rockIndex
				, true);
		
		//set the alpha to 1, and reset transform position
		primaryStone.transform.localPosition =Vector3.zero;
		// Undoes the shake offset and fade left by the last fusion animation.
		primaryStone.alpha =1;
		
		//bring up the right labels for the right stats to be
		stoneStatisticLabels[0].text = 
			savedStoneData[selectedStoneBagIndex].GetDamage().ToString();
		stoneStatisticLabels[1].text = 
			savedStoneData[selectedStoneBagIndex].GetMaxHP().ToString();
		stoneStatisticLabels[2].text = 
			savedStoneData[selectedStoneBagIndex].GetCurrentLevel().ToString();
		
		//for evol level, set evol level number
		string text;
		// Evolution level 1 and 2 have a further step; any other value is shown as MAX in the
		// warning color.
		int level = savedStoneData[selectedStoneBagIndex].evolutionLevel;
		stoneStatisticLabels[3].color = defaultColor;
		if(level == 1)
			text = "basic";
		else if(level == 2)
			text = "advance";
		else
		{
			text = "MAX";
			stoneStatisticLabels[3].color = wrongColor;
		}
		
		stoneStatisticLabels[3].text = text;
		
		//set cost to 0
		stoneStatisticLabels[4].text = "0";
		
		//if at max lvl, say max.... else say how much until next
		if(savedStoneData[selectedStoneBagIndex].AtMaxLevel() == true)
		{
			stoneStatisticLabels[5].text = "MAX";
			stoneStatisticLabels[5].color = wrongColor;
		}
		else
		{			
			stoneStatisticLabels[5].text = 
				(savedStoneData[selectedStoneBagIndex].GetExpToNextLevel().ToString());
			stoneStatisticLabels[5].color = defaultColor;
		}
				
		//Set the name of the stone
		stoneName.text = 
			Controllers.GetDescriptions().GetName(savedStoneData[selectedStoneBagIndex].rockIndex, true);
	}
	
	//Load materials that will work on numbers we have
	public void LoadMaterials()
	{
		//reset the selected material
		materialIndex = -1;
		materialStone.spriteName = string.Empty;
		materialStone.alpha =1;
		materialStone.transform.localPosition = Vector3.zero;
		
		// Materials always come from the bag, even when the primary stone is equipped.
		bagStoneData = Controllers.GetSaveController().GetStonesInBag();
		
		for(int i = 0; i < 5; i++)
			materials[i] = 0;
		
		//count all possible options....
		for(int i = 0; i < bagStoneData.Count; i++)
		{		
			// If the primary stone is itself a material it is counted here too, since it sits in
			// the same bag list.
			if(bagStoneData[i].rockIndex == 30)
				materials[0]+=1;
			else if(bagStoneData[i].rockIndex == 31)
				materials[1]+=1;
			else if(bagStoneData[i].rockIndex == 32)
				materials[2]+=1;
			else if(bagStoneData[i].rockIndex == 36)
				materials[3]+=1;
			else if(bagStoneData[i].rockIndex == 37)
				materials[4]+=1;
		}
		//subtract tmeps that we have used.
		for (int j = 0; j < 5; j++)
			materials [j] -= Controllers.GetSaveController ().GetUsedMatCount (j); 
		
		
		//confine materials... set text if 0
		for(int i = 0; i <materials.Length; i++)
		{
			// Count labels start at index 2; resourceCountLabels[0] and [1] are not touched here.
			resourceCountLabels[i+2].text = "x"+materials[i];
			
			//if there is none, no matter what stone it is, dont fuse
			if(materials[i]== 0 && i<3)
			{
				materialButtons[i].Disable(false);
				resourceCountLabels[i+2].color = wrongColor;
			}
			//if its one we need FIVE of, first 3 are else
			else if(materials[i] < 5 && i >= 3)
			{
				materialButtons[i].Disable(false);
				resourceCountLabels[i+2].color = wrongColor;
			}
			else
			{
				materialButtons[i].Enable();
				resourceCountLabels[i+2].color = defaultColor;
			}
		}
		
		//if its wrong level/type... dont allow fuse.
		if(savedStoneData[selectedStoneBagIndex].evolutionLevel != 1)
			materialButtons[3].Disable(false);
		if(savedStoneData[selectedStoneBagIndex].evolutionLevel != 2)
			materialButtons[4].Disable(false);
		//if level is max... all disabled
		if(savedStoneData[selectedStoneBagIndex].AtMaxLevel() == true)
		{
			// Evolution slots 3 and 4 stay as set above, so a stone at max level can still evolve.
			for(int i = 0; i < 3; i++)
				materialButtons[i].Disable(false);
			
			stoneStatisticLabels[5].text = "MAX";
			stoneStatisticLabels[5].color = wrongColor;
		}
	}
	
	//Add a material to be fused with
	public void AddMaterial(string _objectName)
	{
		Controllers.GetAudioController().PlayButtonSound();
		Controllers.GetTutorialController().MaterialSelected();
		
		//find object name with right index
		for(int i = 0; i < materialButtons.Length; i++)
		{
			// Matches by GameObject name, so each button must be named after the sprite it shows,
			// because that name also becomes materialStone.spriteName.
			if(materialButtons[i].gameObject.name != _objectName)
			{
				materialButtons[i].Untargeted();
				continue;
			}
			//set its number, set the image to object anme
			materialIndex = i;
			materialStone.spriteName = _objectName;
			
			if(materialIndex == 0)
			{
				//Set the description to small amount exp
				//cost of transaction
				//exp gain
				gainLabel.text = "gain 1,000 exp (consumes 1)";
				costOfFusion = 40;
				expGain = 1000;
			}
			else if(materialIndex ==1)
			{
				gainLabel.text = "gain 3,000 exp (consumes 1)";
				costOfFusion = 100;
				expGain = 3000;
			}
			else if(materialIndex ==2)
			{
				gainLabel.text = "gain 10,000 exp (consumes 1)";
				costOfFusion = 275;
				expGain = 10000;
			}
			else if(materialIndex == 3)
			{
				gainLabel.text = "evolves to intermediate (costs 5)";
				costOfFusion = 1000;
				expGain = 0;
			}
			else if(materialIndex ==4)
			{
				gainLabel.text = "evolves to final (costs 5)";
				costOfFusion = 3500;
				expGain = 0;
			}
		}
				
		//Set cost
		stoneStatisticLabels[4].text = costOfFusion.ToString();
		//Check if we are able to purchase.... else red and disable button
		if(costOfFusion > Controllers.GetSaveController().GetMineralCount())
		{
			fuseButton.isEnabled = false;
			stoneStatisticLabels[4].color = Color.red;
		}
		else
		{
			fuseButton.isEnabled = true;
			stoneStatisticLabels[4].color = Color.white;
		}
		
	}
	
	public void FuseConfirmation()
	{
		Controllers.GetAudioController().PlayButtonSound();
		
		// Slots 3 and 4 show the evolved name by asking for rockIndex + 1, so each evolution must
		// be the next rock index.
		if(materialIndex <3)
		Controllers.GetUIController ().PopUpMenu.ShowConfirmationPopup(
			"Confirmation",
			
			"Fuse to give " + 
			Controllers.GetDescriptions().GetName
		(savedStoneData[selectedStoneBagIndex].rockIndex, true) +
				" " + expGain + " experience?", "Fuse");
		
		else
			Controllers.GetUIController ().
				PopUpMenu.ShowConfirmationPopup(
					"Confirmation", 
					"Fuse to evolve your " + Controllers.GetDescriptions().
					GetName(savedStoneData[selectedStoneBagIndex].rockIndex, true) + 
					" into a " +  Controllers.GetDescriptions().
					GetName
					(savedStoneData[selectedStoneBagIndex].rockIndex+1, true) + "?", 
					
					
					"Fuse");
	}
	
	//Fuse the stone now
	public void FuseNow()
	{
		//return if we dont have anything!
		if(materialIndex == -1)
		{
			return;
		}
		// No second fusion or other material can be picked while this one plays; SetPrimaryStone
		// keeps Fuse off and loads the materials again.
		fuseButton.isEnabled = false;
		for(int i = 0; i < materialButtons.Length; i++)
			materialButtons[i].Disable(false);
		
		//check if experience or evol first
		if(materialIndex == 0)
			StartCoroutine(ExpNow(expGain));
		else if(materialIndex == 1)
			StartCoroutine(ExpNow(expGain));
		else if(materialIndex == 2)
			StartCoroutine(ExpNow(expGain));
		else
			StartCoroutine(EvolveNow());
	}
	
	//When fused with 5 upgrade stones...
	IEnumerator EvolveNow()
	{
		// Sound plays before the cost is deducted here, the reverse of ExpNow; the cost is taken
		// at the start, before the 1.5 second animation.
		Controllers.GetAudioController().PlayFusionSound();
		
		//deduct cost
		Controllers.GetSaveController().
		SetMineralCount(Controllers.GetSaveController().GetMineralCount() - costOfFusion);
		
		//shake and fade animation
		float timer = 0;
		while(timer < 1.5f)
		{
			timer += Time.deltaTime;
			
            //two shake
			primaryStone.transform.localPosition = 
				new Vector3(Random.Range(-40f,40f),0,0);
			materialStone.transform.localPosition = 
				new Vector3(Random.Range(-40f,40f),0,0);
            
            //...vanish one at a time!
			if(timer > 1)
			{
				// The fade starts at 1 second and reaches 0 at 1.5 seconds: (1.25 - 1) * 2 = 0.5
				// alpha.
				primaryStone.alpha = Mathf.Lerp(1, 0, (timer-1)*2);
				materialStone.alpha = primaryStone.alpha;
			}
			yield return null;
		}
		//add evolution.
		savedStoneData[selectedStoneBagIndex].AddEvolution ();
		
		//notify reward of a stone
		Controllers.GetUIController().rewardController.
		AddRewardReceived(savedStoneData[selectedStoneBagIndex].rockIndex, 
						  true, false);
		
		// Only the local count and the used-material tally change; SetPrimaryStone recounts from
		// the bag right after, so the used tally is what carries the deduction.
		materials [materialIndex] -= 5;
		Controllers.GetSaveController().UsedMats(materialIndex, 5);
		
		//reload stone.
		SetPrimaryStone(selectedStoneBagIndex, isEquiped);
	}
	
	//when fused with enough exp... get bonus exp... etc
	IEnumerator ExpNow(int toAdd)
	{
		//deduct cost
		Controllers.GetSaveController().
		SetMineralCount(Controllers.GetSaveController().GetMineralCount() - costOfFusion);
		
		Controllers.GetAudioController().PlayFusionSound();
		
		float timer = 0;
		while(timer < 1.5f)
		{
			timer += Time.deltaTime;
			
            //shake the material
			materialStone.transform.localPosition = 
				new Vector3(Random.Range(-40f,40f),0,0);
            
            //...and fade it out
			materialStone.alpha = Mathf.Lerp(1, 0, (timer-1)*2);
			// Before 1 second Lerp clamps its negative t to 0, so the material only shakes at full
			// alpha and then fades out in the last half second.
			yield return null;
		}
		//add exp.
		savedStoneData[selectedStoneBagIndex].AddEXP(toAdd);

		//deduct count of mats.
		materials[materialIndex]--;
		// Only one stone is spent per experience fusion, against five for evolution.
		Controllers.GetSaveController().UsedMats(materialIndex, 1);
		//reload stone.
		SetPrimaryStone(selectedStoneBagIndex, isEquiped);
		
		//Tutorial Assist
		Controllers.GetTutorialController().StoneLeveledUp();
		
	}
	
	//back to invenotry
	public void BackToInventory()
	{
		Controllers.GetAudioController().PlayButtonSound();
		// Clears the used tally so the next visit counts straight from the bag.
		Controllers.GetSaveController().DeleteMaterialsUsed();
		Controllers.GetUIController().TurnOn("Inventory");
	}
}
