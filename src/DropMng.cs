using System.Collections;
using System.Collections.Generic;
using Assets.Scripts;

/// <summary>
/// The cards a venture run may drop. The server draws them at the start (hero, gear and item card
/// lists of SC_STARTVENTURE); the pack hands them to monsters, and the cards and the monsters' gold
/// and food picked up go back in the finish packet.
/// </summary>
public class DropMng
{
	public class Generate
	{
		public class CardData
		{
			public DropBoxTable.DropBoxType Type;
			public int nCardID;
		}
	}

	private static DropMng instance;

	private int m_VentureUID;
	private Queue<Generate.CardData> m_DropQueue = new Queue<Generate.CardData>();
	private List<Generate.CardData> m_GetList = new List<Generate.CardData>();
	private ArrayList m_GetResources = new ArrayList();

	public static DropMng GetInstance()
	{
		if (instance == null)
			instance = new DropMng();
		return instance;
	}

	public void SetVentureUID(int uid)
	{
		m_VentureUID = uid;
	}

	public void ClearDrop()
	{
		m_DropQueue.Clear();
		m_GetList.Clear();
		m_GetResources.Clear();
	}

	/// <summary>
	/// Entries are card ids, as text or as {ID} tables; a missing list adds nothing.
	/// </summary>
	public void InitGenerate(ArrayList heroCards, ArrayList gearCards, ArrayList itemCards)
	{
		Add(heroCards, DropBoxTable.DropBoxType.Hero);
		Add(gearCards, DropBoxTable.DropBoxType.Gear);
		Add(itemCards, DropBoxTable.DropBoxType.Item);
	}

	private void Add(ArrayList cards, DropBoxTable.DropBoxType type)
	{
		if (cards == null)
			return;
		foreach (object card in cards)
		{
			Hashtable row = card as Hashtable;
			Generate.CardData data = new Generate.CardData();
			data.Type = type;
			data.nCardID = int.Parse((row != null ? row["ID"] : card).ToString());
			m_DropQueue.Enqueue(data);
		}
	}

	public int GetDropMaxCount()
	{
		return m_DropQueue.Count;
	}

	/// <summary>
	/// The next card to give a monster; null when none is left.
	/// </summary>
	public Generate.CardData PopDropCard()
	{
		return m_DropQueue.Count > 0 ? m_DropQueue.Dequeue() : null;
	}

	/// <summary>
	/// A dropped card the player picked up.
	/// </summary>
	public void AddGetCard(Generate.CardData data)
	{
		m_GetList.Add(data);
	}

	/// <summary>
	/// Gold (0) or food (1) a monster dropped that the player picked up.
	/// </summary>
	public void AddGetResource(int monsterID, int monsterLv, int gorf)
	{
		m_GetResources.Add(new MONSTER(monsterID, monsterLv, gorf)._ht2);
	}

	private ArrayList GetCardList()
	{
		ArrayList list = new ArrayList();
		foreach (Generate.CardData data in m_GetList)
			list.Add(new CARD(data.nCardID)._ht2);
		return list;
	}

	/// <summary>
	/// Reports a normal venture; the packet is kept until the reply clears it.
	/// </summary>
	public void SendFinishVenture(int iPackID, bool bSucc, int mode, int killCount, int bossKillCount)
	{
		CS_FINISHVENTURE packet = new CS_FINISHVENTURE(iPackID, bSucc, mode, new ArrayList(m_GetResources), GetCardList(), killCount, bossKillCount,
			m_VentureUID, OperationLog.battleInfo.GetHashtable());
		PacketLossMng.GetInstance().pk_finish_venture = packet;
		ConnectMng.GetInstance().SendPacket(packet, "SC_FINISHVENTURE");
	}

	public void SendFinishSuperVenture(int iPackID, int iRace, bool bSucc, int mode, int killCount, int bossKillCount)
	{
		CS_FINISHSUPERVENTURE packet = new CS_FINISHSUPERVENTURE(iPackID, iRace, bSucc, mode, new ArrayList(m_GetResources), GetCardList(), killCount,
			bossKillCount, m_VentureUID, OperationLog.battleInfo.GetHashtable());
		PacketLossMng.GetInstance().pk_finish_super_venture = packet;
		ConnectMng.GetInstance().SendPacket(packet, "SC_FINISHSUPERVENTURE");
	}

	/// <summary>
	/// Reports an endless run: waves cleared, the wave reached, the player's power, seconds played
	/// and the resources picked up.
	/// </summary>
	public void SendInfiniteResult(int id, int clearWave, int wave, int time, int gold, int food, int killCount, int bossKillCount)
	{
		CS_INFINITE_RESULT packet = new CS_INFINITE_RESULT(id, clearWave, wave, PlayerData.CURRENTPLAYER.GetPlayerPower(), time, gold, food,
			killCount, bossKillCount, m_VentureUID);
		PacketLossMng.GetInstance().pk_finish_infinite = packet;
		ConnectMng.GetInstance().SendPacket(packet, "SC_INFINITE_RESULT");
	}
}
