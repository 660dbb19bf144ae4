using System;
using System.Collections;
using System.Collections.Generic;
using PlayerTable;

/// <summary>
/// The logged-in player's account: resources, level and exp, limits from CPlayerTable and the power
/// of placed heroes and gears. Every change of a shown value publishes PLAYER_PROPERTY_CHANGED with
/// args (int)PropertyType and the change as int.
/// </summary>
public class PlayerData
{
	/// <summary>
	/// Numbered as the listeners test them: PanelVentureEx takes 3 as mobility, PanelInvade 5 as
	/// stamina.
	/// </summary>
	public enum PropertyType
	{
		GOLD = 0,
		FOOD,
		CP,
		MOBILITY,
		BP,
		STAMINA,
		LV,
		NEXP,
		VIP,
		SHIELDTIME,
		POWER,
		NICKNAME,
	}

	/// <summary>
	/// Same numbers as PropertyType, under the names PanelVentureInfo uses.
	/// </summary>
	public enum PlayerProperty
	{
		Gold = PropertyType.GOLD,
		Food = PropertyType.FOOD,
		CP = PropertyType.CP,
		Mobility = PropertyType.MOBILITY,
		BP = PropertyType.BP,
		Stamina = PropertyType.STAMINA,
	}

	/// <summary>
	/// The platform account the login requests carry.
	/// </summary>
	public class SauthUserInfo
	{
		public string uid = string.Empty;
		public string loginName = string.Empty;
		public string loginUid = string.Empty;
		public string userName;
	}

	/// <summary>
	/// Flags for things to show once the player is back on the main screen.
	/// </summary>
	public class PlayerEventStatus
	{
		public bool IsLevelUp;
	}

	public static PlayerData CURRENTPLAYER = new PlayerData();

	public SauthUserInfo SauthUser = new SauthUserInfo();
	public PlayerEventStatus EventStatus = new PlayerEventStatus();

	public string UserID = string.Empty;
	public string SdkUid = string.Empty;
	public string SdkSession = string.Empty;
	public bool ASLogined;
	public int PlayerKey;

	private int m_Gold;
	private int m_Food;
	private int m_CP;
	private int m_BP;
	private int m_RP;
	private int m_Mobility;
	private int m_MaxMobility;
	private int m_Stamina;
	private int m_MaxStamina;
	private int m_Level = 1;
	private float m_Exp;
	private int m_VIPLevel;
	private int m_MaxGold;
	private int m_MaxFood;
	private string m_NickName = string.Empty;
	private DateTime m_ShieldTime = DateTime.Now;
	private bool m_bPeace;
	private bool m_bAttackChecked;

	// Power of each placed hero and gear by handle; their sum is the player's power.
	private Dictionary<int, int> m_HeroPower = new Dictionary<int, int>();
	private Dictionary<int, int> m_GearPower = new Dictionary<int, int>();

	private void Changed(PropertyType type, int changedValue)
	{
		EventDispatcher.SELF.Publish("PLAYER_PROPERTY_CHANGED", (int)type, changedValue);
	}

	private void SetValue(ref int field, int value, PropertyType type)
	{
		if (field == value)
			return;
		int changed = value - field;
		field = value;
		Changed(type, changed);
	}

	public int Gold { get { return m_Gold; } set { SetValue(ref m_Gold, value, PropertyType.GOLD); } }
	public int Food { get { return m_Food; } set { SetValue(ref m_Food, value, PropertyType.FOOD); } }
	public int CP { get { return m_CP; } set { SetValue(ref m_CP, value, PropertyType.CP); } }
	public int BP { get { return m_BP; } set { SetValue(ref m_BP, value, PropertyType.BP); } }
	public int RP { get { return m_RP; } set { m_RP = value; } }
	public int Mobility { get { return m_Mobility; } set { SetValue(ref m_Mobility, value, PropertyType.MOBILITY); } }
	public int MaxMobilty { get { return m_MaxMobility; } set { m_MaxMobility = value; Changed(PropertyType.MOBILITY, 0); } }
	public int Stamina { get { return m_Stamina; } set { SetValue(ref m_Stamina, value, PropertyType.STAMINA); } }
	public int MaxStamina { get { return m_MaxStamina; } set { m_MaxStamina = value; Changed(PropertyType.STAMINA, 0); } }
	public int Level { get { return m_Level; } set { SetValue(ref m_Level, value, PropertyType.LV); } }
	public int VIPLevel { get { return m_VIPLevel; } set { SetValue(ref m_VIPLevel, value, PropertyType.VIP); } }
	public DateTime ShieldTime { get { return m_ShieldTime; } }

	public float Exp
	{
		get { return m_Exp; }
		set
		{
			int changed = (int)(value - m_Exp);
			m_Exp = value;
			Changed(PropertyType.NEXP, changed);
		}
	}

	public string NickName
	{
		get { return m_NickName; }
		set { m_NickName = value; Changed(PropertyType.NICKNAME, 0); }
	}

	/// <summary>
	/// Copies the named keys of a server packet into the account. A key the packet lacks is
	/// skipped; the values are text, as the server sends every scalar.
	/// </summary>
	public void SetProperties(Hashtable packet, params string[] keys)
	{
		foreach (string key in keys)
		{
			if (packet[key] == null)
				continue;
			string value = packet[key].ToString();
			switch (key)
			{
				case "GOLD": case "Gold": Gold = int.Parse(value); break;
				case "FOOD": case "Food": Food = int.Parse(value); break;
				case "CR": CP = int.Parse(value); break;
				case "BP": BP = int.Parse(value); break;
				case "RP": RP = int.Parse(value); break;
				case "Stamina": Stamina = int.Parse(value); break;
				case "MaxStamina": MaxStamina = int.Parse(value); break;
				case "ActingPower": Mobility = int.Parse(value); break;
				case "MaxActingPower": MaxMobilty = int.Parse(value); break;
				case "LV": Level = int.Parse(value); break;
				case "EXP": case "NExp": Exp = float.Parse(value); break;
				case "MAXGOLD": m_MaxGold = int.Parse(value); break;
				case "MAXFOOD": m_MaxFood = int.Parse(value); break;
				case "NICK": NickName = value; break;
				case "KEY": PlayerKey = int.Parse(value); break;
				case "PEACE": m_bPeace = value.Contains("True"); break;
				default:
					Util.CustomLogError("PlayerData.SetProperties unknown key " + key);
					break;
			}
		}
	}

	public void SetPlayerMainInfo(int stamina, int actingPower, int foodValue, int goldValue, int bPValue)
	{
		Stamina = stamina;
		Mobility = actingPower;
		Food = foodValue;
		Gold = goldValue;
		BP = bPValue;
	}

	public void SetMobilty(int current, int max)
	{
		m_MaxMobility = max;
		Mobility = current;
		Changed(PropertyType.MOBILITY, 0);
	}

	public void SetStamina(int current, int max)
	{
		m_MaxStamina = max;
		Stamina = current;
		Changed(PropertyType.STAMINA, 0);
	}

	public void SetUserId(string userId)
	{
		UserID = userId;
	}

	public void AddGold(int value) { Gold += value; }
	public void AddFood(int value) { Food += value; }
	public void AddCP(int value) { CP += value; }
	public void AddBP(int value) { BP += value; }
	public void AddRP(int value) { RP += value; }
	public void AddStamina(int value) { Stamina += value; }
	public void UseFood(int value) { Food -= value; }
	public void UseCP(int value) { CP -= value; }
	public void UseBP(int value) { BP -= value; }

	/// <summary>
	/// The shield lasts sec seconds from now; a negative value ends it at once.
	/// </summary>
	public void SetShieldTime(long sec)
	{
		m_ShieldTime = sec < 0 ? DateTime.Now : DateTime.Now.AddSeconds(sec);
		Changed(PropertyType.SHIELDTIME, 0);
	}

	public bool IsShiled()
	{
		return m_ShieldTime > DateTime.Now;
	}

	/// <summary>
	/// A shield of sec seconds can be bought only while the running one has less time left.
	/// </summary>
	public bool isShieldBuy(int sec)
	{
		return (m_ShieldTime - DateTime.Now).TotalSeconds < sec;
	}

	public bool IsPeaceMode()
	{
		return m_bPeace;
	}

	/// <summary>
	/// The game server's player info carries the account key, so a key means the player is in.
	/// </summary>
	public bool IsInGameServer()
	{
		return PlayerKey > 0;
	}

	public bool CanCheckAttackStatus()
	{
		return IsInGameServer() && !m_bAttackChecked;
	}

	public void SetAttackChecked(bool bChecked)
	{
		m_bAttackChecked = bChecked;
	}

	/// <summary>
	/// Daily counters restart at the next midnight.
	/// </summary>
	public DateTime GetDayRefreshTime()
	{
		return DateTime.Today.AddDays(1);
	}

	// Limits by level, from CPlayerTable.

	public float GetPlayerNextExp() { return CPlayerTable.SELF.GetNextExp(Level); }
	public bool IsMaxLevel() { return Level >= CPlayerTable.SELF.GetPlayerMaxLevel(); }
	public int GetMaxHeroLv() { return CPlayerTable.SELF.GetHeroMaxLv(Level); }
	public int GetMaxGearLv() { return CPlayerTable.SELF.GetGearMaxLv(Level); }
	public int GetMaxBoxCount() { return CPlayerTable.SELF.GetMaxBoxCount(Level); }
	public int GetMaxResourceLv() { return CPlayerTable.SELF.GetMaxResourceLv(Level); }
	public int GetMaxBoxLv() { return CPlayerTable.SELF.GetMaxBoxLv(); }
	public int GetNextMaxFloor() { return CPlayerTable.SELF.GetNextMaxFloor(Level); }
	public int GetNextFloorLevel() { return CPlayerTable.SELF.GetNextFloorLevel(Level); }
	public int InvasionNeedGold() { return CPlayerTable.SELF.InvasionNeedGold(Level); }
	public int InvasionNeedFood() { return CPlayerTable.SELF.InvasionNeedFood(Level); }
	public int GetFriendAmount() { return CPlayerTable.SELF.GetMaxFriendAmount(Level); }
	public int GetHeroAmount() { return CPlayerTable.SELF.GetMaxHeroAmount(Level) + VipMng.GetInstance().GetVipHeroAmount(); }
	public int GetGearAmount() { return CPlayerTable.SELF.GetMaxGearAmount(Level) + VipMng.GetInstance().GetVipGearAmount(); }
	public int GetMaxGold() { return m_MaxGold; }
	public int GetMaxFood() { return m_MaxFood; }

	/// <summary>
	/// True while the floors built, besides the base floors, are fewer than the level allows.
	/// </summary>
	public bool IsNewFloorValid()
	{
		int built = Floor.instances.Count - Floor.BASE_FLOOR_COUNT;
		return built < GetNextMaxFloor();
	}

	// Feature gates by level, from ConstValueTable.

	public bool IsInvadeAble() { return Level >= ConstValueTable.GetInstance().GetInvadePveLV(); }
	public bool IsHeroLvUpAble() { return Level >= ConstValueTable.GetInstance().GetHeroLvUpLevel(); }
	public bool IsGearLvUpAble() { return Level >= ConstValueTable.GetInstance().GetGearLvUpLevel(); }
	public bool IsEnchantAble() { return Level >= ConstValueTable.GetInstance().GetEnchantLevel(); }
	public bool IsEvolutionAble() { return Level >= ConstValueTable.GetInstance().GetEvolutionLevel(); }
	public bool IsSkillUpAble() { return Level >= ConstValueTable.GetInstance().GetHeroSkillOpenLevel(); }

	// Power.

	/// <summary>
	/// Counts the hero while it stands on a floor; bNotify also redraws the shown power.
	/// </summary>
	public void AddHeroPower(int handle, bool bNotify)
	{
		HeroData hero = HeroMng.GetInstance().GetHeroInfoHandle(handle);
		if (hero == null || hero.iFloorNum == -1)
			m_HeroPower.Remove(handle);
		else
			m_HeroPower[handle] = hero.GetHeroAtkPower();
		if (bNotify)
			Changed(PropertyType.POWER, 0);
	}

	public void AddGearPower(int handle)
	{
		GearMng.GearData gear = GearMng.GetInstance().GetGearInfoHandle(handle);
		if (gear == null)
			return;
		m_GearPower[handle] = gear.GetAtkPower();
		Changed(PropertyType.POWER, 0);
	}

	public void DeleteGearPower(int handle)
	{
		if (m_GearPower.Remove(handle))
			Changed(PropertyType.POWER, 0);
	}

	/// <summary>
	/// Recounts every placed hero and gear, as after the floors are loaded.
	/// </summary>
	public void UpdatePlayerPower()
	{
		m_HeroPower.Clear();
		foreach (HeroData hero in HeroMng.GetInstance().GetHeroList())
		{
			if (hero.iFloorNum != -1)
				m_HeroPower[hero.iHandle] = hero.GetHeroAtkPower();
		}
		m_GearPower.Clear();
		foreach (GearMng.GearData gear in GearMng.GetInstance().GetGearList())
		{
			if (gear.iFloorIndex != 255) // 255: in the bag
				m_GearPower[gear.iHandle] = gear.GetAtkPower();
		}
		Changed(PropertyType.POWER, 0);
	}

	public int GetPlayerPower()
	{
		int power = 0;
		foreach (int value in m_HeroPower.Values)
			power += value;
		foreach (int value in m_GearPower.Values)
			power += value;
		return power;
	}
}
