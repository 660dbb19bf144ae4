using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Second step before an attack: the player may take one hero lent by a friend or by a helper
/// (another player who offers his hero) into the fight, or go without. UIMng opens it when the
/// helper list arrives (SC_ALL_HELPERS); Start stores the choice where PanelInvade reads it and
/// asks PanelInvade, through UIMng.AbleAttack, to start the attack of the current tab. A rented
/// hero can be bought from here too (HeroRentDetail).
/// </summary>
public class AttackSupportUI : GeneralBehaviour
{
	public enum Type
	{
		NONE,
		ATTACK,		// a PVE dungeon
		INVADE,		// a player from the target list
		REVENGE,	// a player who attacked this one
		KEEP,		// ShowAttackSupport only: leave m_curType as it is
	}

	/// <summary>
	/// A player who can lend a hero: his key, name and level, and the lent hero.
	/// </summary>
	public class SupportItem
	{
		public int key;
		public string name = string.Empty;
		public int Playerlevel;
		public int heroHandle;
		public int heroID;
		public int heroLevel;
		public int heroLimit;
		public int skillID;
		public int skillLevel;
		public bool IsFriend;
	}

	public static Type m_curType = Type.NONE;

	// Row template; rows are named by their index in m_Items.
	public GameObject m_SupportItemPrefab;

	private List<SupportItem> m_Items = new List<SupportItem>();
	private int m_SelectIndex = -1;
	private Transform m_Grid;
	private Transform m_HeroInfo;
	private Transform m_PanelRent;

	// The rent offer of SC_RENTALHERO: the hero and three (hours, crystal) choices.
	private HeroData m_RentHero;
	private int[] m_RentTime = new int[3];
	private int[] m_RentCost = new int[3];

	void Awake()
	{
		// Replies that no processor takes: the lent hero's details and the rent offer.
		AddProtocolListener("SC_HELPERHERO", new ProtocolHandler(OnHelperHero));
		AddProtocolListener("SC_RENTALHERO", new ProtocolHandler(OnRentalHero));
	}

	public void InitControl()
	{
		m_Grid = transform.FindChild("PanelList").FindChild("Grid");
		m_HeroInfo = transform.FindChild("PanelHeroInfo");
		m_PanelRent = transform.FindChild("PanelRent");
		m_SupportItemPrefab.SetActive(false);
		m_HeroInfo.gameObject.SetActive(false);
		m_PanelRent.gameObject.SetActive(false);

		SetButton(transform.FindChild("Button_Start"), "OnStart");
		SetButton(transform.FindChild("Button_Back"), "OnBack");
		SetButton(transform.FindChild("Button_Close"), "OnClose");
		SetButton(transform.FindChild("Button_Rent"), "OnRent");
		SetButton(m_HeroInfo.FindChild("Button_Close"), "OnCloseHeroInfo");
		SetButton(m_PanelRent.FindChild("Button_Close"), "OnCloseRent");
		for (int i = 0; i < m_RentTime.Length; i++)
			SetButton(m_PanelRent.FindChild("Option" + i), "OnRentOption");

		SetTitleText(m_curType);
	}

	private void SetButton(Transform button, string functionName)
	{
		button.GetComponent<UIButtonMessage>().target = gameObject;
		button.GetComponent<UIButtonMessage>().functionName = functionName;
	}

	public void SetTitleText(Type type)
	{
		int id = 14002;
		if (type == Type.ATTACK)
			id = 14001;
		else if (type == Type.REVENGE)
			id = 14003;
		transform.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(id);
	}

	/// <summary>
	/// Friends come first, then helpers; both lists carry the same keys (FKEY, FNAME, LV, HHANDLE,
	/// HID, HLV, LIMIT, SKID, SKLV). An entry without a hero (HHANDLE 0) can not lend one.
	/// </summary>
	public void SetData(ArrayList friend, ArrayList helper)
	{
		m_Items.Clear();
		AddItems(friend, true);
		AddItems(helper, false);

		foreach (Transform child in m_Grid)
			Destroy(child.gameObject);

		for (int i = 0; i < m_Items.Count; i++)
		{
			SupportItem item = m_Items[i];
			GameObject row = NGUITools.AddChild(m_Grid.gameObject, m_SupportItemPrefab);
			row.SetActive(true);
			row.name = i.ToString();
			row.transform.FindChild("Label_Name").GetComponent<UILabel>().text = item.name;
			row.transform.FindChild("Label_Level").GetComponent<UILabel>().text = StringMng.GetInstance().SumString("Lv.", item.Playerlevel);
			row.transform.FindChild("Sprite_Friend").gameObject.SetActive(item.IsFriend);
			row.transform.FindChild("Sprite_Select").gameObject.SetActive(false);
			HeroMng.GetInstance().SetHeroSlot(row.transform.FindChild("Card"),
				HeroMng.GetInstance().GetGuessHero(item.heroID, item.heroLevel, item.heroLimit, item.skillID, item.skillLevel));
			SetButton(row.transform.FindChild("Button_Select"), "OnSelect");
			SetButton(row.transform.FindChild("Button_Info"), "OnInfo");
		}
		m_Grid.GetComponent<UIGrid>().repositionNow = true;

		m_SelectIndex = -1;
		transform.FindChild("Label_Empty").gameObject.SetActive(m_Items.Count == 0);
	}

	private void AddItems(ArrayList list, bool bFriend)
	{
		if (list == null)
			return;
		foreach (Hashtable hash in list)
		{
			SupportItem item = new SupportItem();
			item.key = int.Parse(hash["FKEY"].ToString());
			item.name = hash["FNAME"].ToString();
			item.Playerlevel = int.Parse(hash["LV"].ToString());
			item.heroHandle = int.Parse(hash["HHANDLE"].ToString());
			item.heroID = int.Parse(hash["HID"].ToString());
			item.heroLevel = int.Parse(hash["HLV"].ToString());
			item.heroLimit = int.Parse(hash["LIMIT"].ToString());
			item.skillID = int.Parse(hash["SKID"].ToString());
			item.skillLevel = int.Parse(hash["SKLV"].ToString());
			item.IsFriend = bFriend;
			if (item.heroHandle != 0)
				m_Items.Add(item);
		}
	}

	/// <summary>
	/// Row buttons send themselves; the row is their parent, named by its index. A second tap on
	/// the chosen row takes the choice back.
	/// </summary>
	void OnSelect(GameObject button)
	{
		int index = int.Parse(button.transform.parent.name);
		if (m_SelectIndex != -1)
			m_Grid.FindChild(m_SelectIndex.ToString()).FindChild("Sprite_Select").gameObject.SetActive(false);
		m_SelectIndex = (m_SelectIndex == index) ? -1 : index;
		if (m_SelectIndex != -1)
			m_Grid.FindChild(m_SelectIndex.ToString()).FindChild("Sprite_Select").gameObject.SetActive(true);
	}

	/// <summary>
	/// The details come back as SC_HELPERHERO; SocialMng builds the info and UIMng hands it to
	/// SetHeroInfo.
	/// </summary>
	void OnInfo(GameObject button)
	{
		SupportItem item = m_Items[int.Parse(button.transform.parent.name)];
		ConnectMng.GetInstance().SendPacket(new CS_HELPERHERO(item.heroHandle), new string[] { "SC_HELPERHERO" });
	}

	private void OnHelperHero(Hashtable packet)
	{
		SocialMng.GetInstance().SetAttackSupportHeroInfo(int.Parse(packet["ID"].ToString()), int.Parse(packet["LV"].ToString()),
			int.Parse(packet["SKLV"].ToString()), int.Parse(packet["Limit"].ToString()), int.Parse(packet["SKILL"].ToString()),
			int.Parse(packet["Grade"].ToString()));
	}

	public void SetHeroInfo(SocialMng.FriendHeroInfo inpo)
	{
		m_HeroInfo.gameObject.SetActive(true);
		HeroMng.GetInstance().SetHeroSlot(m_HeroInfo.FindChild("Card"), inpo);
		m_HeroInfo.FindChild("Label_Name").GetComponent<UILabel>().text = inpo.name;
		m_HeroInfo.FindChild("Label_Level").GetComponent<UILabel>().text = StringMng.GetInstance().SumString("Lv.", inpo.level);
		m_HeroInfo.FindChild("Label_SkillName").GetComponent<UILabel>().text = inpo.skillName;
		m_HeroInfo.FindChild("Label_SkillDesc").GetComponent<UILabel>().text = inpo.skillDesc;
	}

	void OnCloseHeroInfo()
	{
		m_HeroInfo.gameObject.SetActive(false);
	}

	/// <summary>
	/// The choice (none is a choice) goes to PanelInvade, then the attack of the open tab starts.
	/// The panel stays open until the fight begins or is refused.
	/// </summary>
	void OnStart()
	{
		SupportItem item = (m_SelectIndex == -1) ? new SupportItem() : m_Items[m_SelectIndex];
		PanelInvade.m_nSupportPlayerKey = item.key;
		PanelInvade.m_nSupportPlayerItem = item;
		AttackSelectUI.m_nSupportPlayerKey = item.key;
		AttackSelectUI.m_nSupportPlayer = item;
		AttackSelectUI.m_nInvasionPlayerKey = PanelInvade.m_targetPlayerId;

		// A started fight closes this panel; a refused one is closed by PanelInvade.
		RemoveListener("PVE_FIGHT_START_BACK");
		AddListener("PVE_FIGHT_START_BACK", new EventHandler(OnFightStart));
		UIMng.SELF.AbleAttack();
	}

	private void OnFightStart(EventData data)
	{
		RemoveListener("PVE_FIGHT_START_BACK");
		UIMng.SELF.HideAttackSupport();
	}

	/// <summary>
	/// Back to the arrange step; the arrange panel keeps the type of this attack.
	/// </summary>
	void OnBack()
	{
		UIMng.SELF.HideAttackSupport();
		UIMng.SELF.ShowAttackArrange();
	}

	void OnClose()
	{
		UIMng.SELF.HideAttackSupport();
	}

	void OnRent()
	{
		ConnectMng.GetInstance().SendPacket(new CS_RENTALHERO(), new string[] { "SC_RENTALHERO" });
	}

	/// <summary>
	/// SC_RENTALHERO: the hero offered for rent (ID, SKILL) and its three periods RTIMEn (hours)
	/// with their prices CRn (crystals).
	/// </summary>
	private void OnRentalHero(Hashtable packet)
	{
		m_RentHero = HeroMng.GetInstance().GetGuessHero(int.Parse(packet["ID"].ToString()), 1, 0, int.Parse(packet["SKILL"].ToString()), 1);
		m_PanelRent.gameObject.SetActive(true);
		HeroMng.GetInstance().SetHeroSlot(m_PanelRent.FindChild("Card"), m_RentHero);
		for (int i = 0; i < m_RentTime.Length; i++)
		{
			m_RentTime[i] = int.Parse(packet["RTIME" + (i + 1)].ToString());
			m_RentCost[i] = int.Parse(packet["CR" + (i + 1)].ToString());
			m_PanelRent.FindChild("Option" + i).FindChild("Label").GetComponent<UILabel>().text =
				StringMng.GetInstance().SumString(m_RentTime[i], "h / ", m_RentCost[i]);
		}
	}

	/// <summary>
	/// Option buttons are named Option0..2; the detail panel does the buying.
	/// </summary>
	void OnRentOption(GameObject button)
	{
		int i = int.Parse(button.name.Substring("Option".Length));
		m_PanelRent.gameObject.SetActive(false);
		UIMng.SELF.ShowHeroRentDetail(m_RentCost[i], m_RentTime[i], m_RentHero);
	}

	void OnCloseRent()
	{
		m_PanelRent.gameObject.SetActive(false);
	}
}
