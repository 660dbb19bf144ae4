/*
 * Holds the string constants used as event names; handlers are registered under them with
 * AddListener, as PanelSpendReturn and PanelTimerDiscount do in Awake. Because they are const, C#
 * copies each value into every place that uses it at compile time, so changing a value means
 * rebuilding the code that refers to it. Most values repeat the constant's own name.
 */
using UnityEngine;

/// <summary>
/// Has only constants and is never instantiated in the code here; members are read as
/// EventDefine.NAME.
/// </summary>
public class EventDefine
{
	/// <summary>
	/// Names for the platform SDK's initialization, login, logout, account callback and leave
	/// events.
	/// </summary>
	public const string SDK_INITED = "SDK_INITED";
	public const string SDK_LOGINED = "SDK_LOGINED";
	public const string SDK_LOGOUTED = "SDK_LOGOUTED";
	public const string SDK_ACCOUNT_BACK = "SDK_ACCOUNT_BACK";
	public const string SDK_LEAVE = "SDK_LEAVE";
    public const string GAME_VERSION_CHECKED = "GAME_VERSION_CHECKED";
	public const string LOGIN_NOTICE_BACK = "LOGIN_NOTICE_BACK";
    public const string LOGIN_SERVER_ACCOUNT_BACK = "LOGIN_SERVER_ACCOUNT_BACK";
	public const string CREATE_NICKNAME_BACK = "CREATE_NICKNAME_BACK";
	public const string GSERVER_LIST_UPDATE = "GSERVER_LIST_UPDATE";
	/// <summary>
	/// Connection and login results for the login server and the game server, plus the reconnect
	/// error and the request to resync.
	/// </summary>
	public const string LOGIN_SERVER_CONNECTED = "LOGIN_SERVER_CONNECTED";
	public const string LOGIN_SERVER_CONNECT_ERROR = "LOGIN_SERVER_CONNECT_ERROR";
	public const string GAME_SERVER_CONNECT_RESULT = "GAME_SERVER_CONNECT_RESULT";
	public const string GAME_SERVER_RE_CONNECT_ERROR = "GAME_SERVER_RE_CONNECT_ERROR";
	public const string GAME_SERVER_LOGIN_RESULT = "GAME_SERVER_LOGIN_RESULT";
	public const string NEED_RE_SYNC = "NEED_RE_SYNC";
    public const string ON_BATTLE_FINISHED = "ON_BATTLE_FINISHED";
    public const string ON_BATTLE_RESULT_BACK = "ON_BATTLE_RESULT_BACK";


    public const string PLAYER_LEVEL_CHANGED = "PLAYER_LEVEL_CHANGED";
	public const string PLAYER_PROPERTY_CHANGED = "PLAYER_PROPERTY_CHANGED";
	public const string MAIN_MENU_STATUS_NEW = "MAIN_MENU_STATUS_NEW";
	public const string DAILY_ACTIVE_STATUS_NEW = "DAILY_ACTIVE_STATUS_NEW";
	public const string DAILY_EVENT_STATUS_NEW = "DAILY_EVENT_STATUS_NEW";

	public const string SHOW_DAILY_REWARD_ICON = "SHOW_DAILY_REWARD_ICON";

	public const string ON_SC_REQ_CRINFOS = "ON_SC_REQ_CRINFOS";

	public const string ON_DAILY_REWARD = "ON_DAILY_REWARD";

	public const string ON_HERO_LIST_CHANGED = "ON_HERO_LIST_CHANGED";

	public const string ON_NEXT_DAY_PAY_STATUS_BACK = "ON_NEXT_DAY_PAY_STATUS_BACK";

	public const string UPDATE_MAIN_PAGE_BUTTON_POS = "UPDATE_MAIN_PAGE_BUTTON_POS";

	public const string SET_FUNCTION_OPEN = "SET_FUNCTION_OPEN";
	 
	public const string ON_SC_DAILY_ACTIVE_INFO = "ON_SC_DAILY_ACTIVE_INFO";

	public const string ON_SC_DAILY_ACTIVE_REWARD = "ON_SC_DAILY_ACTIVE_REWARD";

	public const string ON_SC_AR_INFO = "ON_SC_AR_INFO";

	public const string REFRESH_CHAPTER = "REFRESH_CHAPTER";

	public const string MANAGE_ACTIVITYS = "MANAGE_ACTIVITYS";

	/// <summary>
	/// PanelSpendReturn's Awake registers Request, Refresh, GetGift and CloseActivity under these
	/// four names. Its Refresh reads args as total spend (int), remaining time (TimeSpan) and a
	/// threshold-to-status dictionary, in that order.
	/// </summary>
	public const string REQUEST_ACTIVITY_SPEND_RETURN = "REQUEST_ACTIVITY_SPEND_RETURN";
	public const string REFRESH_ACTIVITY_SPEND_RETURN = "REFRESH_ACTIVITY_SPEND_RETURN";
	/// <summary>
	/// GetGift reads args[0] as the spend threshold and args[1] as a result string: Succ, Already,
	/// Close or NotEnough.
	/// </summary>
	public const string GET_ACTIVITY_SPEND_RETURN_GIFT = "GET_ACTIVITY_SPEND_RETURN_GIFT_SUCCESS";
	public const string CLOSE_ACTIVITY_SPEND_RETURN = "CLOSE_ACTIVITY_SPEND_RETURN";

	public const string REQUEST_ACTIVITY_SPEND_GACHA = "REQUEST_ACTIVITY_SPEND_RETURN";
	public const string REFRESH_ACTIVITY_SPEND_GACHA = "REFRESH_ACTIVITY_SPEND_GACHA";
	public const string GET_ACTIVITY_SPEND_GACHA_GIFT = "GET_ACTIVITY_SPEND_GACHA_GIFT";
	public const string CLOSE_ACTIVITY_SPEND_GACHA = "CLOSE_ACTIVITY_SPEND_GACHA";
	
	/// <summary>
	/// PanelTimerDiscount's Awake registers Request, Refresh and CloseActivity under these three
	/// names; its Refresh reads only args[0], the remaining time as a TimeSpan.
	/// </summary>
	public const string REQUEST_ACTIVITY_TIMER_DISCOUNT = "REQUEST_ACTIVITY_TIMER_DISCOUNT";
	public const string REFRESH_ACTIVITY_TIMER_DISCOUNT = "REFRESH_ACTIVITY_TIMER_DISCOUNT";
	public const string CLOSE_ACTIVITY_TIMER_DISCOUNT = "CLOSE_ACTIVITY_TIMER_DISCOUNT";

    public const string PVE_FIGHT_START_BACK = "PVE_FIGHT_START_BACK";

	public const string FLOOR_BASE_TREE_DEATH = "FLOOR_BASE_TREE_DEATH";
	public const string FLOOR_BASE_TREE_DESTROY = "FLOOR_BASE_TREE_DESTROY";

	public const string SHOP_BUY_ITEM_BACK = "SHOP_BUY_ITEM_BACK"; 
	public const string SHOP_USE_ITEM_BACK = "SHOP_USE_ITEM_BACK"; 
	public const string USE_ITEM_FINISH = "USE_ITEM_FINISH"; 

    public const string UPDATE_PLAYER_INFO = "UPDATE_PLAYER_INFO";

    public const string DESTROY_USER_SKILL = "DESTROY_USER_SKILL"; 

	public const string REFRESH_GIFT_BOX = "REFRESH_GIFT_BOX"; 
	public const string REFRESH_GIFT_FRIEND = "REFRESH_GIFT_FRIEND"; 
}
