/*
 * Runs the in-game shop screen, which switches between a ruby tab and an item tab and sells keys,
 * an energy refill and inventory slots for rubies, plus ruby packs through Unibiller. Each item
 * button method stores a cost and an item code in rubyCost and storeItem, shows a confirmation
 * popup and disables every button. BuyStoreItem later reads those two fields, checks inventory
 * space and ruby balance, spends the rubies and grants the item. buttonLock and rubyTabOpen decide
 * whether Update may re-enable the key buttons each frame, and the tutorial check turns most of
 * this automatic enabling off.
 */
using UnityEngine;

public class ShopController : MonoBehaviour
{
    public GameObject rubyShop;
    public GameObject itemShop;

    public UISprite tab;

    /// <summary>
    /// Chooses which tab OnEnable opens: true shows the ruby shop, false the item shop.
    /// </summary>
    public bool onRuby;

    //BuyKeys here
    public UIButton[] buyKeys;

    //All buttons (for tutorial)
    public UIButton[] allButtons;

    /// <summary>
    /// Cost of the pending item purchase, written by the Buy* item methods before the confirmation
    /// popup and read by BuyStoreItem.
    /// </summary>
    private int rubyCost;
    /// <summary>
    /// Item code of the pending purchase: 0 to 2 are keys passed to BuyKey, 3 is the energy refill
    /// and 4 is five inventory slots.
    /// </summary>
    private int storeItem;
    private bool rubyTabOpen;
    /// <summary>
    /// Set while a purchase is pending so Update stops re-enabling key buttons; TurnOnButtons
    /// clears it.
    /// </summary>
    private bool buttonLock;

    private void Update()
    {
        if (Controllers.GetTutorialController().IsTutorial())
        {
            return;
        }

        // Key buttons are refreshed every frame only on the item tab with no pending purchase, so
        // a key becomes clickable as soon as CanBuyKey allows it.
        if (!rubyTabOpen && !buttonLock)
        {
            //0 = Bronze Key, 1 = Silver Key, 2 = Gold Key
            for (int i = 0; i < buyKeys.Length; ++i)
            {
                buyKeys[i].isEnabled = Controllers.GetSaveController().CanBuyKey(i);
            }
        }
    }

    private void BuyRuby(int rubyCount)
    {
        Controllers.GetAudioController().PlayButtonSound();
        TurnOffButtons();

        PurchasableItem[] consumableItems = Unibiller.AllConsumablePurchasableItems;

        foreach (PurchasableItem item in consumableItems)
        {
            // Product ids are the count followed by "_rubies", so BuyRuby(6) looks for "6_rubies".
            // The first match starts the purchase and returns.
            if (item.Id == rubyCount + "_rubies")
            {
                Debug.Log("Item found! , initiating purchase");
                Unibiller.initiatePurchase(item, string.Empty);
                return;
            }
        }

        //Could not find product
        Debug.Log("Item not found!");
        return;
    }

    public void BuyStoreItem()
    {
        // Takes a local copy of the code set by the most recent Buy* item call.
        int latestStoreItem = storeItem;

        // Only keys (codes below 3) need free inventory space; energy and slot purchases skip this
        // check. On either failure the buttons come back on unless the tutorial is running.
        if (!Controllers.GetSaveController().HasInventorySpace(false) && latestStoreItem < 3)
        {
            Controllers.GetUIController().PopUpMenu.ShowGeneralPopup("Insufficient Space", "You have insufficient space to store this item! Buy some inventory space now!");
            if (!Controllers.GetTutorialController().IsTutorial()) TurnOnButtons();
            return;
        }

        if (Controllers.GetSaveController().GetRubyCount() < rubyCost)
        {
            Controllers.GetUIController().PopUpMenu.ShowGeneralPopup("Insufficient Rubies", "You have insufficient rubies to make this purchase! Click on the cash tab to purchase some rubies!");
            if (!Controllers.GetTutorialController().IsTutorial()) TurnOnButtons();
            return;
        }

        // Rubies are deducted only after both checks pass and before the item is granted; for
        // example, a silver key bought with 4 rubies leaves 1.
        Controllers.GetSaveController().AddRuby(-rubyCost);

        if (latestStoreItem < 3)
        {
            Controllers.GetSaveController().BuyKey(latestStoreItem);
        }

        else if (latestStoreItem == 3)
        {
            // The energy refill grants the player's maximum energy as a reward.
            Controllers.GetUIController().rewardController.AddEnergyReward(Controllers.GetSaveController().GetMaxEnergy());
        }

        else if (latestStoreItem == 4)
        {
            Controllers.GetUIController().rewardController.AddInventorySlotsReward(5);
            // During the tutorial, a slot purchase is reported so the tutorial can advance.
            if (Controllers.GetTutorialController().IsTutorial()) Controllers.GetTutorialController().InventoryBought();
        }
    }

    //This is for tutorial level
    public void TurnOnInventorySlots()
    {
        // Only the button whose GameObject is named exactly "2_Inventory Slots" stays enabled;
        // every other button in allButtons is disabled.
        foreach(UIButton button in allButtons)
        {
            if(button.gameObject.name == "2_Inventory Slots")
            {
                button.isEnabled = true;
            }
            else
            {
                button.isEnabled = false;
            }
        }
    }

    public void TurnOffButtons()
    {
        buttonLock = true;

        foreach(UIButton button in allButtons)
        {
            button.isEnabled = false;
        }
    }

    public void TurnOnButtons()
    {
        buttonLock = false;

        foreach(UIButton button in allButtons)
        {
            button.isEnabled = true;
        }

        // This runs after the blanket enable, so key buttons the player can't afford are disabled
        // again while the item tab is showing.
        if(!rubyTabOpen)
        {
            for (int i = 0; i < buyKeys.Length; ++i)
            {
                buyKeys[i].isEnabled = Controllers.GetSaveController().CanBuyKey(i);
            }
        }
    }

    /// <summary>
    /// Every item entry point follows one pattern: set cost and code, ask for confirmation, then
    /// disable buttons until the purchase is resolved.
    /// </summary>
    public void BuyEnergyBooster()
    {
        rubyCost = 1;
        storeItem = 3;
        Controllers.GetUIController().PopUpMenu.ShowConfirmationPopup("Buy Item", "Purchase energy booster for " + rubyCost + " ruby?", "Buy Item");
        Controllers.GetAudioController().PlayButtonSound();
        TurnOffButtons();
    }

    public void BuyInventorySlot()
    {
        rubyCost = 1;
        storeItem = 4;
        Controllers.GetUIController().PopUpMenu.ShowConfirmationPopup("Buy Item", "Purchase 5 inventory slots for " + rubyCost + " ruby?", "Buy Item");
        Controllers.GetAudioController().PlayButtonSound();
        TurnOffButtons();
    }

    public void BuyBronzeKey()
    {
        rubyCost = 1;
        storeItem = 0;
        Controllers.GetUIController().PopUpMenu.ShowConfirmationPopup("Buy Item", "Purchase bronze key for " + rubyCost + " ruby?", "Buy Item");
        Controllers.GetAudioController().PlayButtonSound();
        TurnOffButtons();
    }

    public void BuySilverKey()
    {
        rubyCost = 3;
        storeItem = 1;
        Controllers.GetUIController().PopUpMenu.ShowConfirmationPopup("Buy Item", "Purchase silver key for " + rubyCost + " rubies?", "Buy Item");
        Controllers.GetAudioController().PlayButtonSound();
        TurnOffButtons();
    }

    public void BuyGoldKey()
    {
        rubyCost = 5;
        storeItem = 2;
        Controllers.GetUIController().PopUpMenu.ShowConfirmationPopup("Buy Item", "Purchase gold key for " + rubyCost + " rubies?", "Buy Item");
        Controllers.GetAudioController().PlayButtonSound();
        TurnOffButtons();
    }

    public void BuySingleRuby()
    {
        BuyRuby(1);
        Controllers.GetAudioController().PlayButtonSound();
        TurnOffButtons();
    }

    /// <summary>
    /// Unlike the other ruby packs, this one plays no sound and disables no buttons; it records
    /// "Defeat" as the UI's last menu.
    /// </summary>
    public void BuyReviveRuby()
    {
        BuyRuby(1);
        Controllers.GetUIController().lastMenu = "Defeat";
    }

    public void BuySixRubies()
    {
        BuyRuby(6);
        Controllers.GetAudioController().PlayButtonSound();
        TurnOffButtons();
    }

    public void BuyTwelveRubies()
    {
        BuyRuby(12);
        Controllers.GetAudioController().PlayButtonSound();
        TurnOffButtons();
    }

    public void BuyThirtyRubies()
    {
        BuyRuby(30);
        Controllers.GetAudioController().PlayButtonSound();
        TurnOffButtons();
    }

    public void BuyEightyRubies()
    {
        BuyRuby(80);
        Controllers.GetAudioController().PlayButtonSound();
        TurnOffButtons();
    }

    public void BuyHundredRubies()
    {
        BuyRuby(175);
        Controllers.GetAudioController().PlayButtonSound();
        TurnOffButtons();
    }


    public void SwitchTabs()
    {
        // Tabs can't be switched during the tutorial.
        if(!Controllers.GetTutorialController().IsTutorial())
        {
            Controllers.GetAudioController().PlayButtonSound();
            if (!rubyTabOpen)
            {
                ActivateRubyShop();
            }
            else
            {
                ActivateItemShop();
            }
        }        
    }

    private void ActivateRubyShop()
    {
        rubyShop.SetActive(true);
        itemShop.SetActive(false);

        tab.spriteName = "tab ruby";
        // The UIButton's normal sprite is set as well, so the button keeps showing the chosen tab
        // image when its state changes.
        tab.gameObject.GetComponent<UIButton>().normalSprite = "tab ruby";

        rubyTabOpen = true;
    }

    private void ActivateItemShop()
    {
        rubyShop.SetActive(false);
        itemShop.SetActive(true);
        tab.spriteName = "tab bag";
        tab.gameObject.GetComponent<UIButton>().normalSprite = "tab bag";

        rubyTabOpen = false;

        // In the tutorial the item tab opens with every button disabled.
        if(Controllers.GetTutorialController().IsTutorial())
        {
            TurnOffButtons();
        }
    }

    private void OnEnable()
    {
        // Outside the tutorial, buttons are re-enabled on every enable before the starting tab is
        // chosen, which also clears any buttonLock left from the last visit.
        if(!Controllers.GetTutorialController().IsTutorial())
        {
            TurnOnButtons();
        }

        if(onRuby)
        {
            ActivateRubyShop();
        }
        else
        {
            ActivateItemShop();
        }
    }
}
