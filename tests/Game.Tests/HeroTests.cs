extern alias server;
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The player's hero jobs: the hero list from the menu, its sell tab, and the hero manage screens
/// (level, enchant, evolve, skill) reached from a hero's detail; placing a hero on a floor.
/// </summary>
public class HeroTests
{
	/// <summary>The start-up asks for the heroes off the floors after the main page shows.</summary>
	static void AllHeroesCame(GameStart game)
	{
		Assert.True(GameStart.RunUntil(() =>
		{
			lock (game.State)
				return game.State.Heroes.Count == HeroMng.GetInstance().GetHeroList().Count && game.State.Heroes.TrueForAll(h =>
				{
					HeroData hero = HeroMng.GetInstance().GetHeroInfoHandle(h.Handle);
					return hero != null && hero.iLV == h.Lv && hero.iLimit == h.Limit && hero.iFloorNum == h.Floor;
				});
		}), "the heroes off the floors never came");
	}

	internal static PanelHeroInfo OpenHeroList(GameStart game, PanelMainPage page)
	{
		AllHeroesCame(game);
		ScreenTests.Menu(page, "Button_Hero");
		Assert.True(GameStart.RunUntil(() => GameStart.Find<PanelHeroInfo>() != null), "no hero list");
		return GameStart.Find<PanelHeroInfo>();
	}

	/// <summary>No exception reached the game's log.</summary>
	static void NoFault(GameStart game)
	{
		Assert.False(game.Log.Contains("Exception"), game.Log);
	}

	[Fact]
	public void HeroListShowsTheAccountsHeroes()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			PanelHeroInfo list = OpenHeroList(game, page);
			NoFault(game);
			HeroItem row = ScreenTests.Row<HeroItem>();
			Assert.NotNull(row);
			lock (game.State)
				Assert.Equal(game.State.Heroes.Count, HeroMng.GetInstance().GetHeroList().Count);
			HeroData first = HeroMng.GetInstance().GetHeroList()[0];
			Assert.Equal(first.m_HeroXML.strHeroName, ScreenTests.Text(row.transform.parent.Find("0"), "Label_Name"));
			// The count button's note holds at any count.
			ScreenTests.Tap(list.transform, "HeroPanel/Button_Count", () => GameStart.Shown<MessageBoxOK>() != null, "no note");
			Assert.Equal("Hero slots: sell heroes or raise the limit to hold more.", ScreenTests.Text(GameStart.Find<MessageBoxOK>().transform, "Panel/Label_Message"));
		}
	}

	[Fact]
	public void LevelSortPutsHeroesInUseFirstThenTheHighestLevels()
	{
		using (GameStart game = new GameStart())
		{
			PanelHeroInfo list = OpenHeroList(game, game.Login());
			// The player picks the sort menu's third entry (level); each entry names its sort.
			UIPopupList sort = list.transform.Find("PanelHeroSort/Button_Combo").GetComponentInChildren<UIPopupList>();
			Assert.Equal(new[] { "By grade", "Newest", "By level", "By enchant" }, sort.items);
			sort.selection = sort.items[2];
			GameStart.RunUntil(() => false, 10);
			NoFault(game);
			Transform rows = ScreenTests.Row<HeroItem>().transform.parent;
			List<HeroData> heroes = HeroMng.GetInstance().GetHeroList();
			for (int i = 0; i < heroes.Count; i++)
			{
				Assert.Equal("Lv." + heroes[i].iLV, ScreenTests.Text(rows.Find(i.ToString()), "Label_Level"));
				if (i == 0)
					continue;
				bool used = heroes[i].iFloorNum != -1, usedBefore = heroes[i - 1].iFloorNum != -1;
				Assert.True(usedBefore || !used, "a hero in use after a free one");
				Assert.True(used != usedBefore || heroes[i - 1].iLV >= heroes[i].iLV, "levels not falling");
			}
			Assert.NotEqual(-1, heroes[0].iFloorNum);
		}
	}

	/// <summary>The first shown row whose hero is off the floors and not the helper (rows are named after their index).</summary>
	static HeroItem FreeRow(GameStart game, out int handle)
	{
		List<HeroData> heroes = HeroMng.GetInstance().GetHeroList();
		int helper;
		lock (game.State)
			helper = game.State.Player.HelperHandle;
		foreach (Transform row in ScreenTests.Row<HeroItem>().transform.parent)
		{
			HeroData hero = heroes[int.Parse(row.name)];
			if (row.gameObject.activeInHierarchy && hero.iFloorNum == -1 && hero.iHandle != helper)
			{
				handle = hero.iHandle;
				return row.GetComponent<HeroItem>();
			}
		}
		throw new Exception("no free hero shown");
	}

	[Fact]
	public void SellTabSellsACheckedHeroForFoodAndAPlacedOneAfterAWarning()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			PanelHeroInfo list = OpenHeroList(game, page);
			ScreenTests.Tap(list.transform, "BackPanel/Button_Sell");
			int food = PlayerData.CURRENTPLAYER.Food;
			int handle;
			ScreenTests.Tap(FreeRow(game, out handle).transform, "Button_Sell");
			Assert.True(PanelHeroInfo.m_SellList.ContainsKey(handle));
			ScreenTests.Tap(list.transform, "PanelSell/Button_Sell", () => GameStart.Find<MessageBoxYesNo>() != null, "no sell question");
			Assert.Equal("Sell 1 heroes?", ScreenTests.Text(GameStart.Find<MessageBoxYesNo>().transform, "Panel/Label_Message"));
			ScreenTests.Tap(GameStart.Find<MessageBoxYesNo>().transform, "Panel/Button_YES", () => HeroMng.GetInstance().GetHeroInfoHandle(handle) == null, "the hero was not sold\n" + game.Log);

			NoFault(game);
			lock (game.State)
			{
				Assert.Null(game.State.Hero(handle));
				Assert.True(game.State.Player.Food > food);
				Assert.Equal(game.State.Player.Food, PlayerData.CURRENTPLAYER.Food);
			}
			Assert.Empty(PanelHeroInfo.m_SellList);
			Assert.Equal("Sold 1 heroes for " + (PlayerData.CURRENTPLAYER.Food - food) + " food.", ScreenTests.Text(GameStart.Find<MessageBoxOK>().transform, "Panel/Label_Message"));

			// A hero on floor 4: the sale warns first, then the hero leaves its floor.
			const int PLACED = 2;
			ScreenTests.Tap(GameStart.Find<MessageBoxOK>().transform, "Panel/Button-OK");
			ScreenTests.Tap(RowOf(PLACED).transform, "Button_Sell");
			ScreenTests.Tap(list.transform, "PanelSell/Button_Sell");
			ScreenTests.Tap(list.transform, "PanelSell/PanelConfirm/Button_OK", () => HeroMng.GetInstance().GetHeroInfoHandle(PLACED) == null, "the placed hero was not sold\n" + game.Log);
			NoFault(game);
			Assert.Null(Floor.GetFloorByStair(4).GetCHeroByHandle(PLACED));
			lock (game.State)
				Assert.Null(game.State.Hero(PLACED));
		}
	}

	/// <summary>The shown row of the hero list with the hero handle (rows are named after their index).</summary>
	internal static HeroItem RowOf(int handle)
	{
		int index = HeroMng.GetInstance().GetHeroList().FindIndex(h => h.iHandle == handle);
		Transform row = ScreenTests.Row<HeroItem>().transform.parent.Find(index.ToString());
		Assert.True(row.GetComponent<HeroItem>() != null, "hero " + handle + " not shown");
		return row.GetComponent<HeroItem>();
	}

	/// <summary>The hero list, a row's card, then one of the detail's buttons into the manage screen.</summary>
	static PanelHeroManage OpenManage(GameStart game, PanelMainPage page, HeroItem row, string button)
	{
		HeroCard card = row.transform.Find("Card").GetComponentInChildren<HeroCard>();
		Assert.NotNull(card);
		GameStart.Click(card.transform);
		Assert.True(GameStart.RunUntil(() => GameStart.Find<HeroDetail>() != null), "no hero detail");
		ScreenTests.Tap(GameStart.Find<HeroDetail>().transform, "PanelButton/" + button, () => GameStart.Find<PanelHeroManage>() != null, "no manage screen\n" + game.Log);
		NoFault(game);
		Assert.True(GameStart.RunUntil(() => GameStart.Find<HeroDetail>() == null), "the detail stayed");
		return GameStart.Find<PanelHeroManage>();
	}

	[Fact]
	public void LevelTabFeedsFoodToAHero()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			OpenHeroList(game, page);
			// The squire on floor 4 comes last in the manage strip, past the cards it first makes.
			HeroData hero = HeroMng.GetInstance().GetHeroInfoHandle(1);
			int lv = hero.iLV, food = PlayerData.CURRENTPLAYER.Food;
			PanelHeroManage manage = OpenManage(game, page, RowOf(1), "Button_LvUp");
			PanelHeroLevel level = manage.GetComponentInChildren<PanelHeroLevel>();
			// The strip marks the base floor's hero.
			Assert.Equal("Base floor", ScreenTests.Text(manage.transform, "PanelHeroList/List/Grid/4/Deploy/Label"));
			Assert.Equal("Lv." + lv, ScreenTests.Text(level.transform, "PanelInfo/Label_BLevel"));

			ScreenTests.Tap(level.transform, "Button_Confirm", () => PlayerData.CURRENTPLAYER.Food < food, "no food was fed\n" + game.Log);
			NoFault(game);
			lock (game.State)
			{
				Assert.True(game.State.Hero(hero.iHandle).Lv > lv);
				Assert.Equal(game.State.Hero(hero.iHandle).Lv, HeroMng.GetInstance().GetHeroInfoHandle(hero.iHandle).iLV);
				Assert.Equal(game.State.Player.Food, PlayerData.CURRENTPLAYER.Food);
				Assert.Equal("Lv." + game.State.Hero(hero.iHandle).Lv, ScreenTests.Text(level.transform, "PanelInfo/Label_BLevel"));
			}
		}
	}

	[Fact]
	public void LevelTabWithTooLittleFoodOpensTheNotEnoughPrompt()
	{
		using (GameStart game = new GameStart())
		{
			const int ARCHER = 7;
			lock (game.State)
				game.State.Player.Food = 50;
			PanelMainPage page = game.Login();
			OpenHeroList(game, page);
			PanelHeroManage manage = OpenManage(game, page, RowOf(ARCHER), "Button_LvUp");
			ScreenTests.Tap(manage.transform, "PanelLevelUp/Button_Confirm", () => GameStart.Shown<PanelResourceNotEnough>() != null, "no not-enough prompt\n" + game.Log);
			GameStart.RunUntil(() => false, 30);
			NoFault(game);
			lock (game.State)
				Assert.Equal(10, game.State.Hero(ARCHER).Lv);
			Assert.Equal(50, PlayerData.CURRENTPLAYER.Food);
		}
	}

	/// <summary>The manage screen's confirm panel (materials worth keeping) answers OK when it shows.</summary>
	static void ConfirmIfAsked(PanelHeroManage manage)
	{
		Transform confirm = manage.transform.Find("PanelConfirm");
		if (confirm.gameObject.activeInHierarchy)
			ScreenTests.Tap(confirm, "Button_OK");
	}

	[Fact]
	public void EnchantTabUsesUpAMaterialHero()
	{
		using (GameStart game = new GameStart())
		{
			// An archer off the floors, not first in the manage strip, at +2: its next row asks for a lucky charm;
			// one of the start state's five enchant crystals for a second enchant.
			const int handle = 7;
			lock (game.State)
				game.State.Hero(handle).Limit = 2;
			PanelMainPage page = game.Login();
			OpenHeroList(game, page);
			PanelHeroManage manage = OpenManage(game, page, RowOf(handle), "Button_Enchant");
			PanelHeroEnchant enchant = manage.GetComponentInChildren<PanelHeroEnchant>();

			// Without charms the luck button opens the luck prompt; its close button closes it.
			ScreenTests.Tap(enchant.transform, "PanelResource/UseItem", () => GameStart.Shown<PanelLuckNotEnough>() != null, "no luck prompt");
			Assert.Equal("Dice raise the enchant success rate.", ScreenTests.Text(GameStart.Shown<PanelLuckNotEnough>().transform, "Guide/Label1"));
			ScreenTests.Tap(GameStart.Shown<PanelLuckNotEnough>().transform, "Button_Close", () => GameStart.Find<PanelLuckNotEnough>() == null, "the prompt stayed");

			// The material is picked by tapping its card in the enchant list.
			HeroCard material = enchant.transform.Find("PanelItems/Grid").GetComponentInChildren<HeroCard>();
			Assert.NotNull(material);
			int mat = int.Parse(material.name);
			GameStart.Click(material.transform);
			ScreenTests.Tap(enchant.transform, "PanelResource/Button_Confirm");
			ConfirmIfAsked(manage);
			Assert.True(GameStart.RunUntil(() => HeroMng.GetInstance().GetHeroInfoHandle(mat) == null), "no enchant\n" + game.Log);
			GameStart.RunUntil(() => false, 30);

			NoFault(game);
			// The screen follows the server: the material left the strip and the material list.
			Assert.Null(manage.transform.Find("PanelHeroList/List/Grid/" + mat));
			Assert.Null(enchant.transform.Find("PanelItems/Grid/" + mat));
			lock (game.State)
			{
				Assert.Null(game.State.Hero(mat));
				Assert.Equal(3, game.State.Hero(handle).Limit);
				Assert.Equal(3, HeroMng.GetInstance().GetHeroInfoHandle(handle).iLimit);
				Assert.Equal(game.State.Player.Gold, PlayerData.CURRENTPLAYER.Gold);
			}

			// The crystal in place of a hero: its count follows the use.
			Assert.Equal("5/1", ScreenTests.Text(enchant.transform, "PanelResource/UseEnchantItem/Label_ItemCount"));
			ScreenTests.Tap(enchant.transform, "PanelResource/UseEnchantItem");
			ScreenTests.Tap(enchant.transform, "PanelResource/Button_Confirm", () => HeroMng.GetInstance().GetHeroInfoHandle(handle).iLimit == 4, "no crystal enchant\n" + game.Log);
			Assert.Equal("4/1", ScreenTests.Text(enchant.transform, "PanelResource/UseEnchantItem/Label_ItemCount"));
		}
	}

	[Fact]
	public void EvolutionTabEvolvesAFullHeroWithAnEqualOne()
	{
		using (GameStart game = new GameStart())
		{
			// A played account: two off-floor heroes of one kind at full level and full enchant.
			int handle = 5, mat = 6, next;
			lock (game.State)
			{
				foreach (int h in new[] { handle, mat })
				{
					game.State.Hero(h).Lv = game.State.Catalog.HeroMaxLevel;
					game.State.Hero(h).Limit = game.State.Catalog.MaxEnchant;
				}
				next = game.State.Catalog.HeroOf(game.State.Hero(handle).Id).Evolution;
			}
			PanelMainPage page = game.Login();
			OpenHeroList(game, page);
			string before = HeroMng.GetInstance().GetHeroInfoHandle(handle).m_HeroXML.strHeroName;
			PanelHeroManage manage = OpenManage(game, page, RowOf(handle), "Button_Evolution");

			// The first material is chosen.
			ScreenTests.Tap(manage.transform, "PanelEvolution/PanelResource/Button_Confirm");
			if (GameStart.Find<MessageBoxYesNo>() != null)
				ScreenTests.Tap(GameStart.Find<MessageBoxYesNo>().transform, "Panel/Button_YES");
			Assert.True(GameStart.RunUntil(() => HeroMng.GetInstance().GetHeroInfoHandle(mat) == null), "no evolution\n" + game.Log);

			NoFault(game);
			Assert.Equal(next, HeroMng.GetInstance().GetHeroInfoHandle(handle).m_HeroXML.moverID);
			// The result names the hero before and after, over the evolved hero's card.
			Transform result = GameStart.Find<HeroCombineResult>().transform;
			HeroXML after = HeroMng.GetInstance().GetHeroXML(next);
			Assert.EndsWith("]" + before, ScreenTests.Text(result, "Panel_Level/Label_LvBefore"));
			Assert.EndsWith("]" + after.strHeroName, ScreenTests.Text(result, "Panel_Level/Label_LvCur"));
			Assert.Equal(after.strImageName, result.Find("HeroCardRoot").GetComponentInChildren<HeroCard>().heroImage.spriteName);
			lock (game.State)
			{
				Assert.Null(game.State.Hero(mat));
				Assert.Equal(next, game.State.Hero(handle).Id);
				Assert.Equal(game.State.Player.Gold, PlayerData.CURRENTPLAYER.Gold);
			}
		}
	}

	[Fact]
	public void SkillTabRaisesTheHeroSkillWithAnEnchantCard()
	{
		using (GameStart game = new GameStart())
		{
			// The skill tab pays in its fixed enchant card item (PanelHeroSkill.ENCHANT_ITEM_ID); at level 5 the row also
			// asks for a lucky charm (PanelHeroSkill.RATE_ITEM_ID), which the player has.
			const int CARD = 50041, CHARM = 50030;
			lock (game.State)
			{
				game.State.Items.Add(new server::GameServer.ItemState { Id = CARD, Count = 2 });
				game.State.Items.Add(new server::GameServer.ItemState { Id = CHARM, Count = 1 });
				game.State.Hero(7).SkLv = 5;
			}
			PanelMainPage page = game.Login();
			OpenHeroList(game, page);
			const int handle = 7;
			int skLv = HeroMng.GetInstance().GetHeroInfoHandle(handle).iSkillLv;
			PanelHeroManage manage = OpenManage(game, page, RowOf(handle), "Button_Skill");
			ScreenTests.Tap(manage.transform, "PanelSkill/PanelResource/UseItem");
			ScreenTests.Tap(manage.transform, "PanelSkill/PanelResource/Button_Confirm", () => HeroMng.GetInstance().GetHeroInfoHandle(handle).iSkillLv > skLv, "no skill up\n" + game.Log);
			NoFault(game);
			lock (game.State)
			{
				Assert.Equal(skLv + 1, game.State.Hero(handle).SkLv);
				Assert.Equal(1, game.State.ItemCount(CARD));
				Assert.Equal(0, game.State.ItemCount(CHARM));
				Assert.Equal(game.State.Player.Gold, PlayerData.CURRENTPLAYER.Gold);
			}
			Assert.Equal(1, ShopTable.GetInstance().GetItemCount(CARD));
			Assert.Equal("[2DC869]Skill cards 1/1[-]", ScreenTests.Text(manage.transform, "PanelSkill/PanelResource/PanelEnchantItem/Label_CostNotice"));
			Assert.Equal(0, ShopTable.GetInstance().GetItemCount(CHARM));
		}
	}

	[Fact]
	public void FloorToolBarPlacesAFreeHeroOnAFloor()
	{
		using (GameStart game = new GameStart())
		{
			const int FLOOR = 5;
			game.Login();
			AllHeroesCame(game);
			Floor floor = Floor.GetFloorByStair(FLOOR);
			int count = floor.GetSummonHero().FindAll(h => h != null).Count;
			Assert.Equal(1, count);
			// The toolbar's empty hero slot.
			GameStart.Click(floor.GetFloorToolBar().m_hero2Btn.transform);
			Assert.True(GameStart.RunUntil(() => GameStart.Find<HeroDeploy>() != null), "no deploy panel\n" + game.Log);
			NoFault(game);
			HeroDeploy deploy = GameStart.Find<HeroDeploy>();
			// The shared panel's craft button is the gear list's.
			Assert.False(deploy.transform.Find("Make").gameObject.activeSelf);

			// A free hero's card is tapped, then the deploy button under it.
			HeroCard card = null;
			foreach (HeroCard c in deploy.transform.Find("List/Grid").GetComponentsInChildren<HeroCard>())
				if (card == null && HeroMng.GetInstance().GetHeroInfoHandle(int.Parse(c.name)).iFloorNum == -1)
					card = c;
			Assert.NotNull(card);
			int handle = int.Parse(card.name);
			GameStart.Click(card.transform);
			ScreenTests.Tap(card.transform, "SelectObject/Deploy", () => HeroMng.GetInstance().GetHeroInfoHandle(handle).iFloorNum == FLOOR, "not placed\n" + game.Log);

			NoFault(game);
			Assert.Equal(2, floor.GetSummonHero().FindAll(h => h != null).Count);
			lock (game.State)
				Assert.Equal(FLOOR, game.State.Hero(handle).Floor);
			Assert.True(GameStart.RunUntil(() => GameStart.Find<HeroDeploy>() == null || !GameStart.Find<HeroDeploy>().gameObject.activeInHierarchy), "the deploy panel stayed");
			// The gear list, opened over the hero list with rows (no Buy) on the same panel, shows craft and Buy again.
			GameStart.Click(floor.GetFloorToolBar().m_hero1Btn.transform);
			Assert.True(GameStart.RunUntil(() => GameStart.Shown<HeroDeploy>() != null), "no deploy panel");
			Assert.False(GameStart.Shown<HeroDeploy>().transform.Find("Button_Buy").gameObject.activeSelf);
			GameStart.Click(floor.GetFloorToolBar().m_gear3Btn.transform);
			Assert.True(GameStart.RunUntil(() => GameStart.Shown<GearDeploy>() != null), "no gear deploy list");
			Assert.True(GameStart.Shown<GearDeploy>().transform.Find("Make").gameObject.activeSelf);
			Assert.True(GameStart.Shown<GearDeploy>().transform.Find("Button_Buy").gameObject.activeSelf);
		}
	}

	[Fact]
	public void ShopHeroTabSummonsAHeroForBp()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			AllHeroesCame(game);
			int count = HeroMng.GetInstance().GetHeroCount(), bp = PlayerData.CURRENTPLAYER.BP;
			PanelNewShopUI shop = ScreenTests.Open<PanelNewShopUI>(page, "Button_Shop");
			// The shop opens on the tab the player used last.
			ScreenTests.Tap(shop.transform, "PanelBack/Button_Hero");
			ScreenTests.Tap(shop.transform, "PanelHero/Button_BP1", () => HeroMng.GetInstance().GetHeroCount() == count + 1, "no hero came\n" + game.Log);
			Assert.True(GameStart.RunUntil(() => GameStart.Find<HeroGacha>() != null), "no summon screen\n" + game.Log);

			NoFault(game);
			Assert.True(PlayerData.CURRENTPLAYER.BP < bp);
			lock (game.State)
			{
				Assert.Equal(count + 1, game.State.Heroes.Count);
				Assert.Equal(game.State.Player.Bp, PlayerData.CURRENTPLAYER.BP);
				Assert.NotNull(HeroMng.GetInstance().GetHeroInfoHandle(game.State.Heroes[game.State.Heroes.Count - 1].Handle));
			}
			Assert.Equal((count + 1) + "/" + PlayerData.CURRENTPLAYER.GetHeroAmount(), ScreenTests.Text(shop.transform, "PanelHero/Label_Count"));
		}
	}
}
