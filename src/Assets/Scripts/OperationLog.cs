/*
 * Holds one shared BattleInfo of battle statistics in a static field, and Clear swaps in a fresh
 * instance. BattleInfo counts skill uses, keeps the highest speed, sums damage hits for an average
 * and, on export, turns the stats into a Hashtable of string values.
 */
using System.Collections;

namespace Assets.Scripts
{
	/// <summary>
	/// 전투 기록 보관
	/// </summary>
	internal class OperationLog
	{
		public static BattleInfo battleInfo = new BattleInfo();

		public static void Clear()
		{
			battleInfo = new BattleInfo();
		}
	}

	/// <summary>
	/// 전투 통계 정보
	/// </summary>
	internal class BattleInfo
	{
		public int player_skill_count;
		public int hero_skill_count;
		public int high_damage;
		public int average_damage;
		public int high_speed;
		private int damage_count;
		private int damage_amount;

		public void AddDamage(int damage)
		{
			damage_count++;
			damage_amount += damage;
		}

		public void CalAverageDamage()
		{
			if (damage_count == 0)
			{
				average_damage = 0;
			}
			else
			{
				// Integer division truncates, so 3 hits totalling 100 give an average of 33.
				average_damage = damage_amount / damage_count;
			}
		}

		public void UpdateSpeed(int speed)
		{
			// Keeps the maximum seen; speeds of 0 or below never replace the starting 0.
			if (speed > high_speed)
			{
				high_speed = speed;
			}
		}

		public Hashtable GetHashtable()
		{
			// The average is recomputed first, so the table always carries the current value; note
			// the speed key holds high_speed.
			CalAverageDamage();

			Hashtable table = new Hashtable();
			table.Add("player_skill_count", player_skill_count.ToString());
			table.Add("hero_skill_count", hero_skill_count.ToString());
			table.Add("high_damage", high_damage.ToString());
			table.Add("average_damage", average_damage.ToString());
			table.Add("speed", high_speed.ToString());

			return table;
		}

		public void Reset()
		{
			player_skill_count = 0;
			hero_skill_count = 0;
			high_damage = 0;
			average_damage = 0;
			damage_count = 0;
			damage_amount = 0;
			high_speed = 0;
		}
	}
}
