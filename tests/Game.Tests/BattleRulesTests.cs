using UnityEngine;
using Xunit;

/// <summary>
/// The rules the fights rest on, through the game's own units on the engine stand-in: damage
/// against defence and critical hits, buffs that hold for their time, a guard's reach, and the
/// reward a dying monster leaves.
/// </summary>
[Collection("EngineLoop")]
public class BattleRulesTests
{
	static MoverTable.MoverDB Stats(float hp, float attack, float defence, float critical)
	{
		MoverTable.MoverDB db = new MoverTable.MoverDB();
		db.m_fHP = hp;
		db.m_fAttackPower = attack;
		db.m_fDefensePower = defence;
		db.m_fCriticalrating = critical;
		db.m_fSpeed = 1.0f;
		db.m_AttackType = HeroMng.HERO_DMG_TYPE.Physical;
		return db;
	}

	static T Unit<T>(string name, MoverTable.MoverDB db) where T : IMover
	{
		T unit = new GameObject(name).AddComponent<T>();
		unit.SetMoverData(1, 1, db, 1, 1, 1);
		return unit;
	}

	static void Fresh()
	{
		EngineLoop.Reset();
		GameMng.GAME_TYPE = GAMETYPE.GameType.NORMAL;
		CBaseTree.bLive = true;
		GuardMng.SetRunningPack(false);
	}

	[Fact]
	public void DamageIsCutByDefenceAndRaisedByCritical()
	{
		Fresh();
		CMonster monster = Unit<CMonster>("Monster", Stats(1000, 0, 25, 0));

		// Defence 25 lets 100 / 125 through; a critical hit deals 1.5 times that; damage over
		// time passes defence.
		monster.AddDamage(100, null, false, false);
		Assert.Equal(920f, monster.GetHP(), 3);
		monster.AddDamage(100, null, true, false);
		Assert.Equal(800f, monster.GetHP(), 3);
		monster.AddDamage(100, null, false, true);
		Assert.Equal(700f, monster.GetHP(), 3);

		// A militiaman that always strikes critically hits its target by the same rule.
		CMilitiaMan militia = Unit<CMilitiaMan>("Militia", Stats(500, 50, 0, 100));
		militia.SetTargetObj(monster);
		militia.onANIAttack();
		Assert.Equal(640f, monster.GetHP(), 3);

		// A shield effect takes its share off every hit.
		monster.gameObject.AddComponent<SkillShiled>().Apply(50, 5.0f, null, false, REFERSKILL.VALUE_TYPE.RATE);
		monster.AddDamage(100, null, false, true);
		Assert.Equal(590f, monster.GetHP(), 3);

		// The hit that takes the last HP kills; the dead take no more damage.
		monster.AddDamage(10000, null, false, true);
		Assert.True(monster.IsDeath());
		Assert.Equal(0f, monster.GetHP());
		monster.AddDamage(100, null, false, true);
		Assert.Equal(0f, monster.GetHP());
	}

	[Fact]
	public void BuffsHoldForTheirTimeAndAreTakenBackByHandle()
	{
		Fresh();
		CMonster monster = Unit<CMonster>("Monster", Stats(1000, 100, 0, 0));
		GameObject go = monster.gameObject;

		go.AddComponent<SkillSpeed>().Apply(50, 2.0f, null, false, REFERSKILL.VALUE_TYPE.RATE);
		go.AddComponent<SkillStun>().Apply(0, 0.5f, null, false, REFERSKILL.VALUE_TYPE.RATE);
		go.AddComponent<SkillAttackPower>().Apply(20, 1.0f, null, false, REFERSKILL.VALUE_TYPE.RATE);
		// The stun stops the unit whatever else it carries.
		Assert.Equal(0f, monster.CalcSpeed(), 3);
		Assert.Equal(120f, monster.GetAttackPower(), 3);

		// 40 frames (0.67 s): the stun has gone, and only its own entry with it.
		EngineLoop.Frames(40);
		Assert.Null(go.GetComponent<SkillStun>());
		Assert.Equal(1.5f, monster.CalcSpeed(), 3);
		Assert.Equal(120f, monster.GetAttackPower(), 3);

		EngineLoop.Frames(30);
		Assert.Equal(100f, monster.GetAttackPower(), 3);
		EngineLoop.Frames(60);
		Assert.Equal(1.0f, monster.CalcSpeed(), 3);
		Assert.Null(go.GetComponent<SkillSpeed>());
	}

	[Fact]
	public void StunStopsTheAttackBeatUntilItEnds()
	{
		Fresh();
		CMonster target = Unit<CMonster>("Target", Stats(1000, 0, 0, 0));
		CMilitiaMan militia = Unit<CMilitiaMan>("Militia", Stats(500, 10, 0, 0));
		militia.m_fAttackInterval = 0.5f;
		militia.gameObject.AddComponent<SkillStun>().Apply(0, 1.0f, null, false, REFERSKILL.VALUE_TYPE.RATE);

		militia.SetAction(Action.ActionType.ACTION_ATTACK);
		militia.SetTargetObj(target);
		EngineLoop.Frames(55);
		Assert.Equal(1000f, target.GetHP(), 3);

		// Once the stun is over (at 1 s) the beat runs again: one strike by 1.75 s.
		EngineLoop.Frames(50);
		Assert.Equal(990f, target.GetHP(), 3);
	}

	// The battle's managers with the shipped Model table, and one floor (index 4, facing left)
	// 4 wide around x = 0.
	static Floor BattleFloor()
	{
		new GameObject("ModelMng").AddComponent<ModelMng>().LoadXmlData();
		new GameObject("ObjectMng").AddComponent<ObjectMng>();

		GameObject go = new GameObject("Floor");
		go.SetActive(false);
		Floor floor = go.AddComponent<Floor>();
		floor.m_FloorType = Floor.FloorType.METAL;
		go.GetComponent<BoxCollider>().size = new Vector3(4, 1, 1);
		go.SetActive(true);
		floor.SetFloor(4);
		return floor;
	}

	// A table monster (70001) stopped at x on the floor.
	static CMonster StandingMonster(Floor floor, float x)
	{
		CMonster monster = ObjectMng.GetInstance().AddMonster(70001, 1, 1, 1, 1).GetComponent<CMonster>();
		monster.SetX(x);
		monster.SetAction(Action.ActionType.ACTION_MOVE_STOP);
		return monster;
	}

	[Fact]
	public void GuardStrikesOnlyMonstersWithinItsReach()
	{
		Fresh();
		Floor floor = BattleFloor();
		CMonster near = StandingMonster(floor, -0.6f);
		CMonster far = StandingMonster(floor, 1.5f);
		float full = near.GetMaxHP();

		// Table gear 201 on this prototype is a seal stone: 30 damage at level 1.
		G_Sealstone gear = ObjectMng.GetInstance().AddGear(floor, 1, 201, 1, 0).GetComponent<G_Sealstone>();
		gear.SetPosition(0.0f);
		Assert.Equal(30f, gear.GetGearPower(), 3);

		// Both monsters stand on the floor, so both are in its enemy list.
		EngineLoop.Frame();
		Assert.Equal(2, floor.GetEnemyList().Count);

		// A swing only in a fight; its hit reaches the monster whose half width overlaps the
		// stone's, not the one 1.5 away. Defence 2 takes 30 to 30 * 100 / 102.
		gear.onAttack();
		EngineLoop.Frames(40);
		Assert.Equal(full, near.GetHP(), 3);
		GuardMng.SetRunningPack(true);
		gear.onAttack();
		EngineLoop.Frames(40);
		GuardMng.SetRunningPack(false);
		float dealt = full - near.GetHP();
		Assert.True(System.Math.Abs(dealt - 3000f / 102f) < 0.01f || System.Math.Abs(dealt - 4500f / 102f) < 0.01f, "dealt " + dealt);
		Assert.Equal(far.GetMaxHP(), far.GetHP(), 3);
	}

	[Fact]
	public void DeadMonsterDropsItsRewardAndATapCollectsIt()
	{
		Fresh();
		Floor floor = BattleFloor();
		MoverTable.MoverDB db = Stats(100, 10, 0, 0);
		db.m_iDropGold = 10;
		db.m_iDropRating = 100;
		CMonster monster = StandingMonster(floor, 0.0f);
		monster.SetMoverData(70001, 1, db, 1, 1, 1);
		monster.SetDropCard(new DropMng.Generate.CardData());

		// Cleared away without a fight: no reward.
		CMonster cleared = StandingMonster(floor, 1.0f);
		cleared.SetMoverData(70001, 1, db, 1, 1, 1);
		cleared.ForceDie();
		Assert.False(ObjectMng.GetInstance().IsDropItem());

		// Beaten: its gold (rating 100 means always) and its card lie where it fell.
		monster.AddDamage(1000, null, false, true);
		Assert.True(monster.IsDeath());
		DropResourceItem gold = Object.FindObjectOfType(typeof(DropResourceItem)) as DropResourceItem;
		Assert.NotNull(gold);
		Assert.NotNull(Object.FindObjectOfType(typeof(DropCardItem)));
		Assert.Equal(monster.transform.position.x, gold.transform.position.x, 3);

		// The dead unit leaves the floor's enemies and is switched off after its death time.
		Assert.DoesNotContain(monster, floor.GetEnemyList());
		EngineLoop.Frames(70);
		Assert.False(monster.gameObject.activeSelf);

		// A tap collects the item, the way the item's button message does it.
		ObjectMng.GetInstance().ClickGoldItem(gold.gameObject);
		ObjectMng.GetInstance().ClickDropCardItem((Object.FindObjectOfType(typeof(DropCardItem)) as DropCardItem).gameObject);
		EngineLoop.Frame();
		Assert.False(ObjectMng.GetInstance().IsDropItem());
	}
}
