/*
 * Drives the friend and ranking screens in a running game: each test builds a GameStart, logs in
 * to the main page, taps buttons with the ScreenTests helpers and lets frames pass with
 * GameStart.RunUntil until the expected rows or panels show. Rows are found by object name, which
 * is the player's key. The server-side account in game.State is seeded before login and checked at
 * the end, always under lock(game.State). The server alias supplies the server's types, MailState
 * and OtherPlayer, used for seeding.
 */
extern alias server;
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Friends and rankings: each test opens the screen from the main page's menu as the player does,
/// does one job with the screen's buttons and checks what it shows and what the server holds.
/// </summary>
public class SocialTests
{
	/// <summary>
	/// Taps the menu's friend button, then fails the test if no FriendRoot appears within
	/// RunUntil's frames; otherwise returns the instance it found.
	/// </summary>
	static FriendRoot OpenFriends(PanelMainPage page)
	{
		ScreenTests.Menu(page, "Button_Friend");
		Assert.True(GameStart.RunUntil(() => GameStart.Find<FriendRoot>() != null), "the friend window never opened");
		return GameStart.Find<FriendRoot>();
	}

	/// <summary>
	/// Only active rows whose parent is named "Grid" count, so inactive or same-named objects
	/// elsewhere are skipped. Returns null when nothing matches, so tests use it both to wait for a
	/// row and to assert that it is gone.
	/// </summary>
	static T RowNamed<T>(string name) where T : Component
	{
		foreach (T row in UnityEngine.Object.FindObjectsOfType(typeof(T)))
			if (row.gameObject.activeInHierarchy && row.transform.parent != null && row.transform.parent.name == "Grid" && row.name == name)
				return row;
		return null;
	}

	/// <summary>
	/// If the child path is missing, Find returns null and reading the label throws instead of
	/// returning a value.
	/// </summary>
	static string Label(Component row, string path)
	{
		return row.transform.Find(path).GetComponent<UILabel>().text;
	}

	[Fact]
	public void FriendListShowsAllyAndSendsHerADailyGreeting()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			OpenFriends(page);
			FriendItemData row = null;
			// The assignment inside the lambda keeps the row that was found for the asserts below.
			Assert.True(GameStart.RunUntil(() => (row = RowNamed<FriendItemData>("2001")) != null), "Ally's row never showed\n" + game.Log);
			Assert.Equal("Ally", Label(row, "Label_Name"));
			Assert.True(row.transform.Find("Button_Hello").GetComponent<UIButton>().isEnabled);
			Assert.Equal("Greet", Label(row, "Button_Hello/Label"));

			ScreenTests.Tap(row.transform, "Button_Hello");
			// RunUntil lets frames pass until the greeting turns the button off and relabels it.
			Assert.True(GameStart.RunUntil(() => !row.transform.Find("Button_Hello").GetComponent<UIButton>().isEnabled), "the greeting button stayed on");
			Assert.Equal("Greeted", Label(row, "Button_Hello/Label"));
			lock (game.State)
			{
				var ally = game.State.Friends.Single(f => f.Key == 2001);
				// The greeting's day and month are stored on the server's friend entry, and both
				// must match today's.
				Assert.Equal(DateTime.Now.Day, ally.Day);
				Assert.Equal(DateTime.Now.Month, ally.Month);
			}
		}
	}

	[Fact]
	public void KickingAllyFromHerSettingsDropsHerAfterTheYes()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			FriendRoot friends = OpenFriends(page);
			FriendItemData row = null;
			Assert.True(GameStart.RunUntil(() => (row = RowNamed<FriendItemData>("2001")) != null), "Ally's row never showed");
			// The settings panel is taken before the tap, so the same Transform can be checked
			// while open and again once closed.
			Transform setting = friends.GetFriendObj().transform.Find("PanelSetting");

			// The row's setting button opens the settings of the row's friend.
			ScreenTests.Tap(row.transform, "Button_Setting");
			Assert.True(setting.gameObject.activeSelf);
			ScreenTests.Tap(setting, "Button_Kick", () => GameStart.Find<MessageBoxYesNo>() != null, "no question before the kick");
			// Only the YES answer removes her; the wait ends once SocialMng no longer lists key
			// 2001.
			ScreenTests.Tap(GameStart.Find<MessageBoxYesNo>().transform, "Panel/Button_YES", () => !SocialMng.GetInstance().IsFriend(2001), "Ally is still a friend");
			Assert.False(setting.gameObject.activeSelf);
			Assert.Null(RowNamed<FriendItemData>("2001"));
			lock (game.State)
				Assert.Empty(game.State.Friends);
		}
	}

	[Fact]
	public void AcceptingStrangersRequestMakesHimAFriendAndRivalsIsDeclined()
	{
		using (GameStart game = new GameStart())
		{
			// The account already holds Stranger's request (2003); this adds Rival's (2002) before
			// login so the client loads both.
			lock (game.State)
				game.State.FriendRequests.Add(new server::GameServer.MailState { Key = 32, From = 2002 });
			PanelMainPage page = game.Login();
			FriendRoot friends = OpenFriends(page);
			// The friend list must finish loading before the tab is switched to requests.
			Assert.True(GameStart.RunUntil(() => RowNamed<FriendItemData>("2001") != null), "the friend list never came");
			ScreenTests.Tap(friends.transform, "PanelBack/Button_Request");
			FriendRequestData row = null;
			// Both rows must show before either is tapped; row keeps Stranger's.
			Assert.True(GameStart.RunUntil(() => (row = RowNamed<FriendRequestData>("2003")) != null && RowNamed<FriendRequestData>("2002") != null), "the requests never showed\n" + game.Log);
			Assert.Equal("Stranger", Label(row, "Label_Name"));

			ScreenTests.Tap(row.transform, "Button_Agree", () => RowNamed<FriendRequestData>("2003") == null, "Stranger's request stayed");
			// Button_Kick on a request row declines it; the wait reads the client's request list,
			// so it ends only when no request is left.
			ScreenTests.Tap(RowNamed<FriendRequestData>("2002").transform, "Button_Kick", () => SocialMng.GetInstance().GetRequestList().Count == 0, "Rival's request stayed");
			lock (game.State)
			{
				Assert.Empty(game.State.FriendRequests);
				Assert.Contains(game.State.Friends, f => f.Key == 2003);
				Assert.DoesNotContain(game.State.Friends, f => f.Key == 2002);
			}

			// Back on the friend tab, the accepted player must show up as a row.
			ScreenTests.Tap(friends.transform, "PanelBack/Button_Friend");
			Assert.True(GameStart.RunUntil(() => RowNamed<FriendItemData>("2003") != null), "Stranger is not in the friend list");
		}
	}

	[Fact]
	public void SearchFindsRivalByNameAndSendsHimARequest()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			FriendRoot friends = OpenFriends(page);
			ScreenTests.Tap(friends.transform, "PanelBack/Button_Search");
			// The search tab opens with players picked by the server: not friends, not robots.
			Assert.True(GameStart.RunUntil(() => RowNamed<FriendSearchData>("2002") != null), "no recommended players\n" + game.Log);
			// Ally is already a friend and must not be offered, nor may key 2004.
			Assert.Null(RowNamed<FriendSearchData>("2001"));
			Assert.Null(RowNamed<FriendSearchData>("2004"));

			FriendSearch search = friends.GetSearchObj().GetComponent<FriendSearch>();
			// The player types the name into the input (its label holds the text).
			search.transform.Find("Input/Label").GetComponent<UILabel>().text = "Rival";
			ScreenTests.Tap(search.transform, "Button_Find");
			// The narrowed list drops Stranger (2003) and keeps Rival.
			Assert.True(GameStart.RunUntil(() => RowNamed<FriendSearchData>("2003") == null && RowNamed<FriendSearchData>("2002") != null), "the search did not narrow to Rival");
			FriendSearchData row = RowNamed<FriendSearchData>("2002");
			Assert.Equal("Rival", Label(row, "Label_Name"));

			// A sent request removes the row, and the server records key 2002 in SentRequests.
			ScreenTests.Tap(row.transform, "Button_Request", () => RowNamed<FriendSearchData>("2002") == null, "Rival's row stayed after the request");
			lock (game.State)
				Assert.Contains(2002, game.State.SentRequests);
		}
	}

	[Fact]
	public void SearchTabOpenedAgainShowsTheNextPlayersInPlaceOfTheFirst()
	{
		using (GameStart game = new GameStart())
		{
			lock (game.State)
				for (int key = 3001; key <= 3006; key++)
					game.State.Others.Add(new server::GameServer.OtherPlayer { Key = key, Nick = "Player" + key, Helper = game.State.Other(2003).Helper });
			PanelMainPage page = game.Login();
			FriendRoot friends = OpenFriends(page);
			// Eight players are offered; the tab shows five, Rival first, and keeps the others for later.
			ScreenTests.Tap(friends.transform, "PanelBack/Button_Search");
			Assert.True(GameStart.RunUntil(() => RowNamed<FriendSearchData>("2002") != null), "no recommended players\n" + game.Log);
			// A second tap shows the rest: 8 offered minus 5 shown leaves 3, starting at 3004, and
			// Rival's row is gone.
			ScreenTests.Tap(friends.transform, "PanelBack/Button_Search");
			Assert.True(GameStart.RunUntil(() => RowNamed<FriendSearchData>("3004") != null), "the next players never showed\n" + game.Log);
			Assert.Null(RowNamed<FriendSearchData>("2002"));
			Assert.Equal(3, friends.GetSearchObj().GetComponent<FriendSearch>().SearchFriendCount());
		}
	}

	[Fact]
	public void RankingShowsThePvpBoardThenTheVentureBoardAndSharesIt()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			ScreenTests.Menu(page, "Button_Rank");
			RankingUI rank = null;
			Assert.True(GameStart.RunUntil(() => (rank = GameStart.Find<RankingUI>()) != null), "the ranking never opened");
			// Both tables exist from the start; the tests check which one is active.
			Transform pvp = rank.transform.Find("PanelRankList/PVP/Table");
			Transform pve = rank.transform.Find("PanelRankList/PVE/Table");
			// Rival (150 points) leads the player (100), Ally (80) and Stranger (40); the robot is not ranked.
			Assert.True(GameStart.RunUntil(() => pvp.childCount == 4), "the PVP board has " + pvp.childCount + " rows\n" + game.Log);
			// Names sorts rows top to bottom, so this is the rank order.
			Assert.Equal(new[] { "Rival", "Tester", "Ally", "Stranger" }, Names(pvp));
			Assert.True(pvp.gameObject.activeSelf);
			// The player is second, behind Rival's 150.
			Assert.True(GameStart.RunUntil(() => ScreenTests.Text(rank.transform, "PanelMyRanking/Label_Ranking").EndsWith(" 2")), "the player's own rank never showed");
			Assert.EndsWith(" 100", ScreenTests.Text(rank.transform, "PanelMyRanking/Label_Point"));
			Assert.Matches("^Ranking updates in [0-9]+ min\\.$", ScreenTests.Text(rank.transform, "Label_Ranking"));
			// The board just came, so within the hour it is not asked for again.
			Assert.False(rank.IsPVPUpdate());

			// ButtonRank1 switches to the venture board; the tap waits until that board has four
			// rows.
			ScreenTests.Tap(rank.transform, "PanelMyRanking/ButtonRank1", () => pve.childCount == 4, "the venture board never filled");
			Assert.True(pve.gameObject.activeSelf);
			Assert.False(pvp.gameObject.activeSelf);
			Assert.Equal("Rival", Names(pve)[0]);

			// Share: the screen is captured, then the share panel offers its networks.
			ScreenTests.Tap(rank.transform, "Button_Share", () => GameStart.Find<PanelShare>() != null, "no share panel\n" + game.Log);
			ScreenTests.Tap(GameStart.Find<PanelShare>().transform, "Button_Close", () => GameStart.Find<PanelShare>() == null, "the share panel stayed");
		}
	}

	[Fact]
	public void RankingSwitchedToTheVentureBoardBeforeThePvpBoardCameReadsEachBoardAsItsOwn()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			ScreenTests.Menu(page, "Button_Rank");
			RankingUI rank = null;
			Assert.True(GameStart.RunUntil(() => (rank = GameStart.Find<RankingUI>()) != null), "the ranking never opened");
			// The venture tab is tapped while the PVP board is still on its way.
			GameStart.Click(rank.transform.Find("PanelMyRanking/ButtonRank1"));
			Transform pvp = rank.transform.Find("PanelRankList/PVP/Table");
			Transform pve = rank.transform.Find("PanelRankList/PVE/Table");
			Assert.True(GameStart.RunUntil(() => pvp.childCount == 4 && pve.childCount == 4), "the boards have " + pvp.childCount + " and " + pve.childCount + " rows\n" + game.Log);
			// No exception may be logged while the two replies come in.
			Assert.DoesNotContain("Exception", game.Log);
			// Sorted by name, because this test checks only which players fill the PVP board, not
			// their order.
			Assert.Equal(new[] { "Ally", "Rival", "Stranger", "Tester" }, Names(pvp).OrderBy(n => n));
		}
	}

	/// <summary>
	/// Rows are ordered by descending local y, so the top row comes first whatever the child order.
	/// </summary>
	static string[] Names(Transform table)
	{
		return Enumerable.Range(0, table.childCount).Select(i => table.GetChild(i))
			.OrderByDescending(t => t.localPosition.y).Select(t => t.Find("LabelName").GetComponent<UILabel>().text).ToArray();
	}
}
