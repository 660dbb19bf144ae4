/// <summary>
/// Holds a gold amount and a food amount, both zero until assigned.
/// </summary>
public class EvolutionCost
{
	public EvolutionCost()
	{
	}

	public int Gold;

	public int Food;
}
