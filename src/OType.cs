/// <summary>
/// Holder of the kind of object a mover is, kept in IMover.m_type.
/// </summary>
public class OType
{
	public enum MoverType
	{
		HERO = 0,
		GEAR,
		MONSTER,
		MILITIAMAN,
	}
}
