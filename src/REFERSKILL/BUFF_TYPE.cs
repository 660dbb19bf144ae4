namespace REFERSKILL
{
	/// <summary>
	/// Buff icon group; stored as a number in the ReferSkill table, HPBar groups its icons by it.
	/// </summary>
	public enum BUFF_TYPE
	{
		BUFF = 0,
		DEBUFF,
	}
}
