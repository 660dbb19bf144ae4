/// <summary>
/// The player (or PVE dungeon) being attacked: one shape for invade, revenge and PVE, filled by
/// PanelInvade and read by the fight and result screens.
/// </summary>
public class InvasionPlayer
{
	public int					key			= 0;
	public string				name		= string.Empty;
	public int					gold		= 0;
	public int					food		= 0;
	public bool					isRobot		= false;
	public InvasionPlayerType	playerType;
}
