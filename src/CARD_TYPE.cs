/// <summary>
/// How a HeroCard is shown and which taps it takes (HeroCard.SetCardData).
/// </summary>
public enum CARD_TYPE
{
	NORMAL,
	FRIEND,
	BUTTON,
	TWEEN,
	EVOLUTION,
	DETAIL,
	VENTURE,
	DEPLOY,
	HERO_MANAGE,
	ENCHANT,
	HERO_ITEM,
}
