// Stand-in for the NGUI UI toolkit: its helper functions.
using UnityEngine;

public static class NGUITools
{
	// The component on go itself, else on the nearest parent that has one (enabled or not).
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		return trans == null ? null : FindInParents<T>(trans.gameObject);
	}

	// NGUI re-finds the panel and anchors of the moved widgets; here widgets look their parents up
	// when asked (UIWidget.isVisible), so there is nothing to refresh.
	public static void MarkParentAsChanged(GameObject go)
	{
	}

	// Unparents a GameObject at once, so a grid no longer counts it, then destroys it at the end of the frame.
	public static void Destroy(Object obj)
	{
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}
}
