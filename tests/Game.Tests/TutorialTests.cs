using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	/// <summary>
	/// A new account: nickname, intro story (tutorial step 0), then the first tutorial, which puts
	/// three gears on the top floor. The server is told each step as it ends.
	/// </summary>
	[Fact]
	public void NewAccountRunsItsFirstTutorialAndTellsTheServerEachStep()
	{
		using (GameStart game = new GameStart())
		{
			game.State.Player.Created = false;
			game.State.Player.Lv = 1;
			game.State.Player.Tutorial = 0;
			game.State.TutorialSteps.Clear();
			// One built floor above the base floors, nothing on it; every gear in the bag.
			game.State.Floors.RemoveAll(f => f.Floor != 4);
			foreach (var gear in game.State.Gears)
			{
				gear.Floor = 255;
				gear.Pos = 0;
			}
			foreach (var hero in game.State.Heroes)
				hero.Floor = -1;

			Assert.True(GameStart.RunUntil(() => GameStart.Find<Title>() != null && ServerMng.SELF.ServerList.Count > 0));
			Title title = GameStart.Find<Title>();
			GameStart.Click(title.transform.Find("PanelServer/Button_Start"));
			Assert.True(GameStart.RunUntil(() => title.transform.Find("PanelNick").gameObject.activeInHierarchy));
			// The server proposes a nickname, and another at a tap on Random.
			UILabel nick = title.transform.Find("PanelNick/Label_Nick").GetComponent<UILabel>();
			Assert.True(GameStart.RunUntil(() => nick.text != ""));
			string proposed = nick.text;
			GameStart.Click(title.transform.Find("PanelNick/Button_Random"));
			Assert.True(GameStart.RunUntil(() => nick.text != proposed));
			title.SetNickName("Newcomer");
			GameStart.Click(title.transform.Find("PanelNick/Button_OK"));

			// The intro story: each tap on the dialogue shows the next line.
			Assert.True(GameStart.RunUntil(() => DialogueMng.GetInstance() != null && UIMng.SELF.PanelDialogueObject != null));
			Assert.False(NewTutorialMng.bRunning);
			int taps = 0;
			while (DialogueMng.GetInstance() != null && taps < 20)
			{
				GameStart.Click(UIMng.SELF.PanelDialogueObject.transform.Find("Button"));
				taps++;
				GameStart.RunUntil(() => false, 2);
			}
			Assert.Equal(5, taps);

			// Step 0 is told; the first tutorial offers itself with its start dialog.
			Assert.True(GameStart.RunUntil(() => game.State.TutorialSteps.Contains(0) && UIMng.SELF.PanelTutorialStartObject != null));
			Assert.Equal(1, game.State.Player.Tutorial);
			Assert.True(NewTutorialMng.bRunning);
			Assert.Equal((int)NewTutorialMng.TUTORIAL_STEP.ADD_GEAR, NewTutorialMng.m_nTutorialStep);
			GameStart.Click(UIMng.SELF.PanelTutorialStartObject.transform.Find("Button_OK"));
			GameStart.RunUntil(() => false, 2);
			Assert.True(UIMng.SELF.PanelTutorialStartObject == null);

			// Each of the first three gears: added at the top floor, then set there.
			Transform overlay = UIMng.SELF.AddGearTutorialObject.transform;
			List<GearMng.GearData> gears = new List<GearMng.GearData>(GearMng.GetInstance().GetGearList());
			Floor top = Floor.GetTopFloor();
			// The new character's base-floor hero, whose player skill step 5 taps, fills the floor's first skill slot.
			Assert.Equal("1f", Floor.GetFloorByStair(Floor.BASE_FLOOR_COUNT).transform.Find("UserSkillButton1/Range").GetComponent<UILabel>().text);
			for (int i = 0; i < 3; i++)
			{
				Assert.True(overlay.Find("TT0").gameObject.activeSelf);
				GameStart.Click(overlay.Find("TT0/Button"));
				GameStart.RunUntil(() => false, 2);
				Assert.True(overlay.Find("TT1").gameObject.activeSelf);
				GameStart.Click(overlay.Find("TT1/Button"));
				GameStart.RunUntil(() => false, 2);
				Assert.Equal(top.GetFloorIndex(), GearMng.GetInstance().GetGearInfoHandle(gears[i].iHandle).iFloorIndex);
				// Where it stands, as every gear's position, in units (a floor built again puts it there).
				Assert.Equal(top.GetGear(gears[i].iHandle).transform.position.x, GearMng.GetInstance().GetGearInfoHandle(gears[i].iHandle).fGearPos, 3);
			}

			// Its end tells the server step 1 with the three gears (the server sets them after the step), and the next step shows.
			Assert.True(GameStart.RunUntil(() => game.State.TutorialSteps.Contains(1) && game.State.Gear(gears[2].iHandle).Floor == top.GetFloorIndex()));
			Assert.Equal(2, game.State.Player.Tutorial);
			for (int i = 0; i < 3; i++)
				Assert.Equal(top.GetFloorIndex(), game.State.Gear(gears[i].iHandle).Floor);
			Assert.Equal((int)NewTutorialMng.TUTORIAL_STEP.HERO_SUMMON, NewTutorialMng.m_nTutorialStep);
			Assert.True(UIMng.SELF.AddGearTutorialObject == null);
			Assert.True(UIMng.SELF.HeroSummonTutorialObject != null);
		}
	}
}
