namespace REFERSKILL
{
	/// <summary>
	/// Who a skill reaches. _E means the enemies (monsters) and _H the own side (heroes); FLOOR1 is
	/// the caster's floor and FLOOR3 that floor with the one above and the one below.
	/// </summary>
	public enum TARGET
	{
		SELF = 0,
		ENEMY,
		ALL_HEROS,
		FLOOR1_E,
		FLOOR1_H,
		FLOOR3_E,
		FLOOR3_H,
	}
}
