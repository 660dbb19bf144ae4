namespace REFERSKILL
{
	/// <summary>
	/// What a skill changes. Each value names the Skill* effect that ISkillButton puts on a target
	/// (ISkillButton.GetEffectType); DAMAGE and RATIODAMAGE hit at once, as an amount and as a
	/// percentage of the target's maximum HP.
	/// </summary>
	public enum DEST
	{
		HP = 0,
		ATKHP,
		SPEED,
		ATKSPEED,
		ATK,
		SPELL,
		HIT,
		ATKHIT,
		CRIT,
		DODGE,
		DEF,
		SPELLDEF,
		DEFGEAR,
		DEFHERO,
		DEFTYPE,
		STATUS,
		DAMAGE,
		RATIODAMAGE,
		DOT,
		STUN,
		STUNHIT,
		ICEWALL,
		SILENCE,
		SHIELD,
		RETURN,
		RAMPAGE,
		TRANSFORM,
		WIDEN,
	}
}
