using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// First step before an attack: the player puts heroes into the attack slots (they are the ones
/// that enter the target's building, Deck) and sees the stamina the attack will cost. A tap on a
/// free hero puts it into the first empty slot (CS_ATK_INSERT), a tap on a slot takes its hero out
/// (CS_ATK_POP); the replies update the heroes and the slots. Next asks for the support heroes,
/// which opens AttackSupportUI and closes this panel.
/// </summary>
public class PanelAttackBatch : GeneralBehaviour
{
	public enum SLOT_STATUS
	{
		INSERT,		// the hero went into the slot
		POP,		// the hero left the slot
	}

	public const int SLOT_MAX = 5;

	private AttackSupportUI.Type m_Type = AttackSupportUI.Type.NONE;
	private Transform m_PanelSlot;
	private Transform m_Grid;
	private HeroData[] m_Slots = new HeroData[SLOT_MAX];

	void Awake()
	{
		m_PanelSlot = transform.FindChild("PanelSlot");
		m_Grid = transform.FindChild("PanelList").FindChild("Grid");

		AddProtocolListener("SC_ATK_INSERT", new ProtocolHandler(OnAtkInsert));
		AddProtocolListener("SC_ATK_POP", new ProtocolHandler(OnAtkPop));
	}

	/// <summary>
	/// Reopened from the support step: the type of the attack in progress is kept.
	/// </summary>
	public void InitControl()
	{
		InitControl(AttackSupportUI.Type.KEEP);
	}

	public void InitControl(AttackSupportUI.Type type)
	{
		m_Type = (type == AttackSupportUI.Type.KEEP) ? AttackSupportUI.m_curType : type;
		AttackSupportUI.m_curType = m_Type;

		transform.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(m_Type == AttackSupportUI.Type.ATTACK ? 14001 : (m_Type == AttackSupportUI.Type.REVENGE ? 14003 : 14002));
		SetButton(transform.FindChild("Button_Next"), gameObject, "OnNext");
		SetButton(transform.FindChild("Button_Close"), gameObject, "OnClose");
		SetButton(transform.FindChild("Button_Help"), UIMng.SELF.gameObject, "ShowAtkSlotHelp");
		for (int i = 0; i < SLOT_MAX; i++)
			SetButton(m_PanelSlot.FindChild("Slot" + i), gameObject, "OnSlot");

		for (int i = 0; i < SLOT_MAX; i++)
			m_Slots[i] = null;
		foreach (HeroData hero in HeroMng.GetInstance().GetHeroList())
		{
			if (hero.iAtkslot >= 0 && hero.iAtkslot < SLOT_MAX)
				m_Slots[hero.iAtkslot] = hero;
		}
		RefreshSlots();
		RefreshList();
	}

	private void SetButton(Transform button, GameObject target, string functionName)
	{
		button.GetComponent<UIButtonMessage>().target = target;
		button.GetComponent<UIButtonMessage>().functionName = functionName;
	}

	/// <summary>
	/// Slot children are Slot0..Slot4, each with a Card (HeroCard) shown when a hero is in it and
	/// an Empty mark when not.
	/// </summary>
	private void RefreshSlots()
	{
		for (int i = 0; i < SLOT_MAX; i++)
		{
			Transform slot = m_PanelSlot.FindChild("Slot" + i);
			bool bHero = m_Slots[i] != null;
			slot.FindChild("Card").gameObject.SetActive(bHero);
			slot.FindChild("Empty").gameObject.SetActive(!bHero);
			if (bHero)
				HeroMng.GetInstance().SetHeroSlot(slot.FindChild("Card"), m_Slots[i]);
		}

		int need = HeroMng.GetInstance().GetAttackStamia();
		UILabel stamina = transform.FindChild("Label_Stamina").GetComponent<UILabel>();
		stamina.text = StringMng.GetInstance().SumString(PlayerData.CURRENTPLAYER.Stamina, "/", need);
		stamina.color = PlayerData.CURRENTPLAYER.Stamina < need ? Color.red : UIMng.NORMAL_LABEL_COLOR;
	}

	/// <summary>
	/// The heroes not in a slot, strongest first; each card is named by its hero handle and sends
	/// itself to OnSelectHero.
	/// </summary>
	private void RefreshList()
	{
		foreach (Transform child in m_Grid)
			Destroy(child.gameObject);

		List<HeroData> list = HeroMng.GetInstance().GetHeroList().FindAll(delegate(HeroData h) { return h.iAtkslot == -1; });
		HeroMng.GetInstance().RunSort(HeroMng.HERO_SORT.GRADE, list, false);
		foreach (HeroData hero in list)
		{
			GameObject card = NGUITools.AddChild(m_Grid.gameObject, UIMng.SELF.HeroCardObject);
			card.SetActive(true);
			card.name = hero.iHandle.ToString();
			card.GetComponent<HeroCard>().SetCardData(hero, CARD_TYPE.BUTTON);
			SetButton(card.transform, gameObject, "OnSelectHero");
		}
		m_Grid.GetComponent<UIGrid>().repositionNow = true;
		transform.FindChild("Label_NoHero").gameObject.SetActive(list.Count == 0);
	}

	void OnSelectHero(GameObject card)
	{
		int slot = System.Array.IndexOf(m_Slots, null);
		if (slot == -1)
		{
			MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1262));
			return;
		}
		CS_ATK_INSERT packet = new CS_ATK_INSERT(int.Parse(card.name), slot);
		ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_ATK_INSERT" });
	}

	/// <summary>
	/// Slot buttons send themselves; their name ends with the slot number.
	/// </summary>
	void OnSlot(GameObject slot)
	{
		int pos = int.Parse(slot.name.Substring("Slot".Length));
		if (m_Slots[pos] == null)
			return;
		CS_ATK_POP packet = new CS_ATK_POP(m_Slots[pos].iHandle, pos);
		ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_ATK_POP" });
	}

	/// <summary>
	/// SC_ATK_INSERT and SC_ATK_POP: HANDLE, POS and REASON, empty (or SUCC) when done. The hero
	/// takes its new slot whether or not the panel is still shown.
	/// </summary>
	private void OnAtkInsert(Hashtable packet)
	{
		HeroData hero = CheckAtkReply(packet);
		if (hero == null)
			return;
		int pos = int.Parse(packet["POS"].ToString());
		hero.iAtkslot = pos;
		UIMng.SELF.UpdateAttackArrange(pos, hero, SLOT_STATUS.INSERT);
	}

	private void OnAtkPop(Hashtable packet)
	{
		HeroData hero = CheckAtkReply(packet);
		if (hero == null)
			return;
		hero.iAtkslot = -1;
		UIMng.SELF.UpdateAttackArrange(int.Parse(packet["POS"].ToString()), hero, SLOT_STATUS.POP);
	}

	private HeroData CheckAtkReply(Hashtable packet)
	{
		string reason = packet["REASON"].ToString();
		if (reason.Length > 0 && reason != "SUCC")
		{
			MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1263));
			return null;
		}
		return HeroMng.GetInstance().GetHeroInfoHandle(int.Parse(packet["HANDLE"].ToString()));
	}

	public void UpdateAttackBatch(int slotNum, HeroData table, SLOT_STATUS stat)
	{
		if (slotNum < 0 || slotNum >= SLOT_MAX)
			return;
		if (stat == SLOT_STATUS.INSERT)
			m_Slots[slotNum] = table;
		else if (m_Slots[slotNum] == table)
			m_Slots[slotNum] = null;
		RefreshSlots();
		RefreshList();
	}

	/// <summary>
	/// An attack needs at least one hero in a slot.
	/// </summary>
	void OnNext()
	{
		if (System.Array.TrueForAll(m_Slots, delegate(HeroData h) { return h == null; }))
		{
			MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1261));
			return;
		}
		UIMng.SELF.ShowAttackSupport(m_Type);
	}

	void OnClose()
	{
		UIMng.SELF.HideAttackArrange();
	}
}
