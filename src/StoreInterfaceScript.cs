/*
 * Connects the game's ruby currency and purchase results to the Unibill billing library. Start
 * stops and disables the object unless the inventory resource loads; otherwise it attaches the
 * event handlers and initialises the biller. A completed purchase grants the paid reward, and a
 * cancelled or failed one turns the shop buttons back on. When the UI controller's lastMenu is
 * "Defeat", each of these three handlers instead reopens the defeat popup with revive enabled and
 * sets lastMenu back to "MainMenu".
 */
using UnityEngine;

public class StoreInterfaceScript : MonoBehaviour
{
	void Start()
	{
		if (Resources.Load("unibillInventory.json") == null)
		{
			Debug.LogError("You must define your purchasable inventory within the inventory editor!");
			gameObject.SetActive(false);
			return;
		}
		Unibiller.onBillerReady += onBillerReady;
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		Unibiller.onPurchaseCancelled += onCancelled;
		Unibiller.onPurchaseFailed += onFailed;
		Unibiller.onPurchaseCompleteEvent += onPurchased;
		Unibiller.onPurchaseDeferred += onDeferred;
		Unibiller.onDownloadProgressedEvent += (obj, progress) => Debug.Log(obj + " " + progress);
		// The handlers are attached first, so they are in place for any event raised once the
		// biller starts.
		Unibiller.Initialise();
	}
	
	// Event handlers ---------------------------------------------------------
	
	private void onBillerReady(UnibillState state)
	{
	}
	
	private void onTransactionsRestored(bool success)
	{
	}
	private void onPurchased(PurchaseEvent e)
	{
		if(Controllers.GetUIController().lastMenu != "Defeat")
		{
			Controllers.GetUIController().rewardController.AddPaidReward(e.PurchasedItem.Id);
		}
		else
		{
			Controllers.GetUIController().VictoryPopup.ShowDefeat(true);
			Controllers.GetUIController().lastMenu = "MainMenu";
		}
	}
	
	private void onCancelled(PurchasableItem item)
	{
		if(Controllers.GetUIController().lastMenu != "Defeat")
		{
			Controllers.GetUIController().TurnOnShopButtons();
		}
		else
		{
			Controllers.GetUIController().VictoryPopup.ShowDefeat(true);
			Controllers.GetUIController().lastMenu = "MainMenu";
		}
	}
	
	private void onDeferred(PurchasableItem item)
	{
	}
	
	private void onFailed(PurchasableItem item)
	{
		if(Controllers.GetUIController().lastMenu != "Defeat")
		{
			Controllers.GetUIController().PopUpMenu.ShowGeneralPopup("Purchase Failed!", "The purchase you have attempted to make has failed! You will not be charged, please try again later");
			Controllers.GetUIController().TurnOnShopButtons();
		}
		else
		{
			Controllers.GetUIController().VictoryPopup.ShowDefeat(true);
			Controllers.GetUIController().lastMenu = "MainMenu";
		}
	}

	//------------------------------------------------------------------------------
	//OUR SPECIFIC STUFFS BELOW:
	//------------------------------------------------------------------------------

	public int GetRubyCountFromOnlineStorage()
	{
		// The balance is cast to int, dropping any fractional part.
		return (int)Unibiller.GetCurrencyBalance("Ruby");
	}

	/// <summary>
	/// Positive amounts are credited. Zero or negative amounts are debited by their magnitude, so
	/// -5 debits 5 and 0 debits 0.
	/// </summary>
	public void AddRubies(int toAdd)
	{
		if(toAdd > 0)
		{
			Unibiller.CreditBalance("Ruby", toAdd);
		}
		else
		{
			Unibiller.DebitBalance("Ruby", toAdd * -1);
		}
	}
}
