using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The player's hero jobs: the hero list from the menu, its sell tab, and the hero manage screens
/// (level, enchant, evolve, skill) reached from a hero's detail; placing a hero on a floor.
/// </summary>
public class HeroTests
{
	static PanelHeroInfo OpenHeroList(GameStart game, PanelMainPage page)
	{
		// The start-up asks for the heroes off the floors after the main page shows.
		int count;
		lock (game.State)
			count = game.State.Heroes.Count;
		Assert.True(GameStart.RunUntil(() => HeroMng.GetInstance().GetHeroList().Count == count), "the heroes off the floors never came");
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
		}
	}
}
