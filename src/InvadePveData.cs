/// <summary>
/// One PVE dungeon the player can invade: its id, the gold and food it holds and its shown config.
/// </summary>
public class InvadePveData
{
	public class Config
	{
		public string m_name;
	}

	public int m_id;
	public int m_gold;
	public int m_food;
	public Config m_config = new Config();
}
