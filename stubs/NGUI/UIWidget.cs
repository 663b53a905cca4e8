// Stand-in for the NGUI UI toolkit: the base of every drawn widget; keeps colour, alpha, size and depth.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	// NGUI's BasedOnWidth rule: while above 0, setting width also sets height = width / aspectRatio.
	public float aspectRatio = 0f;

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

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

	public int width
	{
		get { return mWidth; }
		set
		{
			mWidth = value;
			if (aspectRatio > 0f) mHeight = Mathf.RoundToInt(value / aspectRatio);
		}
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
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
