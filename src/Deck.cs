using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The attacking side of an invasion: the heroes in the player's attack slots, in slot order,
/// which enter the defender's building from the top floor when the fight starts. The target's
/// floors are already loaded by then.
/// </summary>
public class Deck : MonoBehaviour
{
	private List<HeroData> m_Heroes = new List<HeroData>();
	private List<IMover> m_Attackers = new List<IMover>();

	public void Init(PanelBattleTop battleTop, InvasionPlayer targetPlayer)
	{
		m_Heroes = HeroMng.GetInstance().GetHeroList().FindAll(delegate(HeroData h) { return h.iAtkslot != -1; });
		m_Heroes.Sort(delegate(HeroData a, HeroData b) { return a.iAtkslot.CompareTo(b.iAtkslot); });
		m_Attackers.Clear();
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
}
