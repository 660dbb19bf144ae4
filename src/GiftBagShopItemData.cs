/*
 * Drives one row of the gift-bag shop list. InitControl fills labels and sprites from the
 * ShopTable entry for an item ID and switches the row between a buy state and an already-bought
 * state. The OnBuy handlers then pass a quantity to Buy, which checks crystals or gold, applies
 * extra checks for some shield items and sends a CS_BUY_ITEM packet. Every method reads
 * m_ShopItem, so InitControl must run before any buy handler or ShowItemInfo.
 */
using UnityEngine;

public class GiftBagShopItemData : MonoBehaviour {

	public UILabel Label_Title, 
			Label_Desc1, 
			Label_Desc2, 
			Label_Cost, 
			Label_Already;
	public UISprite Sprite_Item,Sprite_Icon;
	public GameObject Button_Already;

	int 		m_ItemID;
	public ShopTable.ShopItem m_ShopItem;

	public Vector3	m_Scale1;
	public Vector3	m_OptionsPos;
	public Vector3	m_Scale2;

	/// <summary>
	/// limit is read only for USE_HERO items, where 0 shows the row as already bought. Every other
	/// item decides its state from the VIP checks below instead.
	/// </summary>
	public void InitControl(int itemID,int limit)
	{
		m_ItemID = itemID;

		m_ShopItem = ShopTable.GetInstance().GetShopItem(m_ItemID);
		
		Label_Title.text = m_ShopItem.strName;

		Label_Desc1.text = m_ShopItem.strExplain;
		
		Label_Cost.text = m_ShopItem.price[0].ToString();
		
		Sprite_Item.spriteName = m_ShopItem.strSprite;
		
		Sprite_Icon.MakePixelPerfect();

		if(m_ShopItem.type == ShopTable.ITEM_TYPE.USE_HERO)
		{
			if(limit == 0) // 구매완료
			{
				Button_Already.gameObject.SetActive(true);
				transform.FindChild("Button_Buy").gameObject.SetActive(false);
				Label_Already.text = StringMng.GetInstance().Get(2087);
				Sprite_Icon.gameObject.SetActive(false);
			}
			else
			{
				Button_Already.gameObject.SetActive(false);
				transform.FindChild("Button_Buy").gameObject.SetActive(true);
				Sprite_Icon.gameObject.SetActive(true);
				Label_Cost.color  = Color.white;
				Sprite_Icon.color = Color.white;				
			}		
		}
		else  // VIP상자
		{
			// There are three cases. If the item's VIP level is in PanelNewShopUI.m_VIPList, or it
			// is above the player's VIP level, Button_Already is hidden and the icon is shown.
			// Otherwise the row is shown as already bought and Button_Buy is hidden.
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
				Label_Cost.color  = Color.white;
				Sprite_Icon.color = Color.white;
			}
			else
			{
				Button_Already.gameObject.SetActive(true);
				transform.FindChild("Button_Buy").gameObject.SetActive(false);
				Label_Already.text = StringMng.GetInstance().Get(2087);
				Sprite_Icon.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// num multiplies both count and price. With count[0] = 5 and price[0] = 20, Buy(10) requests
	/// 50 units and needs 200 CP. A nonzero crystal price is checked against CP, and a zero one
	/// uses goldPrice[0] against Gold. Any failed check shows a message and returns before the
	/// packet is sent.
	/// </summary>
	void Buy(int num)
	{
		int itemCount = m_ShopItem.count[0] * num;

		if(m_ShopItem.price[0] != 0)
		{
			int nCount = m_ShopItem.price[0] * num;
			
			if(PlayerData.CURRENTPLAYER.CP < nCount)
			{
				UIMng.SELF.ShowNotEnoughCrystal();		
				
				return;
			}
		}
		else if(m_ShopItem.price[0] == 0)
		{
			int needgold = m_ShopItem.goldPrice[0] * num;
			
			if(PlayerData.CURRENTPLAYER.Gold < needgold)
			{			
				MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1128));
				
				return;
			}
		}

		if(m_ShopItem.selltype == ShopTable.SELL_TYPE.SHIELD)
		{
			// PanelShield.ShieldType is set before isShieldBuy is checked, so it stays changed
			// even when the purchase is refused.
			if(m_ShopItem.id == 50131)
			{
				PanelShield.ShieldType = ConstValueTable.VALUE_TYPE.BARRIER_ITEM1;
				
				if(!PlayerData.CURRENTPLAYER.isShieldBuy(21600))
				{
					MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(2134));
					return;
				}
			}
			else if(m_ShopItem.id == 50132)
			{
				PanelShield.ShieldType = ConstValueTable.VALUE_TYPE.BARRIER_ITEM2;

				if(!PlayerData.CURRENTPLAYER.isShieldBuy(43200))
				{
					MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(2134));
					return;
				}
			}
			else if(m_ShopItem.id == 50133)
			{	
				PanelShield.ShieldType = ConstValueTable.VALUE_TYPE.BARRIER_ITEM3;

				if(!PlayerData.CURRENTPLAYER.isShieldBuy(86400))
				{
					MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(2134));
					return;
				}
			}
			else if(m_ShopItem.id == 50134)
			{	
				PanelShield.ShieldType = ConstValueTable.VALUE_TYPE.BARRIER_ITEM4;

				if(!PlayerData.CURRENTPLAYER.isShieldBuy(604800))
				{
					MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(2134));
					return;
				}
			}
		}

		CS_BUY_ITEM data = new CS_BUY_ITEM(m_ShopItem.id, itemCount);

		// Besides the request, the call passes an array of reply packet names.
		ConnectMng.GetInstance().SendPacket(data,new string[]{"SC_BUY_ITEM", "SC_BUY_GEAR","SC_BARRIER_ITEM"});	
	}

	/// <summary>
	/// Maps VIP levels 1 to 10 onto consecutive string IDs 1892 to 1901, so level 3 gives string
	/// 1894. Any other level returns an empty string.
	/// </summary>
	string GetVipBoxNotice(int vipLv)
	{
		switch(vipLv)
		{
			case 1:
			{
				return StringMng.GetInstance().Get(1892);
			}
			case 2:
			{
				return StringMng.GetInstance().Get(1893);
			}
			case 3:
			{
				return StringMng.GetInstance().Get(1894);
			}
			case 4:
			{
				return StringMng.GetInstance().Get(1895);
			}
			case 5:
			{
				return StringMng.GetInstance().Get(1896);
			}
			case 6:
			{
				return StringMng.GetInstance().Get(1897);
			}
			case 7:
			{
				return StringMng.GetInstance().Get(1898);
			}
			case 8:
			{
				return StringMng.GetInstance().Get(1899);
			}
			case 9:
			{
				return StringMng.GetInstance().Get(1900);
			}
			case 10:
			{
				return StringMng.GetInstance().Get(1901);
			}
			default:
			{
				return "";
			}
		}
	}

	/// <summary>
	/// Among the buy handlers, only this one checks the VIP requirement. When the current VIP level
	/// is below iVipLv, it shows a message with the required level and does not buy.
	/// </summary>
	void OnBuy_1()
	{
		if(VipMng.GetInstance().GetCurrentVipLevel() < m_ShopItem.iVipLv)
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(28101, new string[] {m_ShopItem.iVipLv.ToString()}));
			
			return;
		}

		Buy(1);
	}

	void OnBuy_10()
	{
		Buy(10);
	}

	/// <summary>
	/// Walks four parents up to reach PanelNewShopUI and opens its confirm dialog with this object
	/// and the name ConfirmBuy_50. The cost shown is price[0] times 50.
	/// </summary>
	void OnBuy_50()
	{
		transform.parent.parent.parent.parent.GetComponent<PanelNewShopUI>().ShowConfirm( gameObject, "ConfirmBuy_50", 
			StringMng.GetInstance().Get(5051,new string[] {"50"}),
			StringMng.GetInstance().Get(5052, new string[] {(m_ShopItem.price[0] * 50).ToString() }),
			"icon_crystal");
	}

	/// <summary>
	/// The dialog is hidden before buying, so it closes even if Buy stops on a failed check.
	/// </summary>
	public void ConfirmBuy_50()
	{
		transform.parent.parent.parent.parent.GetComponent<PanelNewShopUI>().HideConfirm();
		Buy(50);
	}

	/// <summary>
	/// The info tip is shown only for the VIP and OTHER sell types. Every other sell type returns
	/// without doing anything.
	/// </summary>
	void ShowItemInfo()
	{
		if(m_ShopItem.selltype != ShopTable.SELL_TYPE.VIP && m_ShopItem.selltype != ShopTable.SELL_TYPE.OTHER)
			return;

		UIMng.SELF.ShowItemInfoTip(m_ShopItem.id);
	}
}
