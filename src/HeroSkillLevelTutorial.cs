/// <summary>
/// Tutorial step HERO_SKILL_LEVEL: TT0 opens the hero list, TT1 opens the first hero's SKILL tab, TT2
/// raises its skill and ends the step.
/// </summary>
public class HeroSkillLevelTutorial : HeroTabTutorial<PanelHeroSkill>
{
	protected override PanelHeroManage.MANAGE_TAB Tab { get { return PanelHeroManage.MANAGE_TAB.SKILL; } }
	protected override int MessageIndex { get { return 101300; } }
}
