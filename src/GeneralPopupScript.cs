using UnityEngine;

/// <summary>
/// One shared popup. eventType holds a string key for the action that Ok runs, and for the
/// follow-up that Continue runs on close.
/// </summary>
public class GeneralPopupScript : MonoBehaviour 
{
	//is it popping out or back in?
	bool poppingOut, poppingBack;
	/// <summary>
	/// Read elsewhere to know the popup is up; it stays true until the close animation finishes.
	/// </summary>
	public bool popUpActive;
	
	//Timer for animation
	float timer;
	//The frame it last popped out in
	int openedFrame;
	
	//The title of the popup and the message
	public UILabel title, message;
	//What type of event are we activating? Null is none...
	string eventType;
	
	//Buttons that appear if there is one button, or if there is two buttons
	public UIButton soloOkButton, soloCancelButton;
	public UIButton[] nextCancelButtons;

	public UILabel nameChangeBox;
	//Darken the background
	public UISprite greyBackground;
	
	/// <summary>
	/// overWrite is never read or set in this class.
	/// </summary>
	bool overWrite;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Animation runs only when the UI controller reports no other popup blocking "General".
		if(Controllers.GetUIController().NoPopUpsActive("General"))
		{	
			//for a pop up animation
			if(poppingOut)
			{
				// timer * 3 makes the open and close animations last about a third of a second.
				timer +=Time.deltaTime*3f;
				transform.localScale = Vector3.Lerp (Vector3.zero, Vector3.one, timer);
				greyBackground.alpha = Mathf.Lerp (0,1, timer);
				if(timer>=1)
				{
					poppingOut = false;
					Controllers.GetAudioController().PlayPopupSound ();
				}
			}
			
			//for a pop back animation
			if(poppingBack)
			{
				timer +=Time.deltaTime*3f;
				transform.localScale = Vector3.Lerp (Vector3.one, Vector3.zero, timer);
				greyBackground.alpha = Mathf.Lerp (1,0, timer);
				if(timer>=1)
				{
					// Touch controls come back only after the close finishes, mirroring PopOut
					// turning them off.
					Controllers.GetTouchController().ActivateTouchControls(true);
					poppingBack = false;
					popUpActive = false;
				}
			}
		}
		
		if(popUpActive)
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				// Escape closes through Continue, so the Continue action for the event runs but
				// the Ok action does not.
				Continue();
			}
		}
	}
	
	//show a general Popup with no reward
	public void ShowGeneralPopup(string _title, string _message)
	{
		title.text = _title;
		message.text = _message;
		eventType = string.Empty;
		
		soloOkButton.gameObject.SetActive (true);
		for(int i = 0; i < 2;i++)
			nextCancelButtons[i].gameObject.SetActive (false);
		soloCancelButton.gameObject.SetActive (false);
		nameChangeBox.gameObject.SetActive (false);

		PopOut ();
	}
	
	//Show a popup centered around a confirmation
	public void ShowConfirmationPopup(string _title, string _message, string _eventType)
	{
		title.text = _title;
		message.text = _message;
		eventType = _eventType;
		
		soloOkButton.gameObject.SetActive (false);
		for(int i = 0; i < 2;i++)
			nextCancelButtons[i].gameObject.SetActive (true);
		soloCancelButton.gameObject.SetActive (false);
		nameChangeBox.gameObject.SetActive (false);

		PopOut ();
	}
	
	//Show a popup with only a cancel button
	public void ShowPopupNoContinue(string _title, string _message, 
	                                string _eventType)
	{
		title.text = _title;
		message.text = _message;
		eventType = _eventType;
		
		soloOkButton.gameObject.SetActive (false);
		for(int i = 0; i < 2;i++)
			nextCancelButtons[i].gameObject.SetActive (false);
		soloCancelButton.gameObject.SetActive (true);
		nameChangeBox.gameObject.SetActive (false);

		PopOut ();
	}
	
	//Show a popup centered around a confirmation
	public void ChangePlayerName()
	{
		title.text = "Name Change";
		message.text =  "Change your current name?";
		eventType = "Name Change";
		// Fills the input with the current name before it becomes visible.
		nameChangeBox.gameObject.GetComponent<UIInput>().value = 
			Controllers.GetSaveController().GetPlayerName ();
		
		soloOkButton.gameObject.SetActive (false);
		for(int i = 0; i < 2;i++)
			nextCancelButtons[i].gameObject.SetActive (true);
		soloCancelButton.gameObject.SetActive (false);
		nameChangeBox.gameObject.SetActive (true);

		PopOut ();
	}
	
	//Show a popup centered around a confirmation
	public void ChangePlayerName(bool firstTime)
	{
		title.text = "Username";
		message.text =  "Please enter your desired username";
		eventType = "Name Change Tutorial";
		nameChangeBox.gameObject.GetComponent<UIInput>().value = 
			Controllers.GetSaveController().GetPlayerName ();
		
		soloOkButton.gameObject.SetActive (false);
		for(int i = 0; i < 2;i++)
			nextCancelButtons[i].gameObject.SetActive (true);
		soloCancelButton.gameObject.SetActive (false);
		nameChangeBox.gameObject.SetActive (true);
		
		PopOut ();
	}
	
	//Start an animation to pop out into screen
	void PopOut()
	{
		// Blocks game touch input while the popup is up.
		Controllers.GetTouchController().ActivateTouchControls (false);

		popUpActive = true;
		poppingOut = true;
		poppingBack = false;
		timer = 0;
		openedFrame = Time.frameCount;
	}
	
	//play animation collapse and eventually go somewhere.... a reward
	//other thing does
	public void Continue()
	{
		// The guard stops a second press during the close animation from running the event twice,
		// and keeps a popup that the same press or Ok has just opened.
		if(poppingBack == false && popUpActive == true && openedFrame != Time.frameCount)
		{
			Controllers.GetAudioController().PlayButtonSound();
			Controllers.GetTutorialController().GeneralPopupClicked();

			poppingOut = false;
			poppingBack = true;
			timer =0;
		
			if(eventType == "PaymentScreen")
			{
				// Only PaymentScreen's Continue branch shows the defeat screen, passing whether
				// this is offline play.
				Controllers.GetUIController().VictoryPopup.
					ShowDefeat(!Controllers.GetGameController().isOnlinePlay);
			}
			else if(eventType == "InventoryFull")
			{
				Controllers.GetSaveController().TrashExtras ();
			}
			else if(eventType == "Name Change Tutorial")
			{
				Controllers.GetTutorialController().ObjectiveCleared();
				eventType = string.Empty;
			}
			
			else if(eventType == "Buy Item")
			{
				Controllers.GetUIController().TurnOnShopButtons();
			}
			
			else if(eventType == "Overcost")
			{
				Controllers.GetUIController().TurnOn ("Inventory");
			}
			else if(eventType == "Login Failed")
			{
				 
			}

			
			// Cleared here so a later Escape or Ok cannot replay the event.
			eventType = string.Empty;
		}
	}
	
	//Updating text old meh
	public void UpdateText(string titleText, string messageText, 
	                       string _eventType, int _showButtons)
	{
		title.text = titleText;
		message.text = messageText;
		eventType = _eventType;

		//dont overwrite active popups....
		//Remove button, one continue
		
		if(_showButtons == 1)
		{
			soloOkButton.gameObject.SetActive (true);
			for(int i = 0; i < 2; i++)
				nextCancelButtons[i].gameObject.SetActive (false);
			soloCancelButton.gameObject.SetActive (false);
			nameChangeBox.gameObject.SetActive (false);
		}
		else if(_showButtons == 2)
		{
			soloOkButton.gameObject.SetActive (false);
			for(int i = 0; i < 2; i++)
				nextCancelButtons[i].gameObject.SetActive (true);
			soloCancelButton.gameObject.SetActive (false);
			nameChangeBox.gameObject.SetActive (false);
		}
		else if(_showButtons == 3)
		{
			soloOkButton.gameObject.SetActive (false);
			for(int i = 0; i < 2; i++)
				nextCancelButtons[i].gameObject.SetActive (false);
			soloCancelButton.gameObject.SetActive (true);
			nameChangeBox.gameObject.SetActive (false);
		}
		else
		{
			soloOkButton.gameObject.SetActive (false);
			for(int i = 0; i < 2; i++)
				nextCancelButtons[i].gameObject.SetActive (false);
			soloCancelButton.gameObject.SetActive (false);
			nameChangeBox.gameObject.SetActive (false);
		}
		
		// If a popup is already showing, only its text and buttons change and no new open
		// animation starts; one that is closing opens again.
		if(popUpActive == false || poppingBack)
		{
			PopOut ();
		}
	}
	
	//Press the okay button
	public void Ok()
	{
		Controllers.GetAudioController().PlayButtonSound();
		if(eventType == "PaymentScreen")
		{
			//do the purchase of the ruby
			Controllers.GetShopController().BuyReviveRuby();
			eventType = string.Empty;
		}
		else if(eventType == "InventoryFull")
		{
			//go to the store, remove unneeded stones...
			//go to the shop, remove from there
			Controllers.GetUIController().lastMenu ="Inventory";
			Controllers.GetUIController().TurnOn ("Shop");
			eventType = string.Empty;
		}
		else if(eventType == "Sell")
		{
			//Sell Stone
			Controllers.GetUIController().inventoryController.SellStone();
		}
		else if(eventType == "Fuse")
		{
			//Fuse Stone
			Controllers.GetUIController().fusionController.FuseNow();
		}
		else if(eventType == "StartPVP")
		{
			//Start An online game
			Controllers.GetUIController().StartPVP();
		}
		else if(eventType == "CancelPVP")
		{
			//Cancel an online game
			Controllers.GetUIController().CancelPVP();
		}
		else if(eventType == "Name Change")
		{
			//change name and save date
			Controllers.GetSaveController().SetPlayerName(nameChangeBox.text);
		}
		
		else if(eventType == "Name Change Tutorial")
		{
			//change name and save date
			Controllers.GetSaveController().SetPlayerName(nameChangeBox.text);
		}
		
		else if(eventType == "Buy Ruby")
		{
			Controllers.GetUIController().TurnOnCashStore ();
			eventType = string.Empty;
		}
		else if(eventType == "Single Shot")
		{
			Controllers.GetUIController().SingleShot ();
		}
		else if(eventType == "Ten Shot")
		{
			Controllers.GetUIController().TenShot ();
		}
		
		else if(eventType == "Buy Item")
		{
			Controllers.GetUIController().BuyStoreItem();
			eventType = string.Empty;
		}
		else if(eventType == "Energy Purchase")
		{
			Controllers.GetUIController().TurnOn ("Shop");
			eventType = string.Empty;
		}
		
		// Ok always ends in Continue, so the event key must still be set here for the close-time
		// branch; the keys Ok clears early skip it.
		Continue();
	}
}
