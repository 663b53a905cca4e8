// Stand-in for the NGUI UI toolkit: a text widget.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = Mathf.Clamp(value, 0, 256); }
	}
}
