using UnityEngine;

/// <summary>
/// Floor building menu, opened by UIMng.ShowBuildingMenu once the level and floor checks passed.
/// The two build buttons go to UIMng.OnConstructGold / OnConstructCristal, which close this menu
/// and send CS_MAKEFLOOR through FloorGrid.AddFloor_Packet.
/// </summary>
public class BuildingMenu : MonoBehaviour
{
	public void InitControl()
	{
		// Same count as ShowBuildingMenu: the number of the floor that would be built next,
		// base floors not counted.
		int nNextFloor = Floor.instances.Count - Floor.BASE_FLOOR_COUNT + 1;

		transform.FindChild("Label_Message").GetComponent<UILabel>().text = StringMng.GetInstance().Get(StringID.ASK_IF_BUILD_FLOOR);
		transform.FindChild("Label_Floor").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(nNextFloor, "/", PlayerData.CURRENTPLAYER.GetNextMaxFloor());

		GameObject uiMng = UIMng.SELF.gameObject;
		SetButton(transform.FindChild("Button_Gold"), uiMng, "OnConstructGold");
		SetButton(transform.FindChild("Button_Cristal"), uiMng, "OnConstructCristal");
		SetButton(transform.FindChild("Button_Close"), uiMng, "HideBuildingMenu");

		transform.FindChild("Button_Gold").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(StringID.BUILD_FLOOR);
		transform.FindChild("Button_Cristal").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(StringID.BUILD_FLOOR);
		transform.FindChild("Button_Close").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(StringID.CANCEL_BLANK);
	}

	private void SetButton(Transform button, GameObject target, string functionName)
	{
		button.GetComponent<UIButtonMessage>().target = target;
		button.GetComponent<UIButtonMessage>().functionName = functionName;
	}
}
