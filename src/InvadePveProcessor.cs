using System.Collections;

/// <summary>
/// The end of a PVE invasion: the server's verdict on the reported fight.
/// </summary>
public class InvadePveProcessor : GeneralProcessor
{
	protected override void InitProtocolMap()
	{
		m_ProtocolMap["SC_INVADE_PVE_RESULT"] = ON_SC_INVADE_PVE_RESULT;
	}

	/// <summary>
	/// The kept result packet is dropped; GOLD, FOOD and RP totals, when sent, are taken and LVUP
	/// ("True") flags a level-up for the main screen. The result screen shows WIN and the gold and
	/// food taken (EGOLD, EFOOD); closing it goes home as after an invasion.
	/// </summary>
	private void ON_SC_INVADE_PVE_RESULT(Hashtable GPakcet)
	{
		EventDispatcher.SELF.Publish("ON_BATTLE_RESULT_BACK");
		PacketLossMng.GetInstance().pk_pve_result = null;
		PlayerData.CURRENTPLAYER.SetProperties(GPakcet, "GOLD", "FOOD", "RP");
		if (GPakcet["LVUP"] != null && GPakcet["LVUP"].ToString().Contains("True"))
			PlayerData.CURRENTPLAYER.EventStatus.IsLevelUp = true;

		// Only a reply with the verdict (WIN) has a result to show.
		if (GPakcet["WIN"] == null)
			return;
		bool bWin = GPakcet["WIN"].ToString().Contains("True");
		UIMng.SELF.PanelResultUI.Play(UIMng.SELF.gameObject, bWin ? "CloseAttackResult_Success" : "CloseAttackResult_Fail", bWin,
			int.Parse(GPakcet["EGOLD"].ToString()), int.Parse(GPakcet["EFOOD"].ToString()), 0, 0, 0, 0, 0, 0, 0, 0, false,
			PanelBattleTop.GetInstance());
	}
}
