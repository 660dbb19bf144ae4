using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows what a summon brought: hero cards (or gear cards for a gear pack) laid out on the slot
/// positions the card-flip animation (CommandGacha) reports. Tapping a hero card opens its info.
/// </summary>
public class HeroGacha : MonoBehaviour
{
	public enum GachaType
	{
		MIX,
		ITEM,
		BP,
		CR,
		RENT,
	}

	private GachaType m_Type;
	private bool m_bHeroGacha;
	private bool m_bFree;
	private Transform m_CardRoot;
	private Vector3[] m_SlotPos;
	private List<HeroData> m_Heroes = new List<HeroData>();
	private List<GearMng.GearData> m_Gears = new List<GearMng.GearData>();
	private List<GameObject> m_Cards = new List<GameObject>();

	public void InitControl()
	{
		// Cards sit under PanelCards so that a card's parent's parent is this panel.
		m_CardRoot = transform.FindChild("PanelCards");
		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;
	}

	/// <summary>
	/// Takes the heroes the last reply added (a gear pack: the gears last added, as many as were
	/// pulled) and shows them at once on default slots; the flip animation may move them later.
	/// </summary>
	public void StartGacha(GachaType type, bool isHeroGacha)
	{
		m_Type = type;
		m_bHeroGacha = isHeroGacha;
		m_Heroes.Clear();
		m_Gears.Clear();
		if (isHeroGacha)
		{
			m_Heroes.AddRange(HeroMng.GetInstance().GetNewHeroList());
		}
		else
		{
			List<GearMng.GearData> gears = GearMng.GetInstance().GetGearList();
			int count = Mathf.Min(ShopMng.SELF.GetPullCount(), gears.Count);
			m_Gears.AddRange(gears.GetRange(gears.Count - count, count));
		}
		ClearCards();
		m_SlotPos = null;
		SetNewSlot();
	}

	public void SetFreeTypeGacha(bool bFree)
	{
		m_bFree = bFree;
		// A free draw cannot be repeated from here.
		transform.FindChild("Button_Again").gameObject.SetActive(!m_bFree);
	}

	public void SetPos(Vector3[] slotPos11)
	{
		m_SlotPos = slotPos11;
		for (int i = 0; i < m_Cards.Count; i++)
			m_Cards[i].transform.localPosition = GetSlotPos(i);
	}

	/// <summary>
	/// Makes the cards once per draw.
	/// </summary>
	public void SetNewSlot()
	{
		if (m_Cards.Count > 0 || m_CardRoot == null)
			return;
		int count = m_bHeroGacha ? m_Heroes.Count : m_Gears.Count;
		for (int i = 0; i < count; i++)
		{
			GameObject card;
			if (m_bHeroGacha)
			{
				card = NGUITools.AddChild(m_CardRoot.gameObject, UIMng.SELF.HeroCardObject);
				card.GetComponent<HeroCard>().SetCardData(m_Heroes[i], CARD_TYPE.TWEEN);
			}
			else
			{
				card = NGUITools.AddChild(m_CardRoot.gameObject, UIMng.SELF.GearCardObject);
				card.GetComponent<GearCard>().SetCardData(m_Gears[i], GearCard.CALL_TYPE.NONE);
			}
			card.name = i.ToString();
			card.transform.localPosition = GetSlotPos(i);
			m_Cards.Add(card);
		}
	}

	// Without reported positions, cards stand in rows of six.
	private Vector3 GetSlotPos(int index)
	{
		if (m_SlotPos != null && index < m_SlotPos.Length)
			return m_SlotPos[index];
		return new Vector3((index % 6 - 2.5f) * 150f, (index / 6) * -200f, -1f);
	}

	public void OnSelectSlot(string name)
	{
		int index = int.Parse(name);
		if (m_bHeroGacha && index < m_Heroes.Count)
			UIMng.SELF.ShowHeroGachaInfo(m_Heroes[index].iHandle);
		else if (!m_bHeroGacha && index < m_Gears.Count)
			UIMng.SELF.ShowGearDetail(m_Gears[index]);
	}

	private void ClearCards()
	{
		foreach (GameObject card in m_Cards)
			NGUITools.Destroy(card);
		m_Cards.Clear();
	}

	private void OnClose()
	{
		UIMng.SELF.HideHeroGacha();
	}
}
