// Stand-in for the NGUI UI toolkit: stacks its active children in one column by their widget height.
using UnityEngine;

public class UITable : MonoBehaviour
{
	protected bool mReposition;

	public bool repositionNow
	{
		set
		{
			if (value)
			{
				mReposition = true;
				enabled = true;
			}
		}
	}

	void Start()
	{
		Reposition();
		enabled = false;
	}

	void Update()
	{
		if (mReposition) Reposition();
		enabled = false;
	}

	public void Reposition()
	{
		mReposition = false;
		float y = 0f;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeSelf) continue;
			t.localPosition = new Vector3(0f, y, t.localPosition.z);
			UIWidget w = t.GetComponent<UIWidget>();
			if (w != null) y -= w.height;
		}
	}
}
