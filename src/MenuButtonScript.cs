/*
 * A menu button that turns on the UI page matching its GameObject name when clicked. Escape acts
 * as a back action, returning to the previous menu unless the tutorial is running or a popup is
 * open.
 */
using UnityEngine;

public class MenuButtonScript : UIButton
{
    void Update()
    {
        // Back returns to lastMenu and then resets it to "MainMenu", so a second back goes to the
        // main menu; Escape does this only when no popup is open.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Controllers.GetUIController().NoPopUpsActive("All"))
            {
                if (!Controllers.GetTutorialController().IsTutorial())
                {
                    Controllers.GetUIController().TurnOn(Controllers.GetUIController().lastMenu);
                    Controllers.GetUIController().lastMenu = "MainMenu";
                    Controllers.GetAudioController().PlayButtonSound();
                }
                else
                {
                    Controllers.GetUIController().PopUpMenu.ShowGeneralPopup("Tutorial In Progress", "Please complete the tutorial objectives to move on");
                }
            }
        }
    }

    void OnClick()
    {
        // Names are checked with independent ifs, and the button sound plays even when no name
        // matches.
        if (this.gameObject.name == "InventoryButton")
        {
            Controllers.GetUIController().TurnOn("Inventory");
        }
        if (this.gameObject.name == "ShopButton")
        {
            Controllers.GetUIController().TurnOn("Shop");
        }
        if (this.gameObject.name == "BackButton")
        {
            if (!Controllers.GetTutorialController().IsTutorial())
            {
                Controllers.GetUIController().TurnOn(Controllers.GetUIController().lastMenu);
                Controllers.GetUIController().lastMenu = "MainMenu";
            }
            else
            {
                Controllers.GetUIController().PopUpMenu.ShowGeneralPopup("Tutorial in Progress", "Please finish the tutorial tasks to move on");
            }
        }
        if (this.gameObject.name == "PlayButton")
        {
            Controllers.GetUIController().TurnOn("BattleMenu");
        }      
        if (this.gameObject.name == "EmbodifierButton")
        {
            Controllers.GetUIController().TurnOn("Embodifier");
        }
        if (this.gameObject.name == "DictionaryButton")
        {
            Controllers.GetUIController().TurnOn("Dictionary");
        }
        Controllers.GetAudioController().PlayButtonSound();
    }
}
