// Stand-in for the NGUI UI toolkit: a button; takes clicks while isEnabled and runs its onClick handlers.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] string mNormalSprite;

	// A button takes clicks while it is enabled and its collider, if it has one, is on.
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider c = GetComponent<Collider>();
			return c != null ? c.enabled : !mDisabled;
		}
		set
		{
			if (isEnabled == value) return;
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
			SetState(!value);
		}
	}

	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite sp = GetComponent<UISprite>();
			if (!mDisabled && sp != null) sp.spriteName = value;
		}
	}

	protected override void SetState(bool disabled)
	{
		base.SetState(disabled);
		UISprite sp = GetComponent<UISprite>();
		if (!disabled && sp != null && !string.IsNullOrEmpty(mNormalSprite)) sp.spriteName = mNormalSprite;
	}

	protected virtual void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}
