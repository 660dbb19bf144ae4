using UnityEngine;

/// <summary>
/// Detail panel for one hero: card, stats and skills, with buttons into the hero manage screen
/// (level, skill, enchant, evolution). In venture mode (a hero seen from a venture or a friend)
/// the buttons are hidden. The hero twin of PanelGearDetail.
/// </summary>
public class HeroDetail : MonoBehaviour
{
	private Transform m_PanelBack;
	private Transform m_PanelButton;
	private Transform m_PanelInfo;

	private HeroData m_HeroData;
	private bool m_bVenture;

	public void InitControl(HeroData table, bool bVenture)
	{
		m_bVenture = bVenture;
		InitControl(table);
	}

	public void InitControl(HeroData table)
	{
		m_HeroData = table;

		m_PanelBack = transform.FindChild("PanelBack");
		m_PanelButton = transform.FindChild("PanelButton");
		m_PanelInfo = transform.FindChild("PanelInfo");

		SetHeroData();
		SetButton();
	}

	private void SetHeroData()
	{
		m_PanelInfo.GetComponent<HeroCardMaker>().showCard(m_HeroData);

		m_PanelInfo.FindChild("Label_HeroName").GetComponent<UILabel>().text = m_HeroData.m_HeroXML.strHeroName;
		m_PanelInfo.FindChild("Label_AtkPower").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(m_HeroData.GetHeroAtkPower());

		m_PanelInfo.FindChild("Label_Stat1").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1006);
		m_PanelInfo.FindChild("Label_Stat2").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1680);
		m_PanelInfo.FindChild("Label_Stat3").GetComponent<UILabel>().text = StringMng.GetInstance().Get(StringID.ATTACK);
		m_PanelInfo.FindChild("Label_Stat4").GetComponent<UILabel>().text = StringMng.GetInstance().Get(StringID.DEFENSE);
		m_PanelInfo.FindChild("Label_Stat5").GetComponent<UILabel>().text = StringMng.GetInstance().Get(StringID.CRIT_BLANK);
		m_PanelInfo.FindChild("Label_Stat6").GetComponent<UILabel>().text = StringMng.GetInstance().Get(StringID.MOVE_SPEED);

		// Level as current over maximum, e.g. "12/40".
		m_PanelInfo.FindChild("Label_Value1").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(m_HeroData.iLV, "/", m_HeroData.GetHeroXml().iMaxLv);
		m_PanelInfo.FindChild("Label_Value2").GetComponent<UILabel>().text = ((int)m_HeroData.fMAXHP).ToString();
		m_PanelInfo.FindChild("Label_Value3").GetComponent<UILabel>().text = ((int)m_HeroData.fAP).ToString();
		m_PanelInfo.FindChild("Label_Value4").GetComponent<UILabel>().text = m_HeroData.GetHeroDefense().ToString();
		m_PanelInfo.FindChild("Label_Value5").GetComponent<UILabel>().text = ((int)m_HeroData.fCriticalrating).ToString();
		m_PanelInfo.FindChild("Label_Value6").GetComponent<UILabel>().text = m_HeroData.GetMoveSpeedDescription();

		// The hero skill always exists; the user (player) skill only for heroes that carry one.
		Transform skill = transform.FindChild("PanelSkill");
		skill.FindChild("Label_SkillName").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(SkillTable.GetInstance().GetSkillName(m_HeroData.iSkillID), " Lv.", m_HeroData.iSkillLv);
		skill.FindChild("Label_SkillDesc").GetComponent<UILabel>().text = SkillTable.GetInstance().GetSkillDesc(m_HeroData.iSkillID, m_HeroData.iSkillLv);

		Transform userSkill = transform.FindChild("PanelUserSkill");
		userSkill.gameObject.SetActive(m_HeroData.iUserSkillID > 0);
		if (m_HeroData.iUserSkillID > 0)
		{
			userSkill.FindChild("Label_SkillName").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(SkillTable.GetInstance().GetSkillName(m_HeroData.iUserSkillID), " Lv.", m_HeroData.iUserSkillLv);
			userSkill.FindChild("Label_SkillDesc").GetComponent<UILabel>().text = SkillTable.GetInstance().GetSkillDesc(m_HeroData.iUserSkillID, m_HeroData.iUserSkillLv);
		}
	}

	private void SetButton()
	{
		SetMessage(m_PanelBack.FindChild("Button_Back"), "OnBack");

		// Outside ventures each button shows only once the player has opened that feature.
		m_PanelButton.gameObject.SetActive(!m_bVenture);
		SetMessage(m_PanelButton.FindChild("Button_LvUp"), "OnLevelUp");
		SetMessage(m_PanelButton.FindChild("Button_Skill"), "OnSkill");
		SetMessage(m_PanelButton.FindChild("Button_Enchant"), "OnEnchant");
		SetMessage(m_PanelButton.FindChild("Button_Evolution"), "OnEvolution");

		m_PanelButton.FindChild("Button_LvUp").gameObject.SetActive(PlayerData.CURRENTPLAYER.IsHeroLvUpAble());
		m_PanelButton.FindChild("Button_Skill").gameObject.SetActive(PlayerData.CURRENTPLAYER.IsSkillUpAble());
		m_PanelButton.FindChild("Button_Enchant").gameObject.SetActive(PlayerData.CURRENTPLAYER.IsEnchantAble());
		m_PanelButton.FindChild("Button_Evolution").gameObject.SetActive(PlayerData.CURRENTPLAYER.IsEvolutionAble());

		m_PanelButton.FindChild("Button_LvUp").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1141);
		m_PanelButton.FindChild("Button_Enchant").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1859);
		m_PanelButton.FindChild("Button_Evolution").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1370);
	}

	private void SetMessage(Transform button, string functionName)
	{
		button.GetComponent<UIButtonMessage>().target = gameObject;
		button.GetComponent<UIButtonMessage>().functionName = functionName;
	}

	/// <summary>
	/// The list and this panel close before the manage screen opens; DETAIL makes the manage
	/// screen bring them back when it closes.
	/// </summary>
	private void ShowManage(PanelHeroManage.MANAGE_TAB tab)
	{
		UIMng.SELF.HideHeroInfo();
		UIMng.SELF.HideHeroDetail();
		UIMng.SELF.ShowHeroManage(tab, m_HeroData, PanelHeroManage.CALL_TYPE.DETAIL);
	}

	void OnLevelUp()
	{
		ShowManage(PanelHeroManage.MANAGE_TAB.LEVEL);
	}

	void OnSkill()
	{
		ShowManage(PanelHeroManage.MANAGE_TAB.SKILL);
	}

	void OnEnchant()
	{
		ShowManage(PanelHeroManage.MANAGE_TAB.ENCHANT);
	}

	void OnEvolution()
	{
		ShowManage(PanelHeroManage.MANAGE_TAB.EVOLUTION);
	}

	void OnBack()
	{
		UIMng.SELF.HideHeroDetail();
	}

	/// <summary>
	/// Called when a hero changed; only the hero on show is redrawn.
	/// </summary>
	public void UpdateDetail(int handle)
	{
		if (m_HeroData != null && m_HeroData.iHandle == handle)
		{
			// Heroes of other players are not in HeroMng; those keep the data they came with.
			HeroData hero = HeroMng.GetInstance().GetHeroInfoHandle(handle);
			if (hero != null)
				m_HeroData = hero;
			SetHeroData();
		}
	}

	public void RefreshData()
	{
		if (m_HeroData != null)
			UpdateDetail(m_HeroData.iHandle);
	}
}
