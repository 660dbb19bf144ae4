using System;
using UnityEngine;
using Xunit;
using static GameStart;

/// <summary>
/// The fight jobs (issue 7) from the main page through the fight to its result, as the player's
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
			Press(Shown<PanelVentureInfo>(), "Button_OK");
			Result(150);
			Assert.Contains(game.State.Clears, c => c.Id == 2 && c.Mode == 0);
			Assert.Equal(gold + 150, game.State.Player.Gold);
			Assert.Equal(game.State.Player.Gold, PlayerData.CURRENTPLAYER.Gold);
		}
	}

	[Fact]
	public void EliteVentureWonShowsTheResultAndCountsThePlay()
	{
		using (GameStart game = new GameStart())
		{
			int gold = game.State.Player.Gold;
			Venture(game);
			Press(Shown<PanelVentureEx>(), "BackPanel/Button_SuperVenture", "OnSuperVentureTab");
			Transform grid = Shown<PanelVentureEx>().transform.Find("PanelSuperVenture/PanelItems/Grid");
			Wait(() => grid.childCount > 0, "the elite ventures of today");
			Press(grid.Find("1").GetComponent<SuperVentureItem>(), "Challenge", "OnChallenge");
			Wait(() => Shown<PanelVentureInfo>() != null, "the elite venture info");
			Press(Shown<PanelVentureInfo>(), "Button_OK");
			Result(500);
			Assert.Equal(1, game.State.Player.SuperPlays);
			Assert.Equal(gold + 500, game.State.Player.Gold);
			Assert.Equal(game.State.Player.Gold, PlayerData.CURRENTPLAYER.Gold);
		}
	}

	/// <summary>The yes of the message box asking the player.</summary>
	static void Yes()
	{
		Wait(() => Shown<MessageBoxYesNo>() != null, "the question");
		Press(Shown<MessageBoxYesNo>(), "Panel/Button_YES", "OnYes");
	}

	[Fact]
	public void EndlessVentureGivenUpAfterAWaveShowsTheWavesAndPaysThem()
	{
		using (GameStart game = new GameStart())
		{
			int gold = game.State.Player.Gold;
			Venture(game);
			Press(Shown<PanelVentureEx>(), "BackPanel/Button_EndlessVenture", "OnBatchTab");
			Press(Shown<PanelVentureEx>(), "PanelEndlessVenture/Button_Venture", "OnEndlessVenture");
			Yes();
			Wait(() => EndlessVenture.GetInstance().GetClearWave() >= 1, "a wave cleared", BATTLE_FRAMES);
			Press(Shown<FightMenu>(), "GiveUpButton", "GiveUpMessageBox");
			Yes();
			int won = game.State.Catalog.InfiniteGoldPerWave * EndlessVenture.GetInstance().GetClearWave();
			Result(won);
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
		Press(Shown<FightMenu>(), "GiveUpButton", "GiveUpMessageBox");
		Yes();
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
			Press(Shown<PanelInvade>(), "PanelFirst/Button_Refresh", "OnInvasionRefresh");
			Transform row = Shown<PanelInvade>().transform.Find("PanelInvade/VertList/Grid/0");
			Wait(() => row.gameObject.activeSelf && row.Find("Label_Name").GetComponent<UILabel>().text == "Rival", "the targets");
			Press(Shown<PanelInvade>(), "PanelInvade/VertList/Grid/0/Button", "OnAttack");
			AttackAndGiveUp(game);
			Assert.Equal(gold - game.State.Catalog.InvadeRefreshGold, game.State.Player.Gold);
			Assert.Equal(game.State.Player.Gold, PlayerData.CURRENTPLAYER.Gold);
			Assert.Equal(stamina - game.State.Catalog.AttackStamina, game.State.Player.Stamina);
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
			Press(Shown<PanelInvade>(), "BackPanel/Button_Revenge", "OnRevengeTab");
			Transform grid = Shown<PanelInvade>().transform.Find("PanelRevenge/VertList/Grid");
			Wait(() => grid.childCount > 0, "the attackers to pay back");
			Transform row = grid.GetChild(0);
			Assert.Equal("Rival", row.Find("Label_Name").GetComponent<UILabel>().text);
			// The row's revenge button sends its row (named by its index) to the screen.
			Shown<PanelInvade>().SendMessage("RunRevange", row.gameObject);
			AttackAndGiveUp(game);
			Assert.True(game.State.Revenges[0].Revenged);
			Assert.Equal(stamina - game.State.Catalog.AttackStamina, game.State.Player.Stamina);
			Assert.Equal(0, game.State.Player.GAttackSucc);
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
			Press(Shown<PanelInvade>(), "BackPanel/Button_PVE", "OnPveTab");
			Transform grid = Shown<InvadePvePanel>().transform.Find("VertList/Grid");
			Wait(() => grid.childCount > 0, "the dungeons");
			Assert.Equal("Goblin Den", grid.GetChild(0).Find("Label_Name").GetComponent<UILabel>().text);
			GameStart.Click(grid.GetChild(0).Find("Button"));
			AttackAndGiveUp(game);
			Assert.Equal(stamina - game.State.Catalog.AttackStamina, game.State.Player.Stamina);
			Assert.Equal(gold, game.State.Player.Gold);
			Assert.Equal(0, game.State.AttackTarget);
		}
	}
}
