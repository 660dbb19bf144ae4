/// <summary>
/// Tutorial step HERO_ENCHANT: TT0 opens the hero list, TT1 opens the first hero's ENCHANT tab, TT2
/// enchants it with the enchant item (the tutorial's item mode) and ends the step.
/// </summary>
public class HeroEnchantTutorial : HeroTabTutorial<PanelHeroEnchant>
{
	protected override PanelHeroManage.MANAGE_TAB Tab { get { return PanelHeroManage.MANAGE_TAB.ENCHANT; } }
	protected override int MessageIndex { get { return 101200; } }
}
