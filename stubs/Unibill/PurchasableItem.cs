// Stand-in for Unibill (PurchasableItem): one item of the inventory and the Rubies it gives.
public class PurchasableItem
{
	public string Id { get; private set; }
	internal int rubies;

	public PurchasableItem(string id, int rubies)
	{
		Id = id;
		this.rubies = rubies;
	}
}
