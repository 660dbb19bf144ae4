/*
 * Binds each menu button to a handler by name in InitControl, sets the gift and friend "new" marks
 * from NewMng, and has every handler but OnHelp hide the menu before opening its screen.
 * InitControl must run before either mark setter, since both read m_PanelMenu.
 */
using UnityEngine;

/// <summary>
/// Main menu opened from the main page. Each entry closes the menu and opens its screen through
/// UIMng or SceneMng; the gift and friend entries carry "new" marks from NewMng.
/// </summary>
public class MenuUI : MonoBehaviour
{
	/// <summary>
	/// Rows of child button name and handler name; UIButtonMessage calls the handler by this text,
	/// so renaming a method means renaming it here too.
	/// </summary>
	private static readonly string[,] MENU_BUTTONS =
	{
		{ "Button_Hero",		"OnHero" },
		{ "Button_Gear",		"OnGear" },
		{ "Button_Inventory",	"OnInventory" },
		{ "Button_Friend",		"OnFriend" },
		{ "Button_Gift",		"OnGift" },
		{ "Button_Rank",		"OnRank" },
		{ "Button_Achievement",	"OnAchievement" },
		{ "Button_Mastery",		"OnMastery" },
		{ "Button_Option",		"OnOption" },
		{ "Button_Help",		"OnHelp" },
		{ "Button_Close",		"OnClose" },
	};

	private Transform m_PanelMenu;

	public void InitControl()
	{
		m_PanelMenu = transform.FindChild("PanelMenu");

		// GetLength(0) is the row count, 11 here, one per button.
		for (int i = 0; i < MENU_BUTTONS.GetLength(0); i++)
		{
			// A child missing from PanelMenu, or one without UIButtonMessage, throws here and
			// leaves the later buttons unbound.
			UIButtonMessage message = m_PanelMenu.FindChild(MENU_BUTTONS[i, 0]).GetComponent<UIButtonMessage>();
			message.target = gameObject;
			message.functionName = MENU_BUTTONS[i, 1];
		}
	}

	public void SetGiftNewImage()
	{
		// The gift mark shows for box gifts or friend gifts, so either one alone turns it on.
		bool bNew = NewMng.SELF.CheckNew(NewMng.Type.Gift) || NewMng.SELF.CheckNewFriendMobility();
		m_PanelMenu.FindChild("Button_Gift").FindChild("Sprite_New").gameObject.SetActive(bNew);
	}

	public void SetFriendNewImage()
	{
		m_PanelMenu.FindChild("Button_Friend").FindChild("Sprite_New").gameObject.SetActive(NewMng.SELF.CheckNewFriend());
	}

	void OnHero()
	{
		UIMng.SELF.HideMenu();
		UIMng.SELF.ShowHeroList(PanelHeroInfo.HERO_TAB.NONE);
	}

	void OnGear()
	{
		UIMng.SELF.HideMenu();
		UIMng.SELF.ShowGearList(PanelGearInfo.GEAR_TAB.NONE);
	}

	void OnInventory()
	{
		UIMng.SELF.HideMenu();
		SceneMng.GetInstance().ShowInven();
	}

	void OnFriend()
	{
		UIMng.SELF.HideMenu();
		SceneMng.GetInstance().ShowFriends();
	}

	void OnGift()
	{
		UIMng.SELF.HideMenu();
		UIMng.SELF.ShowGiftOrFriendUI();
	}

	void OnRank()
	{
		UIMng.SELF.HideMenu();
		RankUIMng.SELF.ShowRank(RankingUI.RANK_TYPE.PVP);
	}

	void OnAchievement()
	{
		UIMng.SELF.HideMenu();
		UIMng.SELF.ShowDailyActive();
	}

	void OnMastery()
	{
		UIMng.SELF.HideMenu();
		SceneMng.GetInstance().ShowMastery();
	}

	void OnOption()
	{
		UIMng.SELF.HideMenu();
		SceneMng.GetInstance().ShowOption();
	}

	/// <summary>
	/// Help opens over the menu, which stays open.
	/// </summary>
	void OnHelp()
	{
		UIMng.SELF.ShowMenuHelp();
	}

	void OnClose()
	{
		UIMng.SELF.HideMenu();
	}
}
