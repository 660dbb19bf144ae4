using System;
using UnityEngine;
using Xunit;
using static GameStart;

/// <summary>
/// Invasions won: the attacking heroes go down the defender's floors, beat the defenders, and
/// the result pays the loot. Battles run on the frame loop (60 frames a game second).
/// </summary>
public class InvasionWinTests
{
	/// <summary>Heroes 5, 6 and 7 into the attack slots, no support hero, then the fight runs on its own
	/// to the result screen, which shows the gold won; the fight's top bar counted it over from the
	/// defender's side as the floors fell.</summary>
	static PanelResultEx AttackAndWin(GameStart game, int gold)
	{
		Wait(() => Shown<PanelAttackBatch>() != null, "the attack slots");
		int stamina = game.State.Player.Stamina;
		foreach (int handle in new int[] { 5, 6, 7 })
		{
			GameStart.Click(Shown<PanelAttackBatch>().transform.Find("PanelList/Grid/" + handle));
			Wait(() => game.State.Hero(handle).ASlot != -1 && HeroMng.GetInstance().GetHeroInfoHandle(handle).iAtkslot != -1, "hero " + handle + " in an attack slot");
		}
		// The screen asks the heroes' Cost (1 each), which the start takes.
		Assert.Equal(stamina + "/3", Shown<PanelAttackBatch>().transform.Find("Label_Stamina").GetComponent<UILabel>().text);
		GameStart.Click(Shown<PanelAttackBatch>().transform.Find("Button_Next"));
		Wait(() => Shown<AttackSupportUI>() != null, "the support heroes");
		GameStart.Click(Shown<AttackSupportUI>().transform.Find("Button_Start"));
		string takenShown = null, leftShown = null;
		Wait(() =>
		{
			if (Shown<PanelBattleTop>() != null)
			{
				Transform pvp = Shown<PanelBattleTop>().transform.Find("PanelPVP");
				takenShown = pvp.Find("Panel_Gold/Label").GetComponent<UILabel>().text;
				leftShown = pvp.Find("Panel_Gold_Defender/Label").GetComponent<UILabel>().text;
			}
			return Shown<PanelResultEx>() != null;
		}, "the result screen", BATTLE_FRAMES);
		PanelResultEx result = Shown<PanelResultEx>();
		Wait(() => result.m_GoldLabel.gameObject.activeSelf && result.m_GoldLabel.text == "+" + gold, "the gold won on the result screen");
		Assert.True(result.IsSuccessReport());
		Assert.Equal(stamina - 3, game.State.Player.Stamina);
		// The result came before the count-up ended: what it showed taken and left make up the loot.
		Assert.True(int.Parse(takenShown) > 0);
		Assert.Equal(gold, int.Parse(takenShown) + int.Parse(leftShown));
		return result;
	}

	[Fact]
	public void InvadingAPlayerWinsTheFloorsAndPaysTheLoot()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			GameStart.Click(page.transform.Find("PanelButtons/Button_Invade"));
			Wait(() => Shown<PanelInvade>() != null, "the invasion screen");
			GameStart.Click(Shown<PanelInvade>().transform.Find("PanelFirst/Button_Refresh"));
			Transform row = Shown<PanelInvade>().transform.Find("PanelInvade/VertList/Grid/0");
			Wait(() => row.gameObject.activeSelf && row.Find("Label_Name").GetComponent<UILabel>().text == "Rival", "the targets");
			int gold = game.State.Player.Gold, loot = 8000 * game.State.Catalog.InvadeGoldRate / 100;
			GameStart.Click(row.Find("Button"));
			PanelResultEx result = AttackAndWin(game, loot);
			Assert.Equal(0, Floor.AttackFloor);
			Assert.Equal(1, game.State.Player.GAttackSucc);
			Assert.Equal(8000 - loot, game.State.Other(2002).Gold);
			Assert.Equal(gold + loot, game.State.Player.Gold);
			Assert.Equal(game.State.Player.Gold, PlayerData.CURRENTPLAYER.Gold);
			// The player's own gears, whose floors the defender's replaced, stay quiet.
			Assert.DoesNotContain("at G_", game.Log);

			// Closing the result goes home: the player's own floors and heroes, the gold with the
			// loot in the top bar, and the invasion screen again.
			FightTests.Close(result);
			Wait(() => UIMng.SELF.LoadingImageObject == null && Shown<PanelInvade>() != null, "home and the invasion screen");
			Assert.Equal(GAMETYPE.GameType.NORMAL, GameMng.GAME_TYPE);
			Assert.Equal(3 + game.State.Floors.Count, Floor.GetTopFloor().GetFloorIndex());
			Assert.Equal(game.State.Heroes.Count, HeroMng.GetInstance().GetHeroList().Count);
			Assert.Equal(game.State.Player.Gold.ToString(), Shown<PanelMainPage>().transform.Find("PanelTop/Label_Gold").GetComponent<UILabel>().text);
		}
	}

	[Fact]
	public void InvadingADungeonWinsItsFloorAndPaysItsStock()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			int gold = game.State.Player.Gold, score = game.State.Player.PveScore;
			GameStart.Click(page.transform.Find("PanelButtons/Button_Invade"));
			Wait(() => Shown<PanelInvade>() != null, "the invasion screen");
			GameStart.Click(Shown<PanelInvade>().transform.Find("BackPanel/Button_PVE"));
			Transform grid = Shown<InvadePvePanel>().transform.Find("VertList/Grid");
			Wait(() => grid.childCount > 0 && grid.GetChild(0).Find("Label_Name").GetComponent<UILabel>().text == "Goblin Den", "the dungeons");
			GameStart.Click(grid.GetChild(0).Find("Button"));
			PanelResultEx result = AttackAndWin(game, 400);
			Assert.Equal(score + 1, game.State.Player.PveScore);
			Assert.Equal(gold + 400, game.State.Player.Gold);
			Assert.Equal(game.State.Player.Gold, PlayerData.CURRENTPLAYER.Gold);
			// Home again, the top bar shows the stamina the fight took.
			FightTests.Close(result);
			Wait(() => UIMng.SELF.LoadingImageObject == null && Shown<PanelInvade>() != null, "home and the invasion screen");
			Assert.Equal(game.State.Player.Stamina + "/" + game.State.Player.MaxStamina, Shown<PanelMainPage>().transform.Find("PanelTop/Label_Stamina").GetComponent<UILabel>().text);
		}
	}
}
