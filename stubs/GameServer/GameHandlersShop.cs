// Stand-in for the game's game server: shop, items, crystal purchases (never paid), gift codes and spend events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class StandInServer
	{
		ItemKind KindOfItem(int id)
		{
			ItemKind kind;
			return State.Catalog.ItemKinds.TryGetValue(id, out kind) ? kind : null;
		}

		Hashtable Fail(string request, string reason)
		{
			return Msg("SC_FAILPACKET", "pkName", request, "reason", reason);
		}

		/// <summary>A failure reply the client does not wait for (X_FAIL while it waits for X), then
		/// SC_FAILPACKET for the request, which ends the wait.</summary>
		void SendFail(Session s, Hashtable failReply, string request)
		{
			s.Send(failReply);
			s.Send(Fail(request, failReply.ContainsKey("RS") ? failReply["RS"].ToString() : "FAIL"));
		}

		/// <summary>Gear for the bag; an empty list when the bag is full (the client shows the full-bag tip).</summary>
		Hashtable GiveGears(int gearId, int count, int type)
		{
			ArrayList list = new ArrayList();
			if (State.Gears.Count(g => g.Floor == Bag) + count <= State.Player.GearBag)
			{
				for (int i = 0; i < count; i++) list.Add(GearInfo(State.AddGear(gearId)));
			}
			return Msg("SC_BUY_GEAR", "GEARLIST", list, "GOLD", State.Player.Gold, "TYPE", type);
		}

		/// <summary>Buys COUNT of a catalog item for its crystal, gold and food price. Gear items arrive as gear, shield items as a shield.</summary>
		void CS_BUY_ITEM(Session s, Hashtable req)
		{
			int id = Int(req, "ITEMID"), count = Math.Max(1, Int(req, "COUNT", 1));
			ItemKind kind = KindOfItem(id);
			if (kind == null)
			{
				s.Send(Fail("CS_BUY_ITEM", "ITEMID"));
				return;
			}
			if (kind.Type == "GEAR" && State.Gears.Count(g => g.Floor == Bag) + count > State.Player.GearBag)
			{
				s.Send(GiveGears(kind.Value, count, count > 1 ? 1 : 0));
				return;
			}
			if (!State.Spend(kind.Gold * count, kind.Food * count, kind.Cr * count))
			{
				s.Send(Fail("CS_BUY_ITEM", "COST"));
				return;
			}
			PlayerState p = State.Player;
			if (kind.Type == "GEAR")
			{
				// SC_BUY_GEAR carries only the gold total; the crystals spent follow as a negative SC_ADD_CR.
				s.Send(GiveGears(kind.Value, count, count > 1 ? 1 : 0));
				if (kind.Cr > 0) s.Send(Msg("SC_ADD_CR", "CR", -kind.Cr * count));
				return;
			}
			if (kind.Type == "SHIELD")
			{
				DateTime from = new DateTime(Math.Max(p.ShieldUntil, DateTime.Now.Ticks));
				p.ShieldUntil = from.AddSeconds(kind.Shield * count).Ticks;
				p.Peace = true;
				s.Send(Msg("SC_BARRIER_ITEM", "SEC", (int)(new DateTime(p.ShieldUntil) - DateTime.Now).TotalSeconds, "CRY", p.Cr));
				return;
			}
			ItemState item = State.AddItem(id, count);
			s.Send(Msg("SC_BUY_ITEM", "ITEMID", id, "COUNT", count, "TCOUNT", item.Count, "CR", p.Cr, "GOLD", p.Gold, "FOOD", p.Food, "TIME", item.GetTime));
			// A VIP box is sold once: its level leaves the levels still on sale, which the shop's VIP tab reads.
			if (p.VipItems.Remove(kind.Vip)) s.Send(VipInfo());
		}

		/// <summary>Uses COUNT of a held item: its effect message first, then SC_USE_ITEM with the count left.</summary>
		void UseItem(Session s, Hashtable req, string request)
		{
			int id = Int(req, "ITEMID"), count = Math.Max(1, Int(req, "COUNT", 1));
			ItemKind kind = KindOfItem(id);
			PlayerState p = State.Player;
			if (kind == null || State.ItemCount(id) < count)
			{
				s.Send(Fail(request, "ITEMID"));
				return;
			}
			int amount = kind.Value * count;
			switch (kind.Type)
			{
				case "CR":
					p.Cr += amount;
					s.Send(Msg("SC_ITEMTOCR", "ID", id, "COUNT", count, "INCR", amount, "TOTALCR", p.Cr));
					break;
				case "GOLD":
					if (p.Gold + amount > p.MaxGold) { s.Send(Msg("SC_USE_ITEM_FAILGOLD")); return; }
					p.Gold += amount;
					s.Send(Msg("SC_ADD_GOLD", "GOLD", amount));
					break;
				case "FOOD":
					if (p.Food + amount > p.MaxFood) { s.Send(Msg("SC_USE_ITEM_FAILFOOD")); return; }
					p.Food += amount;
					s.Send(Msg("SC_ADD_FOOD", "FOOD", amount));
					break;
				case "STAMINA":
					p.Stamina += amount;
					s.Send(Msg("SC_STAMINA", "Stamina", p.Stamina));
					break;
				case "ACTING":
					p.ActingPower += amount;
					s.Send(Msg("SC_ACTINGPOWER", "ActingPower", p.ActingPower));
					break;
				case "BP":
					p.Bp += amount;
					s.Send(Msg("SC_ADD_BP", "BP", amount));
					break;
				case "GEAR":
					Hashtable gears = GiveGears(kind.Value, count, 2);
					s.Send(gears);
					if (((ArrayList)gears["GEARLIST"]).Count == 0) return;
					break;
				case "HERO":
					// A hero item without a hero (a summon ticket) summons from the pool, as CS_HERO_PICK does; no hero past the limit.
					if (State.Heroes.Count + count > State.Player.HeroBag)
					{
						s.Send(Fail(request, "FULL"));
						return;
					}
					ArrayList heroes = new ArrayList();
					for (int i = 0; i < count; i++) heroes.Add(HeroInfo(State.AddHero(kind.Value != 0 ? kind.Value : NextFromPool(State.Catalog.HeroPool))));
					s.Send(Msg("SC_HERO_ITEM", "HINFO", heroes));
					break;
				default:
					s.Send(Fail(request, "USE"));
					return;
			}
			State.TakeItem(id, count);
			s.Send(Msg("SC_USE_ITEM", "ITEMID", id, "COUNT", count, "TCOUNT", State.ItemCount(id)));
		}

		void CS_USE_ITEM(Session s, Hashtable req) { UseItem(s, req, "CS_USE_ITEM"); }
		void CS_USE_ITEM_PART(Session s, Hashtable req) { UseItem(s, req, "CS_USE_ITEM_PART"); }

		// ---- crystals bought with real money: never paid here -------------------------------

		void CS_BUY_CR(Session s, Hashtable req)
		{
			s.Send(Msg("SC_BUY_CR", "CR", State.Player.Cr, "ADDCR", 0, "BCR", 0, "MONEY", Text(req, "MONEY"), "SUCC", false));
		}

		/// <summary>Opens an order (unpaid) for the store to take the money; the store stand-in never pays it.</summary>
		void CS_GET_ORDER_ID(Session s, Hashtable req)
		{
			OrderState order = new OrderState { OrderId = "ORDER" + State.NewHandle(), GoodsId = Text(req, "GOODSID") };
			State.Orders.Add(order);
			s.Send(Msg("SC_GET_ORDER_ID", "ORDERID", order.OrderId, "SIGNATURE", ""));
		}

		/// <summary>RESULT 0: the order is not paid (so no crystals); -1: no such order.</summary>
		void CS_GET_ORDER_INFO(Session s, Hashtable req)
		{
			string id = Text(req, "ORDERID");
			OrderState order = State.Orders.FirstOrDefault(o => o.OrderId == id);
			s.Send(Msg("SC_GET_ORDER_INFO", "RESULT", order == null ? -1 : order.Paid ? 1 : 0, "ORDERID", id));
		}

		void CS_CH_QUERY(Session s, Hashtable req)
		{
			string id = Text(req, "ORDER");
			OrderState order = State.Orders.FirstOrDefault(o => o.OrderId == id);
			s.Send(Msg("SC_CH_CREATE", "ORDERID", order == null ? "" : order.OrderId));
		}

		void CS_REQ_CRINFOS(Session s, Hashtable req)
		{
			Hashtable msg = Msg("SC_REQ_CRINFOS", "CRINFO", State.Catalog.CrInfos.Select(c => Entry("PLATFORM", Text(req, "MARKET"),
				"PAYMENTID", c.PaymentId, "COUTN", c.Count, "COST", c.Cost, "RATE", c.Rate, "BCP", c.Bcp)));
			List<int> b = State.Catalog.FirstBonus;
			for (int i = 0; i < 4; i++)
			{
				msg["B" + (i + 1)] = (2 * i < b.Count ? b[2 * i] : 0).ToString();
				msg["B" + (i + 1) + "C"] = (2 * i + 1 < b.Count ? b[2 * i + 1] : 0).ToString();
			}
			s.Send(msg);
		}

		/// <summary>The top-up-of-the-day reward: nothing is ever paid, so NOW stays 0 and nothing is given.</summary>
		Hashtable DayPayUi()
		{
			List<int> b = State.Catalog.DayPayRewards;
			Hashtable msg = Msg("SC_DAYPAY_UI", "PID", 1);
			for (int i = 0; i < 5; i++)
			{
				msg["B" + (i + 1)] = (2 * i < b.Count ? b[2 * i] : 0).ToString();
				msg["B" + (i + 1) + "C"] = (2 * i + 1 < b.Count ? b[2 * i + 1] : 0).ToString();
			}
			return msg;
		}

		void CS_DAYPAY_UI(Session s, Hashtable req)
		{
			s.Send(Msg("SC_NEXT_DAYPAY", "PNUM", 0, "NOW", 0, "NEED", State.Catalog.DayPayNeed));
			s.Send(DayPayUi());
		}

		void CS_GET_DAYPAY(Session s, Hashtable req) { s.Send(DayPayUi()); }

		/// <summary>STATUS 0 gives the code's item once; 1 unknown code; 2 already used.</summary>
		void CS_GIFT_CODE(Session s, Hashtable req)
		{
			string code = Text(req, "CODE").Trim();
			GiftCode gift;
			int status = !State.Catalog.GiftCodes.TryGetValue(code, out gift) ? 1 : State.UsedGiftCodes.Contains(code) ? 2 : 0;
			if (status == 0)
			{
				State.UsedGiftCodes.Add(code);
				State.AddItem(gift.ItemId, gift.Count);
			}
			s.Send(Msg("SC_GIFT_CODE", "ERROR", status == 0 ? "" : status == 1 ? "CODE" : "USED", "GIFTNAME", gift == null ? "" : gift.Name, "STATUS", status));
			if (status == 0) s.Send(AllItems());
		}

		// ---- the week's crystal spending: lottery and return gifts ------------------------

		static TimeSpan WeekLeft()
		{
			DateTime now = DateTime.Now;
			int days = ((int)DayOfWeek.Monday - (int)now.DayOfWeek + 7) % 7;
			return now.Date.AddDays(days == 0 ? 7 : days) - now;
		}

		static string Span(TimeSpan t)
		{
			return t.ToString(@"d\.hh\:mm\:ss");
		}

		/// <summary>The week's spending not yet drawn on: the client shows it against the price of a draw (SpendPerLottery).</summary>
		int Lotteries()
		{
			return State.Player.WeekSpend - State.Player.LotteryUsed * State.Catalog.SpendPerLottery;
		}

		void CS_REQUEST_SPEND_GACHA(Session s, Hashtable req)
		{
			s.Send(Msg("SC_REQUEST_SPEND_GACHA", "LOTTERY", Lotteries(), "TIME", Span(WeekLeft())));
		}

		void CS_SPEND_GACHA(Session s, Hashtable req)
		{
			List<int> items = State.Catalog.LotteryItems;
			string reason = items.Count == 0 ? "Close" : Lotteries() < State.Catalog.SpendPerLottery ? "NotEnough" : "Succ";
			int item = 0;
			if (reason == "Succ")
			{
				item = items[State.Player.LotteryUsed % items.Count];
				State.Player.LotteryUsed++;
				State.AddItem(item, 1);
			}
			s.Send(Msg("SC_SPEND_GACHA", "REASON", reason, "ITEM", item, "LOTTERY", Lotteries()));
			if (reason == "Succ") s.Send(AllItems());
		}

		void CS_REQUEST_SPEND_RETURN(Session s, Hashtable req)
		{
			Hashtable info = new Hashtable();
			foreach (int spend in State.Catalog.SpendReturn.Keys) info[spend.ToString()] = State.SpendReturnTaken.Contains(spend) ? "1" : "0";
			s.Send(Msg("SC_REQUEST_SPEND_RETURN", "SPEND", State.Player.WeekSpend, "TIME", Span(WeekLeft()), "INFO", info));
		}

		void CS_GET_SPEND_RETURN_GIFT(Session s, Hashtable req)
		{
			int spend = Int(req, "SPEND");
			int item;
			string reason = !State.Catalog.SpendReturn.TryGetValue(spend, out item) ? "Close"
				: State.SpendReturnTaken.Contains(spend) ? "Already" : State.Player.WeekSpend < spend ? "NotEnough" : "Succ";
			if (reason == "Succ")
			{
				State.SpendReturnTaken.Add(spend);
				State.AddItem(item, 1);
			}
			s.Send(Msg("SC_GET_SPEND_RETURN_GIFT", "SPEND", spend, "REASON", reason));
			if (reason == "Succ") s.Send(AllItems());
		}

		/// <summary>The timed discount's time left: to the week's end while it runs, else none.</summary>
		void CS_REQUEST_TIMER_DISCOUNT(Session s, Hashtable req)
		{
			s.Send(Msg("SC_REQUEST_TIMER_DISCOUNT", "TIME", Span(Settings.TimerDiscount ? WeekLeft() : TimeSpan.Zero)));
		}
	}
}
