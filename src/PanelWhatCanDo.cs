using UnityEngine;

/// <summary>
/// "What can I do" guide. Each tab lists shortcuts; a row's button jumps through UIMng.Jump to the
/// screen that serves it and closes the guide.
/// </summary>
public class PanelWhatCanDo : MonoBehaviour
{
	public enum Tab
	{
		None,		// general things to do
		Resource,	// where gold and food come from
	}

	private static readonly UIMng.WhatCanDo[] GENERAL =
	{
		UIMng.WhatCanDo.Guard,
		UIMng.WhatCanDo.PVP,
		UIMng.WhatCanDo.PVE,
		UIMng.WhatCanDo.DailyReward,
		UIMng.WhatCanDo.DailyActive,
		UIMng.WhatCanDo.Achievement,
		UIMng.WhatCanDo.HeroShop,
		UIMng.WhatCanDo.BuildFloor,
	};

	private static readonly UIMng.WhatCanDo[] RESOURCE =
	{
		UIMng.WhatCanDo.ResourceBox,
		UIMng.WhatCanDo.Guard,
		UIMng.WhatCanDo.PVP,
		UIMng.WhatCanDo.FriendMobility,
		UIMng.WhatCanDo.Inventory,
		UIMng.WhatCanDo.ItemShop,
	};

	private Tab m_NowTab = Tab.None;

	public void Init(Tab tab)
	{
		Transform back = transform.FindChild("PanelBack");
		SetButton(back.FindChild("Button_General"), "OnGeneralTab");
		SetButton(back.FindChild("Button_Resource"), "OnResourceTab");
		SetButton(transform.FindChild("Button_Close"), "OnClose");

		ChangeTab(tab);
	}

	private void SetButton(Transform button, string functionName)
	{
		button.GetComponent<UIButtonMessage>().target = gameObject;
		button.GetComponent<UIButtonMessage>().functionName = functionName;
	}

	void OnGeneralTab()
	{
		ChangeTab(Tab.None);
	}

	void OnResourceTab()
	{
		ChangeTab(Tab.Resource);
	}

	/// <summary>
	/// Fills the list with the tab's shortcuts; rows beyond them are hidden. Each row is named after
	/// the WhatCanDo value it jumps to.
	/// </summary>
	private void ChangeTab(Tab tab)
	{
		m_NowTab = tab;
		UIMng.WhatCanDo[] list = (m_NowTab == Tab.Resource) ? RESOURCE : GENERAL;

		Transform back = transform.FindChild("PanelBack");
		back.FindChild("Button_General").FindChild("Background").GetComponent<UISprite>().color = m_NowTab == Tab.None ? Color.white : UIMng.DISABLE_COLOR;
		back.FindChild("Button_Resource").FindChild("Background").GetComponent<UISprite>().color = m_NowTab == Tab.Resource ? Color.white : UIMng.DISABLE_COLOR;

		Transform grid = transform.FindChild("PanelItems").FindChild("Grid");
		for (int i = 0; i < grid.childCount; i++)
			grid.GetChild(i).gameObject.SetActive(false);

		for (int i = 0; i < list.Length; i++)
		{
			Transform row = grid.FindChild(((int)list[i]).ToString());
			row.gameObject.SetActive(true);
			SetButton(row.FindChild("Button_Go"), "OnJump");
		}
		grid.GetComponent<UIGrid>().repositionNow = true;
	}

	/// <summary>
	/// The button sends itself; its row's name is the WhatCanDo value.
	/// </summary>
	void OnJump(GameObject button)
	{
		UIMng.WhatCanDo type = (UIMng.WhatCanDo)int.Parse(button.transform.parent.name);
		UIMng.SELF.DestroyWhatCanDo();
		UIMng.SELF.Jump(type);
	}

	void OnClose()
	{
		UIMng.SELF.DestroyWhatCanDo();
	}
}
