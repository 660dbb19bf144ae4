/*
 * Shared screen helpers plus main page tests: Tap clicks a control found by path and, when given a
 * condition, runs frames until it holds, failing with a message otherwise. Open and Menu are built
 * on Tap to reach a screen from the main page, Row finds a shown list row, Text reads a UILabel,
 * and Said scans the passing message boxes; RewardTests calls these helpers too. Each test logs in
 * with its own GameStart, acts through taps, then compares the client's managers with the server's
 * game.State, read under its lock.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Main page screens: each test opens a screen by its button, does one job by tapping
/// and checks what the screen shows or the server holds afterwards.
/// </summary>
public class ScreenTests
{
	/// <summary>Taps the button at path under root, then runs frames until cond holds.</summary>
	internal static void Tap(Transform root, string path, Func<bool> cond = null, string what = null)
	{
		// A missing control fails here with its path, before the click.
		Transform button = root.Find(path);
		Assert.True(button != null, "no button " + path);
		GameStart.Click(button);
		// Without a condition no frames run, so the caller checks the state as it is right after
		// the click.
		if (cond != null)
			Assert.True(GameStart.RunUntil(cond), what ?? ("after " + path));
	}

	/// <summary>A passing message box (MessageBox_None) shows text.</summary>
	internal static bool Said(string text)
	{
		// Every passing box found is checked, and a match in any of them counts.
		foreach (MessageBox_None box in UnityEngine.Object.FindObjectsOfType(typeof(MessageBox_None)))
			if (Text(box.transform, "PanelMessage/Label") == text)
				return true;
		return false;
	}

	/// <summary>The first shown row of a list (a child of a Grid) with script T.</summary>
	internal static T Row<T>() where T : Component
	{
		// Only active rows whose parent is named Grid count, so inactive rows and rows outside a
		// list are skipped; the result is null when no row matches.
		foreach (T row in UnityEngine.Object.FindObjectsOfType(typeof(T)))
			if (row.gameObject.activeInHierarchy && row.transform.parent != null && row.transform.parent.name == "Grid")
				return row;
		return null;
	}

	internal static string Text(Transform root, string path)
	{
		// root.Find returns null for a missing path, so a wrong path throws here instead of
		// returning empty text.
		return root.Find(path).GetComponent<UILabel>().text;
	}

	/// <summary>A main page button; the screen it opens is found by its script.</summary>
	internal static T Open<T>(PanelMainPage page, string button) where T : Component
	{
		// The failure message names both the button and the screen type it was expected to open.
		Tap(page.transform, "PanelButtons/" + button, () => GameStart.Find<T>() != null, button + " never opened " + typeof(T).Name);
		return GameStart.Find<T>();
	}

	/// <summary>The main page's menu, then one of its entries.</summary>
	internal static void Menu(PanelMainPage page, string entry)
	{
		// The entry tap has no wait; callers look up the screen it opens themselves.
		MenuUI menu = Open<MenuUI>(page, "Button_Menu");
		Tap(menu.transform, "PanelMenu/" + entry);
	}

	[Fact]
	public void BuildingMenuBuildsTheNextFloorForGold()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			// Floor.instances counts every floor, base floors included.
			int floors = Floor.instances.Count;
			int gold = PlayerData.CURRENTPLAYER.Gold;
			BuildingMenu menu = Open<BuildingMenu>(page, "Button_Build");
			// The label starts with the next floor's number among built floors: if there are 5
			// instances and BASE_FLOOR_COUNT is 3, it starts with "3/".
			Assert.StartsWith((floors - Floor.BASE_FLOOR_COUNT + 1) + "/", Text(menu.transform, "Label_Floor"));

			Tap(menu.transform, "Button_Gold", () => Floor.instances.Count == floors + 1, "no new floor");
			lock (game.State)
				Assert.Equal(3, game.State.Floors.Count);
			Assert.True(PlayerData.CURRENTPLAYER.Gold < gold);
			Assert.Equal(game.State.Player.Gold, PlayerData.CURRENTPLAYER.Gold);
			// The build menu closes after the build.
			Assert.Null(GameStart.Find<BuildingMenu>());
		}
	}

	[Fact]
	public void BoxWindowRaisesTheFirstGoldBoxOneLevel()
	{
		using (GameStart game = new GameStart())
		{
			game.Login();
			// box is the client's record of the first gold box; its level is read before the
			// upgrade so the rise can be checked on the same object.
			ResourceMng.ResourceData box = ResourceMng.GetInstance().GetResourceTable(ResourceMng.RESOURCE_TYPE.GOLD, 0);
			int level = box.iLevel;
			// The tap on the box: the first box of the gold floor.
			foreach (ResourceItem item in UnityEngine.Object.FindObjectsOfType(typeof(ResourceItem)))
				if (item.name == "0" && item.transform.parent.parent.GetComponent<Floor>().m_FloorType == Floor.FloorType.GOLD)
					GameStart.Click(item.Sprite_Box.transform);
			// The click on the box's sprite is expected to open the box window with no frames run
			// in between.
			PanelBoxUI panel = GameStart.Find<PanelBoxUI>();
			Assert.NotNull(panel);
			Assert.Equal("Lv." + level + " > Lv." + (level + 1), Text(panel.transform, "Label_Level"));
			Assert.True(panel.transform.Find("Sprite_Gold").gameObject.activeSelf);

			Tap(panel.transform, "Button_Confirm", () => GameStart.Find<PanelBoxUI>() == null, "the box window stayed");
			// The same ResourceData object is read again, so the client's record must itself show
			// the new level.
			Assert.Equal(level + 1, box.iLevel);
			lock (game.State)
				Assert.Equal(level + 1, game.State.Boxes.Find(b => b.Handle == box.iHandle).Lv);
			Assert.Equal(game.State.Player.Gold, PlayerData.CURRENTPLAYER.Gold);
		}
	}

	[Fact]
	public void TouchOnAFloorsHeroOpensItsMenuWhosePopTakesItOff()
	{
		using (GameStart game = new GameStart())
		{
			game.Login();
			// The touch object for hero 3 appears only after some frames, so the test waits for it
			// before clicking.
			Assert.True(GameStart.RunUntil(() => GameObject.Find("TouchMng").transform.Find("HeroTouch/3") != null), "no touch on hero 3");
			GameStart.Click(GameObject.Find("TouchMng").transform.Find("HeroTouch/3"));
			Assert.True(GameStart.RunUntil(() => GameStart.Shown<HeroMenu>() != null), "no hero menu\n" + game.Log);
			// The hero is taken off floor 5, so its floor number leaving 5 shows the pop has
			// happened on the client.
			Tap(GameStart.Shown<HeroMenu>().transform, "Button_Pop", () => HeroMng.GetInstance().GetHeroInfoHandle(3).iFloorNum != 5, "the hero stayed");
			Assert.True(GameStart.RunUntil(() => { lock (game.State) return game.State.Hero(3).Floor != 5; }), "the server kept the hero on the floor");
		}
	}

	[Fact]
	public void TouchOnAHeroThenAtOnceOnItsFloorLeavesNoHeroMenu()
	{
		using (GameStart game = new GameStart())
		{
			game.Login();
			Assert.True(GameStart.RunUntil(() => GameObject.Find("TouchMng").transform.Find("HeroTouch/3") != null), "no touch on hero 3");
			// The floor's tap comes before the hero menu's short delay is over, and puts the touch away.
			GameStart.Click(GameObject.Find("TouchMng").transform.Find("HeroTouch/3"));
			// The floor is clicked in the same frame as the hero, before any frame runs.
			GameStart.Click(Floor.GetFloorByStair(5).transform);
			// The condition is never true, so this always runs the full 30 frames, giving the
			// menu's delay time to pass.
			GameStart.RunUntil(() => false, 30);
			Assert.Null(GameStart.Shown<HeroMenu>());
			Assert.DoesNotContain("Exception", game.Log);
		}
	}

	[Fact]
	public void ShopItemTabBuysAGoldBagForCrystals()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			int bags = ShopTable.GetInstance().GetItemCount(302);
			int crystals = PlayerData.CURRENTPLAYER.CP;
			PanelNewShopUI shop = Open<PanelNewShopUI>(page, "Button_Shop");
			Tap(shop.transform, "PanelBack/Button_Item");
			Transform row = shop.transform.Find("PanelItem/List/Grid/302");
			Assert.NotNull(row);

			Tap(row, "Button_Buy", () => ShopTable.GetInstance().GetItemCount(302) == bags + 1, "the bag never came");
			Assert.True(GameStart.RunUntil(() => Said("You bought Gold Bag x1.")), "no purchase message\n" + game.Log);
			// The note leaves the screen after its time.
			Assert.True(GameStart.RunUntil(() => GameStart.Find<MessageBox_None>() == null, 60 * 5), "the note stayed");
			// The crystal price is taken from the shop table's first price entry.
			Assert.Equal(crystals - ShopTable.GetInstance().GetShopItem(302).price[0], PlayerData.CURRENTPLAYER.CP);
			lock (game.State)
			{
				Assert.Equal(bags + 1, game.State.ItemCount(302));
				Assert.Equal(game.State.Player.Cr, PlayerData.CURRENTPLAYER.CP);
			}
		}
	}

	[Fact]
	public void InventoryUsesAGoldBagAndASummonTicket()
	{
		using (GameStart game = new GameStart())
		{
			// Food is set to its maximum before Login, so the Food Bag below is refused.
			lock (game.State)
				game.State.Player.Food = game.State.Player.MaxFood;
			PanelMainPage page = game.Login();
			int gold = PlayerData.CURRENTPLAYER.Gold;
			Menu(page, "Button_Inventory");
			InventoryUI inventory = GameStart.Find<InventoryUI>();
			Assert.NotNull(inventory);
			Transform row = inventory.transform.Find("PanelItems/Grid/302");
			Assert.True(row != null, game.Log);
			// The account starts with 2 gold bags; using one leaves 1, which the server also
			// checks below.
			Assert.Equal("x2", Text(row, "Label_Count"));

			Tap(row, "Button_Use", () => Text(row, "Label_Count") == "x1", "the count never went down");
			Assert.True(GameStart.RunUntil(() => PlayerData.CURRENTPLAYER.Gold > gold));
			// A Food Bag at full food is refused, and the player is told.
			Tap(inventory.transform, "PanelItems/Grid/303/Button_Use", () => Said("Your food is full."), "nothing said\n" + game.Log);
			// The refused Food Bag keeps its count.
			Assert.Equal("x2", Text(inventory.transform, "PanelItems/Grid/303/Label_Count"));
			// The Enchant Crystal is the enchant screens' to take: its row offers no Use.
			Assert.False(inventory.transform.Find("PanelItems/Grid/50033/Button_Use").gameObject.activeSelf);
			// The Summon Ticket summons a hero: the ticket is gone, the hero joins the list and the summon shows.
			int heroes;
			lock (game.State)
				heroes = game.State.Heroes.Count;
			// Both the summon screen and the spent ticket are needed before the wait ends.
			Tap(inventory.transform, "PanelItems/Grid/310/Button_Use", () => GameStart.Find<HeroGacha>() != null
				&& ShopTable.GetInstance().GetItemCount(310) == 0, "no summon\n" + game.Log);
			Assert.Equal(heroes + 1, HeroMng.GetInstance().GetHeroList().Count);
			lock (game.State)
			{
				Assert.Equal(1, game.State.ItemCount(302));
				Assert.Equal(game.State.Player.Gold, PlayerData.CURRENTPLAYER.Gold);
				Assert.Equal(heroes + 1, game.State.Heroes.Count);
			}
		}
	}

	[Fact]
	public void SummonTicketAtAFullHeroListShowsTheFullTipsAndSummonsNothing()
	{
		using (GameStart game = new GameStart())
		{
			int heroes;
			lock (game.State)
			{
				// Heroes 101 are added until the list reaches the player's HeroBag size.
				while (game.State.Heroes.Count < game.State.Player.HeroBag)
					game.State.AddHero(101);
				heroes = game.State.Heroes.Count;
			}
			PanelMainPage page = game.Login();
			// The wait makes sure the client has loaded every hero before the ticket is tried.
			Assert.True(GameStart.RunUntil(() => HeroMng.GetInstance().GetHeroCount() == heroes), "the heroes never came");
			Menu(page, "Button_Inventory");
			InventoryUI inventory = GameStart.Find<InventoryUI>();
			Tap(inventory.transform, "PanelItems/Grid/310/Button_Use", () => GameStart.Shown<PanelHeroFullTips>() != null, "no full-list tips\n" + game.Log);
			// Thirty more frames pass, so that a summon coming after the tips would still be
			// caught by the checks.
			GameStart.RunUntil(() => false, 30);
			Assert.Equal(1, ShopTable.GetInstance().GetItemCount(310));
			Assert.Equal(heroes, HeroMng.GetInstance().GetHeroCount());
			lock (game.State)
			{
				Assert.Equal(1, game.State.ItemCount(310));
				Assert.Equal(heroes, game.State.Heroes.Count);
			}
			// Its first way out, the hero list, closes the inventory.
			Tap(GameStart.Shown<PanelHeroFullTips>().transform, "Guide/Button1", () => GameStart.Find<InventoryUI>() == null, "the inventory stayed");
		}
	}

	[Fact]
	public void OptionsTurnTheMusicOffAndKeepIt()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			Menu(page, "Button_Option");
			PanelOption option = GameStart.Find<PanelOption>();
			Assert.NotNull(option);
			Transform music = option.transform.Find("PanelSound/Button_Music");
			// Music is on at the start.
			Assert.True(music.Find("Check").gameObject.activeSelf);

			Tap(option.transform, "PanelSound/Button_Music");
			Assert.False(music.Find("Check").gameObject.activeSelf);
			Tap(option.transform, "Button_Close", () => GameStart.Find<PanelOption>() == null);
			// The default of 1f makes a missing setting fail this check.
			Assert.Equal(0f, PlayerPrefs.GetFloat("TOO_MusicVolume", 1f));
		}
	}

	[Fact]
	public void GiftCodeFromTheOptionsBringsItsItem()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			int bags = ShopTable.GetInstance().GetItemCount(302);
			Menu(page, "Button_Option");
			Tap(GameStart.Find<PanelOption>().transform, "Button_GiftCode", () => GameStart.Find<PanelGiftCode>() != null);
			PanelGiftCode panel = GameStart.Find<PanelGiftCode>();
			// The code is written straight into the input's label, as RewardTests' Type does.
			panel.transform.Find("PanelInput/Input/Label").GetComponent<UILabel>().text = "WELCOME";

			Tap(panel.transform, "PanelBack/Button_OK", () => ShopTable.GetInstance().GetItemCount(302) == bags + 1, "the code's item never came");
			// A redeemed code hides the input panel.
			Assert.False(panel.transform.Find("PanelInput").gameObject.activeSelf);
			lock (game.State)
				Assert.Contains("WELCOME", game.State.UsedGiftCodes);
			// The OK is gone once redeemed; the panel's close closes it.
			Tap(panel.transform, "PanelBack/Button_Close", () => GameStart.Find<PanelGiftCode>() == null, "the gift code panel stayed");
		}
	}

	[Fact]
	public void AchievementTabTakesAReachedAchievementsCrystals()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			int crystals = PlayerData.CURRENTPLAYER.CP;
			PanelAchievement panel = Open<PanelAchievement>(page, "Button_DailyActive");
			AchievementItem row = null;
			// Switching to the achievement tab has no wait; the PVE tab's wait covers both taps.
			Tap(panel.transform, "BackPanel/Button_Achievement");
			// The account's reached achievement is a venture one: the PVE tab.
			Tap(panel.transform, "PanelAchieve/TabBtns/Button_PVE", () => (row = Row<AchievementItem>()) != null, "no achievement rows");
			// Only the list's rows show: no row template stands in the panel.
			foreach (AchievementItem item in UnityEngine.Object.FindObjectsOfType(typeof(AchievementItem)))
				Assert.Equal("Grid", item.transform.parent.name);

			// Only a rise in crystals is checked, not the amount.
			Tap(row.transform, "Button_Get", () => PlayerData.CURRENTPLAYER.CP > crystals, "no crystals came");
			lock (game.State)
			{
				// Taking the reward sets P to 1 on the server's first achievement.
				Assert.Equal(1, game.State.Achievements[0].P);
				Assert.Equal(game.State.Player.Cr, PlayerData.CURRENTPLAYER.CP);
			}
		}
	}
}
