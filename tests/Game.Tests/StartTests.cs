/*
 * After login the main page's top labels show the account's gold and food, and the top floor's
 * index is three plus the number of built floors.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void GameStartsFromTheLogoToTheMainPageWithTheAccountsData()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			Transform top = page.transform.Find("PanelTop");
			Assert.Equal(game.State.Player.Gold.ToString(), top.Find("Label_Gold").GetComponent<UILabel>().text);
			Assert.Equal(game.State.Player.Food.ToString(), top.Find("Label_Food").GetComponent<UILabel>().text);
			Assert.Equal(3 + game.State.Floors.Count, Floor.GetTopFloor().GetFloorIndex());
		}
	}
}
