using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TutorialStepsTests
{
	static GameStart s_Game;

	/// <summary>
	/// The account as the first tutorial leaves it: level 1, steps 0 and 1 told, three gears on the
	/// one built floor, no hero on it; the hero a new character is given.
	/// </summary>
	static void SetAfterAddGear(GameStart game)
	{
		s_Game = game;
		game.State.Player.Lv = 1;
		game.State.Player.Exp = 0;
		game.State.Player.Tutorial = 2;
		game.State.TutorialSteps.Clear();
		game.State.TutorialSteps.AddRange(new[] { 0, 1 });
		game.State.Floors.RemoveAll(f => f.Floor != 4);
		int n = 0;
		foreach (var gear in game.State.Gears)
		{
			gear.Floor = n < 3 ? 4 : 255;
			gear.Pos = n < 3 ? -0.45f + 0.3f * n : 0;
			n++;
		}
		// The heroes of the base floor (whose user skills are the player's) stay there.
		foreach (var hero in game.State.Heroes)
			if (hero.Floor != 3)
				hero.Floor = -1;
		// The hero the character was given when it was made.
		var first = game.State.AddHero(game.State.Catalog.TutorialHero);
		first.Handle = game.State.Catalog.TutorialHeroHandle;
	}

	/// <summary>The start-up queue's start dialog for the open step, then its OK button.</summary>
	static void StartStep(NewTutorialMng.TUTORIAL_STEP step)
	{
		Assert.True(GameStart.RunUntil(() => UIMng.SELF.PanelTutorialStartObject != null));
		Assert.True(NewTutorialMng.bRunning);
		Assert.Equal((int)step, NewTutorialMng.m_nTutorialStep);
		GameStart.Click(UIMng.SELF.PanelTutorialStartObject.transform.Find("Button_OK"));
		GameStart.RunUntil(() => false, 2);
	}

	/// <summary>Frames until cond holds; otherwise fails with the end of the game's log.</summary>
	static void Wait(GameStart game, System.Func<bool> cond, string what, int frames = 3000)
	{
		if (!GameStart.RunUntil(cond, frames))
		{
			string log = game.Log;
			throw new System.Exception("never: " + what + "\n" + log.Substring(System.Math.Max(0, log.Length - 4000)));
		}
	}

	/// <summary>A tap on the overlay's touch TTn (shown): its button.</summary>
	static void Tap(Transform overlay, int touch)
	{
		Wait(s_Game, () => overlay.Find("TT" + touch).gameObject.activeSelf, "touch TT" + touch + " showing", 0);
		GameStart.Click(overlay.Find("TT" + touch + "/Button"));
		GameStart.RunUntil(() => false, 2);
	}

	/// <summary>
	/// Step 2 puts a hero on the top floor through the deploy panel; its end tells the server.
	/// </summary>
	[Fact]
	public void HeroSummonStepDeploysAHeroOnTheTopFloor()
	{
		using (GameStart game = new GameStart())
		{
			SetAfterAddGear(game);
			game.Login();
			StartStep(NewTutorialMng.TUTORIAL_STEP.HERO_SUMMON);

			Transform overlay = UIMng.SELF.HeroSummonTutorialObject.transform;
			Tap(overlay, 0);
			Assert.True(UIMng.SELF.PanelDeployObject != null);
			Tap(overlay, 1);
			Tap(overlay, 2);

			Assert.True(GameStart.RunUntil(() => game.State.TutorialSteps.Contains(2)));
			Assert.Equal(3, game.State.Player.Tutorial);
			Assert.Equal(4, game.State.Hero(game.State.Catalog.TutorialHeroHandle).Floor);
			Assert.True(GameStart.RunUntil(() => UIMng.SELF.PanelDeployObject == null));
			Assert.True(UIMng.SELF.HeroSummonTutorialObject == null);
		}
	}

	/// <summary>
	/// Step 3 leads to the first venture and starts it; the venture is fought, and once the result
	/// is closed and the main page is back the step's end tells the server.
	/// </summary>
	[Fact]
	public void VentureStepFightsTheFirstVentureAndTellsTheServer()
	{
		using (GameStart game = new GameStart())
		{
			SetAfterAddGear(game);
			game.State.Player.Tutorial = 3;
			game.State.TutorialSteps.Add(2);
			game.State.Hero(game.State.Catalog.TutorialHeroHandle).Floor = 4;
			game.State.Clears.Clear();
			int gold = game.State.Player.Gold;
			game.Login();
			StartStep(NewTutorialMng.TUTORIAL_STEP.VENTURE);

			Transform overlay = UIMng.SELF.VentureTutorialObject.transform;
			Tap(overlay, 0);
			Wait(game, () => GameStart.Find<PanelVentureEx>() != null, "the venture screen");
			Tap(overlay, 1);
			Assert.True(UIMng.SELF.PanelVentureInfoObject != null);
			Tap(overlay, 2);

			// The fight, its result (whose tutorial button closes it), and the way back.
			Wait(game, () => GameStart.Find<PanelResultEx>() != null && GameStart.Find<PanelResultEx>().m_TutorialBtn.activeSelf, "the result with its tutorial button", 60 * 300);
			Assert.Contains(game.State.Clears, c => c.Id == 1 && c.Mode == 0);
			Assert.True(game.State.Player.Gold > gold);
			GameStart.Click(GameStart.Find<PanelResultEx>().m_TutorialBtn.transform);
			Assert.True(GameStart.RunUntil(() => game.State.TutorialSteps.Contains(3)));
			Assert.Equal(4, game.State.Player.Tutorial);
			Assert.True(UIMng.SELF.VentureTutorialObject == null);
			// The ruler, hurt in the fight, stands whole for the next step's fight.
			IMover ruler = CBaseTree.g_BaseTree.GetComponent<IMover>();
			Assert.Equal(ruler.GetMaxHP(), ruler.GetHP());
			// The floors built again put the base floor's hero at the floor's second spot (z -1.5); it
			// still meets the monsters, whose colliders reach from their line-up z -0.1 to -0.6.
			CHero hero = Floor.GetFloorByStair(3).GetCHeroByHandle(game.State.Heroes.Find(h => h.Floor == 3).Handle);
			Assert.Equal(-1.5f, hero.transform.position.z, 3);
			Assert.True(hero.GetBoxCollider().bounds.max.z > -0.6f);
		}
	}

	/// <summary>The account at the given step, the steps before it told, its first hero on the top floor.</summary>
	static void SetAtStep(GameStart game, NewTutorialMng.TUTORIAL_STEP step)
	{
		SetAfterAddGear(game);
		game.State.Player.Tutorial = (int)step;
		for (int i = 2; i < (int)step; i++)
			game.State.TutorialSteps.Add(i);
		game.State.Hero(game.State.Catalog.TutorialHeroHandle).Floor = 4;
		game.State.Clears.RemoveAll(c => c.Id != 1 || c.Mode != 0);
	}

	/// <summary>
	/// Step 4 levels up the three gears on the top floor one after another: each is picked, its
	/// level panel opened and its level raised; the end tells the server with the three gears.
	/// </summary>
	[Fact]
	public void GearLevelStepRaisesTheThreeGearsAndTellsTheServer()
	{
		using (GameStart game = new GameStart())
		{
			SetAtStep(game, NewTutorialMng.TUTORIAL_STEP.GEAR_LEVEL);
			game.Login();
			StartStep(NewTutorialMng.TUTORIAL_STEP.GEAR_LEVEL);

			Transform overlay = UIMng.SELF.GearLevelTutorialObject.transform;
			List<GearMng.GearData> gears = new List<GearMng.GearData>(GearMng.GetInstance().GetGearList());
			for (int i = 0; i < 3; i++)
			{
				Tap(overlay, 0);
				Tap(overlay, 1);
				Tap(overlay, 2);
				Assert.Equal(2, GearMng.GetInstance().GetGearInfoHandle(gears[i].iHandle).LvLogic);
				// The next touch shows after the level-up effect.
				Wait(game, () => overlay.Find("TT3").gameObject.activeSelf, "the gear level's last touch", 200);
				Tap(overlay, 3);
			}

			Wait(game, () => game.State.TutorialSteps.Contains(4), "step 4 told");
			Assert.Equal(5, game.State.Player.Tutorial);
			for (int i = 0; i < 3; i++)
				Assert.Equal(2, game.State.Gear(gears[i].iHandle).Lv);
			Assert.True(UIMng.SELF.GearLevelTutorialObject == null);
		}
	}

	/// <summary>
	/// Step 5 starts the first venture again; nine seconds into the fight the game pauses on the
	/// player skill, whose touch goes on. Once the result is closed the step's end tells the server.
	/// </summary>
	[Fact]
	public void PlayerSkillStepPausesTheVentureOnThePlayerSkillAndTellsTheServer()
	{
		using (GameStart game = new GameStart())
		{
			SetAtStep(game, NewTutorialMng.TUTORIAL_STEP.USE_PLAYERSKILL);
			game.Login();
			StartStep(NewTutorialMng.TUTORIAL_STEP.USE_PLAYERSKILL);

			Transform overlay = UIMng.SELF.PlayerSkillTutorialObject.transform;
			Tap(overlay, 0);
			// The venture screen tells the tutorial it is up, which shows the next touch.
			Wait(game, () => GameStart.Find<PanelVentureEx>() != null && overlay.Find("TT1").gameObject.activeSelf, "the venture screen and its touch");
			Tap(overlay, 1);
			Tap(overlay, 2);

			// The battle's start clears the screens; the tutorial builds its overlay again in it.
			Wait(game, () => Time.timeScale == 0f && UIMng.SELF.PlayerSkillTutorialObject != null
				&& UIMng.SELF.PlayerSkillTutorialObject.transform.Find("TT3").gameObject.activeSelf, "the pause on the player skill", 60 * 60);
			Assert.True(GuardMng.RunningPack());
			Tap(UIMng.SELF.PlayerSkillTutorialObject.transform, 3);
			Assert.Equal(1f, Time.timeScale);
			// The touch opened the first player skill's floor picker.
			Assert.True(UIMng.SELF.UserSkillPanelObject.transform.Find("TopUserSkillButton1/Select").gameObject.activeSelf);

			Wait(game, () => GameStart.Find<PanelResultEx>() != null && GameStart.Find<PanelResultEx>().m_TutorialBtn.activeSelf, "the result with its tutorial button", 60 * 300);
			GameStart.Click(GameStart.Find<PanelResultEx>().m_TutorialBtn.transform);
			Wait(game, () => game.State.TutorialSteps.Contains(5), "step 5 told");
			Assert.Equal(6, game.State.Player.Tutorial);
			Assert.True(UIMng.SELF.PlayerSkillTutorialObject == null);
		}
	}

	/// <summary>
	/// Step 6 on the first hero on the top floor: its hero menu, its level panel, the auto
	/// level-up, whose full bar ends the step (told to the server); the last touch closes the panel.
	/// </summary>
	[Fact]
	public void HeroGrowStepRunsTheFirstHerosAutoLevelUpAndTellsTheServer()
	{
		using (GameStart game = new GameStart())
		{
			SetAtStep(game, NewTutorialMng.TUTORIAL_STEP.HERO_GROW);
			game.Login();
			StartStep(NewTutorialMng.TUTORIAL_STEP.HERO_GROW);

			Transform overlay = UIMng.SELF.HeroGrowTutorialObject.transform;
			Tap(overlay, 0);
			Tap(overlay, 1);
			Wait(game, () => UIMng.SELF.GetUI(UIMng.PANEL_HERO_MANAGE) != null, "the hero's level panel", 0);
			Tap(overlay, 2);
			Wait(game, () => game.State.TutorialSteps.Contains(6) && overlay.Find("TT3").gameObject.activeSelf, "step 6 told and the last touch");
			Assert.Equal(7, game.State.Player.Tutorial);
			Tap(overlay, 3);
			Assert.True(UIMng.SELF.GetUI(UIMng.PANEL_HERO_MANAGE) == null);
			Assert.True(UIMng.SELF.HeroGrowTutorialObject == null);
			Assert.Equal((int)NewTutorialMng.TUTORIAL_STEP.HERO_GACHA, NewTutorialMng.m_nTutorialStep);
		}
	}

	/// <summary>
	/// Step 7 draws one hero with BP in the shop's hero tab; closing the shop ends the step.
	/// </summary>
	[Fact]
	public void HeroGachaStepDrawsAHeroAndTellsTheServer()
	{
		using (GameStart game = new GameStart())
		{
			SetAtStep(game, NewTutorialMng.TUTORIAL_STEP.HERO_GACHA);
			int heroes = game.State.Heroes.Count, bp = game.State.Player.Bp;
			game.Login();
			StartStep(NewTutorialMng.TUTORIAL_STEP.HERO_GACHA);

			Transform overlay = UIMng.SELF.HeroGachaTutorialObject.transform;
			Tap(overlay, 0);
			Assert.True(UIMng.SELF.GetUI(UIMng.PANEL_STORE_SHOP) != null);
			Tap(overlay, 1);
			Wait(game, () => HeroMng.GetInstance().GetHeroList().Count == heroes + 1, "the drawn hero");
			Assert.Equal(heroes + 1, game.State.Heroes.Count);
			Assert.Equal(bp - game.State.Catalog.HeroPickBp, game.State.Player.Bp);
			Tap(overlay, 2);

			Wait(game, () => game.State.TutorialSteps.Contains(7), "step 7 told");
			Assert.Equal(8, game.State.Player.Tutorial);
			Assert.True(UIMng.SELF.GetUI(UIMng.PANEL_STORE_SHOP) == null);
			Assert.True(UIMng.SELF.HeroGachaTutorialObject == null);
		}
	}

	/// <summary>
	/// Step 8 builds a floor with gold from the building menu; the build ends the step, and with it
	/// the tutorials open at level 1.
	/// </summary>
	[Fact]
	public void AddFloorStepBuildsAFloorAndTellsTheServer()
	{
		using (GameStart game = new GameStart())
		{
			SetAtStep(game, NewTutorialMng.TUTORIAL_STEP.ADD_FLOOR);
			int gold = game.State.Player.Gold;
			game.Login();
			StartStep(NewTutorialMng.TUTORIAL_STEP.ADD_FLOOR);

			Transform overlay = UIMng.SELF.AddFloorTutorialObject.transform;
			Tap(overlay, 0);
			Tap(overlay, 1);

			Wait(game, () => game.State.TutorialSteps.Contains(8) && game.State.HasFloor(5), "step 8 told and the floor built");
			Assert.Equal(9, game.State.Player.Tutorial);
			// The second built floor costs twice the first.
			Assert.Equal(gold - 2 * game.State.Catalog.FloorGold, game.State.Player.Gold);
			Wait(game, () => Floor.GetTopFloor().GetFloorIndex() == 5, "the new top floor");
			Assert.True(UIMng.SELF.AddFloorTutorialObject == null);
			// No tutorial is open at level 1 after this one.
			Assert.False(NewTutorialMng.bRunning);
		}
	}
}
