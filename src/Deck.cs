using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The attacking side of an invasion: the heroes in the player's attack slots, in slot order,
/// which enter the defender's building from the top floor when the fight starts. The target's
/// floors are already loaded by then. Once every guardian floor is taken (Floor.AttackFloor down to
/// 0) or every attacker has fallen (beaten, given up or out of time) the fight is over: the floors
/// brought down go to the server (CS_ATTACK_RESULT, or
/// CS_INVADE_PVE_RESULT for a dungeon), kept by PacketLossMng until the reply.
/// </summary>
public class Deck : MonoBehaviour
{
	private List<HeroData> m_Heroes = new List<HeroData>();
	private List<IMover> m_Attackers = new List<IMover>();
	private InvasionPlayer m_Target;
	private bool m_bReported = false;

	public void Init(PanelBattleTop battleTop, InvasionPlayer targetPlayer)
	{
		m_Target = targetPlayer;
		m_Heroes = HeroMng.GetInstance().GetHeroList().FindAll(delegate(HeroData h) { return h.iAtkslot != -1; });
		m_Heroes.Sort(delegate(HeroData a, HeroData b) { return a.iAtkslot.CompareTo(b.iAtkslot); });
		m_Attackers.Clear();
		m_bReported = false;
	}

	public void CallHeroStartAttack()
	{
		foreach (HeroData hero in m_Heroes)
		{
			GameObject obj = ObjectMng.GetInstance().AddHeroObj(Floor.GetTopFloor(), hero, false);
			if (obj)
				m_Attackers.Add(obj.GetComponent<IMover>());
		}
	}

	public void ForceAllDie()
	{
		foreach (IMover mover in m_Attackers)
		{
			if (mover && !mover.IsDeath())
				mover.DoDie();
		}
	}

	public void GiveUp()
	{
		ForceAllDie();
	}

	void Update()
	{
		if (m_bReported || m_Attackers.Count == 0)
			return;
		if (Floor.AttackFloor > 0 && m_Attackers.Exists(delegate(IMover m) { return m && !m.IsDeath(); }))
			return;
		m_bReported = true;
		SendResult();
	}

	/// <summary>
	/// Floor.AttackFloor counts down from the defender's floor count (set as the fight starts) to
	/// the lowest floor reached, so the floors brought down are the difference.
	/// </summary>
	private void SendResult()
	{
		PanelBattleTop.GetInstance().SetStopTime();
		UIMng.SELF.OnBattleFinish();
		int floors = Mathf.Max(0, Floor.GetTopFloor().GetFloorIndex() - Floor.BASE_FLOOR_COUNT - Floor.AttackFloor);
		Hashtable log = Assets.Scripts.OperationLog.battleInfo.GetHashtable();
		if (m_Target != null && m_Target.playerType == InvasionPlayerType.PVE)
		{
			CS_INVADE_PVE_RESULT packet = new CS_INVADE_PVE_RESULT(m_Target.key, floors, log);
			PacketLossMng.GetInstance().pk_pve_result = packet;
			ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_INVADE_PVE_RESULT" });
		}
		else
		{
			CS_ATTACK_RESULT packet = new CS_ATTACK_RESULT(floors, log);
			PacketLossMng.GetInstance().pk_attack_result = packet;
			ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_ATTACK_RESULT" });
		}
	}
}
