/*
 * Takes the stone id from this object's name, sets its sprite and button sprite from it, and opens
 * the dictionary popup for that id.
 */
using UnityEngine;

public class DictionarySprite : MonoBehaviour
{
	void Start()
	{
		int stoneIndex;
		if(int.TryParse(gameObject.name, out stoneIndex))
		{
			string spriteName = Controllers.GetDescriptions().GetSpriteName(stoneIndex, true);
			gameObject.GetComponent<UISprite>().spriteName = spriteName;
			gameObject.GetComponent<UIButton>().normalSprite = spriteName;
		}
	}
	
	public void ShowData()
	{
		Controllers.GetUIController().dictionaryPopup.PopThisStoneData(int.Parse(gameObject.name));
	}
}
