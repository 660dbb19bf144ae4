/// <summary>
/// Holds gold, food and item costs, a material count and succRate, all integers.
/// </summary>
public class SkillEvolutionCost
{
	public SkillEvolutionCost()
	{
	}

	public int goldCost;

	public int foodCost;

	public int itemCost;

	public int materialCount;

	public int succRate;
}
