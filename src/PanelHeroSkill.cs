/*
 * Runs a Unity panel that levels up one of a hero's two skills: the hero skill (iSkillID,
 * iSkillLv) or the user skill (iUserSkillID, iUserSkillLv), chosen by m_bIsHeroSkill. InitControl
 * caches child transforms and points the buttons at this object. It then either shows a max-level
 * notice or calls SetHeroInfo, which reloads item counts and runs SetSkillInfo to fetch the
 * current level's cost, apply the VIP discount and refresh every label. The UseItem toggle, held
 * as m_Check's active state, adds the rate item's bonus to the shown success rate and is sent with
 * the request. OnConfirm checks max level, food, gold and enchant items in that order before
 * SendSkill sends CS_HERO_SK_UP. The handlers read m_Cost, m_VipCost and the cached item counts,
 * so SetSkillInfo or ItemRecount must have run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelHeroSkill : MonoBehaviour
{
	/// <summary>
	/// Item whose stock is compared with m_Cost.itemCost; its ItemTable iTemp value adds to the
	/// success rate while the check is on.
	/// </summary>
	private readonly int RATE_ITEM_ID = 50030;
	/// <summary>
	/// Item counted against m_Cost.materialCount. m_SelectHandle must equal it for OnConfirm to
	/// reach SendSkill.
	/// </summary>
	private readonly int ENCHANT_ITEM_ID = 50041;
	private Vector3 m_Vec = Vector3.zero;
	private GameObject m_EnchantCard;
	private HeroData m_HeroData;
	/// <summary>
	/// Holds only the VIP-discounted gold and food costs. OnConfirm compares these, not m_Cost,
	/// with the player's resources.
	/// </summary>
	private SkillEvolutionCost m_VipCost = new SkillEvolutionCost();
	private Transform m_PanelBack;
	private Transform m_PanelInfo;
	private Transform m_PanelResource;
	private GameObject m_Check;
	private GameObject m_SkillChange;
	/// <summary>
	/// Base cost row for the shown skill's current level. ShowTopHeroSkillNotice sets it to null,
	/// and ItemRecount checks for that.
	/// </summary>
	private SkillEvolutionCost m_Cost;
	private int m_RateItemCount;
	private int m_EnchantItemCount;
	/// <summary>
	/// Set only by InitControl when the skill is not at max. It lets the first SetSkillInfo call
	/// switch once to the user skill, then clears itself.
	/// </summary>
	private bool m_AutoChange;
	/// <summary>
	/// True selects the hero skill fields, false the user skill fields. OnChange flips it, and
	/// InitControl resets it to true.
	/// </summary>
	public bool m_bIsHeroSkill = true;
	/// <summary>
	/// When it equals ENCHANT_ITEM_ID, SendSkill sends a true flag and resets m_iDeleteHandle to
	/// -1. Otherwise it copies this value into m_iDeleteHandle and sends false.
	/// </summary>
	private int m_SelectHandle = 50041;
	private List<Transform> m_StuffList = new List<Transform>();
	private int m_iDeleteHandle = -1;

	/// <summary>
	/// Label_CostNotice sits at Pos_1 while the shortage notice is shown and at Pos_2 otherwise.
	/// </summary>
	public Vector3 m_Card_Cost_Notice_Pos_1;
	public Vector3 m_Card_Cost_Notice_Pos_2;

	/// <summary>
	/// These are static, so every instance shares them and each InitControl call overwrites them.
	/// m_FxPos takes a world position; the other three take local positions.
	/// </summary>
	public static Vector3 m_StartPos;
	public static Vector3 m_MiddlePos;
	public static Vector3 m_EndPos;
	public static Vector3 m_FxPos;

	/// <summary>
	/// Suffix appended to the rate label. It is empty when the VIP skill-up rate is 0.
	/// </summary>
	private string m_strVip;

	public void InitControl(HeroData table)
	{
		// Built once per InitControl. The emptiness test reads the skill-up rate, while the
		// inserted value is the VIP enchant rate.
		m_strVip = VipMng.GetInstance().GetVipHeroSkillUpRate() == 0 ? 
			string.Empty : StringMng.GetInstance().Get(1947, VipMng.GetInstance().GetCurrentVipLevel().ToString(), VipMng.GetInstance().GetVipHeroEnchantRate().ToString());
		m_FxPos = transform.FindChild("FxPos").position;
		m_StartPos = transform.FindChild("StartVec").localPosition;
		m_MiddlePos = transform.FindChild("MiddleVec").localPosition;
		m_EndPos = transform.FindChild("EndVec").localPosition;

		m_HeroData = table;
		m_bIsHeroSkill = true;

		m_PanelBack = transform.FindChild("PanelBack");
		m_PanelInfo = transform.FindChild("PanelInfo");
		m_PanelResource = transform.FindChild("PanelResource");
		// Whether this sprite is active is the "use rate item" flag. SetSuccessRate, ResetCheck,
		// OnUseItem and SendSkill all read it, so it starts inactive (item not used).
		m_Check = m_PanelResource.FindChild("UseItem").FindChild("Sprite_Check").gameObject;
		m_SkillChange = m_PanelInfo.FindChild("Button_Change").gameObject;
		m_EnchantCard = m_PanelResource.FindChild("PanelEnchantItem").gameObject;

		m_Check.SetActive(false);

		m_Vec.y = 27;
		m_Vec.z = -100;

		// Must be assigned before SetHeroInfo or ShowTopHeroSkillNotice, because both write to it.
		Label_Desc = m_PanelInfo.FindChild("Label_Desc").GetComponent<UILabel>();

		SetStaticLabel();
		SetButton();

		// If IsMaxSkill is true, the hero skill's max notice is shown. Otherwise m_AutoChange is
		// raised first, so SetSkillInfo can fall over to the user skill when the hero skill is at
		// max.
		if (table.IsMaxSkill())
		{
			ShowTopHeroSkillNotice(table);
		}
		else
		{
			m_AutoChange = true;
			SetHeroInfo(table);
		}
	}

	/// <summary>
	/// Writes the have/need notice with the red colour code as a hex string and moves it to Pos_1.
	/// HideNoCardNotice does the same with green and Pos_2 and hides Label_NoCard.
	/// </summary>
	private void ShowNoCardNotice()
	{
		m_EnchantCard.transform.FindChild("Label_CostNotice").GetComponent<UILabel>().text = StringMng.GetInstance().Get(5044, UIMng.INT_RED.ToString("X"), m_EnchantItemCount.ToString(), m_Cost.materialCount.ToString());
		m_EnchantCard.transform.FindChild("Label_CostNotice").localPosition = m_Card_Cost_Notice_Pos_1;
		m_EnchantCard.transform.FindChild("Label_NoCard").gameObject.SetActive(true);
	}

	private void HideNoCardNotice()
	{
		m_EnchantCard.transform.FindChild("Label_CostNotice").GetComponent<UILabel>().text = StringMng.GetInstance().Get(5044, UIMng.INT_GREEN.ToString("X"), m_EnchantItemCount.ToString(), m_Cost.materialCount.ToString());
		m_EnchantCard.transform.FindChild("Label_CostNotice").localPosition = m_Card_Cost_Notice_Pos_2;
		m_EnchantCard.transform.FindChild("Label_NoCard").gameObject.SetActive(false);
	}

	private void SetStaticLabel()
	{
		m_PanelBack.FindChild("Label_Condition").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1880);

		m_PanelResource.FindChild("Button_Confirm").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1721);
	}

	/// <summary>
	/// Item counts are refreshed before SetSkillInfo because its cost notice compares
	/// m_EnchantItemCount with the new cost.
	/// </summary>
	public void SetHeroInfo(HeroData table)
	{
		m_HeroData = table;
		m_EnchantItemCount = ShopTable.GetInstance().GetItemCount(ENCHANT_ITEM_ID);
		m_RateItemCount = ShopTable.GetInstance().GetItemCount(RATE_ITEM_ID);
		(m_PanelInfo.FindChild("PanelBaseCard") as Transform).GetComponent<HeroCardMaker>().showCard(m_HeroData);
		m_PanelInfo.FindChild("PanelBaseCard").FindChild("Label_AtkPower").GetComponent<UILabel>().text = m_HeroData.GetHeroAtkPower().ToString();

		SetSkillInfo();
		// During the tutorial, the gold and food costs in m_Cost are zeroed after SetSkillInfo,
		// and the labels show 0. m_VipCost was already computed inside SetSkillInfo and is not
		// touched here. OnEnchantItem then returns without opening the shop.
		if (NewTutorialMng.bRunning)
		{
			m_Cost.goldCost = 0;
			m_Cost.foodCost = 0;
			m_PanelResource.FindChild("Label_Gold").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.Gold), "/", Util.GetInstance().GetNumberFormat(m_Cost.goldCost));
			m_PanelResource.FindChild("Label_Food").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.Food), "/", Util.GetInstance().GetNumberFormat(m_Cost.foodCost));
			OnEnchantItem();
		}
		// Re-checks the rate item only if the toggle was left on from before.
		if (m_Check.activeInHierarchy)
		{
			ResetCheck();
		}
	}

	/// <summary>
	/// Shows a single maxed hero skill: the second name and level are blanked, the arrow and second
	/// icon are hidden, costs show "/0", the item toggle is disabled and the confirm button is
	/// enabled. m_Cost becomes null, so a later ItemRecount takes its early return.
	/// </summary>
	public void ShowTopHeroSkillNotice(HeroData table)
	{
		m_HeroData = table;
		m_Cost = null;
		m_EnchantItemCount = ShopTable.GetInstance().GetItemCount(ENCHANT_ITEM_ID);
		m_RateItemCount = ShopTable.GetInstance().GetItemCount(RATE_ITEM_ID);
		(m_PanelInfo.FindChild("PanelBaseCard") as Transform).GetComponent<HeroCardMaker>().showCard(m_HeroData);
		m_PanelInfo.FindChild("PanelBaseCard").FindChild("Label_AtkPower").GetComponent<UILabel>().text = m_HeroData.GetHeroAtkPower().ToString();
		m_PanelInfo.FindChild("Button_Change").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2084);
		m_PanelInfo.FindChild("Label_SkillName1").GetComponent<UILabel>().text = SkillTable.GetInstance().GetSkillName(m_HeroData.iSkillID);
		m_PanelInfo.FindChild("Label_SkillName2").GetComponent<UILabel>().text = string.Empty;
		m_PanelInfo.FindChild("Label_MaxValue").gameObject.SetActive(true);
		m_PanelInfo.FindChild("Label_MaxValue").GetComponent<UILabel>().text = StringMng.GetInstance().Get(5041);
		m_PanelInfo.FindChild("Label_SkillLevel1").GetComponent<UILabel>().text = "Lv." + m_HeroData.iSkillLv;
		m_PanelInfo.FindChild("Label_SkillLevel2").GetComponent<UILabel>().text = string.Empty;
		m_PanelInfo.FindChild("Sprite_Icon1").GetComponent<UISprite>().spriteName = SkillTable.GetInstance().GetSkillIcon(m_HeroData.iSkillID);
		Label_Desc.text = SkillTable.GetInstance().GetSkillDesc(m_HeroData.iSkillID, m_HeroData.iSkillLv);
		m_PanelInfo.FindChild("Sprite_Icon2").gameObject.SetActive(false);
		m_PanelInfo.FindChild("Sprite_Arrow").gameObject.SetActive(false);
		m_EnchantCard.transform.FindChild("Label_CostNotice").GetComponent<UILabel>().text = StringMng.GetInstance().Get(5044, UIMng.INT_GREEN.ToString("X"), m_EnchantItemCount.ToString(), 0.ToString());
		m_EnchantCard.transform.FindChild("Label_CostNotice").localPosition = m_Card_Cost_Notice_Pos_2;
		m_EnchantCard.transform.FindChild("Label_NoCard").gameObject.SetActive(false);
		m_PanelResource.FindChild("Label_Rate").gameObject.SetActive(false);
		m_PanelResource.FindChild("UseItem").FindChild("Sprite_Check").gameObject.SetActive(false);
		m_PanelResource.FindChild("VipDiscount").gameObject.SetActive(false);
		m_PanelResource.FindChild("UseItem").GetComponent<UIButtonMessage>().enabled = false;
		m_PanelResource.FindChild("Button_Confirm").GetComponent<UIButton>().isEnabled = true;
		m_PanelResource.FindChild("Label_Gold").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.Gold), "/0");
		m_PanelResource.FindChild("Label_Food").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.Food), "/0");
		m_RateItemCount = ShopTable.GetInstance().GetItemCount(RATE_ITEM_ID);
		m_EnchantItemCount = ShopTable.GetInstance().GetItemCount(ENCHANT_ITEM_ID);
		m_PanelResource.FindChild("UseItem").FindChild("Label_ItemCount").GetComponent<UILabel>().color = UIMng.ENABLE_GREEN_COLOR;
		m_PanelResource.FindChild("UseItem").FindChild("Label_ItemCount").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2007, m_RateItemCount.ToString(), 0.ToString());
	}

	/// <summary>
	/// Same display for a maxed user skill. This path leaves m_Cost, the enchant cost notice and
	/// the confirm button as they were.
	/// </summary>
	public void ShowTopPlayerSkillNotice(HeroData table)
	{
		m_HeroData = table;
		m_EnchantItemCount = ShopTable.GetInstance().GetItemCount(ENCHANT_ITEM_ID);
		m_RateItemCount = ShopTable.GetInstance().GetItemCount(RATE_ITEM_ID);
		(m_PanelInfo.FindChild("PanelBaseCard") as Transform).GetComponent<HeroCardMaker>().showCard(m_HeroData);
		m_PanelInfo.FindChild("PanelBaseCard").FindChild("Label_AtkPower").GetComponent<UILabel>().text = m_HeroData.GetHeroAtkPower().ToString();
		m_PanelInfo.FindChild("Button_Change").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2083);
		m_PanelInfo.FindChild("Label_SkillName1").GetComponent<UILabel>().text = SkillTable.GetInstance().GetSkillName(m_HeroData.iUserSkillID);
		m_PanelInfo.FindChild("Label_SkillName2").GetComponent<UILabel>().text = string.Empty;
		m_PanelInfo.FindChild("Label_MaxValue").gameObject.SetActive(true);
		m_PanelInfo.FindChild("Label_MaxValue").GetComponent<UILabel>().text = StringMng.GetInstance().Get(5041);
		m_PanelInfo.FindChild("Label_SkillLevel1").GetComponent<UILabel>().text = "Lv." + m_HeroData.iUserSkillLv;
		m_PanelInfo.FindChild("Label_SkillLevel2").GetComponent<UILabel>().text = string.Empty;
		m_PanelInfo.FindChild("Sprite_Icon1").GetComponent<UISprite>().spriteName = SkillTable.GetInstance().GetSkillIcon(m_HeroData.iUserSkillID);
		m_PanelInfo.FindChild("Sprite_Icon2").gameObject.SetActive(false);
		Label_Desc.text = SkillTable.GetInstance().GetSkillDesc(m_HeroData.iUserSkillID, m_HeroData.iUserSkillLv);
		m_PanelInfo.FindChild("Sprite_Arrow").gameObject.SetActive(false);
		m_PanelResource.FindChild("Label_Rate").gameObject.SetActive(false);
		m_PanelResource.FindChild("UseItem").FindChild("Sprite_Check").gameObject.SetActive(false);
		m_PanelResource.FindChild("VipDiscount").gameObject.SetActive(false);
		m_PanelResource.FindChild("UseItem").GetComponent<UIButtonMessage>().enabled = false;
		m_PanelResource.FindChild("Label_Gold").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.Gold), "/0");
		m_PanelResource.FindChild("Label_Food").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.Food), "/0");
		m_RateItemCount = ShopTable.GetInstance().GetItemCount(RATE_ITEM_ID);
		m_EnchantItemCount = ShopTable.GetInstance().GetItemCount(ENCHANT_ITEM_ID);
		m_PanelResource.FindChild("UseItem").FindChild("Label_ItemCount").GetComponent<UILabel>().color = UIMng.ENABLE_GREEN_COLOR;
		m_PanelResource.FindChild("UseItem").FindChild("Label_ItemCount").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2007, m_RateItemCount.ToString(), 0.ToString());
	}

	/// <summary>
	/// Does nothing during the tutorial. If the toggle is on and fresh ShopTable stock no longer
	/// covers itemCost, it turns the toggle off. Either way it recomputes the rate.
	/// </summary>
	private void ResetCheck()
	{
		if (NewTutorialMng.bRunning)
			return;

		if (m_Check.activeInHierarchy)
		{
			if (m_Cost.itemCost > ShopTable.GetInstance().GetItemCount(RATE_ITEM_ID))
			{
				m_Check.SetActive(false);
			}
			SetSuccessRate();
		}
	}

	private UILabel Label_Desc;

	/// <summary>
	/// Order matters here. The branch first picks the skill and sets m_Cost, then the enchant
	/// notice, VIP costs and item labels are all derived from that m_Cost.
	/// </summary>
	private void SetSkillInfo()
	{
		int currentVip = VipMng.GetInstance().GetCurrentVipLevel();
		// A value of -1 hides the VipDiscount preview further down. Any other value shows costs at
		// that VIP level.
		int nextVip = VipMng.GetInstance().GetNextVipLevel(VipMng.PRIVILEGE.HERO_SKILL);
		m_PanelInfo.FindChild("Label_MaxValue").gameObject.SetActive(false);
		m_PanelInfo.FindChild("Sprite_Icon2").gameObject.SetActive(true);
		m_PanelInfo.FindChild("Sprite_Arrow").gameObject.SetActive(true);
		m_PanelResource.FindChild("Label_Rate").gameObject.SetActive(true);


		m_PanelResource.FindChild("UseItem").GetComponent<UIButtonMessage>().enabled = true;

		// These two boxes appear only when both skills are at max; which one appears depends on
		// the current selection.
		if (m_HeroData.IsHeroSkillMax() && m_bIsHeroSkill && m_HeroData.IsPlayerSkillMax())
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(5044));
		}
		if (m_HeroData.IsPlayerSkillMax() && !m_bIsHeroSkill && m_HeroData.IsHeroSkillMax())
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(5048));
		}
		// Example: m_bIsHeroSkill is true, the hero skill is at max and m_AutoChange is true. That
		// takes the else branch, which clears both flags and shows the user skill. With
		// m_AutoChange false, as after OnChange, the hero branch runs even at max.
		if (m_bIsHeroSkill && !m_HeroData.IsHeroSkillMax() ||
			m_bIsHeroSkill && !m_AutoChange)
		{

			m_PanelInfo.FindChild("Button_Change").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2084);
			m_PanelInfo.FindChild("Label_SkillName1").GetComponent<UILabel>().text = SkillTable.GetInstance().GetSkillName(m_HeroData.iSkillID);
			m_PanelInfo.FindChild("Label_SkillName2").GetComponent<UILabel>().text = SkillTable.GetInstance().GetSkillName(m_HeroData.iSkillID);
			m_PanelInfo.FindChild("Label_SkillLevel1").GetComponent<UILabel>().text = "Lv." + m_HeroData.iSkillLv;
			// The right column shows the same skill one level up; for example, Lv.3 next to Lv.4.
			m_PanelInfo.FindChild("Label_SkillLevel2").GetComponent<UILabel>().text = "Lv." + (m_HeroData.iSkillLv + 1);
			m_PanelInfo.FindChild("Sprite_Icon1").GetComponent<UISprite>().spriteName = SkillTable.GetInstance().GetSkillIcon(m_HeroData.iSkillID);
			m_PanelInfo.FindChild("Sprite_Icon2").GetComponent<UISprite>().spriteName = SkillTable.GetInstance().GetSkillIcon(m_HeroData.iSkillID);
			Label_Desc.text = SkillTable.GetInstance().GetSkillDesc(m_HeroData.iSkillID, m_HeroData.iSkillLv);

			// The cost is looked up by the current level alone, not by skill ID.
			m_Cost = HeroMng.GetInstance().GetSkillUpCost(m_HeroData.iSkillLv);
		}
		else
		{
			if (m_AutoChange)
			{
				m_AutoChange = false;
				m_bIsHeroSkill = false;
			}
			m_PanelInfo.FindChild("Button_Change").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2083);
			m_PanelInfo.FindChild("Label_SkillName1").GetComponent<UILabel>().text = SkillTable.GetInstance().GetSkillName(m_HeroData.iUserSkillID);
			m_PanelInfo.FindChild("Label_SkillName2").GetComponent<UILabel>().text = SkillTable.GetInstance().GetSkillName(m_HeroData.iUserSkillID);
			m_PanelInfo.FindChild("Label_SkillLevel1").GetComponent<UILabel>().text = "Lv." + m_HeroData.iUserSkillLv;
			m_PanelInfo.FindChild("Label_SkillLevel2").GetComponent<UILabel>().text = "Lv." + (m_HeroData.iUserSkillLv + 1);
			m_PanelInfo.FindChild("Sprite_Icon1").GetComponent<UISprite>().spriteName = SkillTable.GetInstance().GetSkillIcon(m_HeroData.iUserSkillID);
			m_PanelInfo.FindChild("Sprite_Icon2").GetComponent<UISprite>().spriteName = SkillTable.GetInstance().GetSkillIcon(m_HeroData.iUserSkillID);
			Label_Desc.text = SkillTable.GetInstance().GetSkillDesc(m_HeroData.iUserSkillID, m_HeroData.iUserSkillLv);

			m_Cost = HeroMng.GetInstance().GetSkillUpCost(m_HeroData.iUserSkillLv);
		}

		// Red when stock is short. For example, 2 held with 3 needed is red; 3 held is green.
		m_EnchantCard.transform.FindChild("Label_CostNotice").GetComponent<UILabel>().text = StringMng.GetInstance().Get(5044, (m_EnchantItemCount < m_Cost.materialCount ? UIMng.INT_RED : UIMng.INT_GREEN).ToString("X"), m_EnchantItemCount.ToString(), m_Cost.materialCount.ToString());
		m_EnchantCard.transform.FindChild("Label_NoCard").GetComponent<UILabel>().text = StringMng.GetInstance().Get(5045);
		m_EnchantCard.transform.FindChild("Button_Add").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(5046);

		// The discount is a multiplier applied before FloatToInt. For example, a gold cost of 1000
		// with a factor of 0.9 gives 900.
		m_VipCost.goldCost = Util.GetInstance().FloatToInt(m_Cost.goldCost * VipTable.GetInstance().GetHeroSkillUpDiscount(currentVip));
		m_VipCost.foodCost = Util.GetInstance().FloatToInt(m_Cost.foodCost * VipTable.GetInstance().GetHeroSkillUpDiscount(currentVip));

		// A cost label turns red only when the discounted cost exceeds the player's holdings; the
		// two labels are checked separately.
		if (m_VipCost.goldCost > PlayerData.CURRENTPLAYER.Gold)
		{
			m_PanelResource.FindChild("Label_Gold").GetComponent<UILabel>().color = Color.red;
		}
		else
		{
			m_PanelResource.FindChild("Label_Gold").GetComponent<UILabel>().color = UIMng.NORMAL_LABEL_COLOR;
		}

		if (m_VipCost.foodCost > PlayerData.CURRENTPLAYER.Food)
		{
			m_PanelResource.FindChild("Label_Food").GetComponent<UILabel>().color = Color.red;
		}
		else
		{
			m_PanelResource.FindChild("Label_Food").GetComponent<UILabel>().color = UIMng.NORMAL_LABEL_COLOR;
		}
		m_PanelResource.FindChild("Label_Gold").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.Gold), "/", Util.GetInstance().GetNumberFormat(m_VipCost.goldCost));
		m_PanelResource.FindChild("Label_Food").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(Util.GetInstance().GetNumberFormat(PlayerData.CURRENTPLAYER.Food), "/", Util.GetInstance().GetNumberFormat(m_VipCost.foodCost));

		if (nextVip == -1)
		{
			m_PanelResource.FindChild("VipDiscount").gameObject.SetActive(false);
		}
		else
		{
			m_PanelResource.FindChild("VipDiscount").gameObject.SetActive(true);
			m_PanelResource.FindChild("VipDiscount").FindChild("Label_VipLevel").GetComponent<UILabel>().text = StringMng.GetInstance().Get(5034, nextVip.ToString());
			// Previews the gold and food costs at the next VIP level, using the same formula as
			// the current discount.
			m_PanelResource.FindChild("VipDiscount").FindChild("Label_VipGoldCost").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(Util.GetInstance().FloatToInt(m_Cost.goldCost * VipTable.GetInstance().GetHeroSkillUpDiscount(nextVip)));
			m_PanelResource.FindChild("VipDiscount").FindChild("Label_VipFoodCost").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(Util.GetInstance().FloatToInt(m_Cost.foodCost * VipTable.GetInstance().GetHeroSkillUpDiscount(nextVip)));
		}
		// ItemRecount needs the m_Cost set above. SetSuccessRate runs last because ItemRecount
		// refreshes the counts its caller logic depends on.
		ItemRecount();
		SetSuccessRate();
	}

	/// <summary>
	/// Adds the base rate, the item bonus if the toggle is on, and the VIP rate, then caps the sum
	/// at 100. Integer division truncates both per-mille style values. For example, succRate 455 →
	/// 45, item iTemp 200 → 20, VIP 5 gives 70% with the toggle and 50% without.
	/// </summary>
	private void SetSuccessRate()
	{
		int iTemp;

		if (m_Check.activeInHierarchy)
		{
			iTemp = (m_Cost.succRate / 10) + (ItemTable.GetInstance().GetItemByID(RATE_ITEM_ID).iTemp / 10) + VipMng.GetInstance().GetVipHeroSkillUpRate();
			if (iTemp > 100)
			{
				iTemp = 100;
			}
			m_PanelResource.FindChild("Label_Rate").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(StringMng.GetInstance().Get(1824), " : ", iTemp.ToString(), "%  ", m_strVip);
		}
		else
		{
			iTemp = (m_Cost.succRate / 10) + VipMng.GetInstance().GetVipHeroSkillUpRate();
			if (iTemp > 100)
			{
				iTemp = 100;
			}
			m_PanelResource.FindChild("Label_Rate").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(StringMng.GetInstance().Get(1824), " : ", iTemp.ToString(), "%  ", m_strVip);
		}
	}

	private void SetButton()
	{
		// Points each button's UIButtonMessage at this GameObject, so the messages they send reach
		// the handlers in this component.
		m_PanelResource.FindChild("Button_Confirm").GetComponent<UIButtonMessage>().target = gameObject;
		m_PanelResource.FindChild("UseItem").GetComponent<UIButtonMessage>().target = gameObject;
		m_SkillChange.GetComponent<UIButtonMessage>().target = gameObject;
	}

	/// <summary>
	/// The callback is kept in a static field and handed to PanelLuckNotEnough. Following that jump
	/// hides the hero manage and hero info panels.
	/// </summary>
	private static PanelLuckNotEnough.OnJump ie;

	/// <summary>
	/// There are three outcomes. A cost of 0 or less shows a message. Too few rate items opens the
	/// not-enough panel. Otherwise the toggle flips and the rate is recomputed.
	/// </summary>
	private void OnUseItem()
	{
		if (m_Cost.itemCost <= 0)
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(7007));
			return;
		}
		// Compares with the cached m_RateItemCount, which is only as fresh as the last SetHeroInfo
		// or ItemRecount.
		if (m_RateItemCount < m_Cost.itemCost)
		{
			ie = () =>
			{
				UIMng.SELF.HideHeroManage();
				UIMng.SELF.HideHeroInfo();
			};
			PanelLuckNotEnough.SetOnJump(ie);
			NotEnoughUIMng.SELF.ShowNotEnough(NotEnoughUIMng.NotEnough.Skill_Luck);
			return;
		}
		if (m_Check.activeInHierarchy)
		{
			m_Check.SetActive(false);
		}
		else
		{
			m_Check.SetActive(true);
		}
		SetSuccessRate();
	}

	private void OnAddCard()
	{
		UIMng.SELF.ShowMiniShop(ENCHANT_ITEM_ID, MiniItemShopUI.CALL_TYPE.PANEL_SKILL);
	}

	private static PanelResourceNotEnough.OnJump ig;
	private static PanelResourceNotEnough.OnJump ih;

	/// <summary>
	/// Its only action is opening the mini shop when enchant items are short and the tutorial is
	/// not running. With enough items it does nothing.
	/// </summary>
	private void OnEnchantItem()
	{
		if (m_EnchantItemCount < m_Cost.materialCount)
		{
			if (!NewTutorialMng.bRunning)
			{
				UIMng.SELF.ShowMiniShop(ENCHANT_ITEM_ID, MiniItemShopUI.CALL_TYPE.PANEL_SKILL);
			}
			return;
		}
	}

	/// <summary>
	/// The first failing check wins. Food is checked before gold, so a player short on both sees
	/// only the food panel.
	/// </summary>
	private void OnConfirm()
	{
		if (m_bIsHeroSkill && m_HeroData.IsHeroSkillMax())
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(5047));
			return;
		}
		if (!m_bIsHeroSkill && m_HeroData.IsPlayerSkillMax())
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(5048));
			return;
		}

		// Uses the discounted costs from the last SetSkillInfo call.
		if (m_VipCost.foodCost > PlayerData.CURRENTPLAYER.Food)
		{


			ih = () =>
			{
				UIMng.SELF.HideHeroManage();
				UIMng.SELF.HideHeroInfo();
			};
			PanelResourceNotEnough.SetOnJump(ih);
			NotEnoughUIMng.SELF.ShowNotEnough(NotEnoughUIMng.NotEnough.Food);
			return;
		}

		if (m_VipCost.goldCost > PlayerData.CURRENTPLAYER.Gold)
		{
			ig = () =>
			{
				UIMng.SELF.HideHeroManage();
				UIMng.SELF.HideHeroInfo();
			};
			PanelResourceNotEnough.SetOnJump(ig);
			NotEnoughUIMng.SELF.ShowNotEnough(NotEnoughUIMng.NotEnough.Gold);
			return;
		}

		if (m_Cost.materialCount > m_EnchantItemCount)
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(5049));
			return;
		}

		// This is the only path from OnConfirm to SendSkill; any other m_SelectHandle leaves the
		// click without effect.
		if (m_SelectHandle == ENCHANT_ITEM_ID)
		{
			SendSkill();
			return;
		}
	}

	/// <summary>
	/// Asks the parent's PanelHeroManage to save stats before sending, so the parent must carry
	/// that component. The packet carries the hero handle, m_SelectHandle, the selected skill ID,
	/// the toggle state and whether the enchant item is used. "SC_HERO_SK_UP" names the reply
	/// SendPacket is given.
	/// </summary>
	public void SendSkill()
	{
		transform.parent.GetComponent<PanelHeroManage>().SaveStat();
		if (m_SelectHandle == ENCHANT_ITEM_ID)
		{
			if (m_bIsHeroSkill)
			{
				m_iDeleteHandle = -1;
				CS_HERO_SK_UP pakcet = new CS_HERO_SK_UP(m_HeroData.iHandle, m_SelectHandle, m_HeroData.iSkillID, m_Check.activeInHierarchy, true);
				ConnectMng.GetInstance().SendPacket(pakcet, "SC_HERO_SK_UP");
			}
			else
			{
				m_iDeleteHandle = -1;
				CS_HERO_SK_UP pakcet = new CS_HERO_SK_UP(m_HeroData.iHandle, m_SelectHandle, m_HeroData.iUserSkillID, m_Check.activeInHierarchy, true);
				ConnectMng.GetInstance().SendPacket(pakcet, "SC_HERO_SK_UP");
			}
		}
		else
		{
			if (m_bIsHeroSkill)
			{
				m_iDeleteHandle = m_SelectHandle;
				CS_HERO_SK_UP pakcet = new CS_HERO_SK_UP(m_HeroData.iHandle, m_SelectHandle, m_HeroData.iSkillID, m_Check.activeInHierarchy, false);
				ConnectMng.GetInstance().SendPacket(pakcet, "SC_HERO_SK_UP");
			}
			else
			{
				m_iDeleteHandle = m_SelectHandle;
				CS_HERO_SK_UP pakcet = new CS_HERO_SK_UP(m_HeroData.iHandle, m_SelectHandle, m_HeroData.iUserSkillID, m_Check.activeInHierarchy, false);
				ConnectMng.GetInstance().SendPacket(pakcet, "SC_HERO_SK_UP");
			}
		}
		
		// Runs right after the packet is handed to ConnectMng, before any reply arrives.
		transform.parent.GetComponent<PanelHeroManage>().HideConfirm();
	}

	private void OnPurchase()
	{
		UIMng.SELF.ShowMiniShop(ENCHANT_ITEM_ID, MiniItemShopUI.CALL_TYPE.PANEL_SKILL);
	}

	/// <summary>
	/// After flipping the selection, a maxed target skill gets its max notice and returns early;
	/// only a non-max skill goes through SetSkillInfo and gets a new cost.
	/// </summary>
	private void OnChange()
	{
		//if 인첸을 안했으면 변경할 수 없는 문구 팝업
		if (m_HeroData.iUserSkillID == 0)
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(2056));
			return;
		}

		if (m_bIsHeroSkill)
		{
			m_bIsHeroSkill = false;
		}
		else
		{
			m_bIsHeroSkill = true;
		}


		if (m_bIsHeroSkill && m_HeroData.IsHeroSkillMax())
		{
			ShowTopHeroSkillNotice(m_HeroData);
			return;
		}
		if (!m_bIsHeroSkill && m_HeroData.IsPlayerSkillMax())
		{
			ShowTopPlayerSkillNotice(m_HeroData);
			return;
		}
		SetSkillInfo();
	}

	/// <summary>
	/// Re-reads both stocks from ShopTable. With m_Cost null it only writes the enchant notice with
	/// 0 needed. Otherwise it colours the rate item count red when short and shows or hides the
	/// enchant shortage notice. It ends with the have/need text, such as 1 held against 2 needed.
	/// </summary>
	public void ItemRecount()
	{
		m_RateItemCount = ShopTable.GetInstance().GetItemCount(RATE_ITEM_ID);
		m_EnchantItemCount = ShopTable.GetInstance().GetItemCount(ENCHANT_ITEM_ID);
		if (m_Cost == null)
		{
			m_EnchantCard.transform.FindChild("Label_CostNotice").GetComponent<UILabel>().text = StringMng.GetInstance().Get(5044, UIMng.INT_GREEN.ToString("X"), m_EnchantItemCount.ToString(), 0.ToString());
			return;
		}
		if (m_RateItemCount < m_Cost.itemCost)
		{
			m_PanelResource.FindChild("UseItem").FindChild("Label_ItemCount").GetComponent<UILabel>().color = Color.red;
		}
		else
		{
			m_PanelResource.FindChild("UseItem").FindChild("Label_ItemCount").GetComponent<UILabel>().color = UIMng.ENABLE_GREEN_COLOR;
		}

		if (m_EnchantItemCount < m_Cost.materialCount)
		{
			ShowNoCardNotice();
		}
		else
		{
			HideNoCardNotice();
		}

		m_PanelResource.FindChild("UseItem").FindChild("Label_ItemCount").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2007, m_RateItemCount.ToString(), m_Cost.itemCost.ToString());
	}
}
