/// <summary>
/// Tutorial step HERO_EVOL: TT0 opens the hero list, TT1 opens the first hero's EVOLUTION tab, TT2
/// evolves it (at this step the hero list puts the heroes that can evolve first) and ends the step.
/// </summary>
public class HeroEvolTutorial : HeroTabTutorial<PanelHeroEvolution>
{
	protected override PanelHeroManage.MANAGE_TAB Tab { get { return PanelHeroManage.MANAGE_TAB.EVOLUTION; } }
	protected override int MessageIndex { get { return 101400; } }
}
