/*
 * Each test starts its own GameStart session, logs in and reaches one reward screen through the
 * main page's buttons or menu, using the ScreenTests helpers that tap a control and then run
 * frames until a condition holds. Where a case needs a starting state (activity points, week's
 * spending, used codes, a notice), the test writes it into game.State or the server settings
 * before Login, so the client loads it from the start. After taking the reward, each test checks
 * the client's side (ShopTable item counts, PlayerData.CURRENTPLAYER, labels), then reads the
 * server's game.State under its lock and expects the two to agree.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Rewards: gift box, calendar, daily activity, events, mastery, shield. Each test opens the screen
/// as the player's button does, takes the reward and checks what the screen and the server hold.
/// </summary>
public class RewardTests
{
	[Fact]
	public void GiftBoxGivesOneGiftThenTheRestAndCloses()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			// The count is taken before the box opens, so each later check is against bags + 1
			// rather than a fixed total.
			int bags = ShopTable.GetInstance().GetItemCount(302);
			GiftUI gift = ScreenTests.Open<GiftUI>(page, "Button_Gift");
			InventorySlotData row = null;
			// The lambda assigns row on each frame, so once RunUntil returns true, row holds the
			// first shown gift row and its parent is the gift grid.
			Assert.True(GameStart.RunUntil(() => (row = ScreenTests.Row<InventorySlotData>()) != null), "no gift rows\n" + game.Log);
			Transform grid = row.transform.parent;
			// Two gifts wait in the box: the GM's welcome gift and the Ally's, taken separately
			// below.
			Assert.Equal(2, grid.childCount);
			// The GM's gift (box 401: one gold bag).
			Transform welcome = null;
			// The row is picked by its sender label, not by its place in the grid, so the test
			// does not depend on the order the rows are laid out in.
			foreach (Transform r in grid)
				if (ScreenTests.Text(r, "Label_From") == "GM(Welcome)")
					welcome = r;
			Assert.NotNull(welcome);

			// The wait is on the client's item count, so the bag has reached the inventory before
			// the row's removal is checked in its own wait.
			ScreenTests.Tap(welcome, "Button_Get", () => ShopTable.GetInstance().GetItemCount(302) == bags + 1, "the gift's bag never came");
			Assert.True(GameStart.RunUntil(() => grid.childCount == 1), "the taken gift's row stayed");
			// game.State is read under its lock here, as it is everywhere in these tests.
			lock (game.State)
			{
				Assert.Equal(1, game.State.Gifts.Count);
				Assert.Equal(bags + 1, game.State.ItemCount(302));
			}

			// Take all: the Ally's two food bags (box 402).
			int food = ShopTable.GetInstance().GetItemCount(303);
			// The wait is only on the grid emptying; the food bags' arrival is checked afterwards
			// in a separate wait.
			ScreenTests.Tap(gift.transform, "PanelGiftData/Button_All", () => grid.childCount == 0, "the box never emptied\n" + game.Log);
			Assert.True(GameStart.RunUntil(() => ShopTable.GetInstance().GetItemCount(303) == food + 2), "the food bags never came");
			lock (game.State)
				Assert.Empty(game.State.Gifts);
			ScreenTests.Tap(gift.transform, "PanelBack/Button_Close", () => GameStart.Find<GiftUI>() == null, "the gift box stayed");
		}
	}

	[Fact]
	public void CalendarGivesTodaysGift()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			int bags = ShopTable.GetInstance().GetItemCount(302);
			CalenderUI calendar = ScreenTests.Open<CalenderUI>(page, "Button_Calender");
			Transform get = calendar.transform.Find("Button_Get");
			// The Get button turns enabled only once today's gift is offered, so this wait is what
			// tells the test the calendar's data has arrived.
			Assert.True(GameStart.RunUntil(() => get.GetComponent<UIButton>().isEnabled), "today's gift was never offered\n" + game.Log);
			// Day 1 is gift box 401: one gold bag.
			Transform day1 = calendar.transform.Find("PanelDays/Grid/1");
			Assert.Equal("x1", ScreenTests.Text(day1, "Label_Count"));
			Assert.True(day1.Find("Sprite_Today").gameObject.activeSelf);

			// Taking the gift closes the calendar, so the wait is on the window being gone and the
			// bag is checked afterwards.
			ScreenTests.Tap(calendar.transform, "Button_Get", () => GameStart.Find<CalenderUI>() == null, "the calendar stayed");
			Assert.True(GameStart.RunUntil(() => ShopTable.GetInstance().GetItemCount(302) == bags + 1), "the day's bag never came");
			lock (game.State)
			{
				// The first claim takes the attendance count to one day.
				Assert.Equal(1, game.State.Player.AttendDays);
				Assert.Equal(bags + 1, game.State.ItemCount(302));
			}
		}
	}

	[Fact]
	public void DailyActiveChestGivesItsCrystals()
	{
		using (GameStart game = new GameStart())
		{
			// Ten activity points, as one venture won today gives; VIP 1 may finish the tasks for crystals.
			lock (game.State)
			{
				// Written before Login so the client reads these values when it loads the player.
				game.State.Player.DailyActivePoint = 10;
				game.State.Player.VipLevel = 1;
			}
			PanelMainPage page = game.Login();
			int crystals = PlayerData.CURRENTPLAYER.CP;
			PanelAchievement panel = ScreenTests.Open<PanelAchievement>(page, "Button_DailyActive");
			Transform status = panel.transform.Find("PanelActive/ActiveStatus");
			// Of 60 points in all, 10 show once the panel has its data.
			Assert.True(GameStart.RunUntil(() => ScreenTests.Text(status, "Total") == "10/60"), "the activity never showed\n" + game.Log);
			// The day's task says how the points come.
			DailyActiveItem task = ScreenTests.Row<DailyActiveItem>();
			Assert.Equal("Win ventures: 10 activity each", ScreenTests.Text(task.transform, "Label_Name"));
			// At 10 points a win, the 10 points seeded above count as 1 of the 6 wins that reach
			// 60.
			Assert.Equal("1/6", ScreenTests.Text(task.transform, "InProgress/Slider/Label"));
			// The light sprite marks the first chest as ready to take; after taking it, the sprite
			// is expected to switch to the open one.
			Assert.Equal("achievement_box_01_light", status.Find("Button1/Background").GetComponent<UISprite>().spriteName);

			ScreenTests.Tap(status, "Button1");
			Transform reward = panel.transform.Find("PanelActive/RewardPanel");
			Assert.True(reward.gameObject.activeSelf);
			Assert.True(reward.Find("ButtonPanel/ButtonOK").gameObject.activeSelf);
			// The first chest pays 10 crystals, so the wait is on the client's crystals reaching
			// the old value plus 10.
			ScreenTests.Tap(reward, "ButtonPanel/ButtonOK", () => PlayerData.CURRENTPLAYER.CP == crystals + 10, "the chest's crystals never came");
			Assert.True(reward.Find("ButtonPanel/EndSprite").gameObject.activeSelf);
			Assert.Equal("achievement_box_01_open", status.Find("Button1/Background").GetComponent<UISprite>().spriteName);
			// A tap on the panel closes it.
			ScreenTests.Tap(panel.transform, "PanelActive/RewardPanel", () => !reward.gameObject.activeSelf, "the reward panel stayed");
			lock (game.State)
			{
				Assert.Contains(1, game.State.DailyActiveTaken);
				Assert.Equal(game.State.Player.Cr, PlayerData.CURRENTPLAYER.CP);
				// Only the server's balance drops to 5, below the task's 10-crystal price, so the
				// next yes is refused while the client's CP stays as it was.
				game.State.Player.Cr = 5;
			}

			// Finishing the task for its 10 crystals is refused with 5, then done with enough.
			ScreenTests.Tap(panel.transform, "PanelActive/Button_All");
			// Button_All asks through a yes/no box; the refusal arrives as a passing message box,
			// which Said finds.
			ScreenTests.Tap(GameStart.Find<MessageBoxYesNo>().transform, "Panel/Button_YES", () => ScreenTests.Said("Not enough crystals."), "no refusal\n" + game.Log);
			lock (game.State)
				game.State.Player.Cr = crystals + 10;
			ScreenTests.Tap(panel.transform, "PanelActive/Button_All");
			// Finishing the task fills the day's activity, so Total reads 60/60 once the server
			// has taken the payment.
			ScreenTests.Tap(GameStart.Find<MessageBoxYesNo>().transform, "Panel/Button_YES", () => ScreenTests.Text(status, "Total") == "60/60" && PlayerData.CURRENTPLAYER.CP == crystals, "the task was never finished\n" + game.Log);
			// Once the task is done, its finish button stays disabled.
			Assert.False(panel.transform.Find("PanelActive/Button_All").GetComponent<UIButton>().isEnabled);
			lock (game.State)
			{
				Assert.Equal(crystals, game.State.Player.Cr);
				Assert.Equal(60, game.State.Player.DailyActivePoint);
			}
		}
	}

	[Fact]
	public void MasteryPutsAPointIntoTheFirstHeroEntryAndTheResetTakesItBack()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			ScreenTests.Menu(page, "Button_Mastery");
			MasteryUI mastery = GameStart.Find<MasteryUI>();
			Assert.NotNull(mastery);
			// The player starts with 5 unspent points.
			Assert.True(GameStart.RunUntil(() => ScreenTests.Text(mastery.transform, "Label_Remain") == "5"), "the points never showed\n" + game.Log);
			// Below level 100 a box tells where the points come from.
			Assert.Equal("Until level 100, each level-up gives a mastery point.", ScreenTests.Text(GameStart.Find<MessageBoxOK>().transform, "Panel/Label_Message"));
			// Hero/0 is the first entry of the hero tree, shown as Might.
			Transform might = mastery.transform.Find("Hero/0");
			Assert.Equal("0/5", ScreenTests.Text(might, "Label_Point"));
			Assert.Equal("Might", ScreenTests.Text(might, "Label_Name"));

			// Button_Add changes only the screen's counts; nothing reaches the server until Save.
			ScreenTests.Tap(might, "Button_Add");
			Assert.Equal("1/5", ScreenTests.Text(might, "Label_Point"));
			Assert.Equal("4", ScreenTests.Text(mastery.transform, "Label_Remain"));
			// The save is confirmed through MasteryMng's remaining points, which go from 5 to 4.
			ScreenTests.Tap(mastery.transform, "Button_Save", () => MasteryMng.GetInstance().GetRemainPoint() == 4, "the point was never saved");
			Assert.Equal("1", ScreenTests.Text(mastery.transform, "Hero/Label_Total"));
			// Every entry of the three trees has its table row.
			Assert.DoesNotContain("GetMasteryData id not Fount", game.Log);
			lock (game.State)
			{
				// The one point saved becomes a single server entry, id 1 with count 1.
				Assert.Single(game.State.Masteries);
				Assert.Equal(1, game.State.Masteries[0].Id);
				Assert.Equal(1, game.State.Masteries[0].Count);
			}

			// The reset asks first; its yes pays the crystals and gives the point back.
			int crystals = PlayerData.CURRENTPLAYER.CP;
			ScreenTests.Tap(mastery.transform, "Button_Reset", () => GameStart.Find<MessageBoxYesNo>() != null, "no question before the reset");
			// Only a drop in crystals is checked, not the reset's exact price.
			ScreenTests.Tap(GameStart.Find<MessageBoxYesNo>().transform, "Panel/Button_YES", () => PlayerData.CURRENTPLAYER.CP < crystals, "the reset was never paid\n" + game.Log);
			Assert.Equal("0/5", ScreenTests.Text(might, "Label_Point"));
			Assert.Equal("5", ScreenTests.Text(mastery.transform, "Label_Remain"));
			lock (game.State)
			{
				Assert.Empty(game.State.Masteries);
				// Whatever the reset cost, the server's balance and the client's balance must
				// match.
				Assert.Equal(game.State.Player.Cr, PlayerData.CURRENTPLAYER.CP);
			}
		}
	}

	[Fact]
	public void ShieldWindowBuysSixHoursOfPeace()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			int crystals = PlayerData.CURRENTPLAYER.CP;
			// The top bar's shield opens the shield window.
			ScreenTests.Tap(page.transform, "PanelTop/Label_SHIELD", () => GameStart.Find<PanelShield>() != null, "no shield window");
			PanelShield shield = GameStart.Find<PanelShield>();
			Assert.NotNull(shield);
			Transform row = shield.transform.Find("PanelItems/0");
			// The first shield row costs 20 crystals, which the wait below takes off the client's
			// balance.
			Assert.Equal("20", ScreenTests.Text(row, "Label_Cost"));
			// The shield label is read before buying, so the test needs no fixed text: it only has
			// to change.
			string noShield = ScreenTests.Text(shield.transform, "Label_Shield");

			ScreenTests.Tap(row, "Button_Buy", () => PlayerData.CURRENTPLAYER.CP == crystals - 20, "the shield was never bought\n" + game.Log);
			Assert.True(ScreenTests.Said("You bought Shield (6h) x1."));
			Assert.NotEqual(noShield, ScreenTests.Text(shield.transform, "Label_Shield"));
			// isShieldBuy is called with 5 * 3600 = 18000 seconds and must return false after the
			// purchase.
			Assert.False(PlayerData.CURRENTPLAYER.isShieldBuy(5 * 3600));
			lock (game.State)
			{
				Assert.True(game.State.Player.Peace);
				// ShieldUntil holds ticks; checking against 5.9 rather than 6 hours leaves room
				// for the time that passed between the purchase and this line.
				Assert.True(new DateTime(game.State.Player.ShieldUntil) > DateTime.Now.AddHours(5.9));
				Assert.Equal(game.State.Player.Cr, PlayerData.CURRENTPLAYER.CP);
			}
		}
	}

	[Fact]
	public void EventSpendReturnGivesTheFirstTiersGift()
	{
		using (GameStart game = new GameStart())
		{
			// 100 crystals spent this week reach the first spend-return tier.
			lock (game.State)
				game.State.Player.WeekSpend = 100;
			PanelMainPage page = game.Login();
			int bags = ShopTable.GetInstance().GetItemCount(302);
			PanelEvent events = ScreenTests.Open<PanelEvent>(page, "Button_Event");
			// With 100 spent, the spend-return tab is shown on the event screen.
			Assert.True(events.transform.Find("PanelBack/Tab3").gameObject.activeSelf);

			ScreenTests.Tap(events.transform, "PanelBack/Tab3");
			PanelSpendReturn spend = events.transform.Find("PanelSpendReturn").GetComponent<PanelSpendReturn>();
			// Label2 shows the week's spending once the tab has its data.
			Assert.True(GameStart.RunUntil(() => ScreenTests.Text(spend.transform, "PanelGifts/Spend/Label2") == "100"), "the week's spending never showed\n" + game.Log);
			Transform tier = spend.transform.Find("PanelGifts/Gifts/100");
			// The first tier is not yet taken, so its Already mark is hidden until Get.
			Assert.False(tier.Find("Already").gameObject.activeSelf);

			// The tier's gift: one gold bag.
			GameStart.Click(tier);
			Assert.Equal("Gold Bag", ScreenTests.Text(spend.transform, "PanelGiftInfo/Items/Grid/302/Label"));
			// Taking the tier shows its Already mark; the bag itself is checked in the next wait.
			ScreenTests.Tap(spend.transform, "PanelGiftInfo/Get", () => tier.Find("Already").gameObject.activeSelf, "the tier was never taken\n" + game.Log);
			Assert.True(GameStart.RunUntil(() => ShopTable.GetInstance().GetItemCount(302) == bags + 1), "the tier's bag never came");
			ScreenTests.Tap(spend.transform, "PanelGiftInfo/Button_Close", () => !spend.transform.Find("PanelGiftInfo").gameObject.activeSelf, "the gift's info stayed");
			// A tier not yet reached leads to the shop.
			GameStart.Click(spend.transform.Find("PanelGifts/Gifts/300"));
			// The 300 tier is above the 100 spent, so its Get button's label reads Go to shop
			// instead.
			Assert.Equal("Go to shop", ScreenTests.Text(spend.transform, "PanelGiftInfo/Get/Label"));
			lock (game.State)
			{
				// Taken tiers are recorded by their spending amount.
				Assert.Contains(100, game.State.SpendReturnTaken);
				Assert.Equal(bags + 1, game.State.ItemCount(302));
			}
		}
	}

	[Fact]
	public void EventLotteryDrawsAnItemForTheWeeksSpending()
	{
		using (GameStart game = new GameStart())
		{
			// 100 crystals spent this week pay for one draw.
			lock (game.State)
				game.State.Player.WeekSpend = 100;
			PanelMainPage page = game.Login();
			// The starting count is read from the server under its lock; the later checks compare
			// both the client's count and the server's count with it.
			int bags;
			lock (game.State)
				bags = game.State.ItemCount(302);
			PanelEvent events = ScreenTests.Open<PanelEvent>(page, "Button_Event");
			ScreenTests.Tap(events.transform, "PanelBack/Tab4");
			Transform start = events.transform.Find("PanelSpendGacha/PanelGifts/Gifts/Start");
			// Label1 shows 100 spent out of the 100 that one draw costs.
			Assert.True(GameStart.RunUntil(() => ScreenTests.Text(start, "Label1") == "100/100"), "the week's spending never showed\n" + game.Log);

			// The wheel spins (its button turns to stop), then lands on the server's item, the first lottery item.
			UIButtonMessage button = start.Find("Button").GetComponent<UIButtonMessage>();
			// The button's message switches to OnStopGacha while the wheel spins, and back to
			// OnGacha when it stops.
			ScreenTests.Tap(start, "Button", () => button.functionName == "OnStopGacha", "the wheel never spun\n" + game.Log);
			// The stop may take a while, so the wait runs up to 60 * 60 = 3600 frames.
			Assert.True(GameStart.RunUntil(() => button.functionName == "OnGacha", 60 * 60), "the wheel never stopped");
			// The landing item is marked by a Select child under the 302 cell next to Start.
			Assert.NotNull(start.parent.Find("302/Select"));
			// The draw uses up the 100 spent, so the counter reads 0/100.
			Assert.Equal("0/100", ScreenTests.Text(start, "Label1"));
			// The prize reaches the player's items.
			Assert.True(GameStart.RunUntil(() => ShopTable.GetInstance().GetItemCount(302) == bags + 1), "the prize never came\n" + game.Log);
			lock (game.State)
			{
				// One draw is recorded as one lottery use.
				Assert.Equal(1, game.State.Player.LotteryUsed);
				Assert.Equal(bags + 1, game.State.ItemCount(302));
			}
		}
	}

	/// <summary>The player types into the input: its label holds the text (as the host's "type" does).</summary>
	static void Type(Transform input, string text)
	{
		input.Find("Label").GetComponent<UILabel>().text = text;
	}

	[Fact]
	public void GiftCodeLeftEmptyOrUsedBringsNothing()
	{
		using (GameStart game = new GameStart())
		{
			lock (game.State)
				game.State.UsedGiftCodes.Add("WELCOME");
			PanelMainPage page = game.Login();
			int bags = ShopTable.GetInstance().GetItemCount(302);
			ScreenTests.Menu(page, "Button_Option");
			ScreenTests.Tap(GameStart.Find<PanelOption>().transform, "Button_GiftCode", () => GameStart.Find<PanelGiftCode>() != null);
			PanelGiftCode panel = GameStart.Find<PanelGiftCode>();
			Transform input = panel.transform.Find("PanelInput/Input");

			// The server's answer picks the message: no such code, or used.
			ScreenTests.Tap(panel.transform, "PanelBack/Button_OK", () => ScreenTests.Said("That gift code does not exist."), "no answer to the empty code\n" + game.Log);
			Type(input, "WELCOME");
			ScreenTests.Tap(panel.transform, "PanelBack/Button_OK", () => ScreenTests.Said("That gift code was already used."), "no answer to the used code");
			// After a refusal the input panel stays shown; a redeemed code hides it.
			Assert.True(panel.transform.Find("PanelInput").gameObject.activeSelf);
			// Neither answer brings an item, so the bag count is unchanged.
			Assert.Equal(bags, ShopTable.GetInstance().GetItemCount(302));
		}
	}

	[Fact]
	public void NoticeShowsTheServersTextAndCloses()
	{
		using (GameStart game = new GameStart())
		{
			// The notice is put into the server settings before Login, so it is shown as the game
			// starts.
			game.Server.Settings.Notice = "Maintenance at noon.";
			game.Login();
			NoticeUI notice = null;
			// The lambda assigns notice on each frame, so notice holds the window when the wait
			// succeeds.
			Assert.True(GameStart.RunUntil(() => (notice = GameStart.Find<NoticeUI>()) != null), "no notice\n" + game.Log);
			Assert.Equal("Maintenance at noon.", ScreenTests.Text(notice.transform, "Label_Message"));

			ScreenTests.Tap(notice.transform, "Button_OK", () => GameStart.Find<NoticeUI>() == null, "the notice stayed");
		}
	}
}
