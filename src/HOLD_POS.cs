/// <summary>
/// Standing place of a hero on its floor: first or second slot, melee or ranged line.
/// </summary>
public enum HOLD_POS
{
	MELEE1,
	MELEE2,
	RANGE1,
	RANGE2,
}
