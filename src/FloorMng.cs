/*
 * Lazily created singleton that owns the current FloorDataTable and fills it from server packets.
 * Loading starts with floors: SetMyFloorInfos adds them without filling and marks floors loaded
 * when the table's floor count equals COUNT. It then either marks gears loaded at once when there
 * are none, or requests them. SetMyFloorGears and SetMyFloorHeros put items into the table's maps
 * and set their flags, and the table fills every floor once all three flags are true. Reset swaps
 * in a new empty main-floor table, and callers that still hold the old table keep it.
 */
using System;
using System.Collections;


public class FloorMng
{
    private static FloorMng instance;//对象实例
    private FloorDataTable m_floorDataTable;

    private FloorMng()
    {
        Reset();
    }
    /// <summary>
    /// Created on first access. The constructor calls Reset, so the table is never null here.
    /// </summary>
    public static FloorMng SELF
    {
        get
        {
            if(instance==null){
                instance = new FloorMng();
			}
            return instance;
        }
    }
    
    public FloorDataTable GetFloorTableData()
    {
        return m_floorDataTable;
    }

    public void Reset()
    {
        m_floorDataTable = new FloorDataTable(true);
	}
	
	#region 楼层相关方法

    public void InsertFloorHero(HeroData hero)
    {
        m_floorDataTable.InsertFloorHero(hero);
    }
	
	public void RemoveFloorHero(HeroData hero)
	{
		m_floorDataTable.RemovFloorHero(hero);
	}

    public void InsertFloorGear(GearMng.GearData gear)
    {
        m_floorDataTable.InsertFloorGear(gear);
    }

    public void RemoveFloorGear(GearMng.GearData gear)
    {
        m_floorDataTable.RemoveFloorGear(gear);
    }
    
	public void RequestMyFloorGears()
	{
		CS_FLOOR_GEARINFOS packet = new CS_FLOOR_GEARINFOS();
		// This request names SC_GEARINFOS as its expected reply, while the hero and floor requests
		// pass null.
		ConnectMng.GetInstance().SendPacket(packet,new string[]{"SC_GEARINFOS"});
	}
	
	public void RequestMyFloorHeros()
	{
		CS_FLOOR_HEROINFOS packet = new CS_FLOOR_HEROINFOS();
		ConnectMng.GetInstance().SendData(packet,null);
        // Stamps Util.g_Herodate with the local time at which heroes were requested.
        Util.g_Herodate = DateTime.Now;
	}
	
	public void RequestMyFloorInfo()
	{
		CS_REQUESTFLOORINFO packet = new CS_REQUESTFLOORINFO();
		ConnectMng.GetInstance().SendData(packet,null);
	}
	
	public void SetMyFloorInfos(Hashtable GPakcet)
	{
		// Packet values are read through ToString and Parse, so a missing key or non-numeric text
		// throws.
		int iCount = int.Parse(GPakcet["COUNT"].ToString());
		int gearCount = int.Parse(GPakcet["GEARCOUNT"].ToString());
        m_floorDataTable.nTotalGearCount = gearCount;
		ArrayList _list = (ArrayList) GPakcet[ "FLOORINFO"];        
		for(int i=0;i<_list.Count;i++)
		{
            Hashtable hash = (Hashtable)_list[i];
			FloorData floor = new FloorData(int.Parse(hash["Floor"].ToString()), float.Parse(hash["IDX"].ToString()));
			// Floors are added without filling because heroes and gears may not be in the maps
			// yet. A duplicate is logged and skipped, so it does not raise the count checked
			// below.
			m_floorDataTable.AddFloor(floor, false);
		}
		// Items.Count includes floors from earlier packets. For example, COUNT 5 with 5 floors in
		// the table sets the flag. With only 4, the flag stays false and no gear request is sent.
		m_floorDataTable.FloorLoadFinished = m_floorDataTable.Items.Count == iCount;
		if(m_floorDataTable.FloorLoadFinished ){
			// With no gears expected, nothing is requested and the gear flag is set directly,
			// which may trigger the fill.
			if(gearCount == 0){
				m_floorDataTable.GearLoadFinished = true;
			}else{
				RequestMyFloorGears();
			}
		}
		if(m_floorDataTable.DataLoadFinished()){
			Util.CustomLog("m_floorDataTable.DataLoadFinished");
		}
	}
	
	public void SetMyFloorGears(Hashtable GPakcet)
	{
		int _count = int.Parse(GPakcet[ "COUNT" ].ToString());
		ArrayList _list = (ArrayList) GPakcet[ "GINFO" ];
		for(int i=0;i<_list.Count;i++)
		{
            Hashtable hash = (Hashtable)_list[i];
            // When AddGear returns null, the gear is skipped and does not count toward GearCount.
            GearMng.GearData gearData = GearMng.GetInstance().AddGear(
                int.Parse(hash["GEARHANDLE"].ToString()),
                int.Parse(hash["GEARID"].ToString()), 
                int.Parse(hash["GEARLV"].ToString()), 
                int.Parse(hash["ENCHANT"].ToString()), 
                int.Parse(hash["GEAREXP"].ToString()), 
                int.Parse(hash["FLOOR"].ToString()), 
                long.Parse(hash["MAKETIME"].ToString()), 
                float.Parse(hash["GEARPOS"].ToString()), 
                int.Parse(hash["NEXTEXP"].ToString()));
            if (gearData != null)
            {
                m_floorDataTable.SetFloorGear(gearData);
            }
		}

        // Compares the gears held in the map with GEARCOUNT from the floor packet. For example, 3
        // of 4 leaves the flag false until another gear packet adds the fourth.
        m_floorDataTable.GearLoadFinished = m_floorDataTable.GearCount == m_floorDataTable.nTotalGearCount;

        if (m_floorDataTable.DataLoadFinished())
        {
            Util.CustomLog("m_floorDataTable.DataLoadFinished");
        }
	}
	
	public void SetMyFloorHeros(Hashtable GPakcet)
	{
		ArrayList _list = (ArrayList) GPakcet[ "HEROS" ];
		for(int i=0;i<_list.Count;i++)
		{
            Hashtable hash = (Hashtable)_list[i];
			HeroData hero = HeroMng.GetInstance().AddHero(
				int.Parse(hash[ "HANDLE" ].ToString() ),
                int.Parse(hash["ID"].ToString()),
                int.Parse(hash["SKILL"].ToString()), 
                int.Parse(hash["SKLV"].ToString()),
                int.Parse(hash["USKILL"].ToString()),
                int.Parse(hash["USKLV"].ToString()),
                int.Parse(hash["FLOOR"].ToString()),
                int.Parse(hash["ASLOT"].ToString()), 
                int.Parse(hash["LV"].ToString()),
                int.Parse(hash["Exp"].ToString()),
                int.Parse(hash["NExp"].ToString()),
                int.Parse(hash["Limit"].ToString()),
                long.Parse(hash["TIME"].ToString()),
                false,
                bool.Parse(hash["RENT"].ToString()),
                int.Parse(hash["LEFT"].ToString()),
                long.Parse(hash["FTIME"].ToString()));
            if (hero != null)
            {
                // SetFloorHero only updates the map. Floors receive heroes when the table's
                // FillingData runs.
                m_floorDataTable.SetFloorHero(hero);
            }
		}
		// The player's power is recomputed after every hero packet, including partial ones.
		PlayerData.CURRENTPLAYER.UpdatePlayerPower();
        // Heroes can span several packets, and only one carrying FINISH true marks them loaded.
        // This may trigger the fill if floors and gears are already done.
        if (bool.Parse(GPakcet["FINISH"].ToString()))
        {
            m_floorDataTable.HeroLoadFinished = true;
        }
        if (m_floorDataTable.DataLoadFinished())
        {
            Util.CustomLog("m_floorDataTable.DataLoadFinished");
        }
	}
	
	#endregion
}
