/*
 * Shows one shop entry and turns clicks on it into purchase requests. InitControl or
 * InitControlVIP fills the labels and sprites from the ShopTable row for an item id and keeps that
 * row in m_ShopItem. One of them must run before OnSelect, Buy or ShowItemInfo read that row.
 * OnSelect asks the PanelNewShopUI four levels up to build an Options child, then routes its three
 * buttons back to OnBuy_1, OnBuy_10 and OnBuy_50 by method name. Buy checks crystal, gold and food
 * balances, shield rules and the purchase limit before sending one CS_BUY_ITEM packet.
 */
using UnityEngine;

public class ShopItemData : MonoBehaviour
{
	/// <summary>
	/// Cached in Awake; InitControl looks up the Label_Rest child through it, so it relies on Awake
	/// having run first.
	/// </summary>
	private Transform mTrans;
	public UILabel Label_Title;
	public UILabel Label_Desc1;
	public UILabel Label_Desc2;
	public UILabel Label_Cost;
	public UILabel Label_Already;
	public UISprite Sprite_Button;
	public UISprite Sprite_Item;
	public UISprite Sprite_Icon;
	public GameObject Button_Already;

	private int m_ItemID;
	public ShopTable.ShopItem m_ShopItem;
	
	/// <summary>
	/// Fixed sizes read out through Scale1 and Scale2; nothing in this class changes them.
	/// </summary>
	private Vector3 m_Scale1 = new Vector3(700.0f, 150.0f, 1.0f);
	private Vector3 m_Scale2 = new Vector3(700.0f, 263.0f , 1.0f);

	public Vector3 m_OptionsPos;
	
	private Transform m_Options;

	/// <summary>
	/// Purchase limit passed to InitControl; -1 means none, which hides Label_Rest and skips the
	/// limit check in Buy.
	/// </summary>
	private int mLimit = -1;
	
	#region 属性值
	public Vector3 Scale1
	{
		get
		{
			return m_Scale1;
		}
	}
	public Vector3 Scale2
	{
		get
		{
			return m_Scale2;
		}
	}
	#endregion

	// Use this for initialization
	void Awake () 
	{
		mTrans = transform;
	}
	
	public void InitControl(int itemID, int limit = -1)
	{
		m_ItemID = itemID;
		mLimit = limit;//限购个数
		
		m_ShopItem = ShopTable.GetInstance().GetShopItem(m_ItemID);
		
		Label_Title.text = m_ShopItem.strName;
		Label_Desc1.text = m_ShopItem.strExplain;
		
		// Only the first nonzero price is shown, checked crystal, then gold, then food; if all
		// three are zero the cost label and icon keep whatever they showed before.
		if (m_ShopItem.price[0] != 0)
		{//水晶购买
			Label_Cost.text = m_ShopItem.price[0].ToString();
			Sprite_Icon.spriteName = "icon_crystal";
		}
		else if (m_ShopItem.goldPrice[0] != 0)
		{
			Label_Cost.text = m_ShopItem.goldPrice[0].ToString();
			Sprite_Icon.spriteName = "icon_gold";
		}
		else if (m_ShopItem.foodPrice[0] != 0)
		{
			Label_Cost.text = m_ShopItem.foodPrice[0].ToString();
			Sprite_Icon.spriteName = "icon_food";
		}
		
		Sprite_Item.spriteName = m_ShopItem.strSprite;
		Sprite_Item.MakePixelPerfect();
		Sprite_Icon.color = Color.white;
		// Any limit other than -1 shows Label_Rest with string 19000 formatted with the limit.
		if(limit != -1)
		{
			mTrans.FindChild("Label_Rest").gameObject.SetActive(true);
			mTrans.FindChild("Label_Rest").GetComponent<UILabel>().text = StringMng.GetInstance().Get(19000,limit.ToString());
		}
		else
		{
			mTrans.FindChild("Label_Rest").gameObject.SetActive(false);
		}
	}


	public void InitControlVIP(int itemID)
	{
		m_ItemID = itemID;
		
		m_ShopItem = ShopTable.GetInstance().GetShopItem(m_ItemID);
		
		Label_Title.text = m_ShopItem.strName;
		Label_Desc1.text = m_ShopItem.strExplain;
		
		Label_Cost.text = m_ShopItem.price[0].ToString();
		
		Sprite_Item.spriteName = m_ShopItem.strSprite;
		
		// Three states: the entry's VIP level is in PanelNewShopUI.m_VIPList, or it is above the
		// player's VIP level, and both show the price icon; otherwise Button_Already replaces the
		// icon and shows string 2087.
		if(PanelNewShopUI.m_VIPList.Contains(m_ShopItem.iVipLv))
		{
			Button_Already.gameObject.SetActive(false);
			Sprite_Icon.gameObject.SetActive(true);
			Sprite_Icon.color = Color.white;
		}
		else if(m_ShopItem.iVipLv > VipMng.GetInstance().GetVIPLevel())
		{
			Button_Already.gameObject.SetActive(false);
			Sprite_Icon.gameObject.SetActive(true);
			Label_Cost.color = Color.white; 
			Sprite_Icon.color = Color.white;
		}
		else
		{
			Button_Already.gameObject.SetActive(true);
			Label_Already.text = StringMng.GetInstance().Get(2087);
			
			Sprite_Icon.gameObject.SetActive(false);

		}

	}
	
	void OnSelect()
	{
		// An Options child already present means the options are open for this entry, so a second
		// select does nothing.
		if (transform.FindChild("Options") != null)
			return;

		// Gear items and all others get different option panels; the item id is parsed from this
		// object's name, so the name must be a number, and the panel must sit on the fourth
		// ancestor.
		if (m_ShopItem.type == ShopTable.ITEM_TYPE.USE_GEAR)
		{
			transform.parent.parent.parent.parent.GetComponent<PanelNewShopUI>().ShowGearOptions(int.Parse(gameObject.name));
		}
		else
		{
			transform.parent.parent.parent.parent.GetComponent<PanelNewShopUI>().ShowItemOptions(int.Parse(gameObject.name));
		}
		// The panel call is expected to have created this Options child; the buttons are then
		// wired by name so UIButtonMessage sends their clicks to this object's OnBuy_ methods.
		m_Options = transform.FindChild("Options");

		m_Options.FindChild("Option_1").GetComponent<UIButtonMessage>().target = gameObject;
		m_Options.FindChild("Option_1").GetComponent<UIButtonMessage>().functionName = "OnBuy_1";
		m_Options.FindChild("Option_10").GetComponent<UIButtonMessage>().target = gameObject;
		m_Options.FindChild("Option_10").GetComponent<UIButtonMessage>().functionName = "OnBuy_10";
		m_Options.FindChild("Option_50").GetComponent<UIButtonMessage>().target = gameObject;
		m_Options.FindChild("Option_50").GetComponent<UIButtonMessage>().functionName = "OnBuy_50";

		// Same currency order as InitControl; each label shows the unit price times 1, 10 or 50,
		// so a gold price of 30 gives 30, 300 and 1500.
		if (m_ShopItem.price[0] != 0)
		{
			m_Options.FindChild("Option_1").FindChild("Icon").GetComponent<UISprite>().spriteName = "icon_crystal";
			m_Options.FindChild("Option_10").FindChild("Icon").GetComponent<UISprite>().spriteName = "icon_crystal";
			m_Options.FindChild("Option_50").FindChild("Icon").GetComponent<UISprite>().spriteName = "icon_crystal";
			m_Options.FindChild("Option_1").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(5050, m_ShopItem.price[0].ToString(), "1");
			m_Options.FindChild("Option_10").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(5050, (m_ShopItem.price[0] * 10).ToString(), "10");
			m_Options.FindChild("Option_50").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(5050, (m_ShopItem.price[0] * 50).ToString(), "50");
		}
		else if (m_ShopItem.goldPrice[0] != 0)
		{
			m_Options.FindChild("Option_1").FindChild("Icon").GetComponent<UISprite>().spriteName = "icon_gold";
			m_Options.FindChild("Option_10").FindChild("Icon").GetComponent<UISprite>().spriteName = "icon_gold";
			m_Options.FindChild("Option_50").FindChild("Icon").GetComponent<UISprite>().spriteName = "icon_gold";
			m_Options.FindChild("Option_1").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(5050, m_ShopItem.goldPrice[0].ToString(), "1");
			m_Options.FindChild("Option_10").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(5050, (m_ShopItem.goldPrice[0] * 10).ToString(), "10");
			m_Options.FindChild("Option_50").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(5050, (m_ShopItem.goldPrice[0] * 50).ToString(), "50");
		}
		else if (m_ShopItem.foodPrice[0] != 0)
		{
			m_Options.FindChild("Option_1").FindChild("Icon").GetComponent<UISprite>().spriteName = "icon_food";
			m_Options.FindChild("Option_10").FindChild("Icon").GetComponent<UISprite>().spriteName = "icon_food";
			m_Options.FindChild("Option_50").FindChild("Icon").GetComponent<UISprite>().spriteName = "icon_food";
			m_Options.FindChild("Option_1").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(5050, m_ShopItem.foodPrice[0].ToString(), "1");
			m_Options.FindChild("Option_10").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(5050, (m_ShopItem.foodPrice[0] * 10).ToString(), "10");
			m_Options.FindChild("Option_50").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(5050, (m_ShopItem.foodPrice[0] * 50).ToString(), "50");
		}
	}

	private void Buy(int num)
	{
		PlayerData kPlayer = PlayerData.CURRENTPLAYER;

		// The requested amount is scaled by the row's bundle count and each cost by that total:
		// count[0] = 2 and num = 10 give count 20, and with price[0] = 5 the crystal cost is 100.
		// A zero price makes that currency's check always pass.
		int count = m_ShopItem.count[0] * num;
		int crystalCost = m_ShopItem.price[0] * count;
		int goldCost = m_ShopItem.goldPrice[0] * count;
		int foodCost = m_ShopItem.foodPrice[0] * count;

		// Balances are checked crystal, then gold, then food; the first shortfall shows its notice
		// and ends the purchase. For gold and food the jump callback closes the store panel.
		if (kPlayer.CP < crystalCost)
		{
			UIMng.SELF.ShowNotEnoughCrystal();
			return;
		}
		else if (kPlayer.Gold < goldCost)
		{
			PanelResourceNotEnough.SetOnJump(() =>
			                                 {
				UIMng.SELF.HideStorePanel();
			}
			                                 );
			NotEnoughUIMng.SELF.ShowNotEnough(NotEnoughUIMng.NotEnough.Gold);
			return;
		}
		else if (kPlayer.Food < foodCost)
		{
			PanelResourceNotEnough.SetOnJump(() =>
			                                 {
				UIMng.SELF.HideStorePanel();
			}
			                                 );

			NotEnoughUIMng.SELF.ShowNotEnough(NotEnoughUIMng.NotEnough.Food);
			return;
		}

		// Each of the four shield ids sets PanelShield.ShieldType and asks the player data whether
		// that shield may be bought, passing a larger duration argument for each id; a refusal
		// shows message 2134 and stops. Other shield ids pass straight through.
		if (m_ShopItem.selltype == ShopTable.SELL_TYPE.SHIELD)
		{
			if (m_ShopItem.id == 50131)
			{
				PanelShield.ShieldType = ConstValueTable.VALUE_TYPE.BARRIER_ITEM1;
				if (!PlayerData.CURRENTPLAYER.isShieldBuy(6 * 3600))
				{
					MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(2134));
					return;
				}
			}
			else if (m_ShopItem.id == 50132)
			{
				PanelShield.ShieldType = ConstValueTable.VALUE_TYPE.BARRIER_ITEM2;
				if (!PlayerData.CURRENTPLAYER.isShieldBuy(12 * 3600))
				{
					MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(2134));
					return;
				}
			}
			else if (m_ShopItem.id == 50133)
			{
				PanelShield.ShieldType = ConstValueTable.VALUE_TYPE.BARRIER_ITEM3;
				if (!PlayerData.CURRENTPLAYER.isShieldBuy(24 * 3600))
				{
					MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(2134));
					return;
				}
			}
			else if (m_ShopItem.id == 50134)
			{
				PanelShield.ShieldType = ConstValueTable.VALUE_TYPE.BARRIER_ITEM4;
				if (!PlayerData.CURRENTPLAYER.isShieldBuy(7 * 24 * 3600))
				{
					MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(2134));
					return;
				}
			}
			
		}

		// Shields skip the limit; for other items a count above the limit shows message 19001 and
		// sends nothing.
		if (mLimit != -1 && mLimit < count && m_ShopItem.selltype != ShopTable.SELL_TYPE.SHIELD)
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(19001));
			return;
		}

		// The string array lists the reply names handed to ConnectMng together with the packet.
		CS_BUY_ITEM packet = new CS_BUY_ITEM(m_ShopItem.id, count);
		ConnectMng.GetInstance().SendPacket(packet,
		                                    new string[]
		                                    {
			"SC_BUY_ITEM",
			"SC_BUY_GEAR",
			"SC_BARRIER_ITEM"
		}
		                                    );
	}
	
	/// <summary>
	/// OnBuy_1, OnBuy_10 and OnBuy_50 are reached by name through the UIButtonMessage targets set
	/// in OnSelect, so renaming them breaks those buttons.
	/// </summary>
	private void OnBuy()
	{
		Buy(1);
	}

	private void OnBuy_1()
	{
		Buy(1);
	}
	
	private void OnBuy_10()
	{
		Buy(10);
	}

	private void OnBuy_50()
	{
		Buy(50);
	}

	/// <summary>
	/// Closes the confirmation on the ancestor PanelNewShopUI before buying 50 bundles.
	/// </summary>
	public void ConfirmBuy_50()
	{
		transform.parent.parent.parent.parent.GetComponent<PanelNewShopUI>().HideConfirm();

		Buy(50);
	}

	void ShowItemInfo()
	{
		// Only VIP, OTHER and GEAR sell types open the info tip; any other type ignores the call.
		if (m_ShopItem.selltype != ShopTable.SELL_TYPE.VIP 
			&& m_ShopItem.selltype != ShopTable.SELL_TYPE.OTHER 
			&& m_ShopItem.selltype != ShopTable.SELL_TYPE.GEAR)
			return;

		UIMng.SELF.ShowItemInfoTip(m_ShopItem.id);
	}
}
