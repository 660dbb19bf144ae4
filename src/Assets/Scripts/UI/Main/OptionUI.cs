namespace Assets.Scripts.UI.Main
{
	/// <summary>
	/// Alarm settings chosen on the option screen (PanelOption): whether the player wants to be
	/// told about attacks, friend requests and full resource boxes. All are on until turned off.
	/// </summary>
	public static class OptionUI
	{
		public static bool bAlramAttack = true;
		public static bool bAlramFriend = true;
		public static bool bAlramResource = true;
	}
}
