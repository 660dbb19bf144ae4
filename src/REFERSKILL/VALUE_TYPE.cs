namespace REFERSKILL
{
	/// <summary>
	/// How a skill value is read: VALUE as an amount, RATE as a percentage.
	/// </summary>
	public enum VALUE_TYPE
	{
		VALUE = 0,
		RATE,
	}
}
