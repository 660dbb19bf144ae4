/// <summary>
/// Cost and success rates of one hero enchant step. Rates are in tenths of a percent; the rate
/// used depends on how far the material's grade is above gradeDemand.
/// </summary>
public class EnchantCost
{
	public EnchantCost()
	{
	}
	public float gold;
	public float food;
	public int itemCount;
	public int materialCount;
	public int gradeDemand;
	public int enchantRate;
	public int enchantRate2;
	public int enchantRate3;
	public int enchantRate4;
}
