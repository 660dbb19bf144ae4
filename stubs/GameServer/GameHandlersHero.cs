// Stand-in for the game's game server: heroes (placing, feeding, skills, enchant, evolution, selling, summoning).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class StandInServer
	{
		bool CanPlaceHero(HeroState hero, int floor)
		{
			if (hero == null || !State.HasFloor(floor) || floor < 3) return false;
			int limit = floor == 3 ? 1 : 2;
			return State.Heroes.Count(h => h.Floor == floor && h != hero) < limit;
		}

		/// <summary>A failed placement answers handle 0, which places nothing.</summary>
		void CS_HERO_FLOOR(Session s, Hashtable req)
		{
			int floor = Int(req, "Floor");
			HeroState hero = State.Hero(Int(req, "Handle"));
			bool ok = CanPlaceHero(hero, floor);
			if (ok) hero.Floor = floor;
			s.Send(Msg("SC_HERO_FLOOR", "Floor", floor, "Handle", ok ? hero.Handle : 0));
		}

		void CS_HERO_FLOOR_POP(Session s, Hashtable req)
		{
			int floor = Int(req, "Floor");
			HeroState hero = State.Hero(Int(req, "Handle"));
			bool ok = hero != null && hero.Floor == floor;
			if (ok) hero.Floor = -1;
			s.Send(Msg("SC_HERO_FLOOR_POP", "Floor", floor, "Handle", ok ? hero.Handle : 0));
		}

		/// <summary>Handle1 leaves the floor and Handle2 takes its place.</summary>
		void CS_HERO_FLOOR_REPLACE(Session s, Hashtable req)
		{
			int floor = Int(req, "Floor");
			HeroState out1 = State.Hero(Int(req, "Handle1")), in2 = State.Hero(Int(req, "Handle2"));
			if (out1 == null || in2 == null || out1.Floor != floor)
			{
				s.Send(Msg("SC_HERO_FLOOR", "Floor", floor, "Handle", 0));
				return;
			}
			out1.Floor = -1;
			in2.Floor = floor;
			s.Send(Msg("SC_HERO_FLOOR_POP", "Floor", floor, "Handle", out1.Handle));
			s.Send(Msg("SC_HERO_FLOOR", "Floor", floor, "Handle", in2.Handle));
		}

		/// <summary>Feeds FOOD to a hero: one food is one exp; FOOD in the reply is what was spent. FOOD -1 (the
		/// level tab's auto button) feeds what the next level needs.</summary>
		void CS_FOOD_EXP(Session s, Hashtable req)
		{
			HeroState hero = State.Hero(Int(req, "HANDLE"));
			int food = Int(req, "FOOD");
			Catalog c = State.Catalog;
			if (food == -1 && hero != null)
				food = c.HeroNextExp(hero.Lv) - hero.Exp;
			string fail = hero == null ? "HANDLE" : hero.Lv >= c.HeroMaxLevel ? "LV" : food <= 0 || !State.Spend(0, food, 0) ? "FOOD" : null;
			if (fail != null)
			{
				SendFail(s, Msg("SC_HERO_EXP_FAIL", "RS", fail), "CS_FOOD_EXP");
				return;
			}
			int lv = hero.Lv;
			hero.Exp += food;
			while (hero.Lv < c.HeroMaxLevel && hero.Exp >= c.HeroNextExp(hero.Lv))
			{
				hero.Exp -= c.HeroNextExp(hero.Lv);
				hero.Lv++;
			}
			if (hero.Lv >= c.HeroMaxLevel) hero.Exp = 0;
			s.Send(Msg("SC_HERO_EXP", "HANDLE", hero.Handle, "FOOD", food, "HEXP", hero.Exp, "NEXP", c.HeroNextExp(hero.Lv),
				"HLV", hero.Lv, "BUP", hero.Lv > lv));
		}

		/// <summary>Raises the hero skill or user skill Sk by one level, paid in gold and a material hero (or the enchant item, MITEM),
		/// and a lucky charm when RITEM (the cost rows that ask for one).</summary>
		void CS_HERO_SK_UP(Session s, Hashtable req)
		{
			HeroState hero = State.Hero(Int(req, "BASE"));
			int sk = Int(req, "Sk"), material = Int(req, "MATERIAL");
			bool useItem = Flag(req, "MITEM");
			HeroState mat = useItem ? null : State.Hero(material);
			Catalog c = State.Catalog;
			bool user = hero != null && sk != 0 && sk == hero.USkill;
			string fail = hero == null || (sk != hero.Skill && !user) ? "HANDLE"
				: (user ? hero.USkLv : hero.SkLv) >= c.MaxSkillLevel ? "MAX"
				: useItem ? (State.ItemCount(material) < 1 ? "ITEM" : null)
				: (mat == null || mat == hero || mat.Floor != -1 ? "MATERIAL" : null);
			int luck = Flag(req, "RITEM") ? c.SkillLuckItem : 0;
			if (fail == null && luck != 0 && State.ItemCount(luck) < 1) fail = "ITEM";
			if (fail == null && !State.Spend(c.SkillUpGold, 0, 0)) fail = "GOLD";
			if (fail != null)
			{
				SendFail(s, Msg("SC_HERO_SK_UP_FAIL", "RS", fail), "CS_HERO_SK_UP");
				return;
			}
			if (useItem) State.TakeItem(material, 1);
			else State.Heroes.Remove(mat);
			State.TakeItem(luck, 1);
			if (user) hero.USkLv++;
			else hero.SkLv++;
			PlayerState p = State.Player;
			// The reply carries no item count: the card's and the charm's new totals come first as an item list, so the
			// screen the reply refreshes shows them.
			SendItems(s, useItem ? material : 0, luck);
			s.Send(Msg("SC_HERO_SK_UP", "BASE", hero.Handle, "MATERIAL", material, "Sk", sk, "SkLV", user ? hero.USkLv : hero.SkLv,
				"GOLD", p.Gold, "FOOD", p.Food, "CR", p.Cr, "SUCC", true));
		}

		/// <summary>Enchant (limit break): target's Limit +1, the material hero (or one MITEMID item) is used up, and one
		/// lucky charm ITEM when sent (the cost rows that ask for one).</summary>
		void Enchant(Session s, HeroState target, HeroState mat, int itemId, int luck)
		{
			Catalog c = State.Catalog;
			PlayerState p = State.Player;
			int reason = target == null ? 0 : itemId == 0 && (mat == null || mat == target || mat.Floor != -1) ? 1
				: itemId != 0 && State.ItemCount(itemId) < 1 || luck != 0 && State.ItemCount(luck) < 1 ? 3 : target.Limit >= c.MaxEnchant ? 5
				: !State.Spend(c.EnchantGold, 0, 0) ? 2 : -1;
			int th = target == null ? 0 : target.Handle, mh = mat == null ? 0 : mat.Handle;
			if (reason >= 0)
			{
				s.Send(Msg("SC_ENCHANT_FAIL", "THANDLE", th, "MHANDLE", mh, "LIMIT", target == null ? 0 : target.Limit,
					"GOLD", p.Gold, "FOOD", p.Food, "REASON", reason));
				return;
			}
			if (itemId != 0) State.TakeItem(itemId, 1);
			else State.Heroes.Remove(mat);
			State.TakeItem(luck, 1);
			target.Limit++;
			SendItems(s, itemId, luck);
			s.Send(Msg("SC_ENCHANT", "THANDLE", th, "MHANDLE", mh, "LIMIT", target.Limit, "GOLD", p.Gold, "FOOD", p.Food));
		}

		void CS_ENCHANT(Session s, Hashtable req)
		{
			Enchant(s, State.Hero(Int(req, "THANDLE")), State.Hero(Int(req, "MHANDLE")), 0, Int(req, "ITEM"));
		}

		void CS_ENCHANT_ITEM(Session s, Hashtable req)
		{
			int itemId = Int(req, "MITEMID");
			HeroState target = State.Hero(Int(req, "THANDLE"));
			if (itemId == 0) target = null;
			Enchant(s, target, null, itemId, Int(req, "ITEM"));
		}

		/// <summary>Evolution: the base hero becomes its catalog evolution (same handle), the material hero is used up.</summary>
		void CS_EVOLUTION(Session s, Hashtable req)
		{
			HeroState hero = State.Hero(Int(req, "BASE")), mat = State.Hero(Int(req, "MATERIAL"));
			Catalog c = State.Catalog;
			PlayerState p = State.Player;
			int next = hero == null ? 0 : c.HeroOf(hero.Id).Evolution;
			int reason = hero == null ? 0 : mat == null || mat == hero || mat.Floor != -1 ? 1 : next == 0 ? 4
				: !State.Spend(c.EvolutionGold, 0, 0) ? 2 : -1;
			if (reason >= 0)
			{
				s.Send(Msg("SC_EVOLUTION_FAIL", "BASE", Int(req, "BASE"), "MATERIAL", Int(req, "MATERIAL"), "REASON", reason,
					"GOLD", p.Gold, "FOOD", p.Food, "CR", p.Cr));
				return;
			}
			State.Heroes.Remove(mat);
			hero.Id = next;
			HeroKind kind = c.HeroOf(next);
			hero.Skill = kind.Skill;
			hero.USkill = kind.USkill;
			if (hero.USkill != 0 && hero.USkLv == 0) hero.USkLv = 1;
			s.Send(Msg("SC_EVOLUTION", "HINFO", new ArrayList { HeroInfo(hero) }, "BASE", hero.Handle, "MATERIAL", mat.Handle,
				"GOLD", p.Gold, "FOOD", p.Food, "CR", p.Cr));
		}

		/// <summary>Sells the listed heroes, placed or not, for food (HeroSellFood a hero, the hero table's SellPrice); H lists those sold, FOOD the new total.</summary>
		void CS_DELETE_HEROS(Session s, Hashtable req)
		{
			List<int> sold = new List<int>();
			foreach (int handle in Ints(req, "H"))
			{
				HeroState hero = State.Hero(handle);
				if (hero == null) continue;
				State.Player.Food += State.Catalog.HeroSellFood;
				State.Heroes.Remove(hero);
				sold.Add(handle);
			}
			s.Send(Msg("SC_DELETE_HEROS", "H", sold, "FOOD", State.Player.Food));
		}

		/// <summary>Fuses three unplaced heroes into one new hero from the summon pool.</summary>
		void CS_HERO_MIX(Session s, Hashtable req)
		{
			List<HeroState> mats = new[] { "Handle1", "Handle2", "Handle3" }.Select(k => State.Hero(Int(req, k))).ToList();
			bool ok = mats.All(h => h != null && h.Floor == -1) && mats.Distinct().Count() == 3 && State.Catalog.HeroPool.Count > 0;
			if (!ok || !State.Spend(State.Catalog.MixGold, 0, 0))
			{
				s.Send(Msg("SC_FAILPACKET", "pkName", "CS_HERO_MIX", "reason", ok ? "GOLD" : "HANDLE"));
				return;
			}
			foreach (HeroState h in mats) State.Heroes.Remove(h);
			HeroState hero = State.AddHero(NextFromPool(State.Catalog.HeroPool));
			s.Send(Msg("SC_HERO_MIX", "HINFO", new ArrayList { HeroInfo(hero) }, "Handle1", mats[0].Handle, "Handle2", mats[1].Handle,
				"Handle3", mats[2].Handle, "LUCK", Text(req, "LUCK"), "PRE", Text(req, "PRE"), "GOLD", State.Player.Gold));
			s.Send(Resources());
		}

		int NextFromPool(List<int> pool)
		{
			return pool[State.NextHandle % pool.Count];
		}

		/// <summary>Summons COUNT heroes: METHOD BP or CRY pays per hero; a held ticket item TID makes it free (METHOD ITEM).</summary>
		void CS_HERO_PICK(Session s, Hashtable req)
		{
			Catalog c = State.Catalog;
			string method = Text(req, "METHOD");
			int count = Math.Max(1, Int(req, "COUNT", 1)), ticket = Int(req, "TID");
			int bp = 0, cr = 0;
			if (ticket != 0 && State.ItemCount(ticket) >= 1) method = "ITEM";
			else if (method == "BP") bp = c.HeroPickBp * count;
			else cr = (Settings.TimerDiscount ? c.HeroPickDiscountCr : c.HeroPickCr) * count;
			string fail = c.HeroPool.Count == 0 ? "POOL" : State.Heroes.Count + count > State.Player.HeroBag ? "FULL"
				: State.Player.Bp < bp ? "BP" : State.Player.Cr < cr ? "CR" : null;
			if (fail != null)
			{
				s.Send(Msg("SC_PICK_FAIL", "FAIL", fail));
				return;
			}
			if (method == "ITEM") State.TakeItem(ticket, 1);
			State.Player.Bp -= bp;
			State.Spend(0, 0, cr);
			ArrayList heroes = new ArrayList();
			for (int i = 0; i < count; i++) heroes.Add(HeroInfo(State.AddHero(NextFromPool(c.HeroPool))));
			s.Send(Msg("SC_HERO_PICK", "HEROS", heroes, "COUNT", count, "BP", bp, "CR", cr, "METHOD", method));
		}

		/// <summary>The one free first summon.</summary>
		void CS_FIRSTDRAW(Session s, Hashtable req)
		{
			if (State.Player.FirstDrawTaken || State.Catalog.HeroPool.Count == 0)
			{
				s.Send(Msg("SC_PICK_FAIL", "FAIL", "TAKEN"));
				return;
			}
			State.Player.FirstDrawTaken = true;
			HeroState hero = State.AddHero(State.Catalog.HeroPool[0]);
			s.Send(Msg("SC_HERO_PICK", "HEROS", new ArrayList { HeroInfo(hero) }, "COUNT", 1, "BP", 0, "CR", 0, "METHOD", "FREE"));
		}

		// ---- other players' helper heroes -----------------------------------------------------

		Hashtable HelperHero(string name, HeroState h)
		{
			return Msg(name, "ID", h.Id, "LV", h.Lv, "SKLV", h.SkLv, "Limit", h.Limit, "SKILL", h.Skill, "Grade", State.Catalog.HeroOf(h.Id).Grade);
		}

		void FriendHero(Session s, Hashtable req, string reply)
		{
			int handle = Int(req, "HANDLE");
			OtherPlayer o = State.Others.FirstOrDefault(x => x.Helper.Handle == handle);
			if (o == null) s.Send(Msg("SC_FAILPACKET", "pkName", Text(req, "NAME"), "reason", "HANDLE"));
			else s.Send(HelperHero(reply, o.Helper));
		}

		void CS_FRIENDHERO(Session s, Hashtable req) { FriendHero(s, req, "SC_FRIENDHERO"); }
		void CS_HELPERHERO(Session s, Hashtable req) { FriendHero(s, req, "SC_HELPERHERO"); }

		/// <summary>Friends who can help in a fight, then other players who offer a helper hero (same keys).</summary>
		void CS_ALL_HELPERS(Session s, Hashtable req)
		{
			s.Send(Msg("SC_ALL_HELPERS", "FRIEND", State.Friends.Select(f => FriendEntry(State.Other(f.Key), f)).Where(e => e != null),
				"HELPER", State.Others.Where(o => !IsFriend(o.Key) && o.Helper.Handle != 0).Select(o => FriendEntry(o))));
		}

		/// <summary>Chooses the player's own helper hero.</summary>
		void CS_PICKHELPER(Session s, Hashtable req)
		{
			HeroState h = State.Hero(Int(req, "HANDLE"));
			if (h == null)
			{
				s.Send(Msg("SC_FAILPACKET", "pkName", "CS_PICKHELPER", "reason", "HANDLE"));
				return;
			}
			State.Player.HelperHandle = h.Handle;
			Hashtable msg = HeroInfo(h);
			msg["NAME"] = "SC_PICKHELPER";
			s.Send(msg);
		}
	}
}
