// Stand-in for the game's login/game server: the one account it plays, loaded from account.json and kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
	public class AccountState
	{
		public string Uid = "test";
		public PlayerState Player = new PlayerState();
		public List<FloorState> Floors = new List<FloorState>();       // built floors, index 4 and up
		public List<HeroState> Heroes = new List<HeroState>();
		public List<GearState> Gears = new List<GearState>();
		public List<ItemState> Items = new List<ItemState>();
		public List<BoxState> Boxes = new List<BoxState>();
		public List<FriendState> Friends = new List<FriendState>();
		public List<MailState> FriendRequests = new List<MailState>(); // received
		public List<int> SentRequests = new List<int>();
		public List<GiftState> Gifts = new List<GiftState>();
		public List<HelloState> Hellos = new List<HelloState>();
		public List<OtherPlayer> Others = new List<OtherPlayer>();
		public List<OtherPlayer> PveDungeons = new List<OtherPlayer>();   // Key: dungeon id, Nick: its name
		public List<RevengeState> Revenges = new List<RevengeState>();
		public List<ClearState> Clears = new List<ClearState>();
		public List<int> ChapterRewardsTaken = new List<int>();             // chapter*10+step taken
		public List<int> TutorialSteps = new List<int>();
		public List<CountState> Masteries = new List<CountState>();
		public List<AchieveState> Achievements = new List<AchieveState>();
		public List<int> DailyActiveTaken = new List<int>();
		public List<int> SpendReturnTaken = new List<int>();
		public List<string> UsedGiftCodes = new List<string>();
		public List<OrderState> Orders = new List<OrderState>();
		public int NextHandle = 1000;
		public Catalog Catalog = new Catalog();

		// Runtime only: the battle in progress and the invade target.
		[System.Text.Json.Serialization.JsonIgnore] public BattleState Battle;
		[System.Text.Json.Serialization.JsonIgnore] public int AttackTarget;

		static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions
		{
			IncludeFields = true,
			PropertyNameCaseInsensitive = true,
			ReadCommentHandling = JsonCommentHandling.Skip,
			AllowTrailingCommas = true,
		};

		public static AccountState Load(string path)
		{
			return JsonSerializer.Deserialize<AccountState>(File.ReadAllText(path), s_Options);
		}

		public static T LoadJson<T>(string path)
		{
			return JsonSerializer.Deserialize<T>(File.ReadAllText(path), s_Options);
		}

		public int NewHandle() { return ++NextHandle; }

		public HeroState Hero(int handle) { return Heroes.FirstOrDefault(h => h.Handle == handle); }
		public GearState Gear(int handle) { return Gears.FirstOrDefault(g => g.Handle == handle); }
		public ItemState Item(int id) { return Items.FirstOrDefault(i => i.Id == id); }
		public OtherPlayer Other(int key) { return Others.FirstOrDefault(o => o.Key == key); }
		public bool HasFloor(int floor) { return floor == 3 || Floors.Any(f => f.Floor == floor); }
		public int TopFloor { get { return Floors.Count == 0 ? 3 : Math.Max(3, Floors.Max(f => f.Floor)); } }

		public int ItemCount(int id)
		{
			ItemState item = Item(id);
			return item == null ? 0 : item.Count;
		}

		public ItemState AddItem(int id, int count)
		{
			ItemState item = Item(id);
			if (item == null)
			{
				item = new ItemState { Id = id };
				Items.Add(item);
			}
			item.Count += count;
			item.GetTime = DateTime.Now.Ticks;
			return item;
		}

		/// <summary>Takes count of an item; false (and nothing taken) when there are too few.</summary>
		public bool TakeItem(int id, int count)
		{
			ItemState item = Item(id);
			if (item == null || count <= 0 || item.Count < count) return false;
			item.Count -= count;
			return true;
		}

		public HeroState AddHero(int id)
		{
			HeroState hero = new HeroState { Handle = NewHandle(), Id = id, Time = DateTime.Now.Ticks };
			HeroKind kind = Catalog.HeroOf(id);
			hero.Skill = kind.Skill;
			hero.USkill = kind.USkill;
			hero.SkLv = 1;
			hero.USkLv = kind.USkill == 0 ? 0 : 1;
			Heroes.Add(hero);
			return hero;
		}

		public GearState AddGear(int id)
		{
			GearState gear = new GearState { Handle = NewHandle(), Id = id, MakeTime = DateTime.Now.Ticks };
			Gears.Add(gear);
			return gear;
		}

		/// <summary>Spends gold, food and crystals together; false (and nothing spent) when one is short.</summary>
		public bool Spend(int gold, int food, int cr)
		{
			PlayerState p = Player;
			if (p.Gold < gold || p.Food < food || p.Cr < cr) return false;
			p.Gold -= gold;
			p.Food -= food;
			p.Cr -= cr;
			p.WeekSpend += cr;
			return true;
		}

		/// <summary>Adds player exp and raises the level while it is full; true when the level rose.</summary>
		public bool AddPlayerExp(int exp)
		{
			PlayerState p = Player;
			bool up = false;
			p.Exp += exp;
			while (p.Lv < Catalog.PlayerMaxLevel && p.Exp >= Catalog.PlayerNextExp(p.Lv))
			{
				p.Exp -= Catalog.PlayerNextExp(p.Lv);
				p.Lv++;
				p.MaxActingPower += Catalog.LevelUpActingPower;
				p.MaxStamina += Catalog.LevelUpStamina;
				p.ActingPower = p.MaxActingPower;
				p.Stamina = p.MaxStamina;
				p.MasteryPoint += 1;
				up = true;
			}
			return up;
		}
	}

	public class PlayerState
	{
		public int Key;
		public string Nick = "";
		public bool Created = true;     // false: the account has no character yet (KEYID "0")
		public int Lv = 1, Exp, Cr, Gold, Food, MaxGold, MaxFood, Bp, Rp;
		public int Stamina, MaxStamina, ActingPower, MaxActingPower;
		public int Tutorial, GearBag, HeroBag, MasteryPoint, FriendMax = 20;
		public int GOnce, GOnceSucc, GRepeat, GRepeatSucc, GAttack, GAttackSucc, GDefend, GDefendSucc;
		public bool Peace;
		public long ShieldUntil;
		public int LastAttackTime;
		public long LogoutTime;
		public int VipTotal, VipLevel;
		public List<int> VipItems = new List<int>();
		public int WeekSpend, LotteryUsed;
		public int AttendDays;
		public string AttendDate = "";  // yyyy-MM-dd of the last daily gift taken
		public int InfiniteCount, InfiniteBest, PveScore, DailyActivePoint, SuperPlays;
		public long SuperPlayTime;      // ticks of the last elite venture started
		public string PlayDate = "";    // yyyy-MM-dd the daily play counts belong to
		public int HelperHandle;
		public bool FirstDrawTaken;
	}

	public class FloorState { public int Floor; public float Idx; }

	public class HeroState
	{
		public int Handle, Id, Skill, SkLv, USkill, USkLv, Floor = -1, ASlot = -1, Lv = 1, Exp, Limit, Left;
		public long Time, FTime;
		public bool Rent;
	}

	public class GearState
	{
		public int Handle, Id, Lv = 1, Enchant, Exp, Floor = 255;
		public long MakeTime;
		public float Pos;
	}

	public class ItemState { public int Id, Count; public long GetTime; }

	public class BoxState
	{
		public int Handle, Type, Num, Lv = 1, Stored;
		public long LastTake;   // ticks of the last collection
	}

	public class FriendState { public int Key, Month, Day; }
	public class MailState { public int Key, From; }
	public class GiftState { public int Key, Box; public string From = "", Mail = ""; public long Time; }
	public class HelloState { public int Key, From, Sys, ItemId, Count; public long Tick; }
	public class ClearState { public int Id, Mode; }
	public class CountState { public int Id, Count; }
	public class AchieveState { public int G, P, V; }
	public class OrderState { public string OrderId = "", GoodsId = ""; public bool Paid; }

	public class RevengeState
	{
		public int RKey, Key, Gold, Food, Rp;
		public long Time;
		public bool Succ, Revenged, Seen;
	}

	public class OtherPlayer
	{
		public int Key, Lv = 1, Rp, Gold, Food, Vip, PveScore, AttackSucc, Attacks, Lf, ULv;
		public string Nick = "", Logout = "";
		public bool Robot, Shield;
		public int USkill;
		public HeroState Helper = new HeroState();
		public List<int> Floors = new List<int>();
		public List<HeroState> Heroes = new List<HeroState>();
		public List<GearState> Gears = new List<GearState>();
		public List<CountState> Masteries = new List<CountState>();
	}

	public class BattleState
	{
		public string Kind;     // VENTURE, SUPER, INFINITE
		public int Id, Mode, Uid, Cost;
		public long Key;
		public VentureKind Venture;
	}

	/// <summary>The game rules the server needs: prices, costs and rewards. The client's XML tables must agree.</summary>
	public class Catalog
	{
		public Dictionary<int, HeroKind> HeroKinds = new Dictionary<int, HeroKind>();
		public Dictionary<int, GearKind> GearKinds = new Dictionary<int, GearKind>();
		public Dictionary<int, ItemKind> ItemKinds = new Dictionary<int, ItemKind>();
		public List<VentureKind> Ventures = new List<VentureKind>();
		public List<int> HeroPool = new List<int>();
		public int HeroPickBp = 100, HeroPickCr = 30, HeroPickDiscountCr = 20;   // the crystal price while the timed discount runs
		public int HeroExpBase = 100, HeroMaxLevel = 30, EnchantGold = 500, MaxEnchant = 5;
		public int SkillUpGold = 300, MaxSkillLevel = 10, EvolutionGold = 1000, MixGold = 500, HeroSellFood = 50;
		public int GearExpBase = 100, GearLvGold = 100, GearMixGold = 1000, GearEnchantGold = 500;
		public List<int> PlayerExp = new List<int>();   // exp needed to leave level i+1
		public int PlayerMaxLevel = 60, LevelUpStamina = 1, LevelUpActingPower = 2;
		public int FloorGold = 1000, FloorCr = 50;
		public int BoxOutputPerMinute = 5, BoxKeepPerLevel = 500, BoxAddGold = 500, BoxLvGold = 300, MaxBoxes = 5;
		public int InvadeLevel = 1, InvadeRefreshGold = 100, InvadeGoldRate = 10, InvadeWinRp = 10;
		public int InfiniteLimit = 3, InfiniteCost = 5, InfiniteGoldPerWave = 50, InfiniteFoodPerWave = 50, SuperLimit = 3, SuperCoolMinutes = 30;
		public int RentHero = 104;                                               // the hero offered for rent
		public int TutorialHero = 101, TutorialHeroHandle = 17179998;           // a new character's hero (the tutorial looks it up by handle)
		public int TutorialSkillHero = 105;                                      // a new character's base-floor hero, whose user skill the player-skill step taps
		public int[] RentHours = { 24, 72, 168 }, RentCr = { 10, 25, 50 };
		public Dictionary<int, int> ChapterRewards = new Dictionary<int, int>(); // chapter*10+step -> gift box id
		public int ChapterStars = 48;                                            // a chapter's stars (the client's chapter map: 16 stages of 3)
		public int AchievementCr = 10;
		public int MasteryResetCr = 10;                                          // the client's MasteryMng.INIT_COST
		public int SkillLuckItem = 50030;                                        // the client's PanelHeroSkill.RATE_ITEM_ID
		public int HelloBp = 10, DailyActiveCr = 10, DailyActiveWin = 10;        // activity a won fight gives
		public int[] DailyWinTask = { 1, 6, 10 };                                // the daily task of won fights: its id, target and crystals to finish it at once
		public int SpendPerLottery = 100;
		public List<int> LotteryItems = new List<int>();
		public Dictionary<int, int> SpendReturn = new Dictionary<int, int>();     // spend threshold -> item id
		public Dictionary<int, int> DailyActiveRewards = new Dictionary<int, int>(); // reward id -> points needed
		public List<int> DayGifts = new List<int>();   // gift box id per attendance day
		public List<int> FirstBonus = new List<int>(); // item id, count, item id, count ...
		public List<int> DayPayRewards = new List<int>(); // item id, count ... (crystal top-up of the day)
		public int DayPayNeed = 60;
		public Dictionary<int, ItemCount> GiftBoxes = new Dictionary<int, ItemCount>();
		public Dictionary<string, GiftCode> GiftCodes = new Dictionary<string, GiftCode>();
		public List<CrInfo> CrInfos = new List<CrInfo>();
		public List<RankReward> RankRewards = new List<RankReward>();
		public List<string> RandomNicks = new List<string>();
		public Dictionary<int, MonsterKind> MonsterKinds = new Dictionary<int, MonsterKind>(); // the Monster table's drops

		public HeroKind HeroOf(int id)
		{
			HeroKind kind;
			return HeroKinds.TryGetValue(id, out kind) ? kind : new HeroKind();
		}

		public MonsterKind MonsterOf(int id)
		{
			MonsterKind kind;
			return MonsterKinds.TryGetValue(id, out kind) ? kind : new MonsterKind();
		}

		public GearKind GearOf(int id)
		{
			GearKind kind;
			return GearKinds.TryGetValue(id, out kind) ? kind : new GearKind();
		}

		public int PlayerNextExp(int lv)
		{
			if (PlayerExp.Count == 0) return 100 * lv;
			return PlayerExp[Math.Min(lv, PlayerExp.Count) - 1];
		}

		public int HeroNextExp(int lv) { return HeroExpBase * lv; }
		public int GearNextExp(int lv) { return GearExpBase * lv; }
	}

	public class HeroKind { public int Skill, USkill, Grade = 1, Evolution, Cost = 1; }   // Cost: the Hero table's, stamina an attack takes for it
	public class GearKind { public int Sell = 100, EndLv = 10, Evolution; }
	public class MonsterKind { public int DropGold, DropFood; }
	public class ItemKind { public int Cr, Gold, Food, Value, Shield, Vip; public string Type = ""; }
	public class ItemCount { public int ItemId, Count = 1; }
	public class GiftCode { public string Name = ""; public int ItemId, Count = 1; }
	public class CrInfo { public string PaymentId = ""; public int Count, Cost, Rate, Bcp; }
	public class RankReward { public int Rank, Range, ItemId, Count; }

	public class VentureKind
	{
		public int Id, Chapter = 1, Mode, Cost = 5, Gold, Food, Exp, Bp, Level = 1, Race;
		public List<int> Heroes = new List<int>(), Gears = new List<int>(), Items = new List<int>();
	}
}
