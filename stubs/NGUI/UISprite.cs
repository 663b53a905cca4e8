// Stand-in for the NGUI UI toolkit: a widget that shows one named sprite of an atlas.
using UnityEngine;

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	[SerializeField] string mSpriteName = "";

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value ?? ""; }
	}
}
