extern alias server;
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameStart;

/// <summary>
/// The fight jobs from the main page through the fight to its result, as the player's
/// buttons run them. Battles run on the frame loop (60 frames a game second).
/// </summary>
public class FightTests
{
	static PanelMainPage Venture(GameStart game)
	{
		PanelMainPage page = game.Login();
		GameStart.Click(page.transform.Find("PanelButtons/Button_Venture"));
		Wait(() => Shown<VentureImageItem>() != null, "the chapter map");
		return page;
	}

	/// <summary>The result screen once its counter has run up to the gold won ("+150"; "0" for none).</summary>
	static PanelResultEx Result(int gold)
	{
		Wait(() => Shown<PanelResultEx>() != null, "the result screen", BATTLE_FRAMES);
		PanelResultEx result = Shown<PanelResultEx>();
		string shown = gold == 0 ? "0" : "+" + gold;
		Wait(() => result.m_GoldLabel.gameObject.activeSelf && result.m_GoldLabel.text == shown, "the gold won on the result screen");
		return result;
	}

	[Fact]
	public void VentureChapterWonShowsTheResultAndPaysTheReward()
	{
		using (GameStart game = new GameStart())
		{
			int gold = game.State.Player.Gold;
			Venture(game);
			// Venture 1 is cleared, so 2 is the newest open stage.
			GameStart.Click(Shown<VentureImageItem>().transform.Find("2"));
			Wait(() => Shown<PanelVentureInfo>() != null, "the venture info");
			// The stage's hero, gear and item show as cards in their places, and no card template stands beside them.
			Transform info = Shown<PanelVentureInfo>().transform;
			Assert.Equal(3, info.Find("PanelCardPos").GetComponentsInChildren<MonoBehaviour>().Count(c => c is HeroCard || c is GearCard || c is ShopItemCardData));
			Assert.DoesNotContain(info.GetComponentsInChildren<MonoBehaviour>(true), c => (c is HeroCard || c is GearCard || c is ShopItemCardData) && c.transform.parent.name != "PanelCardPos");
			GameStart.Click(info.Find("Button_OK"));
			PanelResultEx result = Result(150);
			// No card was won, and no card template stands on the result.
			Assert.DoesNotContain(result.GetComponentsInChildren<MonoBehaviour>(true), c => c is HeroCard || c is GearCard || c is ShopItemCardData);
			Assert.Contains(game.State.Clears, c => c.Id == 2 && c.Mode == 0);
			Assert.Equal(gold + 150, game.State.Player.Gold);
			Assert.Equal(game.State.Player.Gold, PlayerData.CURRENTPLAYER.Gold);

			// Share: the share panel offers its networks, and one shares the win.
			Wait(() => result.m_BottomShare.activeSelf, "the share button");
			GameStart.Click(result.m_BottomShare.transform);
			Wait(() => Shown<PanelShare>() != null, "the share panel");
			GameStart.Click(Shown<PanelShare>().transform.Find("PanelOther/Button_WXSession"));
			Assert.Contains("text=I won a venture!", game.Log);

			// Closing the result goes home; the top bar shows the BP won, and the floors' teardown
			// and the result's animations went without a fault.
			Close(result);
			Wait(() => Shown<PanelMainPage>() != null && Shown<PanelResultEx>() == null, "the main page");
			Assert.Equal(game.State.Player.Bp.ToString(), Shown<PanelMainPage>().transform.Find("PanelTop/Label_BP").GetComponent<UILabel>().text);
			Assert.DoesNotContain("Exception", game.Log);
		}
	}

	[Fact]
	public void VentureCardsPickedUpJoinTheListsOnce()
	{
		using (GameStart game = new GameStart())
		{
			const int CRYSTAL = 50033;
			int crystals = game.State.ItemCount(CRYSTAL), heroes = game.State.Heroes.Count, gears = game.State.Gears.Count;
			Venture(game);
			GameStart.Click(Shown<VentureImageItem>().transform.Find("2"));
			Wait(() => Shown<PanelVentureInfo>() != null, "the venture info");
			GameStart.Click(Shown<PanelVentureInfo>().transform.Find("Button_OK"));
			// Each card the fight drops is picked up: the stage's hero, gear and enchant crystal.
			while (GameStart.RunUntil(() => Shown<DropCardItem>() != null || Shown<PanelResultEx>() != null, BATTLE_FRAMES) && Shown<PanelResultEx>() == null)
			{
				// A card still falling takes no tap: tap until it is taken.
				DropCardItem card = Shown<DropCardItem>();
				Wait(() => { if (card != null && card.gameObject.activeInHierarchy) GameStart.Click(card.transform); return card == null || !card.gameObject.activeInHierarchy; }, "the card picked up");
			}
			PanelResultEx result = Result(150);
			Assert.Equal(crystals + 1, game.State.ItemCount(CRYSTAL));
			Assert.Equal(crystals + 1, ShopTable.GetInstance().GetItemCount(CRYSTAL));
			Assert.Equal(heroes + 1, HeroMng.GetInstance().GetHeroCount());
			Assert.Equal(gears + 1, GearMng.GetInstance().GetGearList().Count);
			Close(result);
			Wait(() => Shown<PanelResultEx>() == null, "the result closed");
		}
	}

	/// <summary>The chapter's reward boxes: the first one's package contents, the stars each needs (a third,
	/// two thirds and all of the chapter's, as the star bar marks them), then its button takes it; a taken
	/// box shows its mark, and a tap on its panel closes it.</summary>
	[Fact]
	public void ChapterRewardBoxShowsItsPackageAndTheStarsItNeeds()
	{
		using (GameStart game = new GameStart())
		{
			// Ventures 1-16 cleared in all three modes: the chapter's forty-eight stars.
			game.State.Clears.Clear();
			for (int i = 0; i < 48; i++)
				game.State.Clears.Add(new server::GameServer.ClearState { Id = i / 3 + 1, Mode = i % 3 });
			Venture(game);
			PanelVentureEx map = Shown<PanelVentureEx>();
			Transform panel = map.transform.Find("RewardPanel");
			string[] needs = { "16", "32", "48" };
			GameObject[] boxes = { map.m_BtnGift0, map.m_BtnGift1, map.m_BtnGift2 };
			for (int step = 0; step < 3; step++)
			{
				GameStart.Click(boxes[step].transform);
				Wait(() => panel.gameObject.activeSelf, "the reward box's contents");
				if (step == 0)
				{
					Assert.Equal("Gold Bag", panel.Find("PanelItem/ItemLabel1").GetComponent<UILabel>().text);
					Assert.Equal("Food Bag", panel.Find("PanelItem/ItemLabel2").GetComponent<UILabel>().text);
				}
				Assert.Equal(needs[step], map.transform.Find("PanelVenture/StarsBar/Label_Gift_" + step).GetComponent<UILabel>().text);
				Assert.Contains(needs[step], panel.Find("LabelTitle").GetComponent<UILabel>().text);
				GameStart.Click(panel.Find("ButtonPanel/ButtonOK"));
				Wait(() => !panel.gameObject.activeSelf, "the reward taken");
				Assert.Contains(10 + step, game.State.ChapterRewardsTaken);
				Assert.Equal(1, game.State.ItemCount(311 + step));
			}

			GameStart.Click(map.m_BtnGift0.transform);
			Wait(() => panel.gameObject.activeSelf, "the taken box");
			Assert.True(panel.Find("ButtonPanel/EndSprite").gameObject.activeSelf);
			GameStart.Click(panel);
			Wait(() => !panel.gameObject.activeSelf, "the taken box closed");
		}
	}

	/// <summary>The first elite venture's challenge and start, from the elite list.</summary>
	static void EliteChallenge()
	{
		Transform grid = Shown<PanelVentureEx>().transform.Find("PanelSuperVenture/PanelItems/Grid");
		Wait(() => grid.childCount > 0 && grid.GetChild(0).Find("Challenge").gameObject.activeSelf, "the elite ventures of today");
		// The rows are the list's copies of the row prefab, which is not on screen.
		Assert.All(UnityEngine.Object.FindObjectsOfType<SuperVentureItem>(), item => Assert.Equal(grid, item.transform.parent));
		GameStart.Click(grid.Find("1/Challenge"));
		Wait(() => Shown<PanelVentureInfo>() != null, "the elite venture info");
		GameStart.Click(Shown<PanelVentureInfo>().transform.Find("Button_OK"));
	}

	[Fact]
	public void EliteVentureGivenUpIsLostAndWonShowsTheResultAndCountsThePlays()
	{
		using (GameStart game = new GameStart())
		{
			int gold = game.State.Player.Gold;
			game.State.Catalog.SuperCoolMinutes = 0;
			Venture(game);
			GameStart.Click(Shown<PanelVentureEx>().transform.Find("BackPanel/Button_SuperVenture"));
			// Given up: a loss, with the defeat advice and no win's pay; its close leaves the fight.
			EliteChallenge();
			Wait(() => Shown<FightMenu>() != null && Shown<FightMenu>().transform.Find("GiveUpButton").gameObject.activeSelf, "the fight");
			GiveUp();
			Wait(() => Shown<PanelBattleFail>() != null, "the defeat", BATTLE_FRAMES);
			Assert.Equal(gold, game.State.Player.Gold);
			GameStart.Click(Shown<PanelBattleFail>().transform.Find("Button_Close"));
			Wait(() => Shown<PanelBattleTop>() == null && Shown<PanelVentureEx>() != null, "the elite list");
			EliteChallenge();
			// The card picked up in the fight shows on the result.
			Wait(() => Shown<DropCardItem>() != null, "a dropped card", BATTLE_FRAMES);
			GameStart.Click(Shown<DropCardItem>().transform);
			Transform cards = Result(500).m_RewardCardPanel.transform.Find("CardPanel1");
			Wait(() => cards.childCount == 1 && cards.GetChild(0).gameObject.activeInHierarchy, "the won card");
			Assert.Equal(2, game.State.Player.SuperPlays);
			Assert.Equal(gold + 500, game.State.Player.Gold);
			Assert.Equal(game.State.Player.Gold, PlayerData.CURRENTPLAYER.Gold);
		}
	}

	/// <summary>The result's close button, once it shows.</summary>
	public static void Close(PanelResultEx result)
	{
		Wait(() => result.m_BottomCloseButton.activeSelf, "the close button");
		GameStart.Click(result.m_BottomCloseButton.transform);
	}

	/// <summary>The fight menu's give-up button and the question's yes.</summary>
	static void GiveUp()
	{
		GameStart.Click(Shown<FightMenu>().transform.Find("GiveUpButton"));
		Yes();
	}

	/// <summary>The yes of the message box asking the player.</summary>
	static void Yes()
	{
		Wait(() => Shown<MessageBoxYesNo>() != null, "the question");
		GameStart.Click(Shown<MessageBoxYesNo>().transform.Find("Panel/Button_YES"));
	}

	[Fact]
	public void EndlessVentureGivenUpAfterAWaveShowsTheWavesAndPaysThem()
	{
		using (GameStart game = new GameStart())
		{
			int gold = game.State.Player.Gold;
			Venture(game);
			GameStart.Click(Shown<PanelVentureEx>().transform.Find("BackPanel/Button_EndlessVenture"));
			GameStart.Click(Shown<PanelVentureEx>().transform.Find("PanelEndlessVenture/Button_Venture"));
			Yes();
			Wait(() => EndlessVenture.GetInstance().GetClearWave() >= 1, "a wave cleared", BATTLE_FRAMES);
			GiveUp();
			int won = game.State.Catalog.InfiniteGoldPerWave * EndlessVenture.GetInstance().GetClearWave();
			PanelResultEx result = Result(won);
			// The result counts the score, not exp: no exp bar runs beside it.
			Assert.False(result.m_ExpSlider.gameObject.activeSelf);
			Assert.Equal(1, game.State.Player.InfiniteCount);
			Assert.Equal(gold + won, game.State.Player.Gold);
			Assert.Equal(game.State.Player.Gold, PlayerData.CURRENTPLAYER.Gold);
		}
	}

	/// <summary>The attack steps after a target is chosen: a hero into the first attack slot, no
	/// support hero, then the fight, which the player gives up; the defeat shows.</summary>
	static void AttackAndGiveUp(GameStart game)
	{
		Wait(() => Shown<PanelAttackBatch>() != null, "the attack slots");
		Transform hero = Shown<PanelAttackBatch>().transform.Find("PanelList/Grid/5");
		GameStart.Click(hero);
		Wait(() => game.State.Hero(5).ASlot == 0 && HeroMng.GetInstance().GetHeroInfoHandle(5).iAtkslot == 0, "hero 5 in attack slot 0");
		GameStart.Click(Shown<PanelAttackBatch>().transform.Find("Button_Next"));
		Wait(() => Shown<AttackSupportUI>() != null, "the support heroes");
		GameStart.Click(Shown<AttackSupportUI>().transform.Find("Button_Start"));
		Wait(() => Shown<FightMenu>() != null && Shown<FightMenu>().transform.Find("GiveUpButton").gameObject.activeSelf, "the fight");
		Assert.Null(Shown<PanelInvade>());
		GiveUp();
		Result(0);
	}

	[Fact]
	public void InvadingAPlayerAndGivingUpShowsTheDefeatAndSpendsTheStamina()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			int gold = game.State.Player.Gold, stamina = game.State.Player.Stamina;
			GameStart.Click(page.transform.Find("PanelButtons/Button_Invade"));
			Wait(() => Shown<PanelInvade>() != null, "the invasion screen");
			GameStart.Click(Shown<PanelInvade>().transform.Find("PanelFirst/Button_Refresh"));
			Transform row = Shown<PanelInvade>().transform.Find("PanelInvade/VertList/Grid/0");
			Wait(() => row.gameObject.activeSelf && row.Find("Label_Name").GetComponent<UILabel>().text == "Rival", "the targets");
			// Only the rows the list adds show, not their template.
			Assert.False(Shown<PanelInvade>().m_InvadeItemTemplate.activeSelf);
			GameStart.Click(row.Find("Button"));
			AttackAndGiveUp(game);
			Assert.Equal(gold - game.State.Catalog.InvadeRefreshGold, game.State.Player.Gold);
			Assert.Equal(game.State.Player.Gold, PlayerData.CURRENTPLAYER.Gold);
			Assert.Equal(stamina - 1, game.State.Player.Stamina);
			Assert.Equal(1, game.State.Player.GAttack);
			Assert.Equal(0, game.State.Player.GAttackSucc);
			Assert.Equal(8000, game.State.Other(2002).Gold);
		}
	}

	[Fact]
	public void RevengeOnAnAttackerAndGivingUpShowsTheDefeatAndSpendsTheRevenge()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			int stamina = game.State.Player.Stamina;
			GameStart.Click(page.transform.Find("PanelButtons/Button_Invade"));
			Wait(() => Shown<PanelInvade>() != null, "the invasion screen");
			GameStart.Click(Shown<PanelInvade>().transform.Find("BackPanel/Button_Revenge"));
			Transform grid = Shown<PanelInvade>().transform.Find("PanelRevenge/VertList/Grid");
			Wait(() => grid.childCount > 0, "the attackers to pay back");
			Transform row = grid.GetChild(0);
			Assert.Equal("Rival", row.Find("Label_Name").GetComponent<UILabel>().text);
			Assert.False(Shown<PanelInvade>().transform.Find("PanelRevenge/VertList/TemplatePrefab").gameObject.activeSelf);
			// The row (named by its index) is the revenge button.
			GameStart.Click(row);
			AttackAndGiveUp(game);
			Assert.True(game.State.Revenges[0].Revenged);
			Assert.Equal(stamina - 1, game.State.Player.Stamina);
			Assert.Equal(0, game.State.Player.GAttackSucc);
			// Closing the result goes home, to the revenge list alone.
			Close(Shown<PanelResultEx>());
			Wait(() => UIMng.SELF.LoadingImageObject == null && Shown<PanelInvade>() != null, "home and the invasion screen");
			Assert.True(Shown<PanelInvade>().transform.Find("PanelRevenge").gameObject.activeSelf);
			Assert.False(Shown<PanelInvade>().transform.Find("PanelFirst").gameObject.activeSelf);
		}
	}

	[Fact]
	public void InvadingADungeonAndGivingUpShowsTheDefeatAndSpendsTheStamina()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			int gold = game.State.Player.Gold, stamina = game.State.Player.Stamina;
			GameStart.Click(page.transform.Find("PanelButtons/Button_Invade"));
			Wait(() => Shown<PanelInvade>() != null, "the invasion screen");
			GameStart.Click(Shown<PanelInvade>().transform.Find("BackPanel/Button_PVE"));
			Transform grid = Shown<InvadePvePanel>().transform.Find("VertList/Grid");
			Wait(() => grid.childCount > 0, "the dungeons");
			Assert.Equal("Goblin Den", grid.GetChild(0).Find("Label_Name").GetComponent<UILabel>().text);
			GameStart.Click(grid.GetChild(0).Find("Button"));
			AttackAndGiveUp(game);
			Assert.Equal(stamina - 1, game.State.Player.Stamina);
			Assert.Equal(gold, game.State.Player.Gold);
			Assert.Equal(0, game.State.AttackTarget);
		}
	}
}
