/// <summary>
/// Holds two integer costs, HeroSkillCost and UserSkillCost, both zero until assigned.
/// </summary>
public class EvolutionItemCost
{
	public EvolutionItemCost()
	{
	}

	public int HeroSkillCost;

	public int UserSkillCost;
}
