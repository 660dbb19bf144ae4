using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Friend tab of the gift box (GiftUI): friendship gifts ("hello") sent by friends and attack
/// supporters. The list comes with SC_HELLO_INFO (through GiftUI into GiftTable's BP list); each
/// gift is taken with CS_GET_HELLO, or all at once with CS_GET_HELLO_ALL. The neighbour of
/// PanelGift.
/// </summary>
public class PanelFriendGift : GeneralBehaviour
{
	private Transform m_Grid;
	private GameObject m_ItemTemplate;

	// Gifts on show, oldest first, and their rows by gift key.
	private List<GiftTable.BpGiftBox> m_GiftList = new List<GiftTable.BpGiftBox>();
	private Dictionary<int, GameObject> m_RowList = new Dictionary<int, GameObject>();

	void Awake()
	{
		AddProtocolListener("SC_GET_HELLO", OnGetHello);
		AddProtocolListener("SC_GET_HELLO_ALL", OnGetHelloAll);
	}

	/// <summary>
	/// With request true the list is asked from the server; with false it is built from what
	/// GiftTable already holds.
	/// </summary>
	public void InitControl(bool request)
	{
		m_Grid = transform.FindChild("PanelItems").FindChild("Grid");
		m_ItemTemplate = transform.FindChild("Template").FindChild("Item").gameObject;
		transform.FindChild("Template").gameObject.SetActive(false);

		Transform all = transform.FindChild("Button_All");
		all.GetComponent<UIButtonMessage>().target = gameObject;
		all.GetComponent<UIButtonMessage>().functionName = "OnGetAll";
		all.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1978);

		if (request)
		{
			CS_HELLO_INFO packet = new CS_HELLO_INFO();
			ConnectMng.GetInstance().SendPacket(packet, new string[] { StringTable.SC_HELLO_INFO });
		}
		else
		{
			AddGiftList();
		}
	}

	/// <summary>
	/// Takes the gifts GiftTable collected into this list; keys already listed are skipped.
	/// </summary>
	public void AddGiftList()
	{
		// Before InitControl the gifts wait in GiftTable; InitControl draws them.
		if (m_Grid == null)
			return;
		List<GiftTable.BpGiftBox> newList = GiftTable.GetInstance().GetBpGiftList();
		foreach (GiftTable.BpGiftBox gift in newList)
		{
			if (m_RowList.ContainsKey(gift.key))
				continue;

			m_GiftList.Add(gift);
			m_RowList.Add(gift.key, AddRow(gift));
		}
		GiftTable.GetInstance().RemoveBpGiftList();

		RefreshList();
	}

	private GameObject AddRow(GiftTable.BpGiftBox gift)
	{
		GameObject row = NGUITools.AddChild(m_Grid.gameObject, m_ItemTemplate);
		row.SetActive(true);
		row.name = gift.key.ToString();

		string from = gift.config != null && gift.config.m_fromLabel != null ? gift.config.m_fromLabel : string.Empty;
		row.transform.FindChild("Label_From").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(gift.playerID, " ", from);
		row.transform.FindChild("Label_Count").GetComponent<UILabel>().text = StringMng.GetInstance().SumString("x", gift.itemCount);
		row.transform.FindChild("Label_Time").GetComponent<UILabel>().text = gift.strTime;
		if (gift.config != null)
			row.transform.FindChild("Sprite_Item").GetComponent<UISprite>().spriteName = gift.config.m_iconName;

		Transform get = row.transform.FindChild("Button_Get");
		get.GetComponent<UIButtonMessage>().target = gameObject;
		get.GetComponent<UIButtonMessage>().functionName = "OnGet";
		get.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1330);
		return row;
	}

	private void RefreshList()
	{
		m_Grid.GetComponent<UIGrid>().repositionNow = true;
		transform.FindChild("Label_Empty").gameObject.SetActive(m_GiftList.Count == 0);
		transform.FindChild("Button_All").gameObject.SetActive(m_GiftList.Count > 0);
	}

	/// <summary>
	/// The button sends itself; its row is named after the gift key.
	/// </summary>
	void OnGet(GameObject button)
	{
		CS_GET_HELLO packet = new CS_GET_HELLO(int.Parse(button.transform.parent.name));
		ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_GET_HELLO" });
	}

	void OnGetAll()
	{
		if (m_GiftList.Count == 0)
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1320));
			return;
		}
		CS_GET_HELLO_ALL packet = new CS_GET_HELLO_ALL();
		ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_GET_HELLO_ALL" });
	}

	/// <summary>
	/// KEY is the gift taken and BP the friendship points it gave.
	/// </summary>
	private void OnGetHello(Hashtable packet)
	{
		PlayerData.CURRENTPLAYER.AddBP(int.Parse(packet["BP"].ToString()));
		UIMng.SELF.UseGiftBox(int.Parse(packet["KEY"].ToString()));
	}

	/// <summary>
	/// COUNT gifts were taken, oldest first, giving BP points in all.
	/// </summary>
	private void OnGetHelloAll(Hashtable packet)
	{
		PlayerData.CURRENTPLAYER.AddBP(int.Parse(packet["BP"].ToString()));

		int count = int.Parse(packet["COUNT"].ToString());
		ArrayList useKeys = new ArrayList();
		for (int i = 0; i < count && i < m_GiftList.Count; i++)
			useKeys.Add(m_GiftList[i].key);
		UIMng.SELF.GetAllGiftBox(useKeys);
	}

	public void RemoveItem(int giftKey)
	{
		GameObject row;
		if (!m_RowList.TryGetValue(giftKey, out row))
			return;

		m_RowList.Remove(giftKey);
		m_GiftList.RemoveAll(delegate(GiftTable.BpGiftBox gift) { return gift.key == giftKey; });
		NGUITools.Destroy(row);

		if (m_GiftList.Count == 0)
			NewMng.SELF.SetNew(NewMng.Type.Gift_Friend, 0);
		RefreshList();
	}

	/// <summary>
	/// Only the gifts named in useKeys were taken; the others stay listed.
	/// </summary>
	public void RemoveAllGift(ArrayList useKeys)
	{
		foreach (object key in useKeys)
			RemoveItem(int.Parse(key.ToString()));
	}

	/// <summary>
	/// Forgets the list when the gift box closes, so the next opening asks the server again.
	/// </summary>
	public void ClearData()
	{
		GiftTable.GetInstance().RemoveBpGiftList();
		m_GiftList.Clear();
		foreach (GameObject row in m_RowList.Values)
			NGUITools.Destroy(row);
		m_RowList.Clear();
	}
}
