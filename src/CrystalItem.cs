/// <summary>
/// One crystal product of the store: its store id, the crystals it gives and its price text.
/// </summary>
public class CrystalItem
{
	public string itemID;
	public int Crystalcount;
	public string Money;
}
