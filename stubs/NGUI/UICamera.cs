// Stand-in for the NGUI UI toolkit: the event camera; Click and Drag are what the host's taps and drags do.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
	}

	public static MouseOrTouch currentTouch;
	public static GameObject hoveredObject;

	static UICamera()
	{
		Engine.Resetting += () =>
		{
			currentTouch = null;
			hoveredObject = null;
		};
	}

	// What a touch can hit: an active object, neither a disabled button nor behind a disabled collider.
	static bool CanHit(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		UIButton button = go.GetComponent<UIButton>();
		if (button != null && !button.isEnabled) return false;
		Collider c = go.GetComponent<Collider>();
		return c == null || c.enabled;
	}

	// A tap: OnPress(true), OnPress(false) and OnClick to every component on go.
	public static bool Click(GameObject go)
	{
		if (!CanHit(go)) return false;
		currentTouch = new MouseOrTouch();
		hoveredObject = go;
		Engine.Send(go, "OnPress", true);
		Engine.Send(go, "OnPress", false);
		Engine.Send(go, "OnClick");
		currentTouch = null;
		return true;
	}

	// Press item, hold it until its drag starts (frames run meanwhile), release it over onto
	// (null, or one the touch cannot hit, is empty space). True when the item was dragged.
	public static bool Drag(GameObject item, GameObject onto)
	{
		if (!CanHit(item)) return false;
		MouseOrTouch touch = new MouseOrTouch();
		currentTouch = touch;
		hoveredObject = item;
		Engine.Send(item, "OnPress", true);

		UIDragDropItem drag = item.GetComponent<UIDragDropItem>();
		if (drag != null)
		{
			int frames = Mathf.CeilToInt(drag.pressAndHoldDelay / Engine.FrameTime) + 2;
			for (int i = 0; i < frames && drag != null && !drag.dragging; ++i) Engine.Frame();
		}
		bool dragged = drag != null && drag.dragging;

		currentTouch = touch;
		hoveredObject = CanHit(onto) ? onto : null;
		if (item != null)
		{
			Engine.Send(item, "OnDragEnd");
			Engine.Send(item, "OnPress", false);
		}
		currentTouch = null;
		return dragged;
	}
}
