/// <summary>
/// One crystal pack sold for real money: the store product id, the crystals it gives and the price
/// text. CrystalTable fills these from SC_REQ_CRINFOS; the payment code sends them to the store.
/// </summary>
public class CrystalItem
{
	public string itemID;
	public int Crystalcount;
	public string Money;
}
