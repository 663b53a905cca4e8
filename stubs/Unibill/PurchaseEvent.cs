// Stand-in for Unibill (PurchaseEvent): what onPurchaseCompleteEvent carries.
public class PurchaseEvent
{
	public PurchasableItem PurchasedItem { get; private set; }

	public PurchaseEvent(PurchasableItem item)
	{
		PurchasedItem = item;
	}
}
