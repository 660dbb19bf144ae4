using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Friends and rankings: each test opens the screen from the main page's menu as the player does,
/// does one job through the screen's messages and checks what it shows and what the server holds.
/// A row's buttons send their panel the row's key (the row object is named after it), as the
/// prefab's row buttons did; the tests do the same with the row's name.
/// </summary>
public class SocialTests
{
	static FriendRoot OpenFriends(PanelMainPage page)
	{
		ScreenTests.Menu(page, "Button_Friend");
		Assert.True(GameStart.RunUntil(() => GameStart.Find<FriendRoot>() != null), "the friend window never opened");
		return GameStart.Find<FriendRoot>();
	}

	static T RowNamed<T>(string name) where T : Component
	{
		foreach (T row in UnityEngine.Object.FindObjectsOfType(typeof(T)))
			if (row.gameObject.activeInHierarchy && row.transform.parent != null && row.transform.parent.name == "Grid" && row.name == name)
				return row;
		return null;
	}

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
			FriendRoot friends = OpenFriends(page);
			FriendItemData row = null;
			Assert.True(GameStart.RunUntil(() => (row = RowNamed<FriendItemData>("2001")) != null), "Ally's row never showed\n" + game.Log);
			Assert.Equal("Ally", Label(row, "Label_Name"));
			Assert.True(row.transform.Find("Button_Hello").GetComponent<UIButton>().isEnabled);

			FriendList list = friends.GetFriendObj().GetComponent<FriendList>();
			list.SendMessage("OnHello", int.Parse(row.name));
			Assert.True(GameStart.RunUntil(() => !row.transform.Find("Button_Hello").GetComponent<UIButton>().isEnabled), "the greeting button stayed on");
			lock (game.State)
			{
				var ally = game.State.Friends.Single(f => f.Key == 2001);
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
			FriendList list = friends.GetFriendObj().GetComponent<FriendList>();
			Transform setting = list.transform.Find("PanelSetting");

			// The row's setting button opens the settings of the row's friend; its kick button sends OnKickButton.
			list.SendMessage("OnSetting", int.Parse(row.name));
			Assert.True(setting.gameObject.activeSelf);
			ScreenTests.Send(list, "OnKickButton", () => GameStart.Find<MessageBoxYesNo>() != null, "no question before the kick");
			// The box's yes button (pointed at the box by its code; its prefab named OnYes).
			ScreenTests.Send(GameStart.Find<MessageBoxYesNo>(), "OnYes", () => !SocialMng.GetInstance().IsFriend(2001), "Ally is still a friend");
			Assert.False(setting.gameObject.activeSelf);
			Assert.Null(RowNamed<FriendItemData>("2001"));
			lock (game.State)
				Assert.Empty(game.State.Friends);
		}
	}

	[Fact]
	public void AcceptingStrangersRequestMakesHimAFriend()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			FriendRoot friends = OpenFriends(page);
			Assert.True(GameStart.RunUntil(() => RowNamed<FriendItemData>("2001") != null), "the friend list never came");
			ScreenTests.Send(friends, "OnRequest");
			FriendRequestData row = null;
			Assert.True(GameStart.RunUntil(() => (row = RowNamed<FriendRequestData>("2003")) != null), "Stranger's request never showed\n" + game.Log);
			Assert.Equal("Stranger", Label(row, "Label_Name"));

			// The row's accept button: its panel answers the request of the row's key with yes.
			friends.GetRequestObj().GetComponent<FriendRequest>().AgreeFriend(int.Parse(row.name), true);
			Assert.True(GameStart.RunUntil(() => SocialMng.GetInstance().GetRequestList().Count == 0), "the request stayed");
			Assert.Null(RowNamed<FriendRequestData>("2003"));
			lock (game.State)
			{
				Assert.Empty(game.State.FriendRequests);
				Assert.Contains(game.State.Friends, f => f.Key == 2003);
			}

			ScreenTests.Send(friends, "OnFriend");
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
			ScreenTests.Send(friends, "OnSearch");
			// The search tab opens with players picked by the server: not friends, not robots.
			Assert.True(GameStart.RunUntil(() => RowNamed<FriendSearchData>("2002") != null), "no recommended players\n" + game.Log);
			Assert.Null(RowNamed<FriendSearchData>("2001"));
			Assert.Null(RowNamed<FriendSearchData>("2004"));

			FriendSearch search = friends.GetSearchObj().GetComponent<FriendSearch>();
			search.transform.Find("Input/Label").GetComponent<UILabel>().text = "Rival";
			// Button_Find is pointed at the tab by its code; its prefab named OnFind.
			ScreenTests.Send(search, "OnFind");
			Assert.True(GameStart.RunUntil(() => RowNamed<FriendSearchData>("2003") == null && RowNamed<FriendSearchData>("2002") != null), "the search did not narrow to Rival");
			FriendSearchData row = RowNamed<FriendSearchData>("2002");
			Assert.Equal("Rival", Label(row, "Label_Name"));

			// The row's request button: its panel asks the row's player to be a friend.
			search.RequestFriend(int.Parse(row.name));
			Assert.True(GameStart.RunUntil(() => RowNamed<FriendSearchData>("2002") == null), "Rival's row stayed after the request");
			lock (game.State)
				Assert.Contains(2002, game.State.SentRequests);

			// The player's own requests list shows the one just sent.
			search.OnRequest();
			Assert.True(GameStart.RunUntil(() => RowNamed<FriendRequestedData>("2002") != null), "the sent request is not listed\n" + game.Log);
		}
	}

	[Fact]
	public void RankingShowsThePvpBoardThenTheVentureBoard()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			ScreenTests.Menu(page, "Button_Rank");
			RankingUI rank = null;
			Assert.True(GameStart.RunUntil(() => (rank = GameStart.Find<RankingUI>()) != null), "the ranking never opened");
			Transform pvp = rank.transform.Find("PanelRankList/PVP/Table");
			Transform pve = rank.transform.Find("PanelRankList/PVE/Table");
			// Rival (150 points) leads the player (100), Ally (80) and Stranger (40); the robot is not ranked.
			Assert.True(GameStart.RunUntil(() => pvp.childCount == 4), "the PVP board has " + pvp.childCount + " rows\n" + game.Log);
			Assert.Equal(new[] { "Rival", "Tester", "Ally", "Stranger" }, Names(pvp));
			Assert.True(pvp.gameObject.activeSelf);
			Assert.True(GameStart.RunUntil(() => ScreenTests.Text(rank.transform, "PanelMyRanking/Label_Ranking").EndsWith(" 2")), "the player's own rank never showed");
			Assert.EndsWith(" 100", ScreenTests.Text(rank.transform, "PanelMyRanking/Label_Point"));
			// The board just came, so within the hour it is not asked for again.
			Assert.False(rank.IsPVPUpdate());

			// The second tab button (ButtonRank1, pointed at the screen by its code) sends SelectRank1.
			ScreenTests.Send(rank, "SelectRank1", () => pve.childCount == 4, "the venture board never filled");
			Assert.True(pve.gameObject.activeSelf);
			Assert.False(pvp.gameObject.activeSelf);
			Assert.Equal("Rival", Names(pve)[0]);
		}
	}

	static string[] Names(Transform table)
	{
		return Enumerable.Range(0, table.childCount).Select(i => table.GetChild(i))
			.OrderByDescending(t => t.localPosition.y).Select(t => t.Find("LabelName").GetComponent<UILabel>().text).ToArray();
	}
}
