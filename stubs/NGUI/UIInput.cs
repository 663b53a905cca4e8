// Stand-in for the NGUI UI toolkit: a text input; its value is shown in its label.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;

	[SerializeField] string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			if (label != null) label.text = mValue;
		}
	}
}
