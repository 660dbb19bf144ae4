/// <summary>
/// The attack choices of the invade screen kept between screens: the chosen target and the support
/// player with the hero he lends. AttackSupportUI fills them when the player starts an attack
/// (PanelInvade keeps its own copies); StaticTable clears them on logout.
/// </summary>
public static class AttackSelectUI
{
	public static int m_nInvasionPlayerKey = 0;
	public static int m_nSupportPlayerKey = 0;
	public static AttackSupportUI.SupportItem m_nSupportPlayer = new AttackSupportUI.SupportItem();
	public static bool m_IsInvasionEnd = false;
}
