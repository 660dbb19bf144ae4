// Stand-in for the game's game server: ventures (chapters, super and endless ventures), achievements and daily activity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class StandInServer
	{
		List<VentureKind> ChapterVentures(int chapter)
		{
			return State.Catalog.Ventures.Where(v => v.Chapter == chapter).ToList();
		}

		bool Cleared(int id, int mode) { return State.Clears.Any(c => c.Id == id && c.Mode == mode); }

		/// <summary>One star per cleared mode (three modes a venture).</summary>
		int Stars(int chapter)
		{
			List<int> ids = ChapterVentures(chapter).Select(v => v.Id).ToList();
			return State.Clears.Count(c => ids.Contains(c.Id));
		}

		/// <summary>A third, two thirds and all of a chapter's stars, as the chapter map's bar marks them.</summary>
		int StarsNeeded(int chapter, int step)
		{
			int max = State.Catalog.ChapterStars;
			return step >= 2 ? max : max / 3 * (step + 1);
		}

		/// <summary>Resets the daily play counts on a new day.</summary>
		void NewDay()
		{
			PlayerState p = State.Player;
			if (p.PlayDate == Today) return;
			p.PlayDate = Today;
			p.InfiniteCount = 0;
			p.SuperPlays = 0;
		}

		static ArrayList Cards(IEnumerable<int> ids) { return List(ids.Select(id => Entry("ID", id))); }

		void CS_CLEAR_CHAPTER(Session s, Hashtable req)
		{
			IEnumerable<int> chapters = State.Catalog.Ventures.Where(v => v.Chapter > 0).Select(v => v.Chapter).Distinct()
				.Where(ch => ChapterVentures(ch).All(v => Cleared(v.Id, 0)));
			s.Send(Msg("SC_CLEAR_CHAPTER", "CHINFO", chapters.Select(ch => Entry("CH", ch))));
		}

		void CS_SUCC_VENTURELIST(Session s, Hashtable req)
		{
			int ch = Int(req, "CH");
			List<int> ids = ChapterVentures(ch).Select(v => v.Id).ToList();
			List<ClearState> clears = State.Clears.Where(c => ids.Contains(c.Id)).ToList();
			s.Send(Msg("SC_SUCC_VENTURELIST", "CH", ch, "COUNT", clears.Count, "VENTURE", clears.Select(c => Entry("ID", c.Id, "MODE", c.Mode)),
				"STATUS", Enumerable.Range(0, 3).Select(step => State.ChapterRewardsTaken.Contains(ch * 10 + step) ? 1 : 0)));
		}

		int ChapterBox(int chapter, int step)
		{
			int box;
			return State.Catalog.ChapterRewards.TryGetValue(chapter * 10 + step, out box) ? box : 0;
		}

		void CS_CHPREWARD_INFO(Session s, Hashtable req)
		{
			int ch = Int(req, "CHPID"), step = Int(req, "STEP");
			s.Send(Msg("SC_CHPREWARD_INFO", "GID", ChapterBox(ch, step), "CHAPTER", ch, "STEP", step, "STARS", StarsNeeded(ch, step)));
		}

		/// <summary>CODE 0 gives the step's gift box contents; 1 not enough stars; 2 already taken; 3 no such reward.</summary>
		void CS_GET_VENTRUE_CHAPTER_REWARD(Session s, Hashtable req)
		{
			int ch = Int(req, "CHAPTER"), step = Int(req, "STEP"), box = ChapterBox(ch, step);
			int code = box == 0 ? 3 : State.ChapterRewardsTaken.Contains(ch * 10 + step) ? 2 : Stars(ch) < StarsNeeded(ch, step) ? 1 : 0;
			if (code == 0)
			{
				State.ChapterRewardsTaken.Add(ch * 10 + step);
				ItemCount c = BoxContents(box);
				State.AddItem(c.ItemId, c.Count);
			}
			s.Send(Msg("SC_GET_VENTRUE_CHAPTER_REWARD", "CHAPTER", ch, "STEP", step, "CODE", code));
			if (code == 0) s.Send(AllItems());
		}

		/// <summary>Why a venture may not start: STEP (earlier venture not cleared), S (easier mode not cleared),
		/// H/G (hero or gear bag full), ACT (acting power); "" when it may.</summary>
		string VentureRefusal(VentureKind v, int mode)
		{
			PlayerState p = State.Player;
			if (v == null || p.Lv < v.Level) return "STEP";
			List<VentureKind> chapter = ChapterVentures(v.Chapter).Where(x => x.Mode == 0).ToList();
			int at = chapter.FindIndex(x => x.Id == v.Id);
			if (mode == 0 && at > 0 && !Cleared(chapter[at - 1].Id, 0)) return "STEP";
			if (mode > 0 && !Cleared(v.Id, mode - 1)) return "S";
			if (State.Heroes.Count >= p.HeroBag) return "H";
			if (State.Gears.Count(g => g.Floor == Bag) >= p.GearBag) return "G";
			if (p.ActingPower < v.Cost) return "ACT";
			return "";
		}

		/// <summary>Chapter and elite (chapter 0) ventures number their ids apart.</summary>
		VentureKind FindVenture(int id, int mode, bool elite = false)
		{
			List<VentureKind> kinds = State.Catalog.Ventures.Where(v => v.Id == id && (v.Chapter == 0) == elite).ToList();
			return kinds.FirstOrDefault(v => v.Mode == mode) ?? kinds.FirstOrDefault();
		}

		BattleState StartBattle(string kind, VentureKind v, int id, int mode, int cost)
		{
			State.Player.ActingPower -= cost;
			State.Battle = new BattleState { Kind = kind, Id = id, Mode = mode, Cost = cost, Venture = v, Uid = State.NewHandle(), Key = DateTime.Now.Ticks };
			return State.Battle;
		}

		void CS_STARTVENTURE(Session s, Hashtable req)
		{
			int id = Int(req, "NID"), mode = Int(req, "MODE");
			VentureKind v = FindVenture(id, mode);
			string reason = VentureRefusal(v, mode);
			BattleState b = reason == "" ? StartBattle("VENTURE", v, id, mode, v.Cost) : null;
			if (b != null) State.Player.GOnce++;
			s.Send(Msg("SC_STARTVENTURE", "NID", id, "ActingPower", State.Player.ActingPower, "MODE", mode, "KEY", b == null ? 0 : b.Key,
				"UID", b == null ? 0 : b.Uid, "bAble", b != null, "HC", Cards(b == null ? new List<int>() : v.Heroes),
				"GC", Cards(b == null ? new List<int>() : v.Gears), "IC", Cards(b == null ? new List<int>() : v.Items), "REASON", reason));
		}

		void CS_STARTSUPERVENTURE(Session s, Hashtable req)
		{
			int id = Int(req, "NID"), mode = Int(req, "MODE"), race = Int(req, "RACE");
			VentureKind v = FindVenture(id, mode, true);
			NewDay();
			if (v != null && State.Player.Lv < v.Level)
			{
				SendFail(s, Msg("SC_STARTSUPERVENTURE_FAIL", "RS", "LV"), "CS_STARTSUPERVENTURE");
				return;
			}
			string reason = v == null || v.Chapter != 0 ? "STEP" : State.Player.SuperPlays >= State.Catalog.SuperLimit ? "STEP" : VentureRefusal(v, 0);
			if (reason == "S") reason = "";
			BattleState b = reason == "" ? StartBattle("SUPER", v, id, mode, v.Cost) : null;
			if (b != null)
			{
				State.Player.SuperPlays++;
				State.Player.SuperPlayTime = DateTime.Now.Ticks;
			}
			int lv = v == null ? 1 : v.Level;
			s.Send(Msg("SC_STARTSUPERVENTURE", "NID", id, "RACE", race, "ActingPower", State.Player.ActingPower, "MODE", mode,
				"HpLv", lv, "AtkLv", lv, "DefLv", lv, "MLv", lv, "KEY", b == null ? 0 : b.Key, "UID", b == null ? 0 : b.Uid, "bAble", b != null,
				"HC", Cards(b == null ? new List<int>() : v.Heroes), "GC", Cards(b == null ? new List<int>() : v.Gears),
				"IC", Cards(b == null ? new List<int>() : v.Items), "REASON", reason));
		}

		/// <summary>The end of a venture: on a win its gold, food, exp and BP, the clear, the dropped cards (CARD {ID}) the venture offers,
		/// and the picked monster drops (MONSTERS {ID, LV, GORF}: 0 gold, 1 food) at their DropGold/DropFood (MGOLD/MFOOD).
		/// Drops come first, then the result, the totals, the BP won and a level-up.</summary>
		void FinishBattle(Session s, Hashtable req, string kind, string reply)
		{
			BattleState b = State.Battle;
			if (b == null || b.Kind != kind || b.Uid != Int(req, "UID"))
			{
				s.Send(Fail(Text(req, "NAME"), "UID"));
				return;
			}
			State.Battle = null;
			VentureKind v = b.Venture;
			PlayerState p = State.Player;
			bool win = Flag(req, "bSucc");
			int lv = p.Lv, gold = 0, food = 0, exp = 0, bp = 0, mgold = 0, mfood = 0;
			if (win)
			{
				foreach (Hashtable m in (req["MONSTERS"] as ArrayList ?? new ArrayList()).OfType<Hashtable>())
				{
					MonsterKind monster = State.Catalog.MonsterOf(Int(m, "ID"));
					if (Int(m, "GORF") == 0) mgold += monster.DropGold;
					else mfood += monster.DropFood;
				}
				gold = Math.Min(v.Gold, Math.Max(0, p.MaxGold - p.Gold));
				food = Math.Min(v.Food, Math.Max(0, p.MaxFood - p.Food));
				mgold = Math.Min(mgold, Math.Max(0, p.MaxGold - p.Gold - gold));
				mfood = Math.Min(mfood, Math.Max(0, p.MaxFood - p.Food - food));
				exp = v.Exp;
				bp = v.Bp;
				p.Gold += gold + mgold;
				p.Food += food + mfood;
				p.Bp += bp;
				p.DailyActivePoint += State.Catalog.DailyActiveWin;
				if (kind == "VENTURE")
				{
					p.GOnceSucc++;
					if (!Cleared(b.Id, b.Mode)) State.Clears.Add(new ClearState { Id = b.Id, Mode = b.Mode });
				}
				ArrayList heroes = new ArrayList(), gears = new ArrayList(), items = new ArrayList();
				ArrayList cards = req["CARD"] as ArrayList ?? new ArrayList();
				foreach (Hashtable card in cards.OfType<Hashtable>())
				{
					int id = Int(card, "ID");
					if (v.Heroes.Contains(id)) heroes.Add(HeroInfo(State.AddHero(id)));
					else if (v.Gears.Contains(id)) gears.Add(GearInfo(State.AddGear(id)));
					// SC_ITEM_VENTURE carries the count won, which the client adds to its own.
					else if (v.Items.Contains(id)) items.Add(Entry("ID", id, "COUNT", 1, "GETTIME", State.AddItem(id, 1).GetTime));
				}
				if (heroes.Count > 0) s.Send(Msg("SC_HERO_VENTURE", "HINFO", heroes));
				if (gears.Count > 0) s.Send(Msg("SC_GEAR_VENTURE", "GINFO", gears));
				if (items.Count > 0) s.Send(Msg("SC_ITEM_VENTURE", "ITEMS", items));
			}
			bool up = State.AddPlayerExp(exp);
			s.Send(Msg(reply, "Gold", gold, "Food", food, "EXP", exp, "bSucc", win, "ID", b.Id, "LVUP", up, "BP", bp, "ITEM1", 0, "ITEM2", 0,
				"MODE", b.Mode, "TEXP", p.Exp, "MGOLD", mgold, "MFOOD", mfood));
			s.Send(Resources());
			// The client learns BP only as an amount added.
			if (bp > 0) s.Send(Msg("SC_ADD_BP", "BP", bp));
			if (up) s.Send(Msg("SC_LEVELUP", "LV", p.Lv, "NExp", p.Exp, "ActingPower", p.ActingPower, "Stamina", p.Stamina, "MAtt", p.MasteryPoint));
		}

		void CS_FINISHVENTURE(Session s, Hashtable req) { FinishBattle(s, req, "VENTURE", "SC_FINISHVENTURE"); }
		void CS_FINISHSUPERVENTURE(Session s, Hashtable req) { FinishBattle(s, req, "SUPER", "SC_FINISHSUPERVENTURE"); }

		/// <summary>Today's and tomorrow's super ventures, each "id,race,plays left,cool-down left" keyed by id; the
		/// cool-down runs SuperCoolMinutes from the last elite venture started.</summary>
		void CS_SUPER_VENTURE_INFO(Session s, Hashtable req)
		{
			NewDay();
			TimeSpan cool = new DateTime(State.Player.SuperPlayTime).AddMinutes(State.Catalog.SuperCoolMinutes) - DateTime.Now;
			string left = Span(cool > TimeSpan.Zero ? cool : TimeSpan.Zero);
			Hashtable today = new Hashtable(), tomorrow = new Hashtable();
			foreach (VentureKind v in State.Catalog.Ventures.Where(x => x.Chapter == 0))
			{
				today[v.Id.ToString()] = v.Id + "," + v.Race + "," + Math.Max(0, State.Catalog.SuperLimit - State.Player.SuperPlays) + "," + left;
				tomorrow[v.Id.ToString()] = v.Id + "," + v.Race + "," + State.Catalog.SuperLimit + "," + Span(TimeSpan.Zero);
			}
			s.Send(Msg("SC_SUPER_VENTURE_INFO", "LIST", new ArrayList { today, tomorrow }));
		}

		// ---- endless venture ---------------------------------------------------------------------

		void CS_INFINITE_INFO(Session s, Hashtable req)
		{
			NewDay();
			s.Send(Msg("SC_INFINITE_INFO", "COUNT", State.Player.InfiniteCount));
		}

		/// <summary>REASON C: no plays left today; A: not enough acting power.</summary>
		void CS_INFINITE_START(Session s, Hashtable req)
		{
			NewDay();
			PlayerState p = State.Player;
			Catalog c = State.Catalog;
			int id = Int(req, "ID");
			string reason = p.InfiniteCount >= c.InfiniteLimit ? "C" : p.ActingPower < c.InfiniteCost ? "A" : "";
			BattleState b = reason == "" ? StartBattle("INFINITE", null, id, 0, c.InfiniteCost) : null;
			if (b != null) p.InfiniteCount++;
			s.Send(Msg("SC_INFINITE_START", "ID", id, "ActingPower", p.ActingPower, "SUCC", b != null, "REASON", reason, "UID", b == null ? 0 : b.Uid));
		}

		/// <summary>WAVE reached is the score; each wave earns InfiniteGoldPerWave gold and InfiniteFoodPerWave food.</summary>
		void CS_INFINITE_RESULT(Session s, Hashtable req)
		{
			BattleState b = State.Battle;
			if (b == null || b.Kind != "INFINITE" || b.Uid != Int(req, "UID"))
			{
				s.Send(Fail("CS_INFINITE_RESULT", "UID"));
				return;
			}
			State.Battle = null;
			PlayerState p = State.Player;
			int wave = Math.Max(0, Int(req, "WAVE")), old = p.InfiniteBest;
			int gold = Math.Min(wave * State.Catalog.InfiniteGoldPerWave, Math.Max(0, p.MaxGold - p.Gold));
			int food = Math.Min(wave * State.Catalog.InfiniteFoodPerWave, Math.Max(0, p.MaxFood - p.Food));
			p.Gold += gold;
			p.Food += food;
			p.InfiniteBest = Math.Max(old, wave);
			s.Send(Msg("SC_INFINITE_RESULT", "ID", b.Id, "EGOLD", gold, "EFOOD", food, "GOLD", p.Gold, "FOOD", p.Food, "OLD", old, "NEW", wave));
		}

		// ---- achievements and daily activity ------------------------------------------------

		void CS_AR_INFO(Session s, Hashtable req)
		{
			s.Send(Msg("SC_AR_INFO", "AR", State.Achievements.Select(a => Entry("G", a.G, "P", a.P, "V", a.V))));
		}

		/// <summary>Takes the next step of achievement G (P steps taken, V reached) for AchievementCr crystals.</summary>
		void CS_AR_GET(Session s, Hashtable req)
		{
			AchieveState a = State.Achievements.FirstOrDefault(x => x.G == Int(req, "G"));
			bool ok = a != null && a.P == Int(req, "P") && a.V > a.P;
			if (ok)
			{
				a.P++;
				State.Player.Cr += State.Catalog.AchievementCr;
			}
			s.Send(Msg("SC_AR_GET", "T", Text(req, "T"), "G", Int(req, "G"), "P", a == null ? 0 : a.P, "SUCC", ok));
			if (ok) s.Send(Msg("SC_ADD_CR", "CR", State.Catalog.AchievementCr));
		}

		/// <summary>The day's activity; its one task is the fights won (all the activity comes from them), done at its target.</summary>
		Hashtable DailyActiveInfo(string name)
		{
			int[] task = State.Catalog.DailyWinTask;
			int wins = State.Player.DailyActivePoint / State.Catalog.DailyActiveWin;
			return Msg(name, "POINT", State.Player.DailyActivePoint, "TAKEN", State.DailyActiveTaken,
				"REWARDS", State.Catalog.DailyActiveRewards.Select(r => Entry("ID", r.Key, "POINT", r.Value)),
				"TASKS", new[] { Entry("ID", task[0], "COUNT", Math.Min(wins, task[1]), "STATE", wins >= task[1] ? 1 : 0) });
		}

		void CS_DAILY_ACTIVE_INFO(Session s, Hashtable req) { s.Send(DailyActiveInfo("SC_DAILY_ACTIVE_INFO")); }

		bool TakeDailyActive(int id)
		{
			int need;
			if (!State.Catalog.DailyActiveRewards.TryGetValue(id, out need) || State.DailyActiveTaken.Contains(id) || State.Player.DailyActivePoint < need) return false;
			State.DailyActiveTaken.Add(id);
			State.Player.Cr += State.Catalog.DailyActiveCr;
			return true;
		}

		/// <summary>One daily-activity reward (DailyActiveCr crystals) once its points are reached.</summary>
		void CS_DAILY_ACTIVE_REWARD(Session s, Hashtable req)
		{
			bool ok = TakeDailyActive(Int(req, "RewardID"));
			Hashtable msg = DailyActiveInfo("SC_DAILY_ACTIVE_REWARD");
			msg["RewardID"] = Text(req, "RewardID");
			msg["SUCC"] = ok ? "True" : "False";
			s.Send(msg);
			if (ok) s.Send(Msg("SC_ADD_CR", "CR", State.Catalog.DailyActiveCr));
		}

		/// <summary>Finishes the day's task, while it is unfinished, for its crystals (DailyWinTask[2]); refused when crystals are short.</summary>
		void CS_DA_CR_ALL(Session s, Hashtable req)
		{
			int[] task = State.Catalog.DailyWinTask;
			int target = task[1] * State.Catalog.DailyActiveWin;
			bool ok = State.Player.DailyActivePoint < target && State.Spend(0, 0, task[2]);
			if (ok) State.Player.DailyActivePoint = target;
			Hashtable msg = DailyActiveInfo("SC_DAILY_ACTIVE");
			msg["SUCC"] = ok ? "True" : "False";
			s.Send(msg);
			if (ok) s.Send(Msg("SC_ADD_CR", "CR", -task[2]));
		}
	}
}
