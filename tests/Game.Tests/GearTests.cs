using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The player's gear jobs: the gear list from the menu, selling, level-up, enchant, evolution and
/// placing, swapping and moving gear on a floor, each through the screen's own buttons.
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

	/// <summary>A shown card of this gear in a card strip (Find would make the child when missing).</summary>
	static bool HasCard(Transform manage, string strip, int handle)
	{
		foreach (Transform card in manage.Find(strip + "/Grid"))
			if (card.name == handle.ToString() && card.gameObject.activeSelf && card.GetComponent<GearCard>() != null)
				return true;
		return false;
	}

	static int Handle(GearItem row)
	{
		GearCard card = row.GetComponentInChildren<GearCard>();
		return card == null ? -1 : card.GetGearTable().iHandle;
	}

	/// <summary>The finger's press on a button, a move to the screen point over a few frames, and its release, as NGUI's camera sends them.</summary>
	static void Drag(GameObject button, Vector3 to)
	{
		TouchScreen.Press(button, true);
		Input.mousePosition = to;
		GameStart.RunUntil(() => false, 5);
		TouchScreen.Press(button, false);
	}

	/// <summary>No exception reached the game's log.</summary>
	static void NoFault(GameStart game)
	{
		Assert.False(game.Log.Contains("Exception"), game.Log);
	}

	static PanelGearInfo OpenGearList(PanelMainPage page)
	{
		// The bag's gears come after the main page shows (SceneMng.RequestHeroGearList).
		Assert.True(GameStart.RunUntil(() => GearMng.GetInstance().GetGearInfoHandle(15) != null), "the bag's gears never came");
		ScreenTests.Menu(page, "Button_Gear");
		PanelGearInfo panel = GameStart.Find<PanelGearInfo>();
		Assert.NotNull(panel);
		return panel;
	}

	[Fact]
	public void GearListSellsABagGearAndAPlacedOneForTheirPrice()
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
			ScreenTests.Tap(row.transform, "m_BtnSell");
			Assert.True(row.m_SellCheck.activeSelf);
			// The yes/no box sends SendSell to the panel.
			ScreenTests.Tap(panel.transform, "PanelSell/Button_Sell", () => GameStart.Find<MessageBoxYesNo>() != null, "no yes/no box");
			ScreenTests.Tap(GameStart.Find<MessageBoxYesNo>().transform, "Panel/Button_YES", () => GearMng.GetInstance().GetGearInfoHandle(14) == null, "the gear was never sold");
			NoFault(game);
			lock (game.State)
			{
				Assert.Null(game.State.Gear(14));
				Assert.Equal(gold + 100, game.State.Player.Gold);
				Assert.Equal(game.State.Player.Gold, PlayerData.CURRENTPLAYER.Gold);
			}
			Assert.Null(RowOf(14));

			// A gear on a floor: the sale warns first, then the gear leaves its floor.
			ScreenTests.Tap(GameStart.Find<MessageBoxOK>().transform, "Panel/Button-OK");
			ScreenTests.Tap(RowOf(11).transform, "m_BtnSell");
			ScreenTests.Tap(panel.transform, "PanelSell/Button_Sell");
			ScreenTests.Tap(panel.transform, "PanelSell/PanelConfirm/Button_OK", () => GearMng.GetInstance().GetGearInfoHandle(11) == null, "the placed gear was never sold");
			Assert.Null(Floor.GetFloorByStair(4).GetGear(11));
			Assert.Equal("Sold 1 gears for 100 gold.", ScreenTests.Text(GameStart.Find<MessageBoxOK>().transform, "Panel/Label_Message"));
			lock (game.State)
				Assert.Equal(gold + 200, game.State.Player.Gold);

			// The count button's note holds at any count.
			ScreenTests.Tap(GameStart.Find<MessageBoxOK>().transform, "Panel/Button-OK");
			ScreenTests.Tap(panel.transform, "PanelSell/Button_Count", () => GameStart.Shown<MessageBoxOK>() != null, "no note");
			Assert.Equal("Gear slots: sell gear or raise the limit to hold more.", ScreenTests.Text(GameStart.Find<MessageBoxOK>().transform, "Panel/Label_Message"));
		}
	}

	[Fact]
	public void PartsTabCraftsAGearAndCountsIt()
	{
		using (GameStart game = new GameStart())
		{
			const int PART = 50204;
			lock (game.State)
				game.State.AddItem(PART, 1);
			PanelGearInfo panel = OpenGearList(game.Login());
			int gears = GearMng.GetInstance().GetGearCount();
			ScreenTests.Tap(panel.transform, "BackPanel/Button_Soul");
			ScreenTests.Tap(panel.transform, "PanelSoul/SoulList/Grid/" + PART + "/Button_Use", () => ScreenTests.Text(panel.transform, "PanelSoul/SoulList/Grid/" + PART + "/Label_Desc2") == "(0/1)", "the part was never used\n" + game.Log);
			NoFault(game);
			Assert.Equal(gears + 1, GearMng.GetInstance().GetGearCount());
			Assert.Equal((gears + 1) + "/" + PlayerData.CURRENTPLAYER.GetGearAmount(), ScreenTests.Text(panel.transform, "PanelSoul/Button_Count/Label"));
		}
	}

	[Fact]
	public void GearCardShowsTheGearsDetail()
	{
		using (GameStart game = new GameStart())
		{
			OpenGearList(game.Login());
			GameStart.Click(RowOf(15).GetComponentInChildren<GearCard>().transform);
			Assert.True(GameStart.RunUntil(() => GameStart.Shown<PanelGearDetail>() != null), "no gear detail\n" + game.Log);
			NoFault(game);
			PanelGearDetail detail = GameStart.Find<PanelGearDetail>();
			GearMng.GearData gear = GearMng.GetInstance().GetGearInfoHandle(15);
			Assert.EndsWith(gear.m_GearXML.strName, ScreenTests.Text(detail.transform, "PanelInfo/Label_GearName"));
			Assert.Equal(gear.iLvShow + "/" + gear.m_GearXML.nEndLv, ScreenTests.Text(detail.transform, "PanelInfo/Label_Value1"));
		}
	}

	/// <summary>The row's button (m_BtnGrow, m_BtnEnchant, m_BtnEvolution), then the manage screen.</summary>
	static PanelGearManage Manage(GameStart game, int handle, string button)
	{
		GearItem row = RowOf(handle);
		Assert.NotNull(row);
		ScreenTests.Tap(row.transform, button, () => GameStart.Find<PanelGearManage>() != null, "no manage screen");
		NoFault(game);
		return GameStart.Find<PanelGearManage>();
	}

	/// <summary>The gold cost the manage screen shows (held/cost).</summary>
	static int CostShown(PanelGearManage manage)
	{
		string shown = ScreenTests.Text(manage.transform, "PanelResource/GoldAndFood/Gold/Label_Gold");
		return int.Parse(shown.Substring(shown.IndexOf('/') + 1).Replace(",", ""));
	}

	[Fact]
	public void LevelTabRaisesAPlacedGearOneLevelForGold()
	{
		using (GameStart game = new GameStart())
		{
			OpenGearList(game.Login());
			PanelGearManage manage = Manage(game, 12, "m_BtnGrow");
			PanelGearLevel level = manage.GetComponentInChildren<PanelGearLevel>();
			Assert.Equal("Lv.1", ScreenTests.Text(level.transform, "LevelInfo/Label_BLevel"));
			Assert.Equal("Lv.2", ScreenTests.Text(level.transform, "LevelInfo/Label_ALevel"));
			int gold = PlayerData.CURRENTPLAYER.Gold;

			ScreenTests.Tap(manage.transform, "PanelButton/ButtonLevel/Button_Confirm", () => GearMng.GetInstance().GetGearInfoHandle(12).LvLogic == 2, "no level-up");
			// The stat gains rise over the screen.
			Assert.True(GameStart.RunUntil(() => manage.GetComponentInChildren<LabelEffect>() != null), "no stat gain shown\n" + game.Log);
			NoFault(game);
			Assert.Equal("Lv.2", ScreenTests.Text(level.transform, "LevelInfo/Label_BLevel"));
			Assert.True(PlayerData.CURRENTPLAYER.Gold < gold);
			lock (game.State)
			{
				Assert.Equal(2, game.State.Gear(12).Lv);
				Assert.Equal(game.State.Player.Gold, PlayerData.CURRENTPLAYER.Gold);
			}
		}
	}

	[Fact]
	public void EnchantTabUsesABagGearOnAPlacedGear()
	{
		using (GameStart game = new GameStart())
		{
			OpenGearList(game.Login());
			PanelGearManage manage = Manage(game, 12, "m_BtnEnchant");
			// The material strip holds the bag's gears in the list's order (grade first), and its first card is chosen.
			int material = 15;
			Assert.True(HasCard(manage.transform, "PanelSlot/PanelItems", 14));
			Assert.True(HasCard(manage.transform, "PanelSlot/PanelItems", material));
			int gold = PlayerData.CURRENTPLAYER.Gold - CostShown(manage);

			// A fresh crossbow of the same grade needs no warning: the enchant goes out at once.
			ScreenTests.Tap(manage.transform, "PanelButton/Button_Confirm", () => GearMng.GetInstance().GetGearInfoHandle(12).LimitLogic == 1, "no enchant");
			Assert.Null(GearMng.GetInstance().GetGearInfoHandle(material));
			GameStart.RunUntil(() => false, 30);
			NoFault(game);
			Assert.False(HasCard(manage.transform, "PanelSlot/PanelItems", material));
			lock (game.State)
			{
				Assert.Equal(1, game.State.Gear(12).Enchant);
				Assert.Null(game.State.Gear(material));
				Assert.Equal(gold, game.State.Player.Gold);
				Assert.Equal(game.State.Player.Gold, PlayerData.CURRENTPLAYER.Gold);
			}
		}
	}

	[Fact]
	public void EvolutionTabTurnsAPlacedFullGearIntoItsEvolutionWithItsSkillButton()
	{
		using (GameStart game = new GameStart())
		{
			int target = 13, material = 15;
			lock (game.State)
			{
				// Two spike traps at full level and enchant: the one on floor 5 to evolve, one in the bag as material.
				foreach (int handle in new[] { target, material })
				{
					var gear = game.State.Gear(handle);
					gear.Id = 201;
					gear.Lv = 10;
					gear.Enchant = 5;
				}
			}
			PanelMainPage page = game.Login();
			OpenGearList(page);
			PanelGearManage manage = Manage(game, target, "m_BtnEvolution");
			// The strip's trap not yet at full level finds no material; then back to the full one.
			GameStart.Click(manage.transform.Find("PanelGearList/List/Grid/11"));
			Assert.Equal("No material card.", ScreenTests.Text(manage.transform, "PanelSlot/Label_Notice"));
			GameStart.Click(manage.transform.Find("PanelGearList/List/Grid/" + target));
			Assert.True(HasCard(manage.transform, "PanelSlot/PanelItems", material));
			int gold = PlayerData.CURRENTPLAYER.Gold - CostShown(manage);

			ScreenTests.Tap(manage.transform, "PanelButton/Button_Confirm", () => GearMng.GetInstance().GetGearInfoHandle(target) == null, "no evolution");
			NoFault(game);
			Assert.Null(GearMng.GetInstance().GetGearInfoHandle(material));
			// The flame spikes are built in the trap's place and get a gear skill button counting down.
			GearMng.GearData evolved = GearMng.GetInstance().GetGearList().Find(g => g.iID == 203);
			Assert.Equal(5, evolved.iFloorIndex);
			GameObject placed = Floor.GetFloorByStair(5).GetGear(evolved.iHandle);
			Assert.True(GameStart.RunUntil(() => Array.Exists(UnityEngine.Object.FindObjectsOfType<GearSkillButton>(), b => b.m_MasterGO == placed && b.IsCoolTimeRunning())), "no gear skill button");
			GameStart.RunUntil(() => false, 300);
			NoFault(game);
			lock (game.State)
			{
				Assert.Null(game.State.Gear(target));
				Assert.Contains(game.State.Gears, g => g.Id == 203 && g.Floor == 5);
				Assert.Equal(gold, game.State.Player.Gold);
				Assert.Equal(game.State.Player.Gold, PlayerData.CURRENTPLAYER.Gold);
			}
		}
	}

	[Fact]
	public void FloorMenuPlacesABagGearOnAFloor()
	{
		using (GameStart game = new GameStart())
		{
			game.Login();
			Assert.True(GameStart.RunUntil(() => GearMng.GetInstance().GetGearInfoHandle(15) != null), "the bag's gears never came");
			Floor floor = Floor.GetFloorByStair(5);
			int gears = floor.GetGearCount();
			// The floor's tap puts the floor menu on it; its gear button opens the deploy list, whose
			// close button puts it away.
			GameStart.Click(floor.transform);
			ScreenTests.Tap(FloorMenu.GetInstance().transform, "Button_Buy", () => GameStart.Find<GearDeploy>() != null, "no gear deploy list");
			ScreenTests.Tap(GameStart.Find<GearDeploy>().transform, "Button_Close", () => GameStart.Find<GearDeploy>() == null, "the deploy list stayed");
			GameStart.Click(floor.transform);
			ScreenTests.Tap(FloorMenu.GetInstance().transform, "Button_Buy", () => GameStart.Find<GearDeploy>() != null, "no gear deploy list");
			GearDeploy deploy = GameStart.Find<GearDeploy>();

			// The bag's crossbow (second card in grade order): its card selects it, then the select
			// marker's button places it.
			Transform card = deploy.transform.Find("List/Grid/15");
			Assert.NotNull(card.GetComponent<GearCard>());
			GameStart.Click(card);
			ScreenTests.Tap(card, "SelectObject/Deploy", () => GearMng.GetInstance().GetGearInfoHandle(15).iFloorIndex == 5, "the gear was never placed");
			Assert.Equal(gears + 1, floor.GetGearCount());
			Assert.NotNull(floor.GetGear(15));
			lock (game.State)
			{
				Assert.Equal(5, game.State.Gear(15).Floor);
				Assert.Equal(game.State.Gear(15).Pos, GearMng.GetInstance().GetGearInfoHandle(15).fGearPos, 3);
			}

			// The floor tool bar opens the list again; its craft button opens the shop's gear tab.
			GameStart.Click(floor.GetFloorToolBar().m_gear1Btn.transform);
			ScreenTests.Tap(GameStart.Find<GearDeploy>().transform, "Make", () => GameStart.Shown<PanelNewShopUI>() != null, "no shop");
			Assert.True(GameStart.Shown<PanelNewShopUI>().transform.Find("PanelGear").gameObject.activeSelf);
		}
	}

	[Fact]
	public void MoveButtonDragsAPlacedGearAlongItsFloor()
	{
		using (GameStart game = new GameStart())
		{
			game.Login();
			Floor floor = Floor.GetFloorByStair(5);
			GameObject gear = floor.GetGear(13);
			float before = gear.transform.position.x;
			// The floor tool bar's button of its gear picks it: the arrange buttons come over it.
			GameStart.Click(floor.GetFloorToolBar().m_gear1Btn.transform);

			// Press the move button, drag the pointer 0.3 along the floor, release.
			Vector3 target = gear.transform.position;
			target.x -= 0.3f;
			Drag(ObjectArrangeControl.GetInstance().transform.Find("ButtonMove").gameObject, SceneMng.ScrollCamera.WorldToScreenPoint(target));
			Assert.True(GameStart.RunUntil(() => Math.Abs(GearMng.GetInstance().GetGearInfoHandle(13).fGearPos - before) > 0.2f), "the gear never moved");
			lock (game.State)
			{
				Assert.Equal(5, game.State.Gear(13).Floor);
				Assert.Equal(game.State.Gear(13).Pos, GearMng.GetInstance().GetGearInfoHandle(13).fGearPos, 3);
			}
			Assert.Equal(GearMng.GetInstance().GetGearInfoHandle(13).fGearPos, gear.transform.position.x, 3);
		}
	}

	[Fact]
	public void FloorToolBarSwapsAPlacedGearForABagGear()
	{
		using (GameStart game = new GameStart())
		{
			game.Login();
			Assert.True(GameStart.RunUntil(() => GearMng.GetInstance().GetGearInfoHandle(15) != null), "the bag's gears never came");
			Floor floor = Floor.GetFloorByStair(4);
			FloorToolBar toolBar = floor.GetComponentInChildren<FloorToolBar>();
			// The tool bar's first gear button opens the list to swap that gear.
			GameStart.Click(toolBar.m_gear1Btn.transform);
			GearDeploy deploy = GameStart.Find<GearDeploy>();
			Assert.NotNull(deploy);
			int placed = deploy.transform.Find("NowDeploy").GetComponentInChildren<GearCard>().GetGearTable().iHandle;
			Assert.Equal(4, GearMng.GetInstance().GetGearInfoHandle(placed).iFloorIndex);

			// The bag's crossbow, first in grade order, then the select marker's button.
			GameStart.Click(deploy.transform.Find("List/Grid/15"));
			ScreenTests.Tap(deploy.transform, "List/Grid/15/SelectObject/Deploy", () => GearMng.GetInstance().GetGearInfoHandle(15).iFloorIndex == 4, "no swap");
			Assert.Equal(255, GearMng.GetInstance().GetGearInfoHandle(placed).iFloorIndex);
			Assert.NotNull(floor.GetGear(15));
			lock (game.State)
			{
				Assert.Equal(4, game.State.Gear(15).Floor);
				Assert.Equal(255, game.State.Gear(placed).Floor);
			}
		}
	}
}
