using UnityEngine;

/// <summary>
/// Dictionary button whose GameObject name is the stone id it shows.
/// </summary>
public class DictionarySprite : MonoBehaviour
{
	void Start()
	{
		int number;
		// Objects whose names are not numbers keep their authored sprite.
		if(int.TryParse(gameObject.name, out number))
		{
			string stringValue = Controllers.GetDescriptions().GetSpriteName(number, true);
			gameObject.GetComponent<UISprite>().spriteName = stringValue;
			gameObject.GetComponent<UIButton>().normalSprite = stringValue;
		}
	}
	
	public void ShowData()
	{
		// int.Parse throws when the name is not numeric, unlike the TryParse used in Start.
		Controllers.GetUIController().dictionaryPopup.PopThisStoneData(int.Parse(gameObject.name));
	}
}
