using UnityEngine;

/// <summary>
/// Resource box window, opened by tapping a gold or food box. An empty slot (handle -1) can be
/// bought (CS_ADD_RBOX); a built box can be raised one level (CS_LVUP_RBOX). The price, paid in
/// gold, and the output before and after come from ResourceUpgradeTable. CollectionProcessor
/// closes the window when SC_ADD_RBOX or SC_LVUP_RBOX arrives.
/// </summary>
public class PanelBoxUI : MonoBehaviour
{
	private ResourceMng.ResourceData m_Table;
	private bool m_bAdd;
	private int m_iCost;

	public void InitControl(ResourceMng.ResourceData table)
	{
		m_Table = table;
		m_bAdd = (table.iHandle == -1);

		ResourceUpgradeTable upTable = ResourceUpgradeTable.SELF;
		int level = m_bAdd ? 1 : table.iLevel;

		if (m_bAdd)
		{
			// A new box is priced by how many boxes of its kind already exist.
			m_iCost = upTable.GetBoxCost(GetBoxCount());
			transform.FindChild("Label_Level").GetComponent<UILabel>().text = StringMng.GetInstance().SumString("Lv.", level);
			transform.FindChild("Label_Output").GetComponent<UILabel>().text = upTable.GetResourceOutput(level).ToString();
			transform.FindChild("Label_Keep").GetComponent<UILabel>().text = upTable.GetResourceKeep(level).ToString();
		}
		else
		{
			m_iCost = upTable.GetUpgradeCost(table.iBoxNumber, table.iLevel);
			transform.FindChild("Label_Level").GetComponent<UILabel>().text = StringMng.GetInstance().SumString("Lv.", level, " > Lv.", level + 1);
			transform.FindChild("Label_Output").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(upTable.GetResourceOutput(level), " > ", upTable.GetResourceOutput(level + 1));
			transform.FindChild("Label_Keep").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(upTable.GetResourceKeep(level), " > ", upTable.GetResourceKeep(level + 1));
		}

		transform.FindChild("Sprite_Gold").gameObject.SetActive(table.Type == ResourceMng.RESOURCE_TYPE.GOLD);
		transform.FindChild("Sprite_Food").gameObject.SetActive(table.Type == ResourceMng.RESOURCE_TYPE.FOOD);

		UILabel costLabel = transform.FindChild("Label_Cost").GetComponent<UILabel>();
		costLabel.text = Util.GetInstance().GetNumberFormat(m_iCost);
		costLabel.color = m_iCost > PlayerData.CURRENTPLAYER.Gold ? Color.red : UIMng.NORMAL_LABEL_COLOR;

		Transform confirm = transform.FindChild("Button_Confirm");
		confirm.GetComponent<UIButtonMessage>().target = gameObject;
		confirm.GetComponent<UIButtonMessage>().functionName = "OnConfirm";
		confirm.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(StringID.CONFIRM_BLANK);

		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = UIMng.SELF.gameObject;
		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().functionName = "HideResourceUpgrade";
	}

	private int GetBoxCount()
	{
		if (m_Table.Type == ResourceMng.RESOURCE_TYPE.GOLD)
			return ResourceMng.GetInstance().GetGoldBoxCount();
		return ResourceMng.GetInstance().GetFoodBoxCount();
	}

	void OnConfirm()
	{
		if (m_bAdd)
		{
			if (!ResourceMng.GetInstance().IsAddAble(m_Table.Type, GetBoxCount()))
			{
				// Boxes open in order and up to the count the player's level allows.
				MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(27200));
				return;
			}
		}
		else if (!ResourceMng.GetInstance().IsLevelUpAble(m_Table.Type, m_Table.iBoxNumber))
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(27200));
			return;
		}

		if (m_iCost > PlayerData.CURRENTPLAYER.Gold)
		{
			PanelResourceNotEnough.SetOnJump(() => { UIMng.SELF.HideResourceUpgrade(); });
			NotEnoughUIMng.SELF.ShowNotEnough(NotEnoughUIMng.NotEnough.Gold);
			return;
		}

		if (m_bAdd)
		{
			CS_ADD_RBOX packet = new CS_ADD_RBOX((int)m_Table.Type);
			ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_ADD_RBOX" });
		}
		else
		{
			CS_LVUP_RBOX packet = new CS_LVUP_RBOX(m_Table.iHandle, m_Table.iLastTime);
			ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_LVUP_RBOX" });
		}
	}
}
