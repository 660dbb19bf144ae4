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
}
