using UnityEngine;
/// <summary>
/// Totals for each resource type collected during one battle, indexed by the type constants below.
/// </summary>
public class InGameResourceController : MonoBehaviour {

	//This script saves rewards gained during a battle
	//sceneControllerScript has a list of all the resource prefabs loaded
	//every turn, it removes object that are picked up by the player, thus this check can be done

	//types
	const int money = 0;
	const int expBronze = 1;
	const int expSilver = 2;
	const int expGold = 3;
	const int evoSilver = 4;
	const int evoGold = 5;
	const int keyBronze = 6;
	const int keySilver = 7;
	const int keyGold = 8;
    const int energy = 9;
    const int ruby = 10;

	const int expBronzeID = 30 ;
	const int expSilverID = 31;
	const int expGoldID = 32;
	const int evoSilverID = 36;
	const int evoGoldID = 37;


	SceneControllerScript sceneController;
	TextMesh[] texts = new TextMesh[3];
	/// <summary>
	/// The size 11 covers type constants 0 to 10; any other type is out of range in AddValue and
	/// GetValue.
	/// </summary>
	int[] resources = new int[11];

	// Use this for initialization
	void Start () {
		sceneController = GameObject.Find("SceneController").GetComponent<SceneControllerScript>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void AddValue(int type, int value)
	{
		resources[type] += value;
	}

	public int GetValue(int type)
	{
		return resources[type];
	}

	/// <summary>
	/// A battle counts as fully collected once no ResourceObjectController is left under the scene
	/// controller.
	/// </summary>
	public bool HaveAllItemsBeenPicked()
	{
		ResourceObjectController[] resourceObjects = sceneController.GetComponentsInChildren<ResourceObjectController>();

		if(resourceObjects.Length > 0)
		{
			return false;
		}
		return true;
	}

    /// <summary>
    /// Rows of a stone item id and an amount; ids 30 to 32, 36 and 37 match the exp and evo types.
    /// </summary>
    public int[,] GetStoneRewards()
    {
        //size 5, each slot is stone item id, amount;
        int[,] values = new int[5,2]; 
		values[0,0] = expBronzeID;
		values[0,1] = GetValue(expBronze);
		values[1,0] = expSilverID;
		values[1,1] = GetValue (expSilver);
		values[2,0] = expGoldID;
		values[2,1] = GetValue (expGold);
		values[3,0] = evoSilverID;
		values[3,1] = GetValue (evoSilver);
		values[4,0] = evoGoldID;
		values[4,1] = GetValue (evoGold);
        return values;
    }

    /// <summary>
    /// Rows of an item index and an amount, in the order bronze, silver, gold key, then ruby, then
    /// energy.
    /// </summary>
    public int[,] GetItemRewards()
    {
        //size 5, each slot is item index, amount;
        int[,] values = new int[5, 2];
		values[0,0] = 0;
		values[0,1] = GetValue(keyBronze);
		values[1,0] = 1;
		values[1,1] = GetValue(keySilver);
		values[2,0] = 2;
		values[2,1] = GetValue(keyGold);
        values[3, 0] = 3;
        values[3,1] = GetValue(ruby);
        values[4, 0] = 4;
        values[4,1] = GetValue(energy);
        
        return values;
    }

    public int GetMineralRewards()
    {
        return GetValue(money);
    }
}
