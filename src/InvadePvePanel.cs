using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The PVE tab of the invasion screen (child PanelPve of PanelInvade): the dungeons the player can
/// invade, asked from the server each time the tab shows (CS_INVADE_PVE_LIST). A row's attack
/// button hands its dungeon to PanelInvade.OnPveItemSelected, which opens the attack arrange step.
/// </summary>
public class InvadePvePanel : GeneralBehaviour
{
	// Row template; rows are named by their index in m_List.
	public GameObject m_PveItemPrefab;

	private List<InvadePveData> m_List = new List<InvadePveData>();
	private Transform m_Grid;

	void Awake()
	{
		m_Grid = transform.FindChild("VertList").FindChild("Grid");
		m_PveItemPrefab.SetActive(false);
		AddProtocolListener("SC_INVADE_PVE_LIST", new ProtocolHandler(OnPveList));
	}

	public void OnShowPanel()
	{
		ConnectMng.GetInstance().SendPacket(new CS_INVADE_PVE_LIST(), new string[] { "SC_INVADE_PVE_LIST" });
	}

	/// <summary>
	/// SC_INVADE_PVE_LIST: LIST of dungeons, each with ID, NAME, GOLD and FOOD (what a win takes).
	/// </summary>
	private void OnPveList(Hashtable packet)
	{
		m_List.Clear();
		foreach (Hashtable hash in (ArrayList)packet["LIST"])
		{
			InvadePveData data = new InvadePveData();
			data.m_id = int.Parse(hash["ID"].ToString());
			data.m_gold = int.Parse(hash["GOLD"].ToString());
			data.m_food = int.Parse(hash["FOOD"].ToString());
			data.m_config.m_name = hash["NAME"].ToString();
			m_List.Add(data);
		}

		foreach (Transform child in m_Grid)
			Destroy(child.gameObject);
		for (int i = 0; i < m_List.Count; i++)
		{
			GameObject row = NGUITools.AddChild(m_Grid.gameObject, m_PveItemPrefab);
			row.SetActive(true);
			row.name = i.ToString();
			row.transform.FindChild("Label_Name").GetComponent<UILabel>().text = m_List[i].m_config.m_name;
			row.transform.FindChild("Label_Gold").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(m_List[i].m_gold);
			row.transform.FindChild("Label_Food").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(m_List[i].m_food);
			row.transform.FindChild("Button").GetComponent<UIButtonMessage>().target = gameObject;
			row.transform.FindChild("Button").GetComponent<UIButtonMessage>().functionName = "OnAttack";
		}
		m_Grid.GetComponent<UIGrid>().repositionNow = true;
		transform.FindChild("Label_Empty").gameObject.SetActive(m_List.Count == 0);
	}

	/// <summary>
	/// The button sends itself; its row is named by the index.
	/// </summary>
	void OnAttack(GameObject button)
	{
		InvadePveData data = m_List[int.Parse(button.transform.parent.name)];
		transform.parent.GetComponent<PanelInvade>().OnPveItemSelected(data);
	}
}
