/*
 * Shows one ShopTable item with the owned count against the count the item table requires, and
 * sends a use request when enough are held. InitControl must run first, since it stores the row
 * and id that OnUseItem and CheckCanUse read.
 */
using UnityEngine;

public class SoulItemData : MonoBehaviour
{
	public UILabel Label_Title;
	public UILabel Label_Desc1;
	public UILabel Label_Desc2;
	public UILabel Label_Use;
	public UISprite Sprite_Icon;
	public GameObject Button_Use;

	private int m_ItemID;
	private ShopTable.ShopItem m_ShopItem;
	
	public void InitControl(int itemID)
	{
		m_ItemID = itemID; 
		
		name = itemID.ToString(); 
		
		m_ShopItem = ShopTable.GetInstance().GetShopItem(m_ItemID);
		
		Label_Desc1.text = m_ShopItem.strExplain;
		// The grade colour comes from the id's offset modulo 6, so ids 50199 and 50205 both map to
		// grade 2.
		string strColor = HeroMng.GetInstance().GetGradeColor((HeroMng.HERO_GRADE)((itemID - 50197) % 6));
		Label_Title.text = strColor + m_ShopItem.strName;
		
		int ownedCount = ShopTable.GetInstance().GetItemCount(itemID);
		ItemTable.Item item = ItemTable.GetInstance().GetItemByID(m_ItemID);
		
		Label_Desc2.text = StringMng.GetInstance().SumString("(", ownedCount, "/", item.iTemp, ")");
		// The count turns red only when fewer are owned than required; this method never sets any
		// other colour.
		if( ownedCount < item.iTemp)
		{
			Label_Desc2.color = Color.red;
		}
		
		if (m_ShopItem.type == ShopTable.ITEM_TYPE.USE_HEROINFO)
		{
			Label_Use.text = StringMng.GetInstance().Get(1165);
		}	
		else if (m_ShopItem.type == ShopTable.ITEM_TYPE.USE_GEARSOUL)
		{
			Label_Use.text = StringMng.GetInstance().Get(1905);
		}
		else
		{
			Label_Use.text = StringMng.GetInstance().Get(1181);
		}
		
		
		Sprite_Icon.spriteName = m_ShopItem.strSprite;
	}
	
	/// <summary>
	/// True when the owned count reaches the required iTemp, the same test InitControl uses for the
	/// red count.
	/// </summary>
	private bool CheckCanUse()
	{
		ItemTable.Item item = ItemTable.GetInstance().GetItemByID(m_ItemID);
		if (ShopTable.GetInstance().GetItemCount(m_ItemID) >= item.iTemp)
			return true;
		else
		{
			return false;
		}
	}
	
	void OnUseItem()
	{
		// When short, only hero-info and gear-soul types show a not-enough notice whose jump
		// closes their info panel; other types do nothing.
		if (!CheckCanUse())
		{
			if (m_ShopItem.type == ShopTable.ITEM_TYPE.USE_HEROINFO)
			{
				PanelChipNotEnough.SetOnJump(() =>
				                             {
					UIMng.SELF.HideHeroInfo();
				}
				);
				NotEnoughUIMng.SELF.ShowNotEnough(NotEnoughUIMng.NotEnough.Soul);
			}
			else if (m_ShopItem.type == ShopTable.ITEM_TYPE.USE_GEARSOUL)
			{
				PanelChipNotEnough.SetOnJump(() =>
				                             {
					UIMng.SELF.HideGearInfo();
				}
				);
				NotEnoughUIMng.SELF.ShowNotEnough(NotEnoughUIMng.NotEnough.Part);
			}
		}
		else
		{
			// Uses one item; the array names the replies handed to ConnectMng with the packet.
			CS_USE_ITEM_PART packet = new CS_USE_ITEM_PART(m_ItemID, 1);
			ConnectMng.GetInstance().SendPacket(packet, 
			                                    new string[]
			                                    {
				"SC_USE_ITEM", 
				"SC_RANDOMBOX",
				"SC_ITEMTOCR",
				"SC_BUY_GEAR",
				"SC_USE_ITEM_FAILGOLD",
				"SC_USE_ITEM_FAILFOOD",
				"SC_EARNINFO_ITEM"
			}
			                                    );
		}
	}
}
