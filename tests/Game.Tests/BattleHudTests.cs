extern alias server;
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameStart;

/// <summary>
/// The battle HUD of a venture fight (job 60): the player's skill buttons, a hero's skill button and
/// the speed toggle, through the buttons the player taps; the support step of an attack with a
/// rented or lent hero (job 50); friend gifts in the gift box (job 35).
/// </summary>
public class BattleHudTests
{
	/// <summary>Venture 3 (its boss makes the fight last) from the chapter map, up to the fight's HUD.</summary>
	static void StartVenture(GameStart game)
	{
		game.State.Clears.Add(new server::GameServer.ClearState { Id = 2, Mode = 0 });
		PanelMainPage page = game.Login();
		GameStart.Click(page.transform.Find("PanelButtons/Button_Venture"));
		Wait(() => Shown<VentureImageItem>() != null, "the chapter map");
		GameStart.Click(Shown<VentureImageItem>().transform.Find("3"));
		Wait(() => Shown<PanelVentureInfo>() != null, "the venture info");
		GameStart.Click(Shown<PanelVentureInfo>().transform.Find("Button_OK"));
		Wait(() => Shown<FightMenu>() != null && Shown<FightMenu>().transform.Find("GiveUpButton").gameObject.activeSelf, "the fight");
	}

	/// <summary>The fight runs to its result screen, which ends the venture's run (a later test
	/// finds no fight going on).</summary>
	static void FightEnds()
	{
		Wait(() => Shown<PanelResultEx>() != null && !GuardMng.RunningPack(), "the result screen", BATTLE_FRAMES);
	}

	[Fact]
	public void UserSkillOnAFloorHurtsItsMonsters()
	{
		using (GameStart game = new GameStart())
		{
			StartVenture(game);
			// Hero 4 on the base floor holds user skill 2001 (a tenth of the HP of every monster on a floor).
			UserSkillButton button = Shown<UserSkillPanel>().transform.Find("TopUserSkillButton1").GetComponent<UserSkillButton>();
			Assert.Equal(2001, HeroMng.GetInstance().GetHeroInfoHandle(4).iUserSkillID);
			Assert.Equal(4, button.m_MasterGO.GetComponent<CHero>().GetHeroData().iHandle);
			Assert.False(Shown<UserSkillPanel>().transform.Find("TopUserSkillButton2").gameObject.activeSelf);
			Wait(() => button.m_bReadySkill, "the user skill ready", BATTLE_FRAMES);
			Floor floor = null;
			Wait(() => (floor = Floor.instances.FirstOrDefault(f => f.GetEnemyList().Any(m => !m.IsDeath()))) != null, "a floor with a monster on it");
			IMover monster = floor.GetEnemyList().First(m => !m.IsDeath());
			float hp = monster.GetHP();

			GameStart.Click(button.transform);
			Transform mark = floor.transform.Find("Range");
			Assert.True(mark.gameObject.activeSelf);
			GameStart.Click(mark.Find("Background"));
			Assert.False(mark.gameObject.activeSelf);
			Assert.False(button.m_bReadySkill);
			Assert.True(button.IsCoolTimeRunning());
			Wait(() => monster.GetHP() <= hp - monster.GetMaxHP() * 0.1f + 0.01f, "the monster hurt by a tenth of its HP", 60);
			FightEnds();
		}
	}

	[Fact]
	public void HeroSkillCountsDownAndFiresWhileTheHeroFights()
	{
		using (GameStart game = new GameStart())
		{
			// Hero 3 on floor 5, where the monsters come in, holds skill 1103 (12 s cool time); its
			// button follows it.
			StartVenture(game);
			DockSkillButton button = UnityEngine.Object.FindObjectsOfType<DockSkillButton>()
				.First(b => b.m_MasterGO != null && b.m_MasterGO.GetComponent<CHero>().GetHeroData().iHandle == 3);
			Assert.True(button.IsCoolTimeRunning());
			Assert.False(button.GetComponent<UIButton>().isEnabled);
			Wait(() => button.m_timeText.gameObject.activeSelf && button.m_timeText.text == "5", "the cool time shown counting down", BATTLE_FRAMES);
			int used = Assets.Scripts.OperationLog.battleInfo.hero_skill_count;
			Wait(() => Assets.Scripts.OperationLog.battleInfo.hero_skill_count > used, "the hero using its skill", BATTLE_FRAMES);
			Assert.False(button.m_bReadySkill);
			Assert.True(button.IsCoolTimeRunning());
			FightEnds();
		}
	}

	[Fact]
	public void SpeedToggleStepsUpToTheLevelsLimitThenBack()
	{
		using (GameStart game = new GameStart())
		{
			StartVenture(game);
			// The warning of a monster at the first guard floor belongs to normal games only.
			Assert.False(Shown<FightMenu>().transform.Find("Button_Warning").gameObject.activeSelf);
			// A level 10 player without VIP may go up to step 2 (x1.3).
			FrequenceButton speed = Shown<FightMenu>().transform.Find("FrequenceButton").GetComponent<FrequenceButton>();
			UISlicedSprite sprite = speed.transform.Find("Background").GetComponent<UISlicedSprite>();
			string key = ServerMng.SELF.ServerName + "_" + PlayerData.CURRENTPLAYER.UserID + "Frequence";
			Assert.Equal(1f, Time.timeScale);
			GameStart.Click(speed.transform);
			Assert.Equal(1.3f, Time.timeScale);
			Assert.Equal("Frequence2x", sprite.spriteName);
			Assert.Equal(2f, PlayerPrefs.GetFloat(key));
			GameStart.Click(speed.transform);
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal("Frequence1x", sprite.spriteName);
			Assert.Equal(1f, PlayerPrefs.GetFloat(key));
			Assert.Equal("At level 15 the battle speed goes up to x3.", Shown<PanelPopupText>().transform.Find("Label").GetComponent<UILabel>().text);
			FightEnds();
		}
	}

	/// <summary>The monsters' gold and food the player picks up in a venture won are paid with its reward.</summary>
	[Fact]
	public void PickedDropsArePaidWithTheVentureWon()
	{
		using (GameStart game = new GameStart())
		{
			int gold = game.State.Player.Gold, food = game.State.Player.Food;
			StartVenture(game);
			// Each drop tapped as it falls (the boss drops both).
			Wait(() =>
			{
				foreach (DropResourceItem drop in UnityEngine.Object.FindObjectsOfType<DropResourceItem>())
					GameStart.Click(drop.transform);
				return Shown<PanelResultEx>() != null && !GuardMng.RunningPack();
			}, "the result screen", BATTLE_FRAMES);
			// Venture 3 pays 200 of each; the drops come on top, and the result counts them in.
			Assert.True(game.State.Player.Gold - gold > 200 && game.State.Player.Food - food > 200);
			PanelResultEx result = Shown<PanelResultEx>();
			Wait(() => result.m_GoldLabel.text == "+" + (game.State.Player.Gold - gold) && result.m_FoodLabel.text == "+" + (game.State.Player.Food - food), "the drops on the result screen");
		}
	}

	/// <summary>Holding the base floor's user skill slot shows what the skill of the hero placed
	/// there does.</summary>
	[Fact]
	public void HoldingTheBaseFloorsUserSkillShowsItsInfo()
	{
		using (GameStart game = new GameStart())
		{
			game.Login();
			FloorUserSkill slot = Floor.GetFloorByStair(Floor.BASE_FLOOR_COUNT).transform.Find("UserSkillButton1").GetComponent<FloorUserSkill>();
			// The finger held on the slot for more than half a second.
			TouchScreen.Press(slot.gameObject, true);
			Wait(() => Shown<PanelUserSkillInfo>() != null, "the skill info", 120);
			TouchScreen.Press(slot.gameObject, false);
			Transform info = Shown<PanelUserSkillInfo>().transform;
			Assert.Equal("Meteor", info.Find("Panel_Info/Label_SkillName").GetComponent<UILabel>().text);
			Assert.StartsWith("Lv1/", info.Find("Panel_Info/Label_Lv").GetComponent<UILabel>().text);
			GameStart.Click(info.Find("Button_Close"));
			Wait(() => Shown<PanelUserSkillInfo>() == null, "the skill info closed", 2);
		}
	}

	/// <summary>The support step of an attack on the first dungeon, hero 5 in the first slot.</summary>
	static AttackSupportUI AttackSupport(GameStart game)
	{
		PanelMainPage page = game.Login();
		GameStart.Click(page.transform.Find("PanelButtons/Button_Invade"));
		Wait(() => Shown<PanelInvade>() != null, "the invasion screen");
		GameStart.Click(Shown<PanelInvade>().transform.Find("BackPanel/Button_PVE"));
		Transform grid = Shown<InvadePvePanel>().transform.Find("VertList/Grid");
		Wait(() => grid.childCount > 0, "the dungeons");
		GameStart.Click(grid.GetChild(0).Find("Button"));
		Wait(() => Shown<PanelAttackBatch>() != null, "the attack slots");
		GameStart.Click(Shown<PanelAttackBatch>().transform.Find("PanelList/Grid/5"));
		Wait(() => game.State.Hero(5).ASlot == 0 && HeroMng.GetInstance().GetHeroInfoHandle(5).iAtkslot == 0, "hero 5 in attack slot 0");
		GameStart.Click(Shown<PanelAttackBatch>().transform.Find("Button_Next"));
		Wait(() => Shown<AttackSupportUI>() != null, "the support heroes");
		return Shown<AttackSupportUI>();
	}

	[Fact]
	public void RentingAHeroFromTheSupportScreenSpendsCrystalsAndAddsTheHero()
	{
		using (GameStart game = new GameStart())
		{
			AttackSupportUI support = AttackSupport(game);
			int cr = game.State.Player.Cr, heroes = game.State.Heroes.Count;
			GameStart.Click(support.transform.Find("Button_Rent"));
			Transform rent = support.transform.Find("PanelRent");
			Wait(() => rent.gameObject.activeSelf, "the rent offer");
			Assert.Equal("72h / 25", rent.Find("Option1/Label").GetComponent<UILabel>().text);
			GameStart.Click(rent.Find("Option1"));
			Assert.False(rent.gameObject.activeSelf);
			HeroRentDetail detail = Shown<HeroRentDetail>();
			Assert.Equal("72h", detail.transform.Find("Label_Time").GetComponent<UILabel>().text);
			GameStart.Click(detail.transform.Find("Button_Rent"));
			Wait(() => Shown<HeroRentDetail>() == null && PlayerData.CURRENTPLAYER.CP == cr - 25, "the rent paid");
			Assert.Equal(cr - 25, game.State.Player.Cr);
			Assert.Equal(heroes + 1, game.State.Heroes.Count);
			server::GameServer.HeroState hero = game.State.Heroes.Last();
			Assert.True(hero.Rent);
			Assert.Equal(104, hero.Id);
			Assert.Equal(72 * 3600, hero.Left);
			Assert.NotNull(HeroMng.GetInstance().GetHeroInfoHandle(hero.Handle));
			Assert.NotNull(Shown<HeroGacha>());
		}
	}

	[Fact]
	public void SupportScreenListsTheFriendsHeroAndShowsItsDetails()
	{
		using (GameStart game = new GameStart())
		{
			AttackSupportUI support = AttackSupport(game);
			// Friends first: Ally (2001) lends the archer, level 10.
			Transform grid = support.transform.Find("PanelList/Grid");
			Wait(() => grid.childCount > 0, "the support rows");
			Transform row = grid.GetChild(0);
			Assert.Equal("Ally", row.Find("Label_Name").GetComponent<UILabel>().text);
			Assert.True(row.Find("Sprite_Friend").gameObject.activeSelf);
			GameStart.Click(row.Find("Button_Info"));
			Transform info = support.transform.Find("PanelHeroInfo");
			Wait(() => info.gameObject.activeSelf, "the lent hero's details");
			Assert.Equal("Lv.10", info.Find("Label_Level").GetComponent<UILabel>().text);
			Assert.Equal("Rally", info.Find("Label_SkillName").GetComponent<UILabel>().text);
			GameStart.Click(row.Find("Button_Select"));
			Assert.True(row.Find("Sprite_Select").gameObject.activeSelf);
		}
	}

	/// <summary>Job 35: the gift box's friend tab lists the greetings of friends; one is taken with
	/// its button, the rest with the take-all button, each giving friendship points.</summary>
	[Fact]
	public void FriendGiftsAreTakenInTheGiftBoxsFriendTab()
	{
		using (GameStart game = new GameStart())
		{
			game.State.Hellos.Add(new server::GameServer.HelloState { Key = 52, From = 2001, Tick = 638700000000000000 });
			PanelMainPage page = game.Login();
			int bp = game.State.Player.Bp, each = game.State.Catalog.HelloBp;
			GiftUI box = ScreenTests.Open<GiftUI>(page, "Button_Gift");
			GameStart.Click(box.transform.Find("PanelBack/Button_Friend"));
			PanelFriendGift tab = Shown<PanelFriendGift>();
			Transform grid = tab.transform.Find("PanelItems/Grid");
			Wait(() => grid.childCount == 2, "the friends' gifts");
			Assert.StartsWith("Ally", grid.Find("51/Label_From").GetComponent<UILabel>().text);

			GameStart.Click(grid.Find("51/Button_Get"));
			Wait(() => grid.childCount == 1 && grid.GetChild(0).name == "52", "the taken gift's row gone");
			Assert.Equal(bp + each, PlayerData.CURRENTPLAYER.BP);
			Assert.Equal(bp + each, game.State.Player.Bp);

			GameStart.Click(tab.transform.Find("Button_All"));
			Wait(() => grid.childCount == 0, "every gift taken");
			Assert.True(tab.transform.Find("Label_Empty").gameObject.activeSelf);
			Assert.Equal(bp + 2 * each, PlayerData.CURRENTPLAYER.BP);
			Assert.Equal(bp + 2 * each, game.State.Player.Bp);
			Assert.Empty(game.State.Hellos);
		}
	}
}
