// Stand-in for the NGUI UI toolkit: an item dragged by press-and-hold and dropped on a UIDragDropContainer.
using System.Collections;
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
	public bool cloneOnDrag = false;
	public float pressAndHoldDelay = 1f;

	protected Transform mTrans;
	protected Transform mParent;
	protected Collider mCollider;
	protected Collider2D mCollider2D;
	protected UIButton mButton;
	protected UIGrid mGrid;
	protected UITable mTable;
	protected float mDragStartTime = 0f;
	protected UIDragScrollView mDragScrollView = null;
	protected bool mPressed = false;
	protected bool mDragging = false;
	protected UICamera.MouseOrTouch mTouch;

	internal bool dragging
	{
		get { return mDragging; }
	}

	protected virtual void Start()
	{
		mTrans = transform;
		mCollider = GetComponent<Collider>();
		mCollider2D = GetComponent<Collider2D>();
		mButton = GetComponent<UIButton>();
		mDragScrollView = GetComponent<UIDragScrollView>();
	}

	// Press and hold: the drag starts once the press has lasted pressAndHoldDelay.
	protected virtual void Update()
	{
		if (mPressed && !mDragging && mDragStartTime < RealTime.time) StartDragging();
	}

	protected virtual void StartDragging()
	{
		if (mDragging) return;
		mDragging = true;
		OnDragDropStart();
	}

	// NGUI message on release after a drag: drop onto what is under the pointer.
	protected void OnDragEnd()
	{
		if (!enabled || mTouch != UICamera.currentTouch) return;
		StopDragging(UICamera.hoveredObject);
	}

	public void StopDragging(GameObject go)
	{
		if (!mDragging) return;
		mDragging = false;
		OnDragDropRelease(go);
	}

	// Stops the item taking touches while it is carried and lets its grid close the gap.
	protected virtual void OnDragDropStart()
	{
		if (mDragScrollView != null) mDragScrollView.enabled = false;
		if (mButton != null) mButton.isEnabled = false;
		else if (mCollider != null) mCollider.enabled = false;
		else if (mCollider2D != null) mCollider2D.enabled = false;

		mParent = mTrans.parent;
		mGrid = NGUITools.FindInParents<UIGrid>(mParent);
		mTable = NGUITools.FindInParents<UITable>(mParent);
		NGUITools.MarkParentAsChanged(gameObject);
		if (mTable != null) mTable.repositionNow = true;
		if (mGrid != null) mGrid.repositionNow = true;
	}

	// Goes under the container it was dropped on, or back where it came from.
	protected virtual void OnDragDropRelease(GameObject surface)
	{
		if (mButton != null) mButton.isEnabled = true;
		else if (mCollider != null) mCollider.enabled = true;
		else if (mCollider2D != null) mCollider2D.enabled = true;

		UIDragDropContainer drop = surface ? NGUITools.FindInParents<UIDragDropContainer>(surface) : null;
		mTrans.parent = drop == null ? mParent : drop.reparentTarget != null ? drop.reparentTarget : drop.transform;
		mParent = mTrans.parent;
		mGrid = NGUITools.FindInParents<UIGrid>(mParent);
		mTable = NGUITools.FindInParents<UITable>(mParent);
		if (mDragScrollView != null) StartCoroutine(EnableDragScrollView());
		NGUITools.MarkParentAsChanged(gameObject);
		if (mTable != null) mTable.repositionNow = true;
		if (mGrid != null) mGrid.repositionNow = true;
		OnDragDropEnd();
	}

	protected virtual void OnDragDropEnd()
	{
	}

	protected IEnumerator EnableDragScrollView()
	{
		yield return null;
		if (mDragScrollView != null) mDragScrollView.enabled = true;
	}
}
