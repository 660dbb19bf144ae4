/// <summary>
/// The player's item bag; items are used one at a time through the shop's use request.
/// </summary>
public class InventoryMng
{
	private static InventoryMng instance;

	public static InventoryMng SELF
	{
		get
		{
			if (instance == null)
				instance = new InventoryMng();
			return instance;
		}
	}

	public void UseItem(int itemId)
	{
		ShopMng.SELF.UseItem(itemId, 1);
	}
}
