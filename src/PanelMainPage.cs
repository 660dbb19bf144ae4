using UnityEngine;

/// <summary>
/// The main game panel (@AssetUI/GamePanel). Its top bar is PanelCollection on the same object,
/// which draws the player's resources from PlayerData; this script wires the main buttons, whose
/// messages go straight to UIMng, and shows only the buttons the player's level has opened.
/// </summary>
public class PanelMainPage : GeneralBehaviour
{
	/// <summary>
	/// Main buttons under PanelButtons and the UIMng method each one calls. A button sends itself
	/// along, so of two overloads the one without parameters answers (ShowShop).
	/// </summary>
	private static readonly string[,] MAIN_BUTTONS =
	{
		{ "Button_Menu",			"ShowMenu" },
		{ "Button_Shop",			"ShowShop" },
		{ "Button_Build",			"ShowBuildingMenu" },
		{ "Button_Venture",			"ShowVentureDefault" },
		{ "Button_Invade",			"ShowPVP" },
		{ "Button_Event",			"ShowCrystalEvent" },
		{ "Button_Calender",		"ShowCalender" },
		{ "Button_DailyActive",		"ShowDailyActive" },
		{ "Button_WhatCanDo",		"OnShowWhatCanDo" },
		{ "Button_FunctionOpen",	"OnShowFunctionOpen" },
		{ "Button_Gift",			"ShowGiftOrFriendUI" },
		{ "Button_Help",			"ShowMainHelp" },
	};

	private Transform m_PanelButtons;

	void Awake()
	{
		m_PanelButtons = transform.FindChild("PanelButtons");

		GameObject uiMng = UIMng.SELF.gameObject;
		for (int i = 0; i < MAIN_BUTTONS.GetLength(0); i++)
		{
			UIButtonMessage message = m_PanelButtons.FindChild(MAIN_BUTTONS[i, 0]).GetComponent<UIButtonMessage>();
			message.target = uiMng;
			message.functionName = MAIN_BUTTONS[i, 1];
		}

		// PanelCollection points the top bar buttons at UIMng; these are the screens they open.
		Transform top = transform.FindChild("PanelTop");
		top.FindChild("Button_Player").GetComponent<UIButtonMessage>().functionName = "ShowPlayerInfoHelp";
		top.FindChild("Button_Crystal").GetComponent<UIButtonMessage>().functionName = "ShowShopCrystal2";
		top.FindChild("VipButton").GetComponent<UIButtonMessage>().functionName = "ShowPanelVip";
		// The shield time it shows opens the shield window (UIMng.ShowShieldUI).
		UIButtonMessage shield = top.FindChild("Label_SHIELD").GetComponent<UIButtonMessage>();
		shield.target = uiMng;
		shield.functionName = "ShowShieldUI";

		AddListener(EventDefine.UPDATE_MAIN_PAGE_BUTTON_POS, OnUpdateButtons);
		AddListener(EventDefine.SET_FUNCTION_OPEN, OnFunctionOpen);

		m_PanelButtons.FindChild("Button_FunctionOpen").FindChild("Sprite_New").gameObject.SetActive(false);
		RefreshButtons();
	}

	private void OnUpdateButtons(EventData data)
	{
		RefreshButtons();
	}

	/// <summary>
	/// A level-up may have opened a feature: the function-open button gets its new mark until the
	/// list is looked at.
	/// </summary>
	private void OnFunctionOpen(EventData data)
	{
		m_PanelButtons.FindChild("Button_FunctionOpen").FindChild("Sprite_New").gameObject.SetActive(true);
	}

	/// <summary>
	/// Buttons of features above the player's level are hidden, and the grid closes the gaps.
	/// </summary>
	public void RefreshButtons()
	{
		int level = PlayerData.CURRENTPLAYER.Level;
		ConstValueTable table = ConstValueTable.GetInstance();

		m_PanelButtons.FindChild("Button_Venture").gameObject.SetActive(level >= table.GetVentureLevel());
		m_PanelButtons.FindChild("Button_Invade").gameObject.SetActive(level >= table.GetInvadeLevel());
		m_PanelButtons.FindChild("Button_Calender").gameObject.SetActive(level >= table.GetDailyEventLevel());
		m_PanelButtons.FindChild("Button_DailyActive").gameObject.SetActive(level >= table.GetDailyActiveLV());

		m_PanelButtons.GetComponent<UIGrid>().repositionNow = true;
	}
}
