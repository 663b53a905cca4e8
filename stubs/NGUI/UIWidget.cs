// Stand-in for the NGUI UI toolkit: the base of every drawn widget; keeps colour, alpha, size and depth.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	// Set by the scripts; nothing is drawn, so nothing reads them.
	public float aspectRatio = 0f;
	public int width = 100;
	public int depth = 0;

	[SerializeField] protected Color mColor = Color.white;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	// What NGUI draws: an enabled widget on an active object whose alpha, times that of the widgets
	// above it, is not zero. A disabled widget is taken out of its panel, so it is hidden.
	public bool isVisible
	{
		get
		{
			if (!enabled || !gameObject.activeInHierarchy) return false;
			float a = mColor.a;
			for (Transform t = transform.parent; t != null; t = t.parent)
			{
				UIWidget w = t.GetComponent<UIWidget>();
				if (w != null) a *= w.mColor.a;
			}
			return a > 0.001f;
		}
	}
}
