using System.Collections.Generic;

namespace Assets.Scripts.UI.Main
{
	/// <summary>
	/// Cache of floor building costs by floor number, cleared on restart.
	/// </summary>
	public static class BuildingCostData
	{
		private static Dictionary<int, int> m_Cost = new Dictionary<int, int>();

		public static void Clear()
		{
			m_Cost.Clear();
		}
	}
}
