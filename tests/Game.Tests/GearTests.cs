using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The player's gear jobs: the gear list from the menu, selling, level-up, enchant, evolution and
/// placing gear on a floor, each through the screen's own buttons.
/// </summary>
public class GearTests
{
	/// <summary>The gear list's shown row of the gear with this handle.</summary>
	static GearItem RowOf(int handle)
	{
		foreach (GearItem row in UnityEngine.Object.FindObjectsOfType(typeof(GearItem)))
			if (row.gameObject.activeInHierarchy && row.transform.parent.name == "Grid" && Handle(row) == handle)
				return row;
		return null;
	}

	static int Handle(GearItem row)
	{
		GearCard card = row.GetComponentInChildren<GearCard>();
		return card == null ? -1 : card.GetGearTable().iHandle;
	}

	static PanelGearInfo OpenGearList(PanelMainPage page)
	{
		// The bag's gears come after the main page shows (SceneMng.RequestHeroGearList).
		Assert.True(GameStart.RunUntil(() => GearMng.GetInstance().GetGearCount() == 5), "the bag's gears never came");
		ScreenTests.Menu(page, "Button_Gear");
		PanelGearInfo panel = GameStart.Find<PanelGearInfo>();
		Assert.NotNull(panel);
		return panel;
	}

	[Fact]
	public void GearListSellsABagGearForItsPrice()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			PanelGearInfo panel = OpenGearList(page);
			Assert.True(RowOf(11) != null && RowOf(14) != null, "rows missing");
			int gold;
			lock (game.State)
				gold = game.State.Player.Gold;

			ScreenTests.Tap(panel.transform, "BackPanel/Button_Sell");
			GearItem row = RowOf(14);
			// The row's sell button (m_BtnSell) is pointed at the row by GearItem; its prefab names OnSell.
			ScreenTests.Send(row, "OnSell");
			Assert.True(row.m_SellCheck.activeSelf);
			// The sell panel's button points at the panel; the yes/no box then sends SendSell to it.
			ScreenTests.Send(panel, "OnSellGear", () => GameStart.Find<MessageBoxYesNo>() != null, "no yes/no box");
			ScreenTests.Send(GameStart.Find<MessageBoxYesNo>(), "OnYes", () => GearMng.GetInstance().GetGearCount() == 4, "the gear was never sold");
			lock (game.State)
			{
				Assert.Null(game.State.Gear(14));
				Assert.Equal(gold + 100, game.State.Player.Gold);
				Assert.Equal(game.State.Player.Gold, PlayerData.CURRENTPLAYER.Gold);
			}
			Assert.Null(RowOf(14));
		}
	}
}
