/*
 * Runs the inventory screen: on enable it rebuilds the equipped slots, the stone bag and the item
 * bag from the save as InventoryDragButton instances, and each frame it refreshes the team cost
 * label, the power-up and sell buttons and the overflow warning. Buttons report clicks through
 * SetSelected, which tracks the chosen button and its slot index and fills the description box.
 * Stones queued in removeFromBagList leave the save only when RemoveDuplicates runs: on disable,
 * before fusion and before each bag rebuild. The overflow count already allows for them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InventoryController : MonoBehaviour {

    public Color wrongColor;
    public Color defaultColor;
    public Transform stoneBagGrid;
    public Transform itemBagGrid;
    public Transform[] equipGrid;
    public GameObject InventoryButtonPrefab;
    public bool stoneTabOpen = true;
    public GameObject stoneTab;
    public GameObject itemTab;
    /// <summary>
    /// Holds stones to take out of the bag later; CheckInventorySpace subtracts its count from the
    /// overflow, and RemoveDuplicates drains it.
    /// </summary>
    public Queue<RockData> removeFromBagList;
    private int equipCount;
    /// <summary>
    /// The price is set by SellConfirmation and paid by SellStone, so the confirmation must run
    /// before the sale.
    /// </summary>
    private int mineralEarned = 50;

    public UILabel stoneDescriptionLabel;
    public UILabel itemDescriptionLabel;
    public UILabel nameLabel;

    /// <summary>
    /// Slot index of the selection: i + 1 for bag slot i, -(i + 1) for equip slot i, and 0 when
    /// nothing is selected.
    /// </summary>
    public int selectedIndex;
    /// <summary>
    /// Seconds since the last SetSelected call; it tells a double click from a second single click.
    /// </summary>
    float doubleClickTimer = 0.0f;

    private InventoryDragButton currentSelected;
    public UILabel[] stoneStatLabels;
    public GameObject[] stars;
    public UILabel teamMaxWeightLabel;

    public UIButton powerUpButton;
    public UIButton sellButton;

    void Awake()
    {
        removeFromBagList = new Queue<RockData>();
    }

    // Use this for initialization
    void Start () {
        // Lays out the bag and every equip grid at start, both at once and again on each grid's
        // next update.
        stoneBagGrid.GetComponent<UIGrid>().Reposition();
        stoneBagGrid.GetComponent<UIGrid>().repositionNow = true;

        for (int i = 0; i < equipGrid.Length; i++)
        {
            equipGrid[i].GetComponentInChildren<UIGrid>().Reposition();
            equipGrid[i].GetComponentInChildren<UIGrid>().repositionNow = true;
        }
        
    }
	
	// Update is called once per frame
	void Update () {

        if (stoneTabOpen)
        {
            // The cost is recomputed every frame while the stone tab is open, and the label turns
            // wrongColor when the equipped weight is over the team maximum.
            teamMaxWeightLabel.text = "team cost " + Controllers.GetSaveController().GetEquippedWeight() + "/" + Controllers.GetSaveController().GetTeamMaxWeight();
            if (Controllers.GetSaveController().GetEquippedWeight() > Controllers.GetSaveController().GetTeamMaxWeight())
            {
                teamMaxWeightLabel.color = wrongColor;
            }
            else
            {
                teamMaxWeightLabel.color = defaultColor;
            }

            // Power-up is offered only for a selected stone whose index lies outside 30 to 38, and
            // never during the second tutorial.
            if (currentSelected && (currentSelected.rockData.rockIndex < 30 || currentSelected.rockData.rockIndex > 38) && !Controllers.GetTutorialController().IsSecondTutorial())
            {
                powerUpButton.isEnabled = true;
            }
            else
            {
                powerUpButton.isEnabled = false;
            }
            // Sell stays off for a button in the equip grid and during any tutorial.
            if (currentSelected && !Controllers.GetTutorialController().IsTutorial())
                sellButton.isEnabled = !currentSelected.inEquipedGrid;
            else
                sellButton.isEnabled = false;
        }

        if (!Controllers.GetTutorialController().IsTutorial())
        {
            CheckInventorySpace();
        }

        // Both buttons are hidden while the item tab is active.
        powerUpButton.gameObject.SetActive(!itemTab.GetActive());
        sellButton.gameObject.SetActive(!itemTab.GetActive());
        doubleClickTimer += Time.deltaTime;
    }

    /// <summary>
    /// Opens fusion with the selected stone. A negative index means an equipped stone: flipping the
    /// sign and subtracting one gives its equip slot, e.g. -2 gives slot 1. Otherwise the stone's
    /// position in the bag list is passed.
    /// </summary>
    public void SetFusion()
    {
        bool flip;
        int sign = 1;
        if (selectedIndex < 0)
        {
            flip = true;
            sign = -1;
        }
        else
            flip = false;

        Controllers.GetAudioController().PlayButtonSound(); 
        // Leaving the inventory applies the queued removals, so a bag stone is found in the bag
        // as it will be then.
        RemoveDuplicates();
        Controllers.GetUIController().fusionController.SetPrimaryStone(flip ? (selectedIndex * sign) - 1 : Controllers.GetSaveController().GetStonesInBag().IndexOf(currentSelected.rockData), flip);
        Controllers.GetUIController().TurnOn("Fusion");
    }

    public void SellConfirmation()
    {
        // The base price is 50; stone indices 33, 34 and 35 sell for 100, 300 and 500. The price
        // is kept in mineralEarned for SellStone.
        mineralEarned = 50;
        if (currentSelected.rockData.rockIndex == 33)
            mineralEarned = 100;
        else if (currentSelected.rockData.rockIndex == 34)
            mineralEarned = 300;
        else if (currentSelected.rockData.rockIndex == 35)
            mineralEarned = 500;
        Controllers.GetAudioController().PlayButtonSound();
        Controllers.GetUIController().PopUpMenu.ShowConfirmationPopup("Confirmation", "Sell " + Controllers.GetDescriptions().GetName(currentSelected.rockData.rockIndex, true) + " for " + mineralEarned + " minerals?", "Sell");
    }

    /// <summary>
    /// Removes the stone from the save before Deselect clears currentSelected, rebuilds the bag,
    /// and credits the price from the last SellConfirmation.
    /// </summary>
    public void SellStone()
    {
        Controllers.GetSaveController().RemoveStone(currentSelected.rockData);
        Deselect();
        FillStoneBag();
        Controllers.GetUIController().rewardController.AddResourceReceived(mineralEarned, true);
        stoneBagGrid.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// Clears only the item description, and only when nothing is selected.
    /// </summary>
    private void FillLabels()
    {
        if (selectedIndex == 0)
        {
            itemDescriptionLabel.text = "";
        }
    }

    /// <summary>
    /// An index of -1 clears the box. On the stone tab it shows the name and, for a selected
    /// button, the level, damage, HP and weight plus one star object. On the item tab it shows the
    /// name and description.
    /// </summary>
    void SetDescriptionBox(int index, bool isStone)
    {
        if (index == -1)
        {
            itemDescriptionLabel.text = "";
            nameLabel.text = "";
            for (int label = 0; label < 4; label++)
            {
                stoneStatLabels[label].text = "";

                foreach (GameObject star in stars)
                    star.SetActive(false);
            }
        }
        else if (stoneTabOpen)
        {
            itemDescriptionLabel.text = "";
            nameLabel.text = "<<" + Controllers.GetDescriptions().GetName(index, isStone) + ">>";
            if (currentSelected != null)
            {
                stoneStatLabels[0].text = currentSelected.rockData.GetCurrentLevel().ToString();
                stoneStatLabels[1].text = currentSelected.rockData.GetDamage().ToString();
                stoneStatLabels[2].text = currentSelected.rockData.GetMaxHP().ToString();
                stoneStatLabels[3].text = currentSelected.rockData.GetWeight().ToString();

                foreach (GameObject star in stars)
                    star.SetActive(false);

                // Star count defaults to evolution level plus two, e.g. level 0 gives two stars
                // and activates stars[1]. Stone indices 30 to 37 use fixed counts instead, and
                // only the one star object for that count is turned on.
                int starCount = currentSelected.rockData.evolutionLevel + 2;
                int currStone = currentSelected.rockData.rockIndex;

                if (currStone == 30 || currStone == 33)
                    starCount = 1;
                else if (currStone == 31 || currStone == 34)
                    starCount = 2;
                else if (currStone == 32 || currStone == 35 || currStone == 36 || currStone == 37)
                    starCount = 3;
                
                stars[starCount - 1].SetActive(true);
            }
            else
            {
                for (int label = 0; label < 4; label++)
                {
                    stoneStatLabels[label].text = "";

                    foreach (GameObject star in stars)
                        star.SetActive(false);
                }
            }
        }
        else
        {
            itemDescriptionLabel.text = Controllers.GetDescriptions().GetDescription(index, isStone);
            nameLabel.text = Controllers.GetDescriptions().GetName(index, isStone);
        }
    }

    /// <summary>
    /// Flips between the tabs and shows the item description label only on the item tab. The
    /// selection is cleared because it belongs to the previous tab.
    /// </summary>
    public void SwapTabs()
    {
        Controllers.GetAudioController().PlayButtonSound();
        if(stoneTabOpen)
        {
            stoneTab.SetActive(false);
            itemTab.SetActive(true);
            itemDescriptionLabel.gameObject.SetActive(true);
            stoneTabOpen = false;
        }
        else
        {
            stoneTab.SetActive(true);
            itemTab.SetActive(false);
            itemDescriptionLabel.gameObject.SetActive(false);
            stoneTabOpen = true;
        }
        Deselect();
    }

    /// <summary>
    /// Clears the highlight, resets selectedIndex to 0 and blanks the description box.
    /// </summary>
    public void Deselect()
    {
        if(currentSelected != null)
        {
            currentSelected.Unselected();
            currentSelected = null;
        }
        selectedIndex = 0;
        SetDescriptionBox(-1, false);
    }

    /// <summary>
    /// Destroys the old buttons, applies queued removals, then makes exactly GetInventorySpace()
    /// slots. Stones beyond that count get no button, and unused slots become named empty slots.
    /// </summary>
    void FillStoneBag()
    {
        foreach(Transform child in stoneBagGrid.transform)
        {
            Destroy(child.gameObject);
        }

        RemoveDuplicates();

        List<RockData> inventory = Controllers.GetSaveController().GetStonesInBag();
        for(int i = 0; i < Controllers.GetSaveController().GetInventorySpace(); i++)
        {
            GameObject newPrefab = (GameObject)Instantiate(InventoryButtonPrefab, Vector3.zero, Quaternion.identity);
            newPrefab.transform.parent = stoneBagGrid.transform;
            newPrefab.transform.localScale = Vector3.one;
            if (i < inventory.Count)
            {
                // Names pad the index to two digits, e.g. stone 7 at level 3 is named 07_3.
                if (inventory[i].rockIndex < 10)
                    newPrefab.gameObject.name = "0" + inventory[i].rockIndex + "_" + inventory[i].rockLevel;
                else
                    newPrefab.gameObject.name = inventory[i].rockIndex + "_" + inventory[i].rockLevel;
                newPrefab.GetComponent<InventoryDragButton>().SetData(false, false, inventory[i], i+1);
            }
            else
            {
                // This exact name is what RemoveEmptySlot searches for.
                newPrefab.gameObject.name = "Empty Inventory Slot";
                newPrefab.GetComponent<InventoryDragButton>().SetData(true, false, null, 0);
            }
        }

        stoneBagGrid.GetComponent<UIGrid>().repositionNow = true;
        stoneBagGrid.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Drains the whole queue, removing each queued stone only if it is still in the bag; entries
    /// already gone are dropped.
    /// </summary>
    public void RemoveDuplicates()
    {
        while(removeFromBagList.Count > 0)
        {
            if (Controllers.GetSaveController().GetStonesInBag().Contains(removeFromBagList.Peek()))
                Controllers.GetSaveController().RemoveStone(removeFromBagList.Dequeue());
            else
               removeFromBagList.Dequeue();
        }
    }

    /// <summary>
    /// Destroys the first child named as an empty slot, at most one per call; nothing happens if
    /// none exists.
    /// </summary>
    public void RemoveEmptySlot()
    {
        foreach (Transform child in stoneBagGrid.transform)
        {
            if (child.gameObject.name == "Empty Inventory Slot")
            {
                Destroy(child.gameObject);
                return;
            }
        }
    }

    /// <summary>
    /// Adds one empty slot to the bag under the name RemoveEmptySlot looks for, and flags the grid
    /// to re-layout.
    /// </summary>
    public void AddEmptySlot()
    {
        GameObject newPrefab = (GameObject)Instantiate(InventoryButtonPrefab, new Vector3(0, -25, 0), Quaternion.identity);
        newPrefab.transform.parent = stoneBagGrid.transform;
        newPrefab.transform.localScale = Vector3.one;
        newPrefab.gameObject.name = "Empty Inventory Slot";
        newPrefab.GetComponent<InventoryDragButton>().SetData(true, false, null, 0);
        stoneBagGrid.GetComponent<UIGrid>().repositionNow = true;

    }

    /// <summary>
    /// Builds the item bag the same way as the stone bag, but from item ids; empty item slots keep
    /// index i + 1 rather than 0.
    /// </summary>
    void FillItems()
    {
        foreach (Transform child in itemBagGrid.transform)
        {
            Destroy(child.gameObject);
        }

        List<int> inventory = Controllers.GetSaveController().GetItemsInBag();
        for (int i = 0; i < Controllers.GetSaveController().GetInventorySpace(); i++)
        {
            GameObject newPrefab = (GameObject)Instantiate(InventoryButtonPrefab, Vector3.zero, Quaternion.identity);
            newPrefab.transform.parent = itemBagGrid.transform;
            newPrefab.transform.localScale = Vector3.one;
            if (i < inventory.Count)
            {
                newPrefab.gameObject.name = inventory[i].ToString();
                newPrefab.GetComponent<InventoryDragButton>().SetItemData(false, inventory[i], i + 1);
            }
            else
            {
                newPrefab.gameObject.name = "Empty Inventory Slot";
                newPrefab.GetComponent<InventoryDragButton>().SetItemData(true, 0, i + 1);
            }
        }
        itemBagGrid.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// Unlocks the first GetEquipCount() equip slots by enabling their drop container and collider
    /// and hiding their sprite, and locks the rest the opposite way. Saved entries with rockIndex
    /// -1 are empty slots and get no button. The equip list must not be longer than equipGrid.
    /// </summary>
    void FillEquiped()
    {
        int equipCount = Controllers.GetSaveController().GetEquipCount();
        for(int i = 0; i < equipGrid.Length; i++)
        {
            foreach (Transform child in equipGrid[i].GetComponentInChildren<UIGrid>().transform)
            {
                Destroy(child.gameObject);
            }

            if (i < equipCount)
            {
                equipGrid[i].GetComponentInChildren<UISprite>().enabled = false;
                equipGrid[i].GetComponentInChildren<UIDragDropContainer>().enabled = true;
                equipGrid[i].GetComponentInChildren<Collider>().enabled = true;
            }
            else
            {
                equipGrid[i].GetComponentInChildren<UISprite>().enabled = true;
                equipGrid[i].GetComponentInChildren<UIDragDropContainer>().enabled = false;
                equipGrid[i].GetComponentInChildren<Collider>().enabled = false;
            }
        }

        List<RockData> equip = Controllers.GetSaveController().GetEquiped();
        for (int i = 0; i < equip.Count; i++)
        {
            if(equip[i].rockIndex != -1)
            {
                GameObject newPrefab = (GameObject)Instantiate(InventoryButtonPrefab, Vector3.zero, Quaternion.identity);
                newPrefab.transform.parent = equipGrid[i].GetComponentInChildren<UIGrid>().transform;
                newPrefab.transform.localScale = Vector3.one;
                // A negative index marks an equipped stone, e.g. slot 0 gets -1.
                newPrefab.GetComponent<InventoryDragButton>().SetData(false, true, equip[i], (i+1) * -1);
                if(equip[i].rockIndex < 10)
                    newPrefab.gameObject.name = "0" + equip[i].rockIndex + "_" + equip[i].rockLevel;
                else
                    newPrefab.gameObject.name = equip[i].rockIndex + "_" + equip[i].rockLevel;

                equipGrid[i].GetComponentInChildren<UIGrid>().repositionNow = true;
                equipGrid[i].GetComponentInChildren<UIGrid>().Reposition();
            }            
        }
    }

    /// <summary>
    /// On the item tab, clicking the selected slot again deselects it. On the stone tab, a repeat
    /// click within 0.5 s of the previous one opens the dictionary entry for the stone, and a
    /// slower repeat deselects it. Any other click moves the highlight and fills the description.
    /// </summary>
    public void SetSelected(int _indexInSave, InventoryDragButton _myButton)
    {
        if (!stoneTabOpen)
        {
            if (selectedIndex == _indexInSave)
            {
                Deselect();
                return;
            }

            if (currentSelected)
                currentSelected.Unselected();
            _myButton.Selected();
            selectedIndex = _myButton.indexInSave;
            selectedIndex = _indexInSave;
            currentSelected = _myButton;
            SetDescriptionBox(_myButton.itemData, false);
        }
        else
        {
            if (selectedIndex == _indexInSave)
            {
                if (doubleClickTimer > 0.5f)
                {
                    Deselect();
                }
                else
                {
                    Controllers.GetUIController().dictionaryPopup.PopThisStoneData(currentSelected.rockData.rockIndex);
                }
            }
            else
            {
                if (currentSelected)
                    currentSelected.Unselected();

                _myButton.Selected();
                selectedIndex = _myButton.indexInSave;
                selectedIndex = _indexInSave;
                currentSelected = _myButton;
                SetDescriptionBox(_myButton.rockData.rockIndex, true);
            }
        }
        // Reset on every call, so the double-click window is measured from the previous click.
        doubleClickTimer = 0.0f;
    }

    

    /// <summary>
    /// Writes the equip grids back to the save: the first button in each unlocked slot, or a
    /// placeholder with rockIndex -1 when the slot is empty. The list keeps one entry per slot, in
    /// order.
    /// </summary>
    public void UpdateEquiped()
    {
        List<RockData> newEquiped = new List<RockData>();
        for(int i = 0; i < Controllers.GetSaveController().GetEquipCount(); i++)
        {
            InventoryDragButton grabInButton = equipGrid[i].GetComponentInChildren<InventoryDragButton>();
            if (grabInButton)
            {
                newEquiped.Add(grabInButton.rockData);
            }
            else
            {
                RockData emptyRock = new RockData(-1, 1, false);
                newEquiped.Add(emptyRock);
            }
        }
        Controllers.GetSaveController().NewEquipedList(newEquiped);
    }

    /// <summary>
    /// Skipped while any popup is up. Overflow is bag contents above the inventory space, minus
    /// queued removals for stones, e.g. 23 stones, space 20 and one queued give 2. With one surplus
    /// item, the text reads You have 2 stones and 1 item that will be destroyed! Buy inventory
    /// space?
    /// </summary>
    void CheckInventorySpace()
    {
        if (Controllers.GetUIController().NoPopUpsActive("ALL"))
        {
            int stoneOverflow = Controllers.GetSaveController().GetStonesInBag().Count - Controllers.GetSaveController().GetInventorySpace() - removeFromBagList.Count;
            int itemOverflow = Controllers.GetSaveController().GetItemsInBag().Count - Controllers.GetSaveController().GetInventorySpace();

            if (stoneOverflow < 0)
                stoneOverflow = 0;

            if (itemOverflow < 0)
                itemOverflow = 0;

            if (stoneOverflow + itemOverflow > 0) //if there are thing overflow
            {
                string description = "You have ";
                string stoneText = "";
                string itemText = "";
                string endText = " that will be destroyed! Buy inventory space?";
                if (stoneOverflow > 0)
                {
                    stoneText = stoneOverflow + " stone";
                    if (stoneOverflow > 1)
                        stoneText += "s";

                    stoneText += " ";
                    if (itemOverflow > 0)
                        stoneText += "and ";
                }

                if (itemOverflow > 0)
                {
                    itemText = itemOverflow + " item";
                    if (itemOverflow > 1)
                        itemText += "s";
                }
                Controllers.GetUIController().PopUpMenu.ShowConfirmationPopup("Inventory Full!", description + stoneText + itemText + endText, "InventoryFull");
            }
        }
    }

    /// <summary>
    /// Rebuilds everything from the save each time the screen opens, and shows the stone tab with
    /// nothing selected.
    /// </summary>
    void OnEnable()
    {
        Deselect();
        FillLabels();
        FillEquiped();
        FillStoneBag();
        FillItems();
        stoneTab.SetActive(true);
        itemTab.SetActive(true);
        itemTab.SetActive(false);
        stoneTabOpen = true;
    }

    /// <summary>
    /// Applies queued removals so the save matches the screen once it closes.
    /// </summary>
    void OnDisable()
    {
        RemoveDuplicates();
    }
}
