using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Starts invade, revenge and PVE fights and routes the invasion replies to their screens.
/// SELF holds one fight request: it sends the start packet, collects the defender's floors, gears,
/// heroes and mastery, then publishes PVE_FIGHT_START_BACK (args: OptCode, this processor), after
/// which PanelInvade drops SELF and calls JumpToPveFightScene. The instance ProcessorManager loads
/// receives the replies and hands the defender data to the request in progress.
/// </summary>
public class InvadeFightProcessor : GeneralProcessor
{
	static InvadeFightProcessor m_instance = null;

	public static InvadeFightProcessor SELF
	{
		get
		{
			if (m_instance == null)
				m_instance = new InvadeFightProcessor();
			return m_instance;
		}
	}

	public static void DestroyInvadeFightProcessor()
	{
		m_instance = null;
	}

	/// <summary>
	/// 0 when the server accepted the fight, else its refusal code (PVE).
	/// </summary>
	public int OptCode = 0;

	FloorDataTable	m_EnemyFloors	= null;
	bool			m_bPublished	= false;

	protected override void InitProtocolMap()
	{
		m_ProtocolMap["SC_INVADE_PVE_START"]	= new ProtocolHandler(ON_SC_INVADE_PVE_START);
		m_ProtocolMap["SC_DFLOORINFOS"]			= new ProtocolHandler(ON_SC_DFLOORINFOS);
		m_ProtocolMap["SC_DGEARINFOS"]			= new ProtocolHandler(ON_SC_DGEARINFOS);
		m_ProtocolMap["SC_DHEROINFOS"]			= new ProtocolHandler(ON_SC_DHEROINFOS);
		m_ProtocolMap["SC_DEFENDER_MASTERY"]	= new ProtocolHandler(ON_SC_DEFENDER_MASTERY);
		m_ProtocolMap["SC_ATTACK_OTHER"]		= new ProtocolHandler(ON_SC_ATTACK_OTHER);
		m_ProtocolMap["SC_DEFENDER"]			= new ProtocolHandler(ON_SC_DEFENDER);
		m_ProtocolMap["SC_REVENGE"]				= new ProtocolHandler(ON_SC_REVENGE);
		m_ProtocolMap["SC_GO_REVENGE"]			= new ProtocolHandler(ON_SC_GO_REVENGE);
		m_ProtocolMap["SC_ATTACK_RESULT"]		= new ProtocolHandler(ON_SC_ATTACK_RESULT);
		m_ProtocolMap["SC_ALL_HELPERS"]			= new ProtocolHandler(ON_SC_ALL_HELPERS);
		m_ProtocolMap["SC_1ST_ATTACKED_NAME"]	= new ProtocolHandler(ON_SC_1ST_ATTACKED_NAME);
	}

	#region requests
	public void RequestInvadeFight(int key, int nSupportPlayerKey, int heroHandle, bool robot)
	{
		BeginRequest();
		CS_ATTACK_START packet = new CS_ATTACK_START(key, nSupportPlayerKey, heroHandle, robot);
		ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_DFLOORINFOS" });
	}

	public void RequestRevengeFight(int rKey, int key, int level, int point, int ableGold, int ableFood, string name, int nSupportPlayerKey, int heroHandle)
	{
		BeginRequest();
		CS_REVENGE_START packet = new CS_REVENGE_START(rKey, key, level, point, ableGold, ableFood, name, nSupportPlayerKey, heroHandle);
		ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_DFLOORINFOS" });
	}

	public void RequestPveFight(int id, int nSupportPlayerKey, int heroHandle)
	{
		BeginRequest();
		CS_INVADE_PVE_START packet = new CS_INVADE_PVE_START(id, nSupportPlayerKey, heroHandle);
		ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_INVADE_PVE_START" });
	}

	void BeginRequest()
	{
		OptCode = 0;
		m_bPublished = false;
		m_EnemyFloors = new FloorDataTable(false);
	}

	/// <summary>
	/// Builds the defender's floors and starts the battle against target, with a fresh battle log.
	/// The game is an attack from here on: the start message and the battle top read the type.
	/// </summary>
	public void JumpToPveFightScene(InvasionPlayer target)
	{
		// The fight takes the screen: the invasion screen closes under it.
		UIMng.SELF.HideAttackSelectUI();
		Assets.Scripts.OperationLog.Clear();
		GameMng.SetGameType(GAMETYPE.GameType.ATTACK);
		KeepMyBaseFloorHeros();
		UIMng.SELF.CreateInvadeBattleUI(target, m_EnemyFloors);
	}

	/// <summary>
	/// The player's own heroes of the base floor lend their user skills to the attack
	/// (Floor.MyBaseFloorHeros). The defender's heroes take that floor, so they leave its list and
	/// stand switched off until UIMng.ClearMyBaseHeros after the fight.
	/// </summary>
	void KeepMyBaseFloorHeros()
	{
		UIMng.SELF.ClearMyBaseHeros();
		Floor floor = Floor.GetFloorByStair(Floor.BASE_FLOOR_COUNT);
		List<CHero> heroes = (floor != null) ? floor.GetSummonHero() : new List<CHero>();
		Floor.MyBaseFloorHeros = new List<CHero>(heroes);
		heroes.Clear();
		foreach (CHero hero in Floor.MyBaseFloorHeros)
		{
			hero.ReturnPool_NameLabel();
			hero.gameObject.SetActive(false);
		}
	}

	void Publish()
	{
		if (m_bPublished)
			return;
		m_bPublished = true;
		EventDispatcher.SELF.Publish("PVE_FIGHT_START_BACK", OptCode, this);
	}

	// The defender data counts as complete once floors, gears and heroes have all arrived.
	void CheckLoaded()
	{
		if (m_EnemyFloors.DataLoadFinished())
			Publish();
	}
	#endregion

	#region defender data (to the request in progress)
	void ON_SC_INVADE_PVE_START(Hashtable packet)
	{
		if (m_instance == null || m_instance.m_EnemyFloors == null)
			return;
		m_instance.OptCode = int.Parse(packet["CODE"].ToString());
		// A refused fight brings no defender data.
		if (m_instance.OptCode != 0)
			m_instance.Publish();
	}

	/// <summary>
	/// Floors first; with no gears the gear part is complete at once.
	/// </summary>
	void ON_SC_DFLOORINFOS(Hashtable packet)
	{
		if (m_instance == null || m_instance.m_EnemyFloors == null)
			return;
		FloorDataTable floors = m_instance.m_EnemyFloors;
		floors.nTotalFloorCount = int.Parse(packet["COUNT"].ToString());
		floors.nTotalGearCount = int.Parse(packet["GEARCOUNT"].ToString());
		foreach (Hashtable hash in (ArrayList)packet["FLOORINFO"])
			floors.AddFloor(new FloorData(int.Parse(hash["Floor"].ToString()), float.Parse(hash["IDX"].ToString())), false);
		floors.FloorLoadFinished = floors.Items.Count == floors.nTotalFloorCount;
		if (floors.nTotalGearCount == 0)
			floors.GearLoadFinished = true;
		m_instance.CheckLoaded();
	}

	/// <summary>
	/// The defender's gears are built from the gear table, not added to the player's own gears.
	/// </summary>
	void ON_SC_DGEARINFOS(Hashtable packet)
	{
		if (m_instance == null || m_instance.m_EnemyFloors == null)
			return;
		FloorDataTable floors = m_instance.m_EnemyFloors;
		foreach (Hashtable hash in (ArrayList)packet["GINFO"])
		{
			GearMng.GearData gear = GearMng.GetInstance().GetGuessGear(int.Parse(hash["GEARID"].ToString()),
				int.Parse(hash["GEARLV"].ToString()), int.Parse(hash["ENCHANT"].ToString()));
			if (gear == null)
				continue;
			gear.iHandle = int.Parse(hash["GEARHANDLE"].ToString());
			gear.iFloorIndex = int.Parse(hash["FLOOR"].ToString());
			gear.fGearPos = float.Parse(hash["GEARPOS"].ToString());
			floors.SetFloorGear(gear);
		}
		floors.GearLoadFinished = floors.GearCount >= floors.nTotalGearCount;
		m_instance.CheckLoaded();
	}

	/// <summary>
	/// Heroes may come in several parts; FINISH "True" marks the last.
	/// </summary>
	void ON_SC_DHEROINFOS(Hashtable packet)
	{
		if (m_instance == null || m_instance.m_EnemyFloors == null)
			return;
		FloorDataTable floors = m_instance.m_EnemyFloors;
		foreach (Hashtable hash in (ArrayList)packet["HEROS"])
		{
			HeroData hero = HeroMng.GetInstance().GetGuessHero(int.Parse(hash["ID"].ToString()),
				int.Parse(hash["LV"].ToString()), int.Parse(hash["Limit"].ToString()),
				int.Parse(hash["SKILL"].ToString()), int.Parse(hash["SKLV"].ToString()),
				int.Parse(hash["USKILL"].ToString()), int.Parse(hash["USKLV"].ToString()));
			if (hero == null)
				continue;
			hero.iHandle = int.Parse(hash["HANDLE"].ToString());
			hero.iFloorNum = int.Parse(hash["FLOOR"].ToString());
			floors.SetFloorHero(hero);
		}
		if (bool.Parse(packet["FINISH"].ToString()))
			floors.HeroLoadFinished = true;
		m_instance.CheckLoaded();
	}

	void ON_SC_DEFENDER_MASTERY(Hashtable packet)
	{
		MasteryMng.GetInstance().SetEnemyMastery((ArrayList)packet["MASTERYS"]);
	}
	#endregion

	#region replies to screens
	/// <summary>
	/// A paid target search: the player's gold and food after paying. The targets follow in
	/// SC_DEFENDER.
	/// </summary>
	void ON_SC_ATTACK_OTHER(Hashtable packet)
	{
		if (packet["ABLE"].ToString().Contains("True"))
			PlayerData.CURRENTPLAYER.SetProperties(packet, new string[] { "GOLD", "FOOD" });
		else
			Util.CustomLog("SC_ATTACK_OTHER refused: " + packet["REASON"]);
	}

	void ON_SC_DEFENDER(Hashtable packet)
	{
		UIMng.SELF.ShowAttackSelectUI((ArrayList)packet["DINFO"]);
	}

	void ON_SC_REVENGE(Hashtable packet)
	{
		UIMng.SELF.SetRevange((ArrayList)packet["RINFO"]);
	}

	/// <summary>
	/// The server took the revenge request: the revenge tab opens for the attack.
	/// </summary>
	void ON_SC_GO_REVENGE(Hashtable packet)
	{
		UIMng.SELF.ShowInvasionTab(PanelInvade.INVADE_TAB.REVENGE);
	}

	/// <summary>
	/// The result of an invade or revenge fight: the pending result packet is settled and the result
	/// screen shows; closing it goes home through UIMng.CloseAttackResult_*.
	/// </summary>
	void ON_SC_ATTACK_RESULT(Hashtable packet)
	{
		PacketLossMng.GetInstance().pk_attack_result = null;
		EventDispatcher.SELF.Publish("ON_BATTLE_RESULT_BACK");

		bool bWin = packet["WIN"].ToString().Contains("True");
		UIMng.SELF.PanelResultUI.Play(UIMng.SELF.gameObject, bWin ? "CloseAttackResult_Success" : "CloseAttackResult_Fail", bWin,
			int.Parse(packet["GOLD"].ToString()), int.Parse(packet["FOOD"].ToString()), 0,
			int.Parse(packet["BP"].ToString()), int.Parse(packet["RP"].ToString()), 0, 0, 0, 0, 0, false,
			PanelBattleTop.GetInstance());
	}

	void ON_SC_ALL_HELPERS(Hashtable packet)
	{
		UIMng.SELF.ShowAttackSupport((ArrayList)packet["FRIEND"], (ArrayList)packet["HELPER"]);
	}

	/// <summary>
	/// Players who attacked while this one was away; an empty list shows nothing.
	/// </summary>
	void ON_SC_1ST_ATTACKED_NAME(Hashtable packet)
	{
		ArrayList list = (ArrayList)packet["HERO"];
		if (list == null || list.Count == 0)
			return;
		UIMng.SELF.PanelInvasionAlarmUI.SetMessage(PanelInvasionAlarm.ALRAM_TYPE.INGAME, list, 0);
		UIMng.SELF.ShowInvasionAlarm();
	}
	#endregion
}
