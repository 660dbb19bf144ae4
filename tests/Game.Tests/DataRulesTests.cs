using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the data classes carry for the player's jobs, with the shipped tables: a hero's
/// level-up cost and cap, the sort orders of the owned lists, reward replies reaching PlayerData
/// and the managers through the game's processors, and a table row read through XmlMng.
/// </summary>
[Collection("EngineLoop")]
public class DataRulesTests
{
	// A fresh world and account; the game's processors registered as the login does.
	static PlayerData Fresh()
	{
		EngineLoop.Reset();
		HeroMng.GetInstance().Reset();
		PlayerData.CURRENTPLAYER = new PlayerData();
		PlayerData.CURRENTPLAYER.Level = 10;
		ProcessorManager.SELF.LoadProcessores();
		return PlayerData.CURRENTPLAYER;
	}

	// PLAYER_PROPERTY_CHANGED as (type, change) pairs while the body runs.
	static List<KeyValuePair<PlayerData.PropertyType, int>> Changes(System.Action body)
	{
		var changes = new List<KeyValuePair<PlayerData.PropertyType, int>>();
		EventHandler listener = e => changes.Add(new KeyValuePair<PlayerData.PropertyType, int>((PlayerData.PropertyType)(int)e.args[0], (int)e.args[1]));
		EventDispatcher.SELF.RegistEventHandle("PLAYER_PROPERTY_CHANGED", listener);
		try { body(); }
		finally { EventDispatcher.SELF.RemoveEventHandle("PLAYER_PROPERTY_CHANGED", listener); }
		return changes;
	}

	static int Raised(string eventName, System.Action body)
	{
		int count = 0;
		EventHandler listener = e => count++;
		EventDispatcher.SELF.RegistEventHandle(eventName, listener);
		try { body(); }
		finally { EventDispatcher.SELF.RemoveEventHandle(eventName, listener); }
		return count;
	}

	static Hashtable Reply(params object[] pairs)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i < pairs.Length; i += 2)
			table[pairs[i]] = pairs[i + 1];
		return table;
	}

	static KeyValuePair<PlayerData.PropertyType, int> Change(PlayerData.PropertyType type, int value)
	{
		return new KeyValuePair<PlayerData.PropertyType, int>(type, value);
	}

	[Fact]
	public void HeroLevelUpCostsTheMissingFoodAndStopsAtTheHerosCap()
	{
		PlayerData player = Fresh();
		HeroMng heroes = HeroMng.GetInstance();
		HeroData hero = heroes.AddHero(9001, 101, 0, 0, 0, 0, -1, -1, 5, 300, 1000, 0, 0L, false, false, 0, 0L);

		// The cost is the food still missing to the next level: 700.
		player.Food = 699;
		Assert.False(hero.CanLvUp());
		player.Food = 700;
		Assert.True(hero.CanLvUp());

		// The server's reply spends the food it names and gives the hero its new level and stats.
		float attackBefore = hero.fAP;
		var changes = Changes(() => ProtocolDispatcher.SELF.Publish("SC_HERO_EXP",
			Reply("HANDLE", "9001", "FOOD", "700", "HEXP", "0", "NEXP", "1200", "HLV", "6", "BUP", "False")));
		Assert.Equal(0, player.Food);
		Assert.Equal(new[] { Change(PlayerData.PropertyType.FOOD, -700) }, changes);
		Assert.Equal(6, hero.iLV);
		Assert.True(hero.fAP > attackBefore);

		// At the table's MaxLv (30) no food is enough.
		player.Food = 100000;
		HeroData top = heroes.AddHero(9002, 101, 0, 0, 0, 0, -1, -1, 30, 0, 10, 0, 0L, false, false, 0, 0L);
		Assert.False(top.CanLvUp());
		heroes.Reset();
	}

	[Fact]
	public void OwnedListsSortByGradeThenLevelAndPutHeroesInUseFirstOrLast()
	{
		Fresh();
		GearMng gears = GearMng.GetInstance();
		List<GearMng.GearData> list = new List<GearMng.GearData>();
		// handle, id (201 N, 202 R, 203 SR), level, made at
		int[,] rows = { { 1, 201, 5, 40 }, { 2, 203, 1, 10 }, { 3, 201, 8, 20 }, { 4, 202, 3, 50 }, { 5, 201, 5, 30 } };
		for (int i = 0; i < rows.GetLength(0); i++)
		{
			GearMng.GearData gear = gears.GetGuessGear(rows[i, 1], rows[i, 2], 0);
			gear.iHandle = rows[i, 0];
			gear.lMakeTime = rows[i, 3];
			list.Add(gear);
		}
		System.Func<int[]> handles = () => list.ConvertAll(g => g.iHandle).ToArray();

		// Best first on the gear tabs, ties by handle; the sell tab turns grade and level round.
		gears.RunSort(GearMng.GEAR_SORT.GRADE, list, true);
		Assert.Equal(new[] { 2, 4, 3, 1, 5 }, handles());
		gears.RunSort(GearMng.GEAR_SORT.GRADE, list, false);
		Assert.Equal(new[] { 1, 5, 3, 4, 2 }, handles());
		gears.RunSort(GearMng.GEAR_SORT.TIME, list, true);
		Assert.Equal(new[] { 4, 1, 5, 3, 2 }, handles());

		// Heroes on a floor or in an attack slot lead the deploy lists and trail the sell list.
		HeroMng heroes = HeroMng.GetInstance();
		heroes.AddHero(11, 101, 0, 0, 0, 0, -1, -1, 9, 0, 10, 0, 0L, false, false, 0, 0L);
		heroes.AddHero(12, 105, 0, 0, 0, 0, -1, -1, 1, 0, 10, 0, 0L, false, false, 0, 0L);
		heroes.AddHero(13, 101, 0, 0, 0, 0, -1, 0, 1, 0, 10, 0, 0L, false, false, 0, 0L);
		List<HeroData> owned = heroes.GetHeroList();
		heroes.RunSort(HeroMng.HERO_SORT.GRADE, owned, true);
		Assert.Equal(new[] { 13, 12, 11 }, owned.ConvertAll(h => h.iHandle).ToArray());
		heroes.RunSort(HeroMng.HERO_SORT.GRADE, owned, false);
		Assert.Equal(new[] { 12, 11, 13 }, owned.ConvertAll(h => h.iHandle).ToArray());
		heroes.Reset();
	}

	[Fact]
	public void InvasionRewardReplySetsThePlayersTotalsAndFlagsTheLevelUp()
	{
		PlayerData player = Fresh();
		new GameObject("PacketLossMng").AddComponent<PacketLossMng>();
		player.Gold = 100;
		player.Food = 50;

		// Totals, not additions: gold moves by 1500, the unchanged food raises nothing.
		int back = 0;
		var changes = Changes(() => back = Raised("ON_BATTLE_RESULT_BACK", () => ProtocolDispatcher.SELF.Publish("SC_INVADE_PVE_RESULT",
			Reply("GOLD", "1600", "FOOD", "50", "RP", "7", "LVUP", "True"))));
		Assert.Equal(1, back);
		Assert.Equal(1600, player.Gold);
		Assert.Equal(7, player.RP);
		Assert.Equal(new[] { Change(PlayerData.PropertyType.GOLD, 1500) }, changes);
		Assert.True(player.EventStatus.IsLevelUp);
	}

	[Fact]
	public void DailyChestsAndAchievementStepsFollowTheirReplies()
	{
		Fresh();
		DailyActiveMng daily = DailyActiveMng.GetInstance();
		ArrayList chests = new ArrayList { Reply("ID", "1", "POINT", "10"), Reply("ID", "2", "POINT", "30"), Reply("ID", "3", "POINT", "60") };

		// 35 points: chest 1 opened, chest 2 ready (the activity button is new), chest 3 out of reach.
		int raised = Raised("ON_SC_DAILY_ACTIVE_REWARD", () => ProtocolDispatcher.SELF.Publish("SC_DAILY_ACTIVE_REWARD",
			Reply("POINT", "35", "REWARDS", chests, "TAKEN", new ArrayList { "1" })));
		Assert.Equal(1, raised);
		Assert.Equal(new[] { DailyActiveMng.DailyTaskReward.STATE_TYPE.Reward, DailyActiveMng.DailyTaskReward.STATE_TYPE.Finished, DailyActiveMng.DailyTaskReward.STATE_TYPE.None },
			new List<object>(daily.m_MyRewards.ToArray()).ConvertAll(r => ((DailyActiveMng.DailyTaskReward)r).State).ToArray());
		Assert.True(NewMng.SELF.CheckNew(NewMng.Type.DailyActive));
		ProtocolDispatcher.SELF.Publish("SC_DAILY_ACTIVE_REWARD", Reply("POINT", "35", "REWARDS", chests, "TAKEN", new ArrayList { "1", "2" }));
		Assert.False(NewMng.SELF.CheckNew(NewMng.Type.DailyActive));

		// Group 1's first step (max 1) is complete; claiming it moves the group to step two (max 3)
		// with the progress kept; a step in progress cannot be claimed.
		AchievementMng.Clear();
		ProtocolDispatcher.SELF.Publish("SC_AR_INFO", Reply("AR", new ArrayList { Reply("G", "1", "P", "0", "V", "1") }));
		AchievementMng.AchieveData step = AchievementMng.GetInstance().GetAchieveData(1);
		Assert.Equal(AchievementMng.AchieveShowType.COMPLETE, step.m_ShowType);
		ProtocolDispatcher.SELF.Publish("SC_AR_GET", Reply("G", "1", "SUCC", "True"));
		step = AchievementMng.GetInstance().GetAchieveData(1);
		Assert.Equal(2, step.m_id);
		Assert.Equal(AchievementMng.AchieveShowType.CURRENT, step.m_ShowType);
		Assert.Equal(1f / 3f, step.GetSliderValue(), 3);
		ProtocolDispatcher.SELF.Publish("SC_AR_GET", Reply("G", "1", "SUCC", "True"));
		Assert.Equal(2, AchievementMng.GetInstance().GetAchieveData(1).m_id);
	}

	[Fact]
	public void ItemRowsAreReadThroughXmlMngAndAnUpdatedFileWinsOverTheShippedOne()
	{
		Fresh();
		GameMng.GetInstance().m_enableUpdate = true;
		string file = XmlMng.GetXMLPath() + XmlMng.GetXMLFIleName(XML_TABLE.Item, true);
		Directory.CreateDirectory(XmlMng.GetXMLPath());
		File.WriteAllText(file, "<Item>\n\t<Row><ID>301</ID><Name_CH>Big Crystal Pouch</Name_CH><Temp>25</Temp></Row>\n\t<Row><ID>399</ID><Name_CH>Test Stone</Name_CH></Row>\n</Item>\n");
		try
		{
			XmlMng.GetInstance().UpdateUpdateFileRecord();
			ItemTable.Clear();
			ItemTable.Item pouch = ItemTable.GetInstance().GetItemByID(301);
			Assert.Equal("Big Crystal Pouch", pouch.strName);
			Assert.Equal(25, pouch.iTemp);
			// A row without Temp reads 0; an id the table lacks gives an empty row.
			Assert.Equal(0, ItemTable.GetInstance().GetItemByID(399).iTemp);
			Assert.Equal(string.Empty, ItemTable.GetInstance().GetItemByID(302).strName);
		}
		finally
		{
			File.Delete(file);
			GameMng.GetInstance().m_enableUpdate = false;
			XmlMng.GetInstance().UpdateUpdateFileRecord();
			ItemTable.Clear();
		}
		Assert.Equal("Crystal Pouch", ItemTable.GetInstance().GetItemByID(301).strName);
	}
}
