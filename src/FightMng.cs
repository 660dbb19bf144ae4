/// <summary>
/// Creates its single instance on the first read of SELF; ClearFightData does no work.
/// </summary>
public class FightMng
{
    private static FightMng m_instance;
    public static FightMng SELF { get { if (m_instance == null) { m_instance = new FightMng(); } return m_instance; } }

	public void ClearFightData() {
		
	}
}
