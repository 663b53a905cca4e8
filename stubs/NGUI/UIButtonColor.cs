// Stand-in for the NGUI UI toolkit: tints the button's widget with disabledColor while disabled.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public Color disabledColor = Color.grey;

	[SerializeField] protected bool mDisabled;
	[SerializeField] protected Color mDefaultColor = Color.white;

	protected virtual void SetState(bool disabled)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null)
		{
			// The tint keeps the widget's own alpha, which scripts fade on their own.
			if (!mDisabled) mDefaultColor = w.color;
			Color c = disabled ? disabledColor : mDefaultColor;
			c.a = w.alpha;
			w.color = c;
		}
		mDisabled = disabled;
	}
}
