/// <summary>
/// Kind of a skill row; SkillTable parses the Type column by these names.
/// </summary>
public enum SkillType
{
	NONE,
	HERO,
	GEAR,
	USER,
}
