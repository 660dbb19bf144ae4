// Stand-in for the game's game server: gears, floors and resource boxes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class StandInServer
	{
		const int Bag = 255;

		bool IsGearFloor(int floor) { return floor >= 4 && State.HasFloor(floor); }
		int GearsOn(int floor, GearState except) { return State.Gears.Count(g => g.Floor == floor && g != except); }

		/// <summary>One level up for GearLvGold x level; an unknown handle answers GearHandle 0.</summary>
		void CS_GEARLV(Session s, Hashtable req)
		{
			GearState gear = State.Gear(Int(req, "GearHandle"));
			Catalog c = State.Catalog;
			if (gear == null)
			{
				s.Send(Msg("SC_GEARLV", "GearHandle", 0, "GOLD", State.Player.Gold, "LV", 0, "NOWEXP", 0, "NEXTEXP", 0));
				return;
			}
			string fail = gear.Lv >= c.GearOf(gear.Id).EndLv ? "MAX" : !State.Spend(c.GearLvGold * gear.Lv, 0, 0) ? "GOLD" : null;
			if (fail != null)
			{
				SendFail(s, Msg("SC_GEARLV_FAIL", "RS", fail), "CS_GEARLV");
				return;
			}
			gear.Lv++;
			gear.Exp = 0;
			s.Send(Msg("SC_GEARLV", "GearHandle", gear.Handle, "GOLD", State.Player.Gold, "LV", gear.Lv, "NOWEXP", gear.Exp, "NEXTEXP", c.GearNextExp(gear.Lv)));
		}

		/// <summary>Gear evolution: the target becomes a new gear of its catalog evolution in the same place; the material is used up.</summary>
		void CS_GEARMIX(Session s, Hashtable req)
		{
			GearState target = State.Gear(Int(req, "TGHandle")), mat = State.Gear(Int(req, "MGHandle"));
			Catalog c = State.Catalog;
			int next = target == null ? 0 : c.GearOf(target.Id).Evolution;
			string fail = target == null || mat == null || mat == target || mat.Floor != Bag ? "HANDLE" : next == 0 ? "EVOLUTION"
				: !State.Spend(c.GearMixGold, 0, 0) ? "GOLD" : null;
			if (fail != null)
			{
				SendFail(s, Msg("SC_GEARMIX_FAIL", "RS", fail), "CS_GEARMIX");
				return;
			}
			State.Gears.Remove(target);
			State.Gears.Remove(mat);
			GearState gear = State.AddGear(next);
			gear.Floor = target.Floor;
			gear.Pos = target.Pos;
			s.Send(Msg("SC_GEARMIX", "NEWGEAR", new ArrayList { GearInfo(gear) }, "TARGET", target.Handle, "MATERIAL", mat.Handle,
				"GOLD", State.Player.Gold, "FOOD", State.Player.Food));
		}

		/// <summary>Moves a gear onto a built floor (at most 3 a floor) or back to the bag (Floor 255).</summary>
		void CS_MOVE_GEAR(Session s, Hashtable req)
		{
			GearState gear = State.Gear(Int(req, "GearHandle"));
			int floor = Int(req, "Floor");
			float pos = Float(req, "GEARPOS");
			int err = gear == null ? 1 : floor != Bag && !IsGearFloor(floor) ? 3
				: floor != Bag && floor != gear.Floor && GearsOn(floor, gear) >= 3 ? 2
				: floor == Bag && gear.Floor != Bag && GearsOn(Bag, gear) >= State.Player.GearBag ? 4 : 0;
			if (err != 0)
			{
				s.Send(Msg("SC_MOVE_GEAR_FAILED", "Err", err, "GearHandle", Int(req, "GearHandle"), "Floor", floor, "GEARPOS", pos));
				return;
			}
			int before = gear.Floor;
			gear.Floor = floor;
			gear.Pos = floor == Bag ? 0 : pos;
			s.Send(Msg("SC_MOVE_GEAR", "GearHandle", gear.Handle, "BEFORE", before, "AFTER", floor, "GEARPOS", gear.Pos));
		}

		/// <summary>GearHandle1 (on Floor) goes to the bag and GearHandle2 takes its place at GEARPOS.</summary>
		void CS_GEAR_FLOOR_REPLACE(Session s, Hashtable req)
		{
			GearState out1 = State.Gear(Int(req, "GearHandle1")), in2 = State.Gear(Int(req, "GearHandle2"));
			int floor = Int(req, "Floor");
			float pos = Float(req, "GEARPOS");
			if (out1 == null || in2 == null || out1 == in2 || out1.Floor != floor || !IsGearFloor(floor))
			{
				s.Send(Msg("SC_FAILPACKET", "pkName", "CS_GEAR_FLOOR_REPLACE", "reason", "HANDLE"));
				return;
			}
			out1.Floor = Bag;
			out1.Pos = 0;
			in2.Floor = floor;
			in2.Pos = pos;
			s.Send(Msg("SC_GEAR_FLOOR_REPLACE", "GearHandle1", out1.Handle, "GearHandle2", in2.Handle, "Floor", floor, "GEARPOS", pos));
		}

		/// <summary>Sells the listed gears, placed or in the bag, for their catalog price; GLIST lists those sold, GOLD the new total.</summary>
		void CS_SELLGEAR(Session s, Hashtable req)
		{
			List<int> sold = new List<int>();
			foreach (int handle in Ints(req, "GLIST"))
			{
				GearState gear = State.Gear(handle);
				if (gear == null) continue;
				State.Player.Gold += State.Catalog.GearOf(gear.Id).Sell;
				State.Gears.Remove(gear);
				sold.Add(handle);
			}
			s.Send(Msg("SC_SELLGEAR", "GLIST", sold, "GOLD", State.Player.Gold));
		}

		/// <summary>Gear enchant +1, using the material gear (from the bag) or one MITEMID item, and RITEMCOUNT lucky charms
		/// RITEMID when sent (the cost rows that ask for them).</summary>
		void CS_GEAR_ENCHANT(Session s, Hashtable req)
		{
			GearState target = State.Gear(Int(req, "TGEAR")), mat = State.Gear(Int(req, "MGEAR"));
			int itemId = Int(req, "MITEMID"), luck = Int(req, "RITEMID"), luckCount = Int(req, "RITEMCOUNT");
			bool useItem = itemId != 0;
			Catalog c = State.Catalog;
			string fail = target == null ? "HANDLE" : useItem ? (State.ItemCount(itemId) < 1 ? "ITEM" : null)
				: (mat == null || mat == target || mat.Floor != Bag ? "HANDLE" : null);
			if (fail == null && luck != 0 && State.ItemCount(luck) < luckCount) fail = "ITEM";
			if (fail == null && target.Enchant >= c.MaxEnchant) fail = "MAX";
			if (fail == null && !State.Spend(c.GearEnchantGold, 0, 0)) fail = "GOLD";
			if (fail != null)
			{
				SendFail(s, Msg("SC_GEAR_ENC_FAIL", "RS", fail), "CS_GEAR_ENCHANT");
				return;
			}
			if (useItem) State.TakeItem(itemId, 1);
			else State.Gears.Remove(mat);
			State.TakeItem(luck, luckCount);
			target.Enchant++;
			SendItems(s, itemId, luck);
			s.Send(Msg("SC_GEAR_ENCHANT", "TGEAR", target.Handle, "MGEAR", mat == null ? 0 : mat.Handle, "ENCHANT", target.Enchant,
				"GOLD", State.Player.Gold, "FOOD", State.Player.Food, "USEITEM", useItem));
		}

		/// <summary>An item raises a placed gear to its end level; failures answer -1.</summary>
		void CS_GEARMAXLVUP_FLOOR(Session s, Hashtable req)
		{
			GearState gear = State.Gear(Int(req, "HANDLE"));
			bool ok = gear != null && gear.Floor == Int(req, "FLOOR") && State.TakeItem(Int(req, "ITEMID"), 1);
			if (ok) gear.Lv = State.Catalog.GearOf(gear.Id).EndLv;
			s.Send(Msg("SC_GEARMAXLVUP_FLOOR", "FLOOR", ok ? gear.Floor : -1, "HANDLE", ok ? gear.Handle : -1));
		}

		// ---- floors --------------------------------------------------------------------------

		/// <summary>Builds the next floor (Floor must be the top floor + 1) for gold, or crystals when ISCR.</summary>
		void CS_MAKEFLOOR(Session s, Hashtable req)
		{
			int floor = Int(req, "Floor");
			bool cr = Flag(req, "ISCR");
			Catalog c = State.Catalog;
			int cost = cr ? c.FloorCr : c.FloorGold * (State.Floors.Count + 1);
			bool ok = floor == State.TopFloor + 1 && (cr ? State.Spend(0, 0, cost) : State.Spend(cost, 0, 0));
			if (ok) State.Floors.Add(new FloorState { Floor = floor });
			s.Send(Msg("SC_MAKEDONEFLOOR", "Floor", floor, "Gold", State.Player.Gold, "CR", State.Player.Cr, "bAble", ok, "COST", cost, "ISCR", cr));
		}

		// ---- resource boxes (TYPE 1 gold, 2 food) ------------------------------------------

		int BoxKeep(BoxState b) { return State.Catalog.BoxKeepPerLevel * b.Lv; }

		/// <summary>Collects a box: BoxOutputPerMinute x level each whole minute since the last take, up to what it keeps;
		/// what does not fit under MAXGOLD/MAXFOOD stays in the box (REMAIN).</summary>
		void CS_TAKE_RBOX(Session s, Hashtable req)
		{
			BoxState box = State.Boxes.FirstOrDefault(b => b.Handle == Int(req, "HANDLE"));
			if (box == null)
			{
				s.Send(Msg("SC_FAILPACKET", "pkName", "CS_TAKE_RBOX", "reason", "HANDLE"));
				return;
			}
			PlayerState p = State.Player;
			int minutes = (int)(DateTime.Now - new DateTime(box.LastTake)).TotalMinutes;
			int amount = (int)Math.Min(BoxKeep(box), box.Stored + (long)State.Catalog.BoxOutputPerMinute * box.Lv * Math.Max(0, minutes));
			int room = box.Type == 1 ? Math.Max(0, p.MaxGold - p.Gold) : Math.Max(0, p.MaxFood - p.Food);
			int taken = Math.Min(amount, room);
			if (box.Type == 1) p.Gold += taken;
			else p.Food += taken;
			box.Stored = amount - taken;
			box.LastTake = DateTime.Now.Ticks;
			s.Send(Msg("SC_TAKE_RBOX", "HANDLE", box.Handle, "REMAIN", box.Stored));
			s.Send(Resources());
		}

		void CS_ADD_RBOX(Session s, Hashtable req)
		{
			int type = Int(req, "TYPE");
			List<int> used = State.Boxes.Where(b => b.Type == type).Select(b => b.Num).ToList();
			int num = Enumerable.Range(0, State.Catalog.MaxBoxes).Where(n => !used.Contains(n)).DefaultIfEmpty(-1).First();
			if ((type != 1 && type != 2) || num < 0 || !State.Spend(State.Catalog.BoxAddGold, 0, 0))
			{
				s.Send(Msg("SC_FAILPACKET", "pkName", "CS_ADD_RBOX", "reason", num < 0 ? "FULL" : "GOLD"));
				return;
			}
			BoxState box = new BoxState { Handle = State.NewHandle(), Type = type, Num = num, LastTake = DateTime.Now.Ticks };
			State.Boxes.Add(box);
			s.Send(Msg("SC_ADD_RBOX", "HANDLE", box.Handle, "TYPE", type, "TIME", 0, "NUM", num, "GOLD", State.Player.Gold, "FOOD", State.Player.Food));
		}

		void CS_LVUP_RBOX(Session s, Hashtable req)
		{
			BoxState box = State.Boxes.FirstOrDefault(b => b.Handle == Int(req, "HANDLE"));
			if (box == null || !State.Spend(State.Catalog.BoxLvGold * box.Lv, 0, 0))
			{
				s.Send(Msg("SC_FAILPACKET", "pkName", "CS_LVUP_RBOX", "reason", box == null ? "HANDLE" : "GOLD"));
				return;
			}
			box.Lv++;
			s.Send(Msg("SC_LVUP_RBOX", "HANDLE", box.Handle, "BOXLV", box.Lv, "GOLD", State.Player.Gold, "FOOD", State.Player.Food));
		}
	}
}
