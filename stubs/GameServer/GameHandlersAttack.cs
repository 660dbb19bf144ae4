// Stand-in for the game's game server: attack slots, player-dungeon (PVE) invasions and rented heroes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class StandInServer
	{
		public const int ATTACK_SLOTS = 5;

		/// <summary>Puts a hero into an attack slot (POS 0-4); REASON is empty when done.</summary>
		void CS_ATK_INSERT(Session s, Hashtable req)
		{
			HeroState h = State.Hero(Int(req, "HANDLE"));
			int pos = Int(req, "POS", -1);
			string reason = h == null ? "HANDLE" : pos < 0 || pos >= ATTACK_SLOTS || State.Heroes.Any(x => x.ASlot == pos) ? "POS" : "";
			if (reason == "") h.ASlot = pos;
			s.Send(Msg("SC_ATK_INSERT", "HANDLE", Int(req, "HANDLE"), "POS", pos, "REASON", reason));
		}

		/// <summary>Takes a hero out of its attack slot.</summary>
		void CS_ATK_POP(Session s, Hashtable req)
		{
			HeroState h = State.Hero(Int(req, "HANDLE"));
			string reason = h == null || h.ASlot < 0 ? "HANDLE" : "";
			if (reason == "") h.ASlot = -1;
			s.Send(Msg("SC_ATK_POP", "HANDLE", Int(req, "HANDLE"), "POS", Int(req, "POS"), "REASON", reason));
		}

		OtherPlayer Dungeon(int id) { return State.PveDungeons.FirstOrDefault(d => d.Key == id); }

		void CS_INVADE_PVE_LIST(Session s, Hashtable req)
		{
			s.Send(Msg("SC_INVADE_PVE_LIST", "LIST", State.PveDungeons.Select(d => Entry("ID", d.Key, "NAME", d.Nick, "GOLD", d.Gold, "FOOD", d.Food))));
		}

		/// <summary>CODE 0 starts the fight (the dungeon's floors, heroes and gears follow); 1 no such dungeon,
		/// 2 not enough stamina.</summary>
		void CS_INVADE_PVE_START(Session s, Hashtable req)
		{
			OtherPlayer d = Dungeon(Int(req, "ID"));
			int code = d == null || d.Floors.Count == 0 ? 1 : !TakeStamina(AttackStamina()) ? 2 : 0;
			s.Send(Msg("SC_INVADE_PVE_START", "CODE", code));
			if (code != 0) return;
			State.AttackTarget = d.Key;
			SendDefence(s, d);
		}

		/// <summary>The hero on rent: its id and skill and three periods (hours) with their prices (crystals).</summary>
		void CS_RENTALHERO(Session s, Hashtable req)
		{
			Catalog c = State.Catalog;
			Hashtable msg = Msg("SC_RENTALHERO", "ID", c.RentHero, "SKILL", c.HeroOf(c.RentHero).Skill);
			for (int i = 0; i < c.RentHours.Length; i++)
			{
				msg["RTIME" + (i + 1)] = c.RentHours[i].ToString();
				msg["CR" + (i + 1)] = c.RentCr[i].ToString();
			}
			s.Send(msg);
		}

		/// <summary>Rents the offered hero for one of the offered periods; CR in the reply is the crystals left.</summary>
		void CS_BUYRENTHERO(Session s, Hashtable req)
		{
			Catalog c = State.Catalog;
			PlayerState p = State.Player;
			int i = Array.IndexOf(c.RentHours, Int(req, "HOUR"));
			bool ok = Int(req, "ID") == c.RentHero && i >= 0 && c.RentCr[i] == Int(req, "CR") && p.Cr >= c.RentCr[i] && State.Heroes.Count < p.HeroBag;
			ArrayList heroes = new ArrayList();
			if (ok)
			{
				p.Cr -= c.RentCr[i];
				HeroState h = State.AddHero(c.RentHero);
				h.Rent = true;
				h.Left = c.RentHours[i] * 3600;
				heroes.Add(HeroInfo(h));
			}
			s.Send(Msg("SC_BUYRENTHERO", "SUCC", ok, "HINFO", heroes, "CR", p.Cr));
		}
	}
}
