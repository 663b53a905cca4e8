/*
 * Button that, when clicked, switches tabs on the InventoryController it found at Start on the
 * object named "Inventory", then plays the button sound.
 */
using UnityEngine;

public class TabButton : UIButton
{
    InventoryController inventoryController;

    void Start()
    {
        inventoryController = GameObject.Find("Inventory").GetComponent<InventoryController>();
    }

    void OnClick()
    {
		inventoryController.SwapTabs();
		Controllers.GetAudioController().PlayButtonSound();
	}
}
