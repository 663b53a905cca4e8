// Stand-in for the NGUI UI toolkit: lays its children out in cells, maxPerLine to a row.
using System;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	protected bool mReposition;

	// Lays out on the grid's next Update, so children destroyed this frame are gone by then.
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

	// Acts at once on the current children, those waiting to be destroyed included (as NGUI does).
	public void Reposition()
	{
		mReposition = false;
		int x = 0;
		int y = 0;
		foreach (Transform t in transform)
		{
			t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
