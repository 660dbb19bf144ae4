/*
 * Runs the client's economy screens end to end through GameStart, which logs in against a server
 * state (game.State) that the tests share with it. Each test seeds that state before Login when it
 * needs to. It then clicks UI transforms and uses RunUntil or the ScreenTests helpers to wait for
 * the client's PlayerData or the screens to change. At the end it checks the client against
 * game.State. Every read or write of game.State here is taken under its lock. Box and OpenSkillTab
 * are lookup and navigation helpers for these steps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Economy jobs: collecting from the resource boxes, buying gold/food with crystals, the mini shop,
/// the crystal shop (a purchase stays unpaid) and the VIP screen.
/// </summary>
public class EconomyTests
{
	/// <summary>
	/// Scans every live ResourceItem for one whose object name is num and whose grandparent carries
	/// a Floor of the given type, and returns null when none matches.
	/// </summary>
	static ResourceItem Box(Floor.FloorType type, string num)
	{
		foreach (ResourceItem item in UnityEngine.Object.FindObjectsOfType(typeof(ResourceItem)))
			if (item.name == num && item.transform.parent.parent.GetComponent<Floor>().m_FloorType == type)
				return item;
		return null;
	}

	[Fact]
	public void CollectingTheGoldBoxAddsItsGold()
	{
		using (GameStart game = new GameStart())
		{
			game.Login();
			// Read before the click so the wait can look for any rise in gold rather than an exact
			// amount.
			int gold = PlayerData.CURRENTPLAYER.Gold;
			ResourceItem box = Box(Floor.FloorType.GOLD, "0");
			Assert.True(box.Button_Get.activeSelf, "no collect button on the gold box");
			GameStart.Click(box.Button_Get.transform);
			// The game log is appended to the failure message to show what the client did while it
			// waited.
			Assert.True(GameStart.RunUntil(() => PlayerData.CURRENTPLAYER.Gold > gold), "no gold came\n" + game.Log);
			Assert.False(box.Button_Get.activeSelf);
			// The box shows what is left at once, not after its rest.
			Assert.Equal("0", box.Label_Amount.text);
			lock (game.State)
			{
				Assert.Equal(game.State.Player.Gold, PlayerData.CURRENTPLAYER.Gold);
				Assert.Equal(0, game.State.Boxes.Find(b => b.Type == 1).Stored);
			}
		}
	}

	[Fact]
	public void CrystalShopPurchaseIsNotPaid()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			// Taken before any tap so the unpaid purchase can be shown to leave the crystal count
			// unchanged.
			int crystals = PlayerData.CURRENTPLAYER.CP;
			ScreenTests.Tap(page.transform, "PanelTop/Button_Crystal", () => GameStart.Find<ShopCristal>() != null, "no crystal shop");
			Assert.True(GameStart.RunUntil(() => ScreenTests.Row<CrystalItemLabel>() != null), "no crystal packs\n" + game.Log);
			CrystalItemLabel row = ScreenTests.Row<CrystalItemLabel>();
			// A row with an empty price would pass the row check above but fails this one.
			Assert.NotEqual("", ScreenTests.Text(row.transform, "Label_Money"));

			// The pack's buy button: the store path answers unpaid, so no crystals come.
			ScreenTests.Tap(row.transform, "Button_Buy", () => GameStart.Find<MessageBoxOK>() != null && GameStart.Find<MessageBoxOK>().gameObject.activeSelf, "no failure shown\n" + game.Log);
			Assert.Equal("The purchase was not completed.", ScreenTests.Text(GameStart.Find<MessageBoxOK>().transform, "Panel/Label_Message"));
			// Both the client's CP and the server's Cr must still equal the count taken before the
			// tap.
			Assert.Equal(crystals, PlayerData.CURRENTPLAYER.CP);
			lock (game.State)
				Assert.Equal(crystals, game.State.Player.Cr);

			// The box's OK, then the shop's close button.
			ScreenTests.Tap(GameStart.Find<MessageBoxOK>().transform, "Panel/Button-OK");
			// The wait requires the shop to be gone, so the reopening below builds a new one.
			ScreenTests.Tap(GameStart.Find<ShopCristal>().transform, "Button_Close", () => GameStart.Find<ShopCristal>() == null, "the crystal shop stayed");

			// Opened again, it lists its packs afresh.
			ScreenTests.Tap(page.transform, "PanelTop/Button_Crystal", () => GameStart.Find<ShopCristal>() != null, "no crystal shop again");
			Assert.True(GameStart.RunUntil(() => ScreenTests.Row<CrystalItemLabel>() != null), "no crystal packs again\n" + game.Log);
			// Any exception written to the log fails the test, even one that did not stop the
			// steps.
			Assert.DoesNotContain("Exception", game.Log);
		}
	}

	[Fact]
	public void VipScreenShowsTheWayToTheNextLevelAndLeadsToTheCrystalShop()
	{
		using (GameStart game = new GameStart())
		{
			// Seeded before Login so the client reads it at login: 150 crystals topped up, VIP
			// level 1, and 1 in VipItems.
			lock (game.State)
			{
				game.State.Player.VipTotal = 150;
				game.State.Player.VipLevel = 1;
				game.State.Player.VipItems.Add(1);
			}
			PanelMainPage page = game.Login();
			// need is the table's crystal total for VIP2, so the bar reads "150/need" and the
			// label asks for need - 150 more; if need were 1000, the label would ask for 850.
			int need = VipTable.GetInstance().GetButCrystal(2);
			ScreenTests.Tap(page.transform, "PanelTop/VipButton", () => GameStart.Find<PanelVip>() != null, "no VIP screen");
			PanelVip vip = GameStart.Find<PanelVip>();
			Assert.Equal("150/" + need, ScreenTests.Text(vip.transform, "PanelSlider/Label"));
			// The slider holds a float fraction, so it is compared to three decimal places.
			Assert.Equal(150f / need, vip.transform.Find("PanelSlider/Slider").GetComponent<UISlider>().sliderValue, 3);
			Assert.Equal("Top up " + (need - 150) + " crystals more to reach VIP2.", ScreenTests.Text(vip.transform, "Label"));
			// Each higher level's row tells the top-up still needed for it.
			Transform vip3 = vip.transform.Find("Quest Log/SubPanel/Table").GetChild(3);
			Assert.StartsWith("Top up 850 crystals for VIP 3:", ScreenTests.Text(vip3, "Label - Description"));

			// The screen's button leads to the crystal shop, whose VIP button leads back; its close closes it.
			ScreenTests.Tap(vip.transform, "Button", () => GameStart.Find<ShopCristal>() != null && GameStart.Find<PanelVip>() == null, "no crystal shop in place of the VIP screen");
			ScreenTests.Tap(GameStart.Find<ShopCristal>().transform, "Panel_Vip/Button_Vip", () => GameStart.Find<PanelVip>() != null && GameStart.Find<ShopCristal>() == null, "no VIP screen again");
			ScreenTests.Tap(GameStart.Find<PanelVip>().transform, "Close", () => GameStart.Find<PanelVip>() == null, "the VIP screen stayed");

			// The shop's VIP 1 box sells once: bought, it shows as bought.
			PanelNewShopUI shop = ScreenTests.Open<PanelNewShopUI>(page, "Button_Shop");
			ScreenTests.Tap(shop.transform, "PanelBack/Button_Vip");
			// The wait ends when the box's buy button hides; the same item id, 50301, is then
			// counted in the server state.
			ScreenTests.Tap(shop.transform, "PanelVip/List/Grid/50301/Button_Buy", () => !shop.transform.Find("PanelVip/List/Grid/50301/Button_Buy").gameObject.activeSelf, "the box is still for sale\n" + game.Log);
			Assert.Equal("Bought", ScreenTests.Text(shop.transform, "PanelVip/List/Grid/50301/Label_Already"));
			lock (game.State)
				Assert.Equal(1, game.State.ItemCount(50301));
		}
	}

	/// <summary>The hero list from the menu, the first row's hero, its detail, then its skill tab.</summary>
	static PanelHeroSkill OpenSkillTab(GameStart game, PanelMainPage page)
	{
		// Waits until the client's hero list matches the server's hero count, so the list screen
		// is not opened before the heroes have arrived.
		Assert.True(GameStart.RunUntil(() => { lock (game.State) return HeroMng.GetInstance().GetHeroList().Count == game.State.Heroes.Count; }), "no heroes");
		ScreenTests.Menu(page, "Button_Hero");
		Assert.True(GameStart.RunUntil(() => ScreenTests.Row<HeroItem>() != null), "no hero list");
		// Row<HeroItem> finds some row; its parent's child named "0" is the one opened.
		Transform row = ScreenTests.Row<HeroItem>().transform.parent.Find("0");
		GameStart.Click(row.Find("Card").GetComponentInChildren<HeroCard>().transform);
		Assert.True(GameStart.RunUntil(() => GameStart.Find<HeroDetail>() != null), "no hero detail");
		ScreenTests.Tap(GameStart.Find<HeroDetail>().transform, "PanelButton/Button_Skill", () => GameStart.Find<PanelHeroManage>() != null, "no manage screen");
		// The skill tab is found as a child of the manage screen, not as a screen of its own.
		return GameStart.Find<PanelHeroManage>().GetComponentInChildren<PanelHeroSkill>();
	}

	[Fact]
	public void MiniShopBuysTheMissingSkillCard()
	{
		using (GameStart game = new GameStart())
		{
			const int CARD = 50041;
			PanelMainPage page = game.Login();
			int crystals = PlayerData.CURRENTPLAYER.CP;
			PanelHeroSkill skill = OpenSkillTab(game, page);

			// The enchant card's add button opens the quick-buy window.
			ScreenTests.Tap(skill.transform, "PanelResource/PanelEnchantItem/Button_Add", () => GameStart.Find<MiniItemShopUI>() != null, "no mini shop");
			MiniItemShopUI shop = GameStart.Find<MiniItemShopUI>();
			// A count of "0" shows the card is not owned yet, which is the case the quick-buy
			// window handles.
			Assert.Equal("0", ScreenTests.Text(shop.transform, "Label_Count"));
			// The wait ends once the client's item table holds exactly one card.
			ScreenTests.Tap(shop.transform, "Button_Buy1", () => ShopTable.GetInstance().GetItemCount(CARD) == 1, "no card came\n" + game.Log);
			Assert.True(GameStart.RunUntil(() => GameStart.Find<MiniItemShopUI>() == null), "the mini shop stayed");
			// The expected charge comes from the shop table's first price for the card, not from a
			// fixed number.
			int price = ShopTable.GetInstance().GetShopItem(CARD).price[0];
			Assert.Equal(crystals - price, PlayerData.CURRENTPLAYER.CP);
			lock (game.State)
			{
				Assert.Equal(1, game.State.ItemCount(CARD));
				Assert.Equal(game.State.Player.Cr, PlayerData.CURRENTPLAYER.CP);
			}
		}
	}
}
