/*
 * Runs the faulty paths of earlier play through GameStart: the login server down, the gift box,
 * the first-buy rewards, shields, hero sale and mastery reset, a friend's hero and the timed
 * discount. Each test may seed the server state game.State before Login. It then drives the
 * screens with ScreenTests taps and the static GameStart helpers Wait, Shown and RunUntil. At the
 * end it compares the client's PlayerData with the server state. The server alias supplies server
 * types such as CountState and OtherPlayer for seeding and reading that state.
 */
extern alias server;
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;
using static GameStart;

/// <summary>
/// Faults found by use: the login server down, the gift box, the first-buy rewards, the
/// shield, the stand-in's rules against the client's numbers, a friend's hero, the timed discount.
/// </summary>
public class FaultTests
{
	[Fact]
	public void LoginServerDownShowsTheRetryBoxWhoseOkConnectsOnceItIsUp()
	{
		using (GameStart game = new GameStart())
		{
			// The real port is saved so it can be put back once the failure has been seen.
			int port = LoginMng.LOGIN_SERVER_PORT;
			// Binding port 0 takes a free port from the system; after Stop nothing listens there,
			// so the client's login connection is refused.
			TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
			closed.Start();
			LoginMng.LOGIN_SERVER_PORT = ((IPEndPoint)closed.LocalEndpoint).Port;
			closed.Stop();

			Wait(() => Shown<MessageBoxOK>() != null, "no retry box\n" + game.Log);
			MessageBoxOK box = Shown<MessageBoxOK>();
			Assert.Equal("A network error occurred.", ScreenTests.Text(box.transform, "Panel/Label_Message"));

			// The port is restored before OK so that the retry reaches the server and Login can
			// complete from it.
			LoginMng.LOGIN_SERVER_PORT = port;
			ScreenTests.Tap(box.transform, "Panel/Button-OK");
			game.Login();
		}
	}

	[Fact]
	public void GiftBoxOpensWithoutAnErrorAndTheFriendsGiftShowsItsPoints()
	{
		using (GameStart game = new GameStart())
		{
			// With no gift the box opens on the friends' greetings.
			lock (game.State)
				game.State.Gifts.Clear();
			PanelMainPage page = game.Login();
			GiftUI box = ScreenTests.Open<GiftUI>(page, "Button_Gift");
			Transform grid = box.transform.Find("PanelFriendData/PanelItems/Grid");
			// Exactly one row is expected, the friend's greeting.
			Wait(() => grid.childCount == 1, "the friend's gift\n" + game.Log);
			Transform row = grid.GetChild(0);
			Assert.Equal("51", row.name);
			// The count must come from the server catalog's HelloBp, and the row's sprite is
			// checked as well, so a row built from other data fails.
			Assert.Equal("x" + game.State.Catalog.HelloBp, ScreenTests.Text(row, "Label_Count"));
			Assert.Equal("icon_battle_B", row.Find("Sprite_Item").GetComponent<UISprite>().spriteName);
			Assert.DoesNotContain("Exception", game.Log);
		}
	}

	[Fact]
	public void EventPanelsFirstBuyTabShowsTheLoginsRewards()
	{
		using (GameStart game = new GameStart())
		{
			// As in a fresh process: no crystal shop was opened before.
			CrystalTable.GetInstance().GetReward().Clear();
			PanelMainPage page = game.Login();
			PanelEvent events = ScreenTests.Open<PanelEvent>(page, "Button_Event");
			Transform slot = events.transform.Find("PanelFirstBuy/Panel0");
			// FirstBonus holds the item id first and its count second; the label must read the
			// item's name, then "x", then the count.
			int item = game.State.Catalog.FirstBonus[0], count = game.State.Catalog.FirstBonus[1];
			Assert.True(slot.gameObject.activeSelf);
			Assert.Equal(ShopTable.GetInstance().GetItemName(item) + "x" + count, ScreenTests.Text(slot, "LabelItemName"));
			// Such a log line would mean SC_FIRST_BONUS arrived with no client handler for it.
			Assert.DoesNotContain("no handler for SC_FIRST_BONUS", game.Log);
		}
	}

	[Fact]
	public void ShieldsBoughtInTheShieldWindowAndTheShopAreAppliedAndAThirdIsRefused()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			UILabel topShield = page.transform.Find("PanelTop/Label_SHIELD").GetComponent<UILabel>();
			string noShield = "No shield";
			Assert.Equal(noShield, topShield.text);
			int crystals = PlayerData.CURRENTPLAYER.CP;

			// The top bar's shield opens the shield window; its 6-hour shield (20 crystals).
			ScreenTests.Tap(page.transform, "PanelTop/Label_SHIELD", () => Shown<PanelShield>() != null, "no shield window");
			PanelShield window = Shown<PanelShield>();
			// The wait is on an exact drop of 20, so a double charge or no charge fails it.
			ScreenTests.Tap(window.transform, "PanelItems/0/Button_Buy", () => PlayerData.CURRENTPLAYER.CP == crystals - 20, "the window's shield never came\n" + game.Log);
			Assert.NotEqual(noShield, topShield.text);
			Assert.NotEqual(noShield, ScreenTests.Text(window.transform, "Label_Shield"));
			Assert.Equal((crystals - 20).ToString(), ScreenTests.Text(window.transform, "Label_Crystal"));
			ScreenTests.Tap(window.transform, "Button_Close", () => GameStart.Find<PanelShield>() == null, "the window stayed");

			// The shop's 12-hour shield (35 crystals) adds to it.
			PanelNewShopUI shop = ScreenTests.Open<PanelNewShopUI>(page, "Button_Shop");
			ScreenTests.Tap(shop.transform, "PanelBack/Button_Item");
			Transform row = shop.transform.Find("PanelItem/List/Grid/50132");
			// Cumulative: 20 from the window and 35 here make 55.
			ScreenTests.Tap(row, "Button_Buy", () => PlayerData.CURRENTPLAYER.CP == crystals - 55, "the shop's shield never came\n" + game.Log);
			// Six plus twelve hours: more than 17.9 hours left shows the second shield added to
			// the first rather than replacing it.
			Assert.True(PlayerData.CURRENTPLAYER.ShieldTime > DateTime.Now.AddHours(17.9));

			// A third is refused while more than its time is left; nothing is charged.
			ScreenTests.Tap(row, "Button_Buy", () => ScreenTests.Said("You cannot buy this shield now."), "no refusal");
			// The condition never holds, so this runs RunUntil's full limit of 30, giving any late
			// charge time to land before the checks.
			RunUntil(() => false, 30);
			lock (game.State)
			{
				Assert.Equal(crystals - 55, game.State.Player.Cr);
				// ShieldUntil is read as ticks; staying under 18.1 hours shows the refused third
				// shield added no time.
				Assert.True(new DateTime(game.State.Player.ShieldUntil) < DateTime.Now.AddHours(18.1));
			}
			Assert.Equal(crystals - 55, PlayerData.CURRENTPLAYER.CP);

			// The shop's plain Shield, bought after the refusal, is the one named.
			ScreenTests.Tap(shop.transform, "PanelItem/List/Grid/308/Button_Buy", () => ScreenTests.Said("You bought Shield x1."), "the Shield was not named\n" + game.Log);
		}
	}

	[Fact]
	public void HeroSalePaysTheTablesPriceAndMasteryResetChargesTheCostShown()
	{
		using (GameStart game = new GameStart())
		{
			lock (game.State)
				game.State.Masteries.Add(new server::GameServer.CountState { Id = 1, Count = 2 });
			PanelMainPage page = game.Login();

			// The hero list's sell tab sells two unplaced heroes.
			int food = PlayerData.CURRENTPLAYER.Food;
			// The expected food is the sum of the table sell prices of heroes 5 and 7, read before
			// the sale.
			int preview = HeroMng.GetInstance().GetHeroXML(game.State.Hero(5).Id).iSellPrice + HeroMng.GetInstance().GetHeroXML(game.State.Hero(7).Id).iSellPrice;
			PanelHeroInfo list = HeroTests.OpenHeroList(game, page);
			ScreenTests.Tap(list.transform, "BackPanel/Button_Sell");
			ScreenTests.Tap(HeroTests.RowOf(5).transform, "Button_Sell");
			ScreenTests.Tap(HeroTests.RowOf(7).transform, "Button_Sell");
			ScreenTests.Tap(list.transform, "PanelSell/Button_Sell", () => Shown<MessageBoxYesNo>() != null, "no sell question");
			ScreenTests.Tap(Shown<MessageBoxYesNo>().transform, "Panel/Button_YES");
			// Waits for any change in food; the next line then checks the exact amount.
			Wait(() => PlayerData.CURRENTPLAYER.Food != food, "the sale\n" + game.Log);
			Assert.Equal(food + preview, PlayerData.CURRENTPLAYER.Food);
			ScreenTests.Tap(list.transform, "BackPanel/Button_Back", () => GameStart.Find<PanelHeroInfo>() == null, "the hero list stayed");

			// The mastery screen's reset cost, its question, and its YES: the reset.
			int crystals = PlayerData.CURRENTPLAYER.CP;
			ScreenTests.Menu(page, "Button_Mastery");
			MasteryUI mastery = GameStart.Find<MasteryUI>();
			// The wait for the remaining-points label to read "3" marks the screen as loaded with
			// the seeded points.
			Wait(() => ScreenTests.Text(mastery.transform, "Label_Remain") == "3", "the mastery points\n" + game.Log);
			// The cost is read from the screen, and both the question and the charge must match
			// it.
			string cost = ScreenTests.Text(mastery.transform, "Label_ResetCost");
			ScreenTests.Tap(mastery.transform, "Button_Reset", () => Shown<MessageBoxYesNo>() != null, "no reset question");
			Assert.Equal("Reset all mastery points for " + cost + " crystals?", ScreenTests.Text(Shown<MessageBoxYesNo>().transform, "Panel/Label_Message"));
			ScreenTests.Tap(Shown<MessageBoxYesNo>().transform, "Panel/Button_YES");
			Wait(() => PlayerData.CURRENTPLAYER.CP != crystals, "the reset\n" + game.Log);
			Assert.Equal(crystals - int.Parse(cost), PlayerData.CURRENTPLAYER.CP);
			lock (game.State)
				Assert.Empty(game.State.Masteries);
		}
	}

	[Fact]
	public void FriendsHeroShowsInTheFriendWindow()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			ScreenTests.Menu(page, "Button_Friend");
			FriendRoot root = GameStart.Find<FriendRoot>();
			// Waiting for friend 2001 in the client's list ensures its hero handle can be read
			// below.
			Wait(() => SocialMng.GetInstance().GetFriendList().ContainsKey(2001), "the friend list\n" + game.Log);
			Transform info = root.transform.Find("PanelFriendInfo");
			Assert.False(info.gameObject.activeSelf);

			// The friend's info (the row's settings and info buttons are the prefab's) asks for the hero.
			ConnectMng.GetInstance().SendPacket(new CS_FRIENDHERO(SocialMng.GetInstance().GetFriendList()[2001].HeroHandle), new string[] { "SC_FRIENDHERO" });
			Wait(() => info.gameObject.activeSelf, "the friend's hero\n" + game.Log);
			server::GameServer.OtherPlayer ally = game.State.Other(2001);
			// The name shown must be the table name of the friend's helper hero in the server
			// state.
			Assert.Equal(HeroMng.GetInstance().GetHeroXML(ally.Helper.Id).strHeroName, ScreenTests.Text(info, "HeroBaseInfo/Label_Name"));
			Assert.NotNull(info.GetComponentInChildren<HeroCard>());
		}
	}

	[Fact]
	public void TimedDiscountTabShowsItsTimeLeftAndLeadsToTheDiscountedSummon()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			PanelEvent events = ScreenTests.Open<PanelEvent>(page, "Button_Event");
			Assert.True(events.transform.Find("PanelBack/Tab5").gameObject.activeSelf);
			ScreenTests.Tap(events.transform, "PanelBack/Tab5");
			UILabel time = events.transform.Find("PanelTimerDiscount/ActivityTime/Label").GetComponent<UILabel>();
			// The third argument raises the wait limit to 300; the label must show a time, not be
			// empty or say the event has ended.
			Wait(() => time.text != "" && time.text != "The event has ended.", "the time left\n" + game.Log, 300);

			// Its button leads to the hero shop, where a crystal summon costs the discount price (20, not 30).
			int crystals = PlayerData.CURRENTPLAYER.CP;
			// The go button must replace the event panel with the shop, not open the shop on top
			// of it.
			ScreenTests.Tap(events.transform, "PanelTimerDiscount/Button_Go", () => Shown<PanelNewShopUI>() != null && Shown<PanelEvent>() == null, "no hero shop");
			Transform hero = Shown<PanelNewShopUI>().transform.Find("PanelHero");
			Assert.Equal("20", ScreenTests.Text(hero, "Button_CR1/Label"));
			// The exact drop of 20 shows the discount price was charged, not the full 30.
			ScreenTests.Tap(hero, "Button_CR1", () => PlayerData.CURRENTPLAYER.CP == crystals - 20, "the summon was not paid at the discount\n" + game.Log);
			lock (game.State)
				Assert.Equal(crystals - 20, game.State.Player.Cr);
		}
	}
}
