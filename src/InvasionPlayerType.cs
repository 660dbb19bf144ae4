/// <summary>
/// What kind of target an InvasionPlayer is: an invaded player, a revenge target or a PVE dungeon.
/// </summary>
public enum InvasionPlayerType
{
	INVADE,
	REVENGE,
	PVE,
}
