// Stand-in for the NGUI UI toolkit: a drop-down list; picking an item shows it in textLabel and runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public string value;
	public UILabel textLabel;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	public void Clear()
	{
		items.Clear();
	}

	public void AddItem(string text)
	{
		items.Add(text);
	}

	// What choosing an item on screen does; false when the popup is hidden or has no such item.
	public bool Pick(string item)
	{
		if (!gameObject.activeInHierarchy || !items.Contains(item)) return false;
		value = item;
		if (textLabel != null) textLabel.text = item;
		EventDelegate.Execute(onChange);
		return true;
	}
}
