using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TutorialStepsTests
{
	/// <summary>
	/// The account as the first tutorial leaves it: level 1, steps 0 and 1 told, three gears on the
	/// one built floor, no hero on a floor.
	/// </summary>
	static void SetAfterAddGear(GameStart game)
	{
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
		foreach (var hero in game.State.Heroes)
			hero.Floor = -1;
	}

	/// <summary>The start-up queue's start dialog for the open step, then its OK button.</summary>
	static void StartStep(NewTutorialMng.TUTORIAL_STEP step)
	{
		Assert.True(GameStart.RunUntil(() => UIMng.SELF.PanelTutorialStartObject != null));
		Assert.True(NewTutorialMng.bRunning);
		Assert.Equal((int)step, NewTutorialMng.m_nTutorialStep);
		// Its OK button (the prefab names the handler; TutorialStart does not set it).
		UIMng.SELF.PanelTutorialStartObject.SendMessage("OnOk");
		GameStart.RunUntil(() => false, 2);
	}

	static void Tap(Transform overlay, int touch)
	{
		Assert.True(overlay.Find("TT" + touch).gameObject.activeSelf);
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
			Assert.Contains(game.State.Heroes, h => h.Floor == 4);
			Assert.True(GameStart.RunUntil(() => UIMng.SELF.PanelDeployObject == null));
			Assert.True(UIMng.SELF.HeroSummonTutorialObject == null);
		}
	}
}
