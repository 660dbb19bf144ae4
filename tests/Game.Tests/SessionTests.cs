/*
 * Runs the game client against the test server in each test, through session-wide flows: dropped
 * and duplicate connections, level-up, invasion alarms, "not enough" prompts, and the guide and
 * help screens. Each test builds a fresh GameStart in a using block and may seed the server's
 * state under a lock on game.State before Login, since the client gets that state at login. It
 * then taps controls by hierarchy path and steps the frame loop with Wait or RunUntil until a
 * panel shows or closes. Assertions compare the server's state with the client's copies
 * (PlayerData.CURRENTPLAYER, ShopTable) and search game.Log for protocol lines and exception
 * names.
 */
extern alias server;
using System;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;
using static GameStart;

/// <summary>
/// The session around the screens: reconnect and heartbeat, level-up, invasion alerts, the
/// "not enough" prompts and the guide screens.
/// </summary>
public class SessionTests
{
	/// <summary>
	/// A dropped game connection must bring up the reconnect panel, log in again with CS_RELOGIN,
	/// and leave the session able to answer the server's heartbeat.
	/// </summary>
	[Fact]
	public void DroppedGameConnectionReconnectsAndTheHeartbeatIsAnswered()
	{
		using (GameStart game = new GameStart())
		{
			game.Login();
			// Server logging goes on here, after the first login; the Contains checks below look
			// for its "[server] game -> " lines.
			game.Server.Settings.Log = true;
			// Gold is read before the drop, so the check after reconnecting shows the player data
			// came through unchanged.
			int gold = PlayerData.CURRENTPLAYER.Gold;

			// The game server drops the connection: the reconnect panel shows, the game connects
			// again and logs in with CS_RELOGIN; its RESUCCPACKET closes the panel.
			game.Server.DropGameSessions();
			// Both waits are needed: this one proves the panel appeared, and the next proves it
			// went away. The second alone would also pass if the panel never showed.
			Assert.True(GameStart.RunUntil(() => GameStart.Find<PanelReConnect>() != null), "no reconnect panel\n" + game.Log);
			Assert.True(GameStart.RunUntil(() => GameStart.Find<PanelReConnect>() == null), "the reconnect panel stayed\n" + game.Log);
			Assert.Contains("[server] game -> CS_RELOGIN", game.Log);
			Assert.True(GameMng.m_bInGame);
			Assert.NotNull(GameStart.Find<PanelMainPage>());
			Assert.Equal(gold, PlayerData.CURRENTPLAYER.Gold);

			// The new session is logged in: the server's heartbeat reaches it and is answered.
			game.Server.Push(server::GameServer.StandInServer.Msg("SC_HERATBEAT"));
			// The answer to the pushed heartbeat can only come back if the relogin left the new
			// session logged in.
			Assert.True(GameStart.RunUntil(() => game.Log.Contains("[server] game -> CS_HERATBEAT")), "no heartbeat answer\n" + game.Log);
		}
	}

	/// <summary>
	/// The reconnect panel's button gives up on reconnecting: the client leaves the game for the
	/// title, and a fresh login from there must work.
	/// </summary>
	[Fact]
	public void ReconnectPanelsButtonLogsOutToTheTitle()
	{
		using (GameStart game = new GameStart())
		{
			game.Login();
			game.Server.DropGameSessions();
			Wait(() => Shown<PanelReConnect>() != null, "no reconnect panel");
			ScreenTests.Tap(Shown<PanelReConnect>().transform, "Button", () => GameStart.Find<Title>() != null, "the title never came back");
			Assert.False(GameMng.m_bInGame);

			// Its start button logs in again to one main page, as the first login does.
			Wait(() => GameStart.Find<Title>().transform.Find("PanelServer").gameObject.activeSelf, "the title's server panel");
			// This is a second Login within the same GameStart. The single-instance check catches
			// a main page left over from the first session.
			game.Login();
			Assert.Single(UnityEngine.Object.FindObjectsOfType<PanelMainPage>());
			// The log is searched as text, so any ArgumentException written during the second
			// login fails the test.
			Assert.DoesNotContain("ArgumentException", game.Log);
		}
	}

	/// <summary>
	/// A won venture that pushes the player past the next level's experience must raise the level
	/// on both sides and show the level-up panel after the result.
	/// </summary>
	[Fact]
	public void VentureWonToTheNextLevelShowsTheLevelUpPanel()
	{
		using (GameStart game = new GameStart())
		{
			// The account starts a venture short of its next level.
			int lv;
			lock (game.State)
			{
				lv = game.State.Player.Lv;
				// This guard makes sure the start state is short of the next level, so the level
				// gained below can only come from this venture.
				Assert.True(game.State.Player.Exp < game.State.Catalog.PlayerNextExp(lv));
			}
			PanelMainPage page = game.Login();
			GameStart.Click(page.transform.Find("PanelButtons/Button_Venture"));
			Wait(() => Shown<VentureImageItem>() != null, "the chapter map");
			GameStart.Click(Shown<VentureImageItem>().transform.Find("2"));
			Wait(() => Shown<PanelVentureInfo>() != null, "the venture info");
			GameStart.Click(Shown<PanelVentureInfo>().transform.Find("Button_OK"));
			// The fight gets 60 * 300 frames, that is 300 game seconds at 60 frames each, to reach
			// the result screen.
			Wait(() => Shown<PanelResultEx>() != null, "the result screen", 60 * 300);
			// The client's level is waited on separately, because the result screen can show
			// before the level change reaches PlayerData.
			Wait(() => PlayerData.CURRENTPLAYER.Level == lv + 1, "the new level");
			lock (game.State)
				Assert.Equal(lv + 1, game.State.Player.Lv);

			// The result's close button: the level-up panel shows the new level.
			FightTests.Close(Shown<PanelResultEx>());
			Wait(() => Shown<PanelLevelUp>() != null, "the level-up panel");
			PanelLevelUp panel = Shown<PanelLevelUp>();
			Assert.Equal("Level " + (lv + 1) + " reached!", ScreenTests.Text(panel.transform, "Panel/Label_Title"));
			// Once the panel is up, the pending level-up flag must already be cleared.
			Assert.False(PlayerData.CURRENTPLAYER.EventStatus.IsLevelUp);

			ScreenTests.Tap(panel.transform, "Panel/Button-CLOSE", () => GameStart.Find<PanelLevelUp>() == null, "the level-up panel stayed");
		}
	}

	/// <summary>
	/// Reads the name label of alarm row i; rows are named list1, list2 and so on.
	/// </summary>
	static string AlarmName(int i)
	{
		return ScreenTests.Text(Shown<PanelInvasionAlarm>().transform, "PanelInGame/list" + i);
	}

	/// <summary>
	/// The invasion alarm shows for an attack made while the player was away and for one pushed
	/// during play. Its defend button opens the revenge list.
	/// </summary>
	[Fact]
	public void AttacksShowTheInvasionAlarmWhoseButtonOpensTheRevengeList()
	{
		using (GameStart game = new GameStart())
		{
			// The game checks for attacks once a run; an earlier test's login in this process used it.
			PlayerData.CURRENTPLAYER.SetAttackChecked(false);
			// An attack while the player was away: the alarm after login names the attacker once.
			game.Login();
			Wait(() => Shown<PanelInvasionAlarm>() != null, "the invasion alarm after login");
			Assert.Equal("Rival", AlarmName(1));
			// Only one attacker is listed after login, so the second row stays blank.
			Assert.Equal("", AlarmName(2));
			lock (game.State)
				Assert.True(game.State.Revenges[0].Seen);
			GameStart.Click(Shown<PanelInvasionAlarm>().transform.Find("ButtonClose"));
			Wait(() => GameStart.Find<PanelInvasionAlarm>() == null, "the alarm stayed");

			// An attack while the player is in: the server tells the attackers' names.
			game.Server.Push(server::GameServer.StandInServer.Msg("SC_1ST_ATTACKED_NAME", "HERO",
				server::GameServer.StandInServer.List(new[] { server::GameServer.StandInServer.Entry("NAME", "Stranger"), server::GameServer.StandInServer.Entry("NAME", "Stranger") })));
			Wait(() => Shown<PanelInvasionAlarm>() != null, "the invasion alarm in the game");
			// Two entries with the same name were pushed, yet only the first row is filled. A
			// duplicate attacker is shown once.
			Assert.Equal("Stranger", AlarmName(1));
			Assert.Equal("", AlarmName(2));

			// Its defend button: the revenge tab lists the attackers.
			GameStart.Click(Shown<PanelInvasionAlarm>().transform.Find("PanelInGame/ButtonInvasion"));
			Wait(() => Shown<PanelInvade>() != null, "no invasion screen");
			Transform grid = Shown<PanelInvade>().transform.Find("PanelRevenge/VertList/Grid");
			Wait(() => grid.childCount > 0, "the attackers to pay back");
			// The revenge tab lists the attacker from the login-time record, not the pushed names,
			// which only feed the alarm.
			Assert.Equal("Rival", grid.GetChild(0).Find("Label_Name").GetComponent<UILabel>().text);
			// Following the alarm's button also closes the alarm.
			Assert.Null(GameStart.Find<PanelInvasionAlarm>());
		}
	}

	/// <summary>
	/// A shop purchase the player cannot afford opens the gold prompt. Its second shortcut leaves
	/// the shop for the invasion screen and buys nothing.
	/// </summary>
	[Fact]
	public void ShortOfGoldInTheShopThePromptsShortcutOpensTheInvasionScreen()
	{
		using (GameStart game = new GameStart())
		{
			const int GEAR_OIL = 50028;	// 300 gold
			lock (game.State)
				game.State.Player.Gold = 100;
			PanelMainPage page = game.Login();
			// The client's item count is read before the attempt. The checks at the end expect the
			// same count on both sides, showing nothing was bought.
			int oil = ShopTable.GetInstance().GetItemCount(GEAR_OIL);
			PanelNewShopUI shop = ScreenTests.Open<PanelNewShopUI>(page, "Button_Shop");
			ScreenTests.Tap(shop.transform, "PanelBack/Button_Item");
			ScreenTests.Tap(shop.transform.Find("PanelItem/List/Grid/" + GEAR_OIL), "Button_Buy");
			Wait(() => Shown<PanelResourceNotEnough>() != null, "the not-enough-gold prompt");
			PanelResourceNotEnough prompt = Shown<PanelResourceNotEnough>();
			// The sprite name tells which resource the shared not-enough prompt is showing.
			Assert.Equal("gold_item", prompt.transform.Find("Sprite").GetComponent<UISprite>().spriteName);
			Assert.Equal("Higher arena ranks give more gold.", ScreenTests.Text(prompt.transform, "Guide/Label2"));

			// Its second shortcut: the shop closes and the invasion screen opens.
			ScreenTests.Tap(prompt.transform, "Guide/Button2", () => Shown<PanelInvade>() != null, "no invasion screen");
			Wait(() => GameStart.Find<PanelResourceNotEnough>() == null, "the prompt closed");
			Assert.Null(Shown<PanelNewShopUI>());
			Assert.Equal(oil, ShopTable.GetInstance().GetItemCount(GEAR_OIL));
			lock (game.State)
			{
				Assert.Equal(100, game.State.Player.Gold);
				Assert.Equal(oil, game.State.ItemCount(GEAR_OIL));
			}
		}
	}

	[Fact]
	public void GuideFunctionListAndBattleFailAdviceJumpToTheirScreens()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();

			// "What can I do": the resource tab's venture row opens the chapter map.
			PanelWhatCanDo guide = ScreenTests.Open<PanelWhatCanDo>(page, "Button_WhatCanDo");
			Transform grid = guide.transform.Find("PanelItems/Grid");
			ScreenTests.Tap(guide.transform, "PanelBack/Button_Resource");
			// Rows of the guide grid are named after the integer value of a UIMng.WhatCanDo entry,
			// so each lookup casts the enum.
			Transform row = grid.Find(((int)UIMng.WhatCanDo.ResourceBox).ToString());
			Assert.True(row.gameObject.activeSelf);
			// On the resource tab, the hero-shop row is hidden while the resource-box row shows.
			Assert.False(grid.Find(((int)UIMng.WhatCanDo.HeroShop).ToString()).gameObject.activeSelf);
			ScreenTests.Tap(grid.Find(((int)UIMng.WhatCanDo.Guard).ToString()), "Button_Go", () => Shown<VentureImageItem>() != null, "no chapter map");
			Wait(() => GameStart.Find<PanelWhatCanDo>() == null, "the guide closed");

			// A venture given up: the battle-fail advice; its hero row opens the hero list.
			GameStart.Click(Shown<VentureImageItem>().transform.Find("2"));
			Wait(() => Shown<PanelVentureInfo>() != null, "the venture info");
			GameStart.Click(Shown<PanelVentureInfo>().transform.Find("Button_OK"));
			// The wait is on the give-up button itself being active, not only on the fight menu
			// appearing.
			Wait(() => Shown<FightMenu>() != null && Shown<FightMenu>().transform.Find("GiveUpButton").gameObject.activeSelf, "the fight");
			GameStart.Click(Shown<FightMenu>().transform.Find("GiveUpButton"));
			Wait(() => Shown<MessageBoxYesNo>() != null, "the give-up question");
			GameStart.Click(Shown<MessageBoxYesNo>().transform.Find("Panel/Button_YES"));
			// Giving up still plays out to the end screen, so this wait allows the same 60 * 300
			// frames as a full fight.
			Wait(() => Shown<PanelBattleFail>() != null, "the battle-fail advice", 60 * 300);
			PanelBattleFail fail = Shown<PanelBattleFail>();
			Assert.Equal("Your heroes were beaten. Make them stronger and try again.", ScreenTests.Text(fail.transform, "Label_Message"));
			// The battle-fail advice uses the same WhatCanDo numbering for its rows as the guide.
			ScreenTests.Tap(fail.transform.Find("PanelItems/Grid/" + (int)UIMng.WhatCanDo.HeroList), "Button_Go", () => Shown<PanelHeroInfo>() != null, "no hero list");
			Wait(() => GameStart.Find<PanelBattleFail>() == null, "the advice closed");
			// The fight is left as after a win: its top bar is gone and the main page is back.
			Assert.Null(Shown<PanelBattleTop>());
			Assert.NotNull(Shown<PanelMainPage>());
		}
	}

	[Fact]
	public void FunctionOpenListShowsTheLevelsAndOpensAnOpenFeature()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			PanelFunctionOpen list = ScreenTests.Open<PanelFunctionOpen>(page, "Button_FunctionOpen");
			Transform pvp = list.transform.Find("PanelItems/Grid/" + (int)UIMng.WhatCanDo.PVP);
			Assert.Equal("Lv." + ConstValueTable.GetInstance().GetInvadeLevel(), ScreenTests.Text(pvp, "Label_Level"));
			// Go must be visible exactly when the player's level reaches the invasion level. The
			// tap on the next line therefore needs the starting account to be at that level or
			// above.
			Assert.Equal(PlayerData.CURRENTPLAYER.Level >= ConstValueTable.GetInstance().GetInvadeLevel(), pvp.Find("Button_Go").gameObject.activeSelf);
			ScreenTests.Tap(pvp, "Button_Go", () => Shown<PanelInvade>() != null, "no invasion screen");
			Wait(() => GameStart.Find<PanelFunctionOpen>() == null, "the list closed");
		}
	}

	[Fact]
	public void MainHeroGearAndFriendHelpsOpenAndCloseAndTheInvasionHelpShowsTheTabsPage()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			MainHelp help = ScreenTests.Open<MainHelp>(page, "Button_Help");
			Assert.True(help.transform.Find("PanelDescription_A").gameObject.activeSelf);
			Assert.False(help.transform.Find("PanelDescription_B").gameObject.activeSelf);
			// The main help opens on page A, and its close button first turns to page B.
			Assert.Equal("Build floors to grow your castle.", ScreenTests.Text(help.transform, "PanelDescription_A/1/Label"));
			// Its close button: the first turns to page B, the second closes.
			ScreenTests.Tap(help.transform, "Button_Close");
			Assert.False(help.transform.Find("PanelDescription_A").gameObject.activeSelf);
			Assert.True(help.transform.Find("PanelDescription_B").gameObject.activeSelf);
			ScreenTests.Tap(help.transform, "Button_Close", () => GameStart.Find<MainHelp>() == null, "the help stayed");

			// The hero, gear and friend screens' help buttons: each help shows its first line and closes (the gear help
			// turns to its second page first).
			ScreenTests.Menu(page, "Button_Hero");
			Wait(() => Shown<PanelHeroInfo>() != null, "the hero list");
			ScreenTests.Tap(Shown<PanelHeroInfo>().transform, "BackPanel/Button_Help", () => Shown<HeroHelp>() != null, "no hero help");
			Assert.Equal("Heroes fight on the floors and in ventures.", ScreenTests.Text(Shown<HeroHelp>().transform, "PanelDescription/1/Label"));
			ScreenTests.Tap(Shown<HeroHelp>().transform, "Button_Close", () => GameStart.Find<HeroHelp>() == null, "the hero help stayed");
			// Each screen is closed before the next menu opens, so only one list is shown when its
			// help is looked up.
			ScreenTests.Tap(Shown<PanelHeroInfo>().transform, "BackPanel/Button_Back", () => GameStart.Find<PanelHeroInfo>() == null);
			ScreenTests.Menu(page, "Button_Gear");
			Wait(() => Shown<PanelGearInfo>() != null, "the gear list");
			ScreenTests.Tap(Shown<PanelGearInfo>().transform, "BackPanel/Button_Help", () => Shown<GearHelp>() != null, "no gear help");
			Assert.Equal("Gears guard the floors against invaders.", ScreenTests.Text(Shown<GearHelp>().transform, "PanelDescription_A/1/Label"));
			ScreenTests.Tap(Shown<GearHelp>().transform, "Button_Close");
			ScreenTests.Tap(Shown<GearHelp>().transform, "Button_Close", () => GameStart.Find<GearHelp>() == null, "the gear help stayed");
			ScreenTests.Tap(Shown<PanelGearInfo>().transform, "BackPanel/Button_Back", () => GameStart.Find<PanelGearInfo>() == null);
			ScreenTests.Menu(page, "Button_Friend");
			Wait(() => Shown<FriendRoot>() != null, "the friend screen");
			ScreenTests.Tap(Shown<FriendRoot>().transform, "PanelBack/Button_Help", () => Shown<FriendHelp>() != null, "no friend help");
			Assert.Equal("Add friends to help each other.", ScreenTests.Text(Shown<FriendHelp>().transform, "PanelDescription/1/Label"));
			ScreenTests.Tap(Shown<FriendHelp>().transform, "Button_Close", () => GameStart.Find<FriendHelp>() == null, "the friend help stayed");
			ScreenTests.Tap(Shown<FriendRoot>().transform, "PanelBack/Button_Close", () => GameStart.Find<FriendRoot>() == null);

			// The invasion screen's help button on the PVE, invade and revenge tabs: each page reads its own text.
			PanelInvade invade = ScreenTests.Open<PanelInvade>(page, "Button_Invade");
			// The PVE and Invade tabs are checked by their first-line text. The revenge tab
			// follows separately and is checked by which page is active.
			foreach (string[] tab in new[] { new[] { "PVE", "Attack castles run by the game." }, new[] { "Invade", "Invade other castles for resources." } })
			{
				ScreenTests.Tap(invade.transform, "BackPanel/Button_" + tab[0]);
				ScreenTests.Tap(invade.transform, "BackPanel/Button_Help", () => Shown<InvadeHelp>() != null, "no invasion help");
				Assert.Equal(tab[1], ScreenTests.Text(Shown<InvadeHelp>().transform, "PanelDescription_" + tab[0] + "/1/Label"));
				ScreenTests.Tap(Shown<InvadeHelp>().transform, "Button_Close", () => GameStart.Find<InvadeHelp>() == null, "the invasion help stayed");
			}
			ScreenTests.Tap(invade.transform, "BackPanel/Button_Revenge");
			ScreenTests.Tap(invade.transform, "BackPanel/Button_Help", () => Shown<InvadeHelp>() != null, "no invasion help");
			InvadeHelp invadeHelp = Shown<InvadeHelp>();
			// On the revenge tab, the help shows the revenge page and hides the invade page.
			Assert.True(invadeHelp.transform.Find("PanelDescription_Revenge").gameObject.activeSelf);
			Assert.False(invadeHelp.transform.Find("PanelDescription_Invade").gameObject.activeSelf);
			ScreenTests.Tap(invadeHelp.transform, "Button_Close", () => GameStart.Find<InvadeHelp>() == null, "the invasion help stayed");
			Assert.NotNull(Shown<PanelInvade>());
		}
	}

	/// <summary>
	/// A second client logging in to the same account forces this session out with a message.
	/// Unlike a drop, no reconnect panel appears.
	/// </summary>
	[Fact]
	public void DuplicateLoginSendsThePlayerBackToTheTitleWithoutAReconnect()
	{
		using (GameStart game = new GameStart())
		{
			game.Login();
			// Someone logs in to the account from a second client: the server tells this session.
			using (TcpClient second = new TcpClient("127.0.0.1", game.Server.GamePort))
			{
				// The second client sends two lines: CS_CONNECT, then CS_CH_LOGIN with the
				// account's Key. Each is encrypted with the server's key and ended with CRLF.
				TooEncryption.Encryption cipher = new TooEncryption.Encryption();
				foreach (string json in new[] { "{\"NAME\":\"CS_CONNECT\"}", "{\"NAME\":\"CS_CH_LOGIN\",\"KEY\":\"" + game.State.Player.Key + "\"}" })
				{
					byte[] line = Encoding.UTF8.GetBytes(cipher.EncryptString(json, game.Server.Settings.EncryptionKey) + "\r\n");
					second.GetStream().Write(line, 0, line.Length);
				}
				// The wait stays inside the using block, so the second connection is still open
				// when the forced-logout message arrives.
				Wait(() => Shown<MessageBoxOK>() != null, "the forced-logout message");
			}
			MessageBoxOK box = Shown<MessageBoxOK>();
			Assert.Equal("You have been logged out. Please log in again.", ScreenTests.Text(box.transform, "Panel/Label_Message"));

			ScreenTests.Tap(box.transform, "Panel/Button-OK", () => GameStart.Find<Title>() != null, "the title never came back");
			Assert.False(GameMng.m_bInGame);
			// The forced logout must not also start the reconnect flow.
			Assert.Null(GameStart.Find<PanelReConnect>());

			// Once the title offers its server again, its start button logs in again.
			Wait(() => GameStart.Find<Title>().transform.Find("PanelServer").gameObject.activeSelf, "the title's server panel");
			game.Login();
			// Login alone is not taken as proof; the in-game flag is awaited as well.
			Assert.True(GameStart.RunUntil(() => GameMng.m_bInGame), "not in the game again");
			Assert.Single(UnityEngine.Object.FindObjectsOfType<PanelMainPage>());
			Assert.DoesNotContain("ArgumentException", game.Log);
		}
	}

	/// <summary>
	/// With no acting power, starting a venture opens a prompt offering the held item. Using it
	/// consumes the item and starts the venture.
	/// </summary>
	[Fact]
	public void VentureWithoutActingPowerOffersTheCakeWhoseUseStartsTheVenture()
	{
		using (GameStart game = new GameStart())
		{
			lock (game.State)
			{
				game.State.Player.ActingPower = 0;
				// The held item and the zero acting power are set before login, so the client sees
				// both when it loads.
				game.State.AddItem(50216, 1);
			}
			PanelMainPage page = game.Login();
			GameStart.Click(page.transform.Find("PanelButtons/Button_Venture"));
			Wait(() => Shown<VentureImageItem>() != null, "the chapter map");
			GameStart.Click(Shown<VentureImageItem>().transform.Find("2"));
			Wait(() => Shown<PanelVentureInfo>() != null, "the venture info");
			GameStart.Click(Shown<PanelVentureInfo>().transform.Find("Button_OK"));

			// Too little acting power: the prompt offers the held cake and the potion to buy.
			Wait(() => Shown<PanelMobilityNotEnough>() != null, "the not-enough-acting-power prompt");
			PanelMobilityNotEnough prompt = Shown<PanelMobilityNotEnough>();
			// The state label begins with the current amount, which is 0 here.
			Assert.StartsWith("0/", ScreenTests.Text(prompt.transform, "State/Label"));
			Transform cake = prompt.transform.Find("Guide/Grid/50216");
			Assert.True(cake != null, "no cake slot");
			// The held item's use button has its collider on. The row after it is wired to OnBuy,
			// and the last checked row's collider is off.
			Assert.True(cake.Find("Btn").GetComponent<BoxCollider>().enabled);
			Assert.Equal("OnBuy", prompt.transform.Find("Guide/Grid/50073/Btn").GetComponent<UIButtonMessage>().functionName);
			Assert.False(prompt.transform.Find("Guide/Grid/50003/Btn").GetComponent<BoxCollider>().enabled);

			// The cake's use button: the cake is eaten and the venture starts.
			GameStart.Click(cake.Find("Btn"));
			Wait(() => Shown<FightMenu>() != null, "the venture never started");
			Wait(() => GameStart.Find<PanelMobilityNotEnough>() == null, "the prompt closed");
			// The item count must fall to zero in the client's shop table and on the server.
			Assert.Equal(0, ShopTable.GetInstance().GetItemCount(50216));
			lock (game.State)
			{
				Assert.Equal(0, game.State.ItemCount(50216));
				// The expected acting power is written as 10 - 5, that is 5 left after the item's
				// use and the venture's start.
				Assert.Equal(10 - 5, game.State.Player.ActingPower);
			}
		}
	}
}
