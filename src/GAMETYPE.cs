/// <summary>
/// Holder of the game mode enum that GameMng.GAME_TYPE holds.
/// </summary>
public class GAMETYPE
{
	/// <summary>
	/// The numbers are the battle top panel modes too (PanelBattleTop.InitMode): 1 attack,
	/// 2 venture and PVE fights, 3 endless. DEFAULT is the base screen's mode under its other name.
	/// </summary>
	public enum GameType
	{
		NORMAL = 0,
		DEFAULT = NORMAL,
		ATTACK = 1,
		PVP_MAINFLOOR = 2,
		ENDLESS = 3,
		VENTURE = 4,
		MY_FLOORS = 5,
		RESTORE = 6,
	}
}
