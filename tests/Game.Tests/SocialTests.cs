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
}
