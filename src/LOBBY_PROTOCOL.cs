/// <summary>
/// Message names the purchase code waits for; the names are sent as the members' text.
/// </summary>
public enum LOBBY_PROTOCOL
{
	SC_BUY_CR,
}
