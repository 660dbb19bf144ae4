// Stand-in for the game's game server: friends, gift box, greetings, rankings, invading other players and revenge.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class StandInServer
	{
		Hashtable FriendEntry(OtherPlayer o, FriendState f = null)
		{
			if (o == null) return null;
			HeroState h = o.Helper;
			return Entry("FKEY", o.Key, "FNAME", o.Nick, "LV", o.Lv, "HHANDLE", h.Handle, "HID", h.Id, "TIME", 0, "MONTH", f == null ? 0 : f.Month,
				"DAY", f == null ? 0 : f.Day, "FUID", o.Key, "HLV", h.Lv, "SKID", h.Skill, "SKLV", h.SkLv, "UID", o.USkill, "ULV", o.ULv,
				"LIMIT", h.Limit, "LOGOUT", o.Logout, "LF", o.Lf);
		}

		Hashtable MailEntry(MailState m)
		{
			OtherPlayer o = State.Other(m.From);
			if (o == null) return null;
			HeroState h = o.Helper;
			return Entry("KEY", m.Key, "SKEY", o.Key, "SNAME", o.Nick, "JOB", 0, "ITEM", 0, "MAIL", "", "LV", o.Lv, "HHANDLE", h.Handle,
				"HID", h.Id, "LOGOUT", o.Logout, "SKID", h.Skill, "SKLV", h.SkLv, "HLV", h.Lv, "LIMIT", h.Limit, "LF", o.Lf,
				"USKID", o.USkill, "USKLV", o.ULv);
		}

		bool IsFriend(int key) { return State.Friends.Any(f => f.Key == key); }

		// ---- friends ----------------------------------------------------------------------------

		void CS_ALL_FRIENDSLIST(Session s, Hashtable req)
		{
			s.Send(Msg("SC_ALL_FRIENDSLIST", "FRIEND", State.Friends.Select(f => FriendEntry(State.Other(f.Key), f)).Where(e => e != null)));
		}

		/// <summary>Up to ten other players who are neither friends nor asked.</summary>
		void CS_RANDOMFRIENDS(Session s, Hashtable req)
		{
			IEnumerable<OtherPlayer> found = State.Others.Where(o => !o.Robot && !IsFriend(o.Key) && !State.SentRequests.Contains(o.Key)).Take(10);
			s.Send(Msg("SC_RANDOMFRIENDS", "FRIEND", found.Select(o => FriendEntry(o))));
		}

		void CS_LOOKFRIEND(Session s, Hashtable req)
		{
			string name = Text(req, "FNAME").Trim();
			IEnumerable<OtherPlayer> found = State.Others.Where(o => !o.Robot && name.Length > 0 && o.Nick.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0);
			s.Send(Msg("SC_LOOKFRIEND", "FRIENDS", found.Select(o => FriendEntry(o))));
		}

		void CS_REQ_FRIEND_LIST(Session s, Hashtable req)
		{
			s.Send(Msg("SC_REQ_FRIEND_LIST", "FRIEND", State.SentRequests.Select(k => FriendEntry(State.Other(k))).Where(e => e != null)));
		}

		void CS_MAIL_FRIEND_LIST(Session s, Hashtable req)
		{
			s.Send(Msg("SC_MAIL_FRIEND_LIST", "MAIL", State.FriendRequests.Select(MailEntry).Where(e => e != null)));
		}

		/// <summary>Asks another player to be a friend; the request waits for their answer.</summary>
		void CS_MAKEFRIEND(Session s, Hashtable req)
		{
			int key = Int(req, "FKEY");
			OtherPlayer o = State.Other(key);
			string reason = o == null || o.Robot ? "none" : IsFriend(key) ? "already" : State.SentRequests.Contains(key) ? "Ralready"
				: State.Friends.Count >= State.Player.FriendMax ? "Over" : "succ";
			if (reason == "succ") State.SentRequests.Add(key);
			s.Send(Msg("SC_MAKEFRIEND", "FKEY", key, "FNAME", o == null ? Text(req, "FNAME") : o.Nick, "BABLE", reason == "succ", "REASON", reason));
		}

		void CS_DELETE_FREQ(Session s, Hashtable req)
		{
			int key = Int(req, "FRIEND");
			State.SentRequests.Remove(key);
			OtherPlayer o = State.Other(key);
			s.Send(Msg("SC_REMOVE_REQFRIEND", "FKEY", key, "FNAME", o == null ? "" : o.Nick));
		}

		/// <summary>Answers a received request (KEY is the request's own key): BOK accepts it.</summary>
		void CS_FRIEND_OK_NO(Session s, Hashtable req)
		{
			MailState mail = State.FriendRequests.FirstOrDefault(m => m.Key == Int(req, "KEY"));
			int from = mail == null ? Int(req, "TOKEY") : mail.From;
			bool accept = Flag(req, "BOK");
			string reason = mail == null || State.Other(from) == null ? "DELETE"
				: accept && State.Friends.Count >= State.Player.FriendMax ? "Over" : accept ? "succ" : "no";
			if (mail != null) State.FriendRequests.Remove(mail);
			if (reason == "succ" && !IsFriend(from)) State.Friends.Add(new FriendState { Key = from });
			s.Send(Msg("SC_FRIEND_OK_NO", "TOKEY", from, "REASON", reason, "BOK", reason == "succ"));
		}

		void CS_KICK_FRIEND(Session s, Hashtable req)
		{
			int key = Int(req, "FKEY");
			State.Friends.RemoveAll(f => f.Key == key);
			s.Send(Msg("SC_KICK_FRIEND", "FKEY", key));
		}

		/// <summary>A greeting to a friend, once a day: OPT 0 records today, OPT 1 means it was already sent.</summary>
		void CS_BPSENDFRIEND(Session s, Hashtable req)
		{
			int key = Int(req, "FKEY");
			FriendState f = State.Friends.FirstOrDefault(x => x.Key == key);
			DateTime now = DateTime.Now;
			bool ok = f != null && !(f.Month == now.Month && f.Day == now.Day);
			if (ok)
			{
				f.Month = now.Month;
				f.Day = now.Day;
			}
			s.Send(Msg("SC_BPSENDFRIEND", "FKEY", key, "OPT", ok ? 0 : 1, "MONTH", now.Month, "DAY", now.Day, "SUCC", ok));
		}

		// ---- gift box and greetings ---------------------------------------------------------

		Hashtable GiftList()
		{
			return Msg("SC_GIFTBOX_LIST", "GIFT", State.Gifts.Select(g => Entry("GIFT", g.Key, "FROM", g.From, "BOX", g.Box, "MAIL", g.Mail, "TIME", g.Time)));
		}

		/// <summary>The greetings waiting; COUNT is the item's count, or for a plain greeting the friendship points it gives.</summary>
		Hashtable HelloList()
		{
			ArrayList list = new ArrayList();
			foreach (HelloState h in State.Hellos)
			{
				OtherPlayer o = State.Other(h.From) ?? new OtherPlayer();
				list.Add(Entry("SYS", h.Sys, "KEY", h.Key, "SNAME", o.Nick, "ITEMID", h.ItemId, "COUNT", h.ItemId != 0 ? h.Count : State.Catalog.HelloBp,
					"Time", new DateTime(h.Tick).ToString("yyyy-MM-dd HH:mm"), "HID", o.Helper.Id, "SKID", o.Helper.Skill, "SKLV", o.Helper.SkLv,
					"PSKID", o.USkill, "PSKLV", o.ULv, "LIMIT", o.Helper.Limit, "HLV", o.Helper.Lv, "TICK", h.Tick));
			}
			return Msg("SC_HELLO_INFO", "HELLO", list, "FINISH", true);
		}

		void CS_GIFTBOX_LIST(Session s, Hashtable req) { s.Send(GiftList()); }
		void CS_HELLO_INFO(Session s, Hashtable req) { s.Send(HelloList()); }

		/// <summary>The gift box opens on one tab: its gifts, or the friends' greetings when it holds no gift.</summary>
		void CS_GIFTORFRIEND_BOX(Session s, Hashtable req)
		{
			s.Send(State.Gifts.Count > 0 ? GiftList() : HelloList());
		}

		/// <summary>What a gift box holds: its catalog contents, or else the box id as one item.</summary>
		ItemCount BoxContents(int box)
		{
			ItemCount c;
			return State.Catalog.GiftBoxes.TryGetValue(box, out c) ? c : new ItemCount { ItemId = box, Count = 1 };
		}

		/// <summary>Takes one gift: its item goes to the inventory and the gift is gone.</summary>
		void CS_GET_GIFTBOX(Session s, Hashtable req)
		{
			GiftState gift = State.Gifts.FirstOrDefault(g => g.Key == Int(req, "KEY"));
			if (gift == null)
			{
				s.Send(Fail("CS_GET_GIFTBOX", "KEY"));
				return;
			}
			State.Gifts.Remove(gift);
			ItemCount c = BoxContents(gift.Box);
			ItemState item = State.AddItem(c.ItemId, c.Count);
			s.Send(Msg("SC_GET_GIFTBOX", "KEY", gift.Key, "ITEM", c.ItemId, "COUNT", c.Count, "TIME", item.GetTime));
			s.Send(AllItems());
		}

		/// <summary>Takes every gift; KEYS lists the gifts taken, ITEMS what they gave.</summary>
		void CS_GET_GIFTBOX_ALL(Session s, Hashtable req)
		{
			ArrayList keys = new ArrayList(), items = new ArrayList();
			foreach (GiftState gift in State.Gifts)
			{
				ItemCount c = BoxContents(gift.Box);
				ItemState item = State.AddItem(c.ItemId, c.Count);
				keys.Add(gift.Key.ToString());
				items.Add(Entry("ID", c.ItemId, "COUNT", c.Count, "GETTIME", item.GetTime));
			}
			State.Gifts.Clear();
			s.Send(Msg("SC_GET_GIFTBOX_ALL", "KEYS", keys, "ITEMS", items));
			s.Send(AllItems());
		}

		/// <summary>Adds a gift named by a push link; only boxes the catalog knows.</summary>
		void CS_GIFT_BOX(Session s, Hashtable req)
		{
			int box = Int(req, "BOX");
			if (!State.Catalog.GiftBoxes.ContainsKey(box))
			{
				s.Send(Fail("CS_GIFT_BOX", "BOX"));
				return;
			}
			GiftState gift = new GiftState { Key = State.NewHandle(), Box = box, From = Text(req, "FROM"), Mail = Text(req, "MAIL"), Time = DateTime.Now.Ticks };
			State.Gifts.Add(gift);
			s.Send(Msg("SC_GIFT_BOX", "KEY", gift.Key, "FROM", gift.From, "BOX", gift.Box, "MAIL", gift.Mail, "TIME", gift.Time));
		}

		/// <summary>A greeting gives its item, or HelloBp friendship points; BP is what was gained, PBP the total.</summary>
		int TakeHello(HelloState h)
		{
			State.Hellos.Remove(h);
			if (h.ItemId != 0)
			{
				State.AddItem(h.ItemId, Math.Max(1, h.Count));
				return 0;
			}
			State.Player.Bp += State.Catalog.HelloBp;
			return State.Catalog.HelloBp;
		}

		void CS_GET_HELLO(Session s, Hashtable req)
		{
			HelloState h = State.Hellos.FirstOrDefault(x => x.Key == Int(req, "KEY"));
			if (h == null)
			{
				s.Send(Fail("CS_GET_HELLO", "KEY"));
				return;
			}
			int bp = TakeHello(h);
			s.Send(Msg("SC_GET_HELLO", "KEY", h.Key, "BP", bp, "PBP", State.Player.Bp));
			if (h.ItemId != 0) s.Send(AllItems());
		}

		void CS_GET_HELLO_ALL(Session s, Hashtable req)
		{
			List<HelloState> all = State.Hellos.ToList();
			int bp = all.Sum(TakeHello);
			s.Send(Msg("SC_GET_HELLO_ALL", "COUNT", all.Count, "BP", bp, "PBP", State.Player.Bp));
			if (all.Any(h => h.ItemId != 0)) s.Send(AllItems());
		}

		// ---- rankings: the player among the other players ---------------------------------

		class Ranked { public string Nick; public int Lv, Rp, Pve, As, At; public HeroState Hero; public int USkill; public bool Me; }

		List<Ranked> Ranking(bool pvp)
		{
			PlayerState p = State.Player;
			HeroState mine = State.Hero(p.HelperHandle) ?? State.Heroes.FirstOrDefault() ?? new HeroState();
			List<Ranked> all = State.Others.Where(o => !o.Robot).Select(o => new Ranked { Nick = o.Nick, Lv = o.Lv, Rp = o.Rp, Pve = o.PveScore,
				As = o.AttackSucc, At = o.Attacks, Hero = o.Helper, USkill = o.USkill }).ToList();
			all.Add(new Ranked { Nick = p.Nick, Lv = p.Lv, Rp = p.Rp, Pve = p.PveScore, As = p.GAttackSucc, At = p.GAttack, Hero = mine, USkill = mine.USkill, Me = true });
			return (pvp ? all.OrderByDescending(r => r.Rp) : all.OrderByDescending(r => r.Pve)).ThenByDescending(r => r.Lv).ToList();
		}

		Hashtable RankList(string name, bool pvp)
		{
			List<Ranked> ranks = Ranking(pvp).Take(10).ToList();
			return Msg(name,
				"RANKS", ranks.Select((r, i) => pvp ? Entry("RANK", i + 1, "NAME", r.Nick, "LV", r.Lv, "RP", r.Rp, "AS", r.As, "AT", r.At)
					: Entry("RANK", i + 1, "NAME", r.Nick, "SCORE", r.Pve)),
				"HERO", ranks.Select((r, i) => Entry("RANK", i + 1, "HID", r.Hero.Id, "SK", r.Hero.Skill, "PSK", r.USkill, "EH", r.Hero.Limit)),
				"REWARD", State.Catalog.RankRewards.Select(w => Entry("RANK", w.Rank, "RRANGE", w.Range, "ID", w.ItemId, "COUNT", w.Count)));
		}

		/// <summary>The boards are recounted every hour: RTIME is the minutes gone since the last count.</summary>
		Hashtable MyRank(string name, bool pvp)
		{
			List<Ranked> ranks = Ranking(pvp);
			int my = ranks.FindIndex(r => r.Me) + 1;
			return Msg(name, "MYRANK", my, "SCORE", pvp ? State.Player.Rp : State.Player.PveScore, "RTIME", DateTime.Now.Minute);
		}

		void CS_PVPRANK(Session s, Hashtable req) { s.Send(RankList("SC_PVPRANK", true)); }
		void CS_PVERANK(Session s, Hashtable req) { s.Send(RankList("SC_PVERANK", false)); }
		void CS_PVPRANK_MY(Session s, Hashtable req) { s.Send(MyRank("SC_PVPRANK_MY", true)); }
		void CS_PVERANK_MY(Session s, Hashtable req) { s.Send(MyRank("SC_PVERANK_MY", false)); }

		// ---- invading other players ----------------------------------------------------------

		/// <summary>Hero counts by grade (1 N ... 6 HUR), as the target lists show them.</summary>
		object[] Grades(IEnumerable<HeroState> heroes)
		{
			int[] n = new int[7];
			foreach (HeroState h in heroes) n[Math.Max(1, Math.Min(6, State.Catalog.HeroOf(h.Id).Grade))]++;
			return new object[] { "HUR", n[6], "UR", n[5], "HSR", n[4], "SR", n[3], "R", n[2], "N", n[1] };
		}

		/// <summary>GOLD/FOOD are what a win takes (as the revenge list's AGOLD/AFOOD): the fight's top bar counts up to them.</summary>
		Hashtable DefenderEntry(OtherPlayer o)
		{
			int rate = State.Catalog.InvadeGoldRate;
			Hashtable e = Entry("KEY", o.Key, "LV", o.Lv, "ROBOT", o.Robot ? "1" : "0", "RP", o.Rp, "GOLD", o.Gold * rate / 100, "FOOD", o.Food * rate / 100,
				"NAME", o.Nick, "VIP", o.Vip);
			object[] g = Grades(o.Heroes);
			for (int i = 0; i < g.Length; i += 2) e[g[i]] = g[i + 1].ToString();
			return e;
		}

		/// <summary>Looks for targets: costs InvadeRefreshGold unless FREE; lists up to five players (not friends) with built floors.</summary>
		void CS_ATTACK_OTHER(Session s, Hashtable req)
		{
			PlayerState p = State.Player;
			bool ok = Flag(req, "FREE") || State.Spend(State.Catalog.InvadeRefreshGold, 0, 0);
			s.Send(Msg("SC_ATTACK_OTHER", "GOLD", p.Gold, "FOOD", p.Food, "ABLE", ok, "REASON", ok ? "" : "GOLD"));
			if (ok) s.Send(Msg("SC_DEFENDER", "DINFO", State.Others.Where(o => o.Floors.Count > 0 && !IsFriend(o.Key)).Take(5).Select(DefenderEntry)));
		}

		void CS_ABLE_ATTACK(Session s, Hashtable req)
		{
			string mode = Text(req, "MODE");
			int key = Int(req, "KEY");
			OtherPlayer o = State.Other(key);
			Catalog c = State.Catalog;
			PlayerState p = State.Player;
			bool revengeDone = mode != "ATTACK" && !State.Revenges.Any(r => r.Key == key && !r.Revenged);
			string reason = p.Lv < c.InvadeLevel ? "LV" : o == null || o.Floors.Count == 0 || revengeDone ? "Already"
				: o.Shield ? "SHIELD" : p.Stamina < AttackStamina() ? "Stamina" : "";
			if (reason == "") State.AttackTarget = key;
			s.Send(Msg("SC_ABLE_ATTACK", "Stamina", reason == "Stamina" ? AttackStamina() : p.Stamina, "SUCC", reason == "", "REASON", reason, "MODE", mode));
		}

		/// <summary>The defender's floors, heroes, gears (one message per floor) and mastery.</summary>
		void SendDefence(Session s, OtherPlayer o)
		{
			int gears = o.Gears.Count;
			s.Send(Msg("SC_DFLOORINFOS", "COUNT", o.Floors.Count, "GEARCOUNT", gears, "FLOORINFO", o.Floors.Select(f => Entry("Floor", f, "IDX", 0))));
			s.Send(Msg("SC_DHEROINFOS", "HEROS", o.Heroes.Select(HeroInfo), "COUNT", o.Heroes.Count, "FINISH", true));
			foreach (int floor in o.Floors)
			{
				List<GearState> on = o.Gears.Where(g => g.Floor == floor).ToList();
				s.Send(Msg("SC_DGEARINFOS", "Floor", floor, "COUNT", on.Count, "GINFO", on.Select(GearInfo)));
			}
			s.Send(Msg("SC_DEFENDER_MASTERY", "MASTERYS", o.Masteries.Select(m => Entry("ID", m.Id, "COUNT", m.Count))));
		}

		void StartAttack(Session s, Hashtable req, string request)
		{
			OtherPlayer o = State.Other(Int(req, "KEY"));
			if (o == null || o.Floors.Count == 0 || !TakeStamina(AttackStamina()))
			{
				s.Send(Fail(request, o == null ? "KEY" : "Stamina"));
				return;
			}
			State.AttackTarget = o.Key;
			State.Player.GAttack++;
			SendDefence(s, o);
		}

		/// <summary>An attack's stamina, as the client counts it: the Cost of each hero in an attack slot.</summary>
		int AttackStamina() { return State.Heroes.Where(h => h.ASlot >= 0).Sum(h => State.Catalog.HeroOf(h.Id).Cost); }

		bool TakeStamina(int n)
		{
			if (State.Player.Stamina < n) return false;
			State.Player.Stamina -= n;
			return true;
		}

		void CS_ATTACK_START(Session s, Hashtable req) { StartAttack(s, req, "CS_ATTACK_START"); }

		void CS_REVENGE_START(Session s, Hashtable req)
		{
			RevengeState r = State.Revenges.FirstOrDefault(x => x.RKey == Int(req, "RKEY") && !x.Revenged);
			if (r == null)
			{
				s.Send(Fail("CS_REVENGE_START", "RKEY"));
				return;
			}
			r.Revenged = true;
			StartAttack(s, req, "CS_REVENGE_START");
		}

		void CS_DFLOORINFOS(Session s, Hashtable req)
		{
			OtherPlayer o = State.Other(State.AttackTarget) ?? new OtherPlayer();
			s.Send(Msg("SC_DFLOORINFOS", "COUNT", o.Floors.Count, "GEARCOUNT", o.Gears.Count, "FLOORINFO", o.Floors.Select(f => Entry("Floor", f, "IDX", 0))));
		}

		void CS_DHERO(Session s, Hashtable req)
		{
			OtherPlayer o = State.Other(State.AttackTarget) ?? new OtherPlayer();
			s.Send(Msg("SC_DHEROINFOS", "HEROS", o.Heroes.Select(HeroInfo), "COUNT", o.Heroes.Count, "FINISH", true));
		}

		void CS_ATTACK_START_GEAR(Session s, Hashtable req)
		{
			OtherPlayer o = State.Other(State.AttackTarget) ?? new OtherPlayer();
			foreach (int floor in o.Floors)
			{
				List<GearState> on = o.Gears.Where(g => g.Floor == floor).ToList();
				s.Send(Msg("SC_DGEARINFOS", "Floor", floor, "COUNT", on.Count, "GINFO", on.Select(GearInfo)));
			}
		}

		/// <summary>The fight's end: FLOOR is how many of the target's floors fell; all of them is a win, which takes
		/// InvadeGoldRate percent of the target's gold and food and InvadeWinRp points. GOLD/FOOD/RP are what was won.</summary>
		void CS_ATTACK_RESULT(Session s, Hashtable req)
		{
			OtherPlayer o = State.Other(State.AttackTarget);
			if (o == null)
			{
				s.Send(Fail("CS_ATTACK_RESULT", "TARGET"));
				return;
			}
			Catalog c = State.Catalog;
			PlayerState p = State.Player;
			bool win = Int(req, "FLOOR") >= o.Floors.Count;
			int gold = win ? o.Gold * c.InvadeGoldRate / 100 : 0, food = win ? o.Food * c.InvadeGoldRate / 100 : 0, rp = win ? c.InvadeWinRp : 0;
			o.Gold -= gold;
			o.Food -= food;
			p.Gold = Math.Min(p.MaxGold, p.Gold + gold);
			p.Food = Math.Min(p.MaxFood, p.Food + food);
			p.Rp += rp;
			if (win) p.GAttackSucc++;
			State.AttackTarget = 0;
			s.Send(Msg("SC_ATTACK_RESULT", "GOLD", gold, "FOOD", food, "RP", rp, "BP", 0, "WIN", win));
			s.Send(Resources());
		}

		void CS_ATTACK_END(Session s, Hashtable req)
		{
			State.AttackTarget = 0;
		}

		/// <summary>Those who attacked the player; REVENGE 1 once paid back.</summary>
		void CS_REVENGE(Session s, Hashtable req)
		{
			ArrayList list = new ArrayList();
			foreach (RevengeState r in State.Revenges)
			{
				OtherPlayer o = State.Other(r.Key);
				if (o == null) continue;
				Hashtable e = Entry("NAME", o.Nick, "RKEY", r.RKey, "KEY", o.Key, "LV", o.Lv, "TIME", r.Time, "GOLD", r.Gold, "FOOD", r.Food,
					"DRP", r.Rp, "RP", r.Rp, "SUCC", r.Succ, "REVENGE", r.Revenged ? 1 : 0, "AGOLD", o.Gold * State.Catalog.InvadeGoldRate / 100,
					"AFOOD", o.Food * State.Catalog.InvadeGoldRate / 100, "ARP", State.Catalog.InvadeWinRp, "VIP", o.Vip);
				object[] g = Grades(o.Heroes);
				for (int i = 0; i < g.Length; i += 2) e[g[i]] = g[i + 1].ToString();
				list.Add(e);
			}
			s.Send(Msg("SC_REVENGE", "RINFO", list));
		}

		void CS_GO_REVENGE(Session s, Hashtable req)
		{
			RevengeState r = State.Revenges.FirstOrDefault(x => x.RKey == Int(req, "RKEY") && !x.Revenged);
			if (r == null)
			{
				s.Send(Fail("CS_GO_REVENGE", "RKEY"));
				return;
			}
			State.AttackTarget = r.Key;
			s.Send(Msg("SC_GO_REVENGE", "KEY", r.Key));
		}

		/// <summary>The end of a player-dungeon fight: FLOORS cleared add to the PvE score; all of them is a win, which
		/// takes the dungeon's gold and food (EGOLD/EFOOD won, GOLD/FOOD the player's totals).</summary>
		void CS_INVADE_PVE_RESULT(Session s, Hashtable req)
		{
			PlayerState p = State.Player;
			OtherPlayer d = Dungeon(Int(req, "ID"));
			int floors = Math.Max(0, Int(req, "FLOORS"));
			bool win = d != null && floors >= d.Floors.Count;
			int gold = win ? Math.Min(d.Gold, Math.Max(0, p.MaxGold - p.Gold)) : 0, food = win ? Math.Min(d.Food, Math.Max(0, p.MaxFood - p.Food)) : 0;
			p.Gold += gold;
			p.Food += food;
			p.PveScore += floors;
			State.AttackTarget = 0;
			s.Send(Msg("SC_INVADE_PVE_RESULT", "ID", Int(req, "ID"), "FLOORS", floors, "SCORE", p.PveScore, "WIN", win,
				"EGOLD", gold, "EFOOD", food, "GOLD", p.Gold, "FOOD", p.Food, "RP", p.Rp, "LVUP", false));
			// The stamina the start took, as after an attack on a player.
			s.Send(Resources());
		}
	}
}
