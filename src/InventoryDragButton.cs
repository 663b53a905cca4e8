/*
 * Runs one NGUI drag-and-drop inventory slot that shows either a stone or an item, as set up by
 * SetData or SetItemData. A stone has a sprite, a background and a level badge; an item shows only
 * a wider sprite. Update keeps a stone's background and level display in step with whether it sits
 * in an equipped slot. StartDragging records the starting parent. OnDragDropRelease then picks
 * between equipping from the bag, swapping equipped stones and returning a stone to the bag, and
 * sends rejected drops back through SetNewGridParent. Accepted moves go through the inventory
 * controller's removeFromBagList queue and the save controller's AddStone, which together set
 * indexInSave.
 */
using System;
using UnityEngine;

public class InventoryDragButton : UIDragDropItem
{
    public UISprite background;
    public UISprite selectedSprite;
    public UISprite levelIndicator;
    public UILabel levelLabel;
    public UIAtlas itemAtlas;
    /// <summary>
    /// When true, OnPress never selects this slot.
    /// </summary>
    private bool isEmpty = false;
    /// <summary>
    /// Set by SetData and cleared by SetItemData; it gates the per-frame level display and must
    /// match the inventory's open tab for a press to select.
    /// </summary>
    private bool isStone = false;
    public bool inEquipedGrid = false;
    public RockData rockData;
    /// <summary>
    /// Bag position derived from save data, or the negated EquipmentSlotNumber once the stone sits
    /// in an equipped slot.
    /// </summary>
    public int indexInSave;
    public int itemData;
    /// <summary>
    /// Parent grid at drag start; rejected drops are sent back here.
    /// </summary>
    private Transform lastParent;

    /// <summary>
    /// Configures the slot as a stone; isStone is set even for an empty slot, but an empty slot
    /// disables this component, so its Update never redraws the level display.
    /// </summary>
    public void SetData(bool _isEmpty, bool isEquiped, RockData _rockData, int _indexInSave)
    {
        isEmpty = _isEmpty;
        rockData = _rockData;
        inEquipedGrid = isEquiped;
        indexInSave = _indexInSave;
        isStone = true;

        levelLabel.color = Color.white;

        if (isEmpty)
        {
            // An empty slot shows only its background, with no sprite, highlight or level badge.
            gameObject.GetComponent<UISprite>().spriteName = string.Empty;
            TurnOffExtras();
            background.enabled = true;
            enabled = false;
        }
        else
        {
            gameObject.GetComponent<UISprite>().spriteName = Controllers.GetDescriptions().GetSpriteName(rockData.rockIndex, true);
        }
    }

    /// <summary>
    /// Configures the slot as an item: items are never treated as equipped, and with isStone false
    /// Update leaves the level badge hidden.
    /// </summary>
    public void SetItemData(bool _isEmpty, int _itemData, int _indexInSave)
    {
        isEmpty = _isEmpty;
        itemData = _itemData;
        inEquipedGrid = false;
        indexInSave = _indexInSave;
        isStone = false;

        if (isEmpty)
        {
            gameObject.GetComponent<UISprite>().spriteName = string.Empty;
            TurnOffExtras();
            background.enabled = true;
            enabled = false;
        }
        else
        {
            // Items switch to their own atlas and a fixed shape of width 135 at aspect 2.22222.
            gameObject.GetComponent<UISprite>().atlas = itemAtlas;
            gameObject.GetComponent<UISprite>().spriteName = Controllers.GetDescriptions().GetSpriteName(itemData, false);
            gameObject.GetComponent<UISprite>().aspectRatio = 2.22222f;
            gameObject.GetComponent<UISprite>().width = 135;
            
            levelIndicator.enabled = false;
            levelLabel.enabled = false;
        }
    }

    protected override void Start()
    {
        base.Start();
        selectedSprite.enabled = false;
    }

    /// <summary>
    /// For stones not being dragged, this reasserts the display every frame: background only
    /// outside the equipped grid, level badge and label always on, and label text from the current
    /// level. That is why TurnOffExtras hides them only while mDragging is true.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        if (isStone && !mDragging)
        {
            if (inEquipedGrid && background.enabled)
            {
                background.enabled = false;
            }

            if (!inEquipedGrid && !background.enabled)
            {
                background.enabled = true;
            }

            if (!levelIndicator.enabled)
            {
                levelIndicator.enabled = true;
            }

            if (!levelLabel.enabled)
            {
                levelLabel.enabled = true;
            }

            levelLabel.text = rockData.GetCurrentLevel().ToString();
        }
    }

    /// <summary>
    /// Drags start only while the stone tab is open. lastParent is captured before the base drag
    /// begins, so a rejected drop knows where to return.
    /// </summary>
    protected override void StartDragging()
    {
        if (Controllers.GetInventoryController().stoneTabOpen)
        {
            lastParent = transform.parent;
            base.StartDragging();
            TurnOffExtras();
        }
    }

    /// <summary>
    /// Restores the background and level badge and clears the selection; the accepted drop path and
    /// each early return end here.
    /// </summary>
    protected override void OnDragDropEnd()
    {
        TurnOnExtras();
    }

    /// <summary>
    /// Replaces NGUI's release handling. Non-cloned items get their collider back, then the drop
    /// target decides the move: a container whose target is named "Single Grid" is an equipment
    /// slot, any other container is the bag, and no container sends the item back to mParent.
    /// Cloned items are destroyed.
    /// </summary>
    protected override void OnDragDropRelease(GameObject surface)
    {
        if (!cloneOnDrag)
        {
            // Re-enable the collider
            if (mButton != null) mButton.isEnabled = true;
            else if (mCollider != null) mCollider.enabled = true;
            else if (mCollider2D != null) mCollider2D.enabled = true;

            UIDragDropContainer drop = surface ? NGUITools.FindInParents<UIDragDropContainer>(surface) : null;
            if (drop != null)
            {
                Transform p = (drop.reparentTarget != null) ? drop.reparentTarget : drop.transform;

                // Is this grid a single grid?
                if (p.gameObject.name == "Single Grid")
                {

                        // Occupied equipment slot: the current occupant has to move out.
                        if (p.transform.childCount > 0)
                        {
                            // Swapping these objects
                            foreach (Transform child in p.transform)
                            {
                                if (!inEquipedGrid)
                                {
                                    print("Going from bag to taken equiped"); // Going from the inventory to the equiped grid

                                    // Prevent Material Stones from being equipped
                                    if (rockData.rockIndex >= 30 && rockData.rockIndex <= 38)
                                    {
                                        SetNewGridParent(lastParent);
                                        OnDragDropEnd();

                                        Controllers.GetUIController().PopUpMenu.ShowGeneralPopup(
                                            "Unable to Equip", 
                                            "This is a material stone, material stones cannot be equipped"
                                        );
                                        return;
                                    }

                                    // Outside the tutorial the occupant goes to stoneBagGrid and
                                    // the dragged stone's data is queued for removal from the bag;
                                    // during the tutorial the drop is refused.
                                    if (!Controllers.GetTutorialController().IsTutorial())
                                    {
                                        // Send the one already in the list into the bag
                                        child.GetComponent<InventoryDragButton>().SetNewGridParent(Controllers.GetInventoryController().stoneBagGrid);
                                        child.GetComponent<InventoryDragButton>().inEquipedGrid = false;
                                        // Bag index = AddStone's result + 1 minus pending
                                        // removals; for example, a return of 9 with two queued
                                        // removals gives 8.
                                        int indexInSave =  (Controllers.GetSaveController().AddStone(child.GetComponent<InventoryDragButton>().rockData) + 1) - Controllers.GetInventoryController().removeFromBagList.Count;
                                        child.GetComponent<InventoryDragButton>().indexInSave = indexInSave;
                                        Controllers.GetInventoryController().removeFromBagList.Enqueue(rockData);
                                    }
                                    else
                                    {
                                        // Disable Drag and Drop for tutorial
                                        SetNewGridParent(lastParent);
                                        OnDragDropEnd();
                                        return;
                                    }
                                }
                                else
                                {
                                    // Swap between two equiped stones
                                    print("Going from equiped to equiped");
                                    // Equipped to equipped: the occupant takes the dragged stone's
                                    // old slot and that slot's negated number, so slot 3 gives
                                    // indexInSave -3.
                                    child.GetComponent<InventoryDragButton>().indexInSave = (lastParent.GetComponent<GridValueIndicator>().EquipmentSlotNumber * -1) ;
                                    child.GetComponent<InventoryDragButton>().SetNewGridParent(lastParent);
                                }
                            }                            
                        }
                        else
                        {
                            if (inEquipedGrid)
                            {
                                print("From Equip to empty equip"); // Going from the equiped grid to an empty equip
                            }
                            else
                            {
                                print("Going from bag to empty equiped"); // Going from the inventory grid to an empty equip

                                // Prevent Material Stones from being equipped
                                if (rockData.rockIndex >= 30 && rockData.rockIndex <= 38)
                                {
                                    SetNewGridParent(lastParent);
                                    OnDragDropEnd();

                                    Controllers.GetUIController().PopUpMenu.ShowGeneralPopup(
                                        "Unable to Equip",
                                        "This is a material stone, material stones cannot be equipped"
                                    );

                                    return;
                                }

                                // A bag stone dropped on an empty slot notifies the tutorial, is
                                // queued for removal from the bag and leaves an empty bag slot in
                                // its place.
                                Controllers.GetTutorialController().StoneEquipped();
                                Controllers.GetInventoryController().removeFromBagList.Enqueue(rockData);
                                Controllers.GetInventoryController().AddEmptySlot();
                            }
                        }

                        inEquipedGrid = true;

                        // Set Objects Setup Order Value
                        indexInSave = (p.GetComponent<GridValueIndicator>().EquipmentSlotNumber * -1);
                }
                else
                {
                    // Put back in the Grid
                    print("Going from equipped to bag");

                    // Check Empty Slots
                    int emptySlots = Controllers.GetSaveController().GetInventorySpace() - Controllers.GetSaveController().GetStonesInBag().Count +
                        Controllers.GetInventoryController().removeFromBagList.Count;

                    // Free bag space = capacity - stones in bag + queued removals, e.g. 20 - 18 +
                    // 1 = 3. Only an equipped stone moves to the bag, and only when there is space
                    // and no tutorial is running; anything else, including bag-to-bag drops,
                    // returns to lastParent.
                    if (emptySlots > 0 && inEquipedGrid && !Controllers.GetTutorialController().IsTutorial())
                    {
                        print("Empty Slots Exists");

                        Controllers.GetInventoryController().RemoveEmptySlot();

                        if (inEquipedGrid)
                        {
                            // Same index formula as when an occupant is pushed out of an equipment
                            // slot.
                            indexInSave = Controllers.GetSaveController().AddStone(rockData) + 1 - Controllers.GetInventoryController().removeFromBagList.Count;
                        }
                        inEquipedGrid = false;
                    }
                    else
                    {
                        // Bag to Bag Transfer Prevention, also dont add of there is no space
                        print("No Empty Inventory Slots or Bag to Bag Transfer");
                        SetNewGridParent(lastParent);
                        OnDragDropEnd();   
                        return;
                     }
                }

                    // Accepted drops land under p with z zeroed, then the equipped set is
                    // refreshed.
                    mTrans.parent = p;
                    Vector3 pos = mTrans.localPosition;
                    pos.z = 0f;
                    mTrans.localPosition = pos;

                    Controllers.GetInventoryController().UpdateEquiped();
            }
            else
            {
                mTrans.parent = mParent;
            }
            
            // Refreshes the cached parent, grid and table so the repositioning below uses the new
            // container.
            mParent = mTrans.parent;
            mGrid = NGUITools.FindInParents<UIGrid>(mParent);
            mTable = NGUITools.FindInParents<UITable>(mParent);

            // Re-enable the drag scroll view
            if (mDragScrollView != null) StartCoroutine(EnableDragScrollView());

            // Notify the widgets that the parent has changed
            NGUITools.MarkParentAsChanged(gameObject);

            if (mTable != null) mTable.repositionNow = true;
            if (mGrid != null) mGrid.repositionNow = true;
            OnDragDropEnd();

        }
        else NGUITools.Destroy(gameObject);
    }

    /// <summary>
    /// Moves this item under newParent and does the same cache refresh and repositioning as a drop,
    /// without any equip rules or controller updates. A null newParent leaves the parent unchanged
    /// but still re-enables the collider and repositions.
    /// </summary>
    public void SetNewGridParent(Transform newParent)
    {
        // Re-enable the collider
        if (mButton != null) mButton.isEnabled = true;
        else if (mCollider != null) mCollider.enabled = true;
        else if (mCollider2D != null) mCollider2D.enabled = true;

        if (newParent != null)
        {
            Transform p = newParent;

            if (p != null)
            {
                mTrans.parent = p;
                Vector3 pos = mTrans.localPosition;
                pos.z = 0f;
                mTrans.localPosition = pos;
            }
        } 

        mParent = mTrans.parent;
        mGrid = NGUITools.FindInParents<UIGrid>(mParent);
        mTable = NGUITools.FindInParents<UITable>(mParent);       

        // Re-enable the drag scroll view
        if (mDragScrollView != null) StartCoroutine(EnableDragScrollView());

        // Notify the widgets that the parent has changed
        NGUITools.MarkParentAsChanged(gameObject);

        if (mTable != null) mTable.repositionNow = true;
        if (mGrid != null) mGrid.repositionNow = true;
    }


    /// <summary>
    /// A press plays the button sound and selects this slot when it is filled, not already pressed,
    /// and of the kind shown by the open tab. Only stones arm the press-and-hold drag delay.
    /// Release clears the press and touch state.
    /// </summary>
    protected void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            mTouch = UICamera.currentTouch;
            Controllers.GetAudioController().PlayButtonSound();
            if (!isEmpty && !mPressed && Controllers.GetInventoryController().stoneTabOpen == isStone)
            {
                Controllers.GetInventoryController().SetSelected(indexInSave, this);
                mPressed = true;
            }

            if (isStone)
            {
                mDragStartTime = RealTime.time + pressAndHoldDelay;
            }
        }
        else
        {
            mPressed = false;
            mTouch = null;
        }
    }

    public void Selected()
    {
        selectedSprite.enabled = true;
    }

    public void Unselected()
    {
        selectedSprite.enabled = false;
    }

    private void TurnOffExtras()
    {
        background.enabled = false;
        selectedSprite.enabled = false;
        levelIndicator.enabled = false;
        levelLabel.enabled = false;
    }

    /// <summary>
    /// Leaves selectedSprite off and clears the inventory selection.
    /// </summary>
    private void TurnOnExtras()
    {
        background.enabled = true;
        levelIndicator.enabled = true;
        levelLabel.enabled = true;
        Controllers.GetInventoryController().Deselect();
    }
}
