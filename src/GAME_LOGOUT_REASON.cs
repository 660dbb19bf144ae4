/// <summary>
/// Why the player is sent back to the title.
/// </summary>
public enum GAME_LOGOUT_REASON
{
	LOST_CONNECT,
	FORCE_LOGOUT,
}
