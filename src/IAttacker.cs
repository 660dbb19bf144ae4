using UnityEngine;

/// <summary>
/// Anything that deals damage, movers and gears; IMover.AddDamage takes one as the attacker.
/// </summary>
public abstract class IAttacker : MonoBehaviour
{
	public enum AttackerKind
	{
		Hero = 0,
		Monster,
		Gear,
	}

	public abstract AttackerKind GetAttackerKind();

	/// <summary>
	/// Spell damage is reduced by the target's spell defence, any other damage by its defence.
	/// </summary>
	public abstract bool IsSpellAttack();
}
