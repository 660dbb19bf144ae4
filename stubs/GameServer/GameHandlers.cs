// Stand-in for the game's game server: connect, account creation, login, the start-up lists and the account-wide data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class StandInServer
	{
		// ---- list entries as the client's readers take them ---------------------------------

		Hashtable HeroInfo(HeroState h)
		{
			return Entry("HANDLE", h.Handle, "ID", h.Id, "SKILL", h.Skill, "SKLV", h.SkLv, "USKILL", h.USkill, "USKLV", h.USkLv,
				"FLOOR", h.Floor, "ASLOT", h.ASlot, "LV", h.Lv, "Exp", h.Exp, "NExp", State.Catalog.HeroNextExp(h.Lv),
				"Limit", h.Limit, "TIME", h.Time, "MAIN", 0, "RENT", h.Rent, "LEFT", h.Left, "FTIME", h.FTime);
		}

		Hashtable GearInfo(GearState g)
		{
			return Entry("GEARHANDLE", g.Handle, "GEARID", g.Id, "GEARLV", g.Lv, "GEAREXP", g.Exp, "NEXTEXP", State.Catalog.GearNextExp(g.Lv),
				"MAKETIME", g.MakeTime, "ENCHANT", g.Enchant, "FLOOR", g.Floor, "GEARPOS", g.Pos);
		}

		static Hashtable ItemInfo(ItemState i)
		{
			return Entry("ID", i.Id, "COUNT", i.Count, "GETTIME", i.GetTime);
		}

		/// <summary>The new totals of the items a request used (ids 0 left out), as an item list.</summary>
		void SendItems(Session s, params int[] ids)
		{
			ArrayList items = new ArrayList(ids.Where(id => id != 0).Select(id => ItemInfo(State.Item(id))).ToArray());
			if (items.Count > 0) s.Send(Msg("SC_ALL_ITEMS", "ITEMS", items, "COUNT", items.Count));
		}

		/// <summary>SEC is the time since the last take, at most what fills the box (the client adds output a minute).</summary>
		Hashtable BoxInfo(BoxState b)
		{
			Catalog c = State.Catalog;
			double full = 60.0 * (c.BoxKeepPerLevel * b.Lv) / Math.Max(1, c.BoxOutputPerMinute * b.Lv) + 60;
			int sec = (int)Math.Min(full, (DateTime.Now - new DateTime(b.LastTake)).TotalSeconds);
			return Entry("HANDLE", b.Handle, "TYPE", b.Type, "NUM", b.Num, "LV", b.Lv, "KEEP", b.Stored, "SEC", sec);
		}

		Hashtable PlayerInfo()
		{
			PlayerState p = State.Player;
			return Msg("SC_PLAYERINFO", "NICK", p.Nick, "KEY", p.Key, "LV", p.Lv, "EXP", p.Exp, "Floor", State.TopFloor, "CR", p.Cr,
				"Gold", p.Gold, "Food", p.Food, "MAXGOLD", p.MaxGold, "MAXFOOD", p.MaxFood, "Stamina", p.Stamina, "MaxStamina", p.MaxStamina,
				"ActingPower", p.ActingPower, "MaxActingPower", p.MaxActingPower, "TUTORIAL", p.Tutorial,
				"GOnce", p.GOnce, "GOnceSucc", p.GOnceSucc, "GRepeat", p.GRepeat, "GRepeatSucc", p.GRepeatSucc,
				"GAttack", p.GAttack, "GAttackSucc", p.GAttackSucc, "BP", p.Bp, "RP", p.Rp, "GDefend", p.GDefend, "GDefendSucc", p.GDefendSucc,
				"GEARBAG", p.GearBag, "PEACE", p.Peace, "LASTATTACKTIME", p.LastAttackTime);
		}

		/// <summary>The player's totals after a change the reply itself does not carry.</summary>
		Hashtable Resources()
		{
			PlayerState p = State.Player;
			return Msg("SC_ASYNCGF", "GOLD", p.Gold, "FOOD", p.Food, "Stamina", p.Stamina, "ActingPower", p.ActingPower);
		}

		Hashtable VipInfo()
		{
			PlayerState p = State.Player;
			return Msg("SC_VIPINFO", "TOTAL", p.VipTotal, "VLV", p.VipLevel, "VITEM", p.VipItems.Select(v => Entry("VITEM", v)),
				"ST", p.MaxStamina, "AC", p.MaxActingPower);
		}

		Hashtable AllItems()
		{
			List<ItemState> items = State.Items.Where(i => i.Count > 0).ToList();
			return Msg("SC_ALL_ITEMS", "ITEMS", items.Select(ItemInfo), "COUNT", items.Count);
		}

		static string Today { get { return DateTime.Now.ToString("yyyy-MM-dd"); } }

		// ---- connect, account, login -----------------------------------------------------------

		void CS_CONNECT(Session s, Hashtable req)
		{
			s.Send(Msg("SC_CONNECT", "REASON", "SUCC"));
		}

		void CS_RANDOM_ID(Session s, Hashtable req)
		{
			List<string> nicks = State.Catalog.RandomNicks.Where(n => State.Others.All(o => o.Nick != n)).ToList();
			string nick = nicks.Count > 0 ? nicks[State.NewHandle() % nicks.Count] : "Player" + State.NextHandle;
			s.Send(Msg("SC_RANDOM_ID", "ID", nick));
		}

		/// <summary>Creates the character; a taken or empty nick answers KEY 0.</summary>
		void CS_MAKE_ID(Session s, Hashtable req)
		{
			string nick = Text(req, "NICK").Trim();
			PlayerState p = State.Player;
			bool ok = !p.Created && nick.Length > 0 && State.Others.All(o => o.Nick != nick);
			if (ok)
			{
				p.Nick = nick;
				p.Created = true;
				HeroState hero = State.AddHero(State.Catalog.TutorialHero);
				hero.Handle = State.Catalog.TutorialHeroHandle;
				State.AddHero(State.Catalog.TutorialSkillHero).Floor = 3;
			}
			s.Send(Msg("SC_MAKE_ID", "NICK", nick, "UID", State.Uid, "KEY", ok ? p.Key : 0));
		}

		void CS_CH_LOGIN(Session s, Hashtable req)
		{
			PlayerState p = State.Player;
			if (!p.Created || Int(req, "KEY") != p.Key)
			{
				s.Send(Msg("SC_CH_LOGIN_FAIL", "KEY", Text(req, "KEY"), "REASON", p.Created ? "NOKEY" : "NOCHAR"));
				return;
			}
			TakeOver(s);
			s.Send(PlayerInfo());
			s.Send(Msg("SC_NOTICE", "NOTICE", Settings.Notice));
			s.Send(VipInfo());
			s.Send(AllItems());
			s.Send(Msg("SC_TUTORIAL_LIST", "LIST", State.TutorialSteps));
			s.Send(ActivityOpen());
		}

		void CS_LOGIN(Session s, Hashtable req) { CS_CH_LOGIN(s, req); }

		void CS_REQUESTPLAYERINFO(Session s, Hashtable req) { s.Send(PlayerInfo()); }

		void CS_RELOGIN(Session s, Hashtable req)
		{
			if (Int(req, "KEY") != State.Player.Key)
			{
				s.Send(Msg("SC_FAILPACKET", "pkName", "CS_RELOGIN", "reason", "NOKEY"));
				return;
			}
			TakeOver(s);
			s.Send(Msg("RESUCCPACKET", "pkName", "CS_RELOGIN"));
		}

		/// <summary>The account logs in on s: a game session still logged in elsewhere is told so
		/// (GC_DUPPLAYER, the client then logs out) and gets no more pushes.</summary>
		void TakeOver(Session s)
		{
			Session[] older;
			lock (m_Sessions) older = m_Sessions.Where(o => o != s && o.IsGame && o.LoggedIn).ToArray();
			foreach (Session o in older)
			{
				o.LoggedIn = false;
				o.Send(Msg("GC_DUPPLAYER"));
			}
			s.LoggedIn = true;
		}

		void CS_CLOSECLIENT(Session s, Hashtable req)
		{
			State.Player.LogoutTime = DateTime.Now.Ticks;
		}

		// Heartbeat answers, statistics and state notes: no reply.
		void CS_HERATBEAT(Session s, Hashtable req) { }
		void CS_LOADINGDONE(Session s, Hashtable req) { }
		void CS_LOAD_OVER(Session s, Hashtable req) { }
		void CS_BACKGROUND(Session s, Hashtable req) { }
		void CS_PUSH_STATE(Session s, Hashtable req) { }

		// Back from a fight the client has dropped its hero list: the heroes come again, the floor
		// heroes last (FINISH), and the client goes home on them.
		void CS_GOHOME(Session s, Hashtable req)
		{
			CS_INVEN_HEROINFOS(s, req);
			CS_FLOOR_HEROINFOS(s, req);
		}

		// ---- start-up lists ---------------------------------------------------------------------

		void CS_REQUESTFLOORINFO(Session s, Hashtable req)
		{
			List<FloorState> floors = State.Floors.OrderBy(f => f.Floor).ToList();
			int gears = State.Gears.Count(g => g.Floor != 255);
			s.Send(Msg("SC_FLOORINFOS", "COUNT", floors.Count, "GEARCOUNT", gears, "FLOORINFO", floors.Select(f => Entry("Floor", f.Floor, "IDX", f.Idx))));
		}

		void CS_FLOOR_GEARINFOS(Session s, Hashtable req)
		{
			List<GearState> gears = State.Gears.Where(g => g.Floor != 255).ToList();
			s.Send(Msg("SC_GEARINFOS", "COUNT", gears.Count, "GINFO", gears.Select(GearInfo)));
		}

		void CS_FLOOR_HEROINFOS(Session s, Hashtable req)
		{
			List<HeroState> heroes = State.Heroes.Where(h => h.Floor != -1).ToList();
			s.Send(Msg("SC_FLOOR_HEROINFOS", "HEROS", heroes.Select(HeroInfo), "COUNT", heroes.Count, "FINISH", true));
		}

		void CS_INVEN_HEROINFOS(Session s, Hashtable req)
		{
			List<HeroState> heroes = State.Heroes.Where(h => h.Floor == -1).ToList();
			s.Send(Msg("SC_INVEN_HEROINFOS", "HEROS", heroes.Select(HeroInfo), "COUNT", heroes.Count, "FINISH", true));
		}

		void CS_INVEN_GEARINFOS(Session s, Hashtable req)
		{
			s.Send(Msg("SC_INVEN_GEARINFOS", "GINFO", State.Gears.Where(g => g.Floor == 255).Select(GearInfo), "FINISH", true));
		}

		void CS_RBOX_INFO(Session s, Hashtable req)
		{
			s.Send(Msg("SC_RBOX_INFO", "BOX", State.Boxes.Select(BoxInfo)));
		}

		void CS_VIPINFO(Session s, Hashtable req) { s.Send(VipInfo()); }
		void CS_ALL_ITEMS(Session s, Hashtable req) { s.Send(AllItems()); }

		/// <summary>When acting power next refills by one (every six minutes), as a date text.</summary>
		void CS_MOBILITY_TIME(Session s, Hashtable req)
		{
			DateTime next = DateTime.Now.AddMinutes(6 - DateTime.Now.Minute % 6).AddSeconds(-DateTime.Now.Second);
			s.Send(Msg("SC_MOBILITY_TIME", "TIME", next.ToString("yyyy-MM-dd HH:mm:ss")));
		}

		/// <summary>Names of those who attacked since they were last shown; each is shown once.</summary>
		void CS_1ST_ATTACKED_NAME(Session s, Hashtable req)
		{
			ArrayList names = new ArrayList();
			foreach (RevengeState r in State.Revenges.Where(r => !r.Seen))
			{
				OtherPlayer o = State.Other(r.Key);
				names.Add(Entry("NAME", o == null ? "" : o.Nick));
				r.Seen = true;
			}
			s.Send(Msg("SC_1ST_ATTACKED_NAME", "HERO", names));
		}

		// ---- tutorial, VIP, attendance, mastery, events ----------------------------------------

		/// <summary>Records the step (the client marks STEP-1 finished) and answers the totals.</summary>
		void CS_TUTORIAL(Session s, Hashtable req)
		{
			int step = Int(req, "STEP");
			if (step > 0 && !State.TutorialSteps.Contains(step - 1)) State.TutorialSteps.Add(step - 1);
			State.Player.Tutorial = Math.Max(State.Player.Tutorial, step);
			// The add-gear step (1) ends with its three gears set side by side on the top floor.
			if (step == 2)
				for (int i = 0; i < 3; i++)
				{
					GearState gear = State.Gear(Int(req, "N" + (i + 1)));
					if (gear == null || State.Floors.Count == 0) continue;
					gear.Floor = State.Floors.Max(f => f.Floor);
					gear.Pos = -0.45f + 0.3f * i;
				}
			// The gear level step (4) ends with the three gears it raised to level 2.
			if (step == 5)
				foreach (string key in new[] { "N1", "N2", "N3" })
				{
					GearState gear = State.Gear(Int(req, key));
					if (gear != null && gear.Lv < 2) gear.Lv = 2;
				}
			PlayerState p = State.Player;
			s.Send(Msg("SC_TUTORIAL_END", "GOLD", p.Gold, "FOOD", p.Food, "BP", p.Bp));
		}

		/// <summary>First-purchase bonus list (shown while no crystals were ever bought).</summary>
		void CS_FIRST_BONUS(Session s, Hashtable req)
		{
			List<int> b = State.Catalog.FirstBonus;
			Hashtable msg = Msg("SC_FIRST_BONUS");
			for (int i = 0; i < 4; i++)
			{
				msg["B" + (i + 1)] = (2 * i < b.Count ? b[2 * i] : 0).ToString();
				msg["B" + (i + 1) + "C"] = (2 * i + 1 < b.Count ? b[2 * i + 1] : 0).ToString();
			}
			s.Send(msg);
		}

		void CS_GETDAY(Session s, Hashtable req)
		{
			PlayerState p = State.Player;
			int firstWeek = (int)DateTime.Now.AddDays(1 - DateTime.Now.Day).DayOfWeek;
			s.Send(Msg("SC_GETDAY", "GETDAYS", p.AttendDays, "ISGET", p.AttendDate == Today, "FIRSTWEEK", firstWeek));
		}

		void CS_DAILYEVENT_GIFTS(Session s, Hashtable req)
		{
			List<int> gifts = State.Catalog.DayGifts;
			s.Send(Msg("SC_DAILYEVENT_GIFTS", "DAYGIFTS", gifts.Select((g, i) => Entry("DAY", i + 1, "GIFT", g))));
		}

		/// <summary>Today's attendance gift: once a day, the gift box of the next day in the list.</summary>
		void CS_REQ_DAILYGIFT(Session s, Hashtable req)
		{
			PlayerState p = State.Player;
			List<int> gifts = State.Catalog.DayGifts;
			bool ok = p.AttendDate != Today && gifts.Count > 0;
			if (ok)
			{
				ItemCount c = BoxContents(gifts[p.AttendDays % gifts.Count]);
				State.AddItem(c.ItemId, c.Count);
				p.AttendDays++;
				p.AttendDate = Today;
			}
			s.Send(Msg("SC_REQ_DAILYGIFT", "GET", ok));
			if (ok) s.Send(AllItems());
		}

		Hashtable MasteryInfo(string name)
		{
			int spent = State.Masteries.Sum(m => m.Count);
			return Msg(name, "MASTERYS", State.Masteries.Select(m => Entry("ID", m.Id, "COUNT", m.Count)),
				"TOTAL", State.Player.MasteryPoint, "POINT", spent);
		}

		void CS_REQ_MASTERY(Session s, Hashtable req)
		{
			Hashtable msg = MasteryInfo("SC_REQ_MASTERY");
			msg["COST"] = State.Catalog.MasteryResetCr.ToString();
			s.Send(msg);
		}

		/// <summary>Sets the mastery points as sent ({ID, COUNT} list); fails when they exceed the points owned.</summary>
		void CS_MASTERY_INFOS(Session s, Hashtable req)
		{
			ArrayList list = req["MASTERYS"] as ArrayList ?? new ArrayList();
			List<CountState> wanted = list.OfType<Hashtable>().Select(h => new CountState { Id = Int(h, "ID"), Count = Int(h, "COUNT") }).ToList();
			bool ok = wanted.All(m => m.Count >= 0) && wanted.Sum(m => m.Count) <= State.Player.MasteryPoint;
			if (ok) State.Masteries = wanted;
			Hashtable msg = MasteryInfo("SC_MASTERY_INFOS");
			msg["SUCC"] = ok ? "True" : "False";
			s.Send(msg);
		}

		void CS_RESET_MASTERY(Session s, Hashtable req)
		{
			bool ok = State.Spend(0, 0, State.Catalog.MasteryResetCr);
			int count = State.Masteries.Sum(m => m.Count);
			if (ok) State.Masteries.Clear();
			s.Send(Msg("SC_RESET_MASTERY", "COUNT", ok ? count : 0, "CRY", State.Player.Cr));
		}

		/// <summary>Month cards are bought with real money, so none is owned: DATA is empty and taking one fails.</summary>
		void CS_SYNC_MONTH_CARD(Session s, Hashtable req)
		{
			s.Send(Msg("SC_MONTH_CARD_DATA", "DATA", new ArrayList(), "RESULT", "0"));
		}

		void CS_GET_MONTH_CARD(Session s, Hashtable req)
		{
			s.Send(Msg("SC_MONTH_CARD_DATA", "DATA", new ArrayList(), "RESULT", "NOCARD"));
		}

		/// <summary>The SDK web page token: names the account, opens no page (no network here).</summary>
		void CS_SDK_WEB(Session s, Hashtable req)
		{
			s.Send(Msg("SC_SDK_WEB", "TYPE", Text(req, "TYPE"), "TOKEN", State.Uid + ":" + State.Player.Key, "URL", ""));
		}

		/// <summary>Which activities run (pushed at login): the crystal-spend lottery and return, when their rules exist, and the timed discount when set.</summary>
		Hashtable ActivityOpen()
		{
			Hashtable info = new Hashtable();
			info["CONSUMELOTTERY"] = State.Catalog.LotteryItems.Count > 0 ? "1" : "0";
			info["CONSUMERETURN"] = State.Catalog.SpendReturn.Count > 0 ? "1" : "0";
			info["DAILYRETURN"] = "0";
			info["TIMERDISCOUNT"] = Settings.TimerDiscount ? "1" : "0";
			return Msg("SC_ACTIVITY_OPEN", "INFO", info);
		}
	}
}
