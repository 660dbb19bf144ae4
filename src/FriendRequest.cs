/*
 * Shows incoming friend requests in a scrolling list. SetData asks the server for the list and
 * hides the empty-list tip, and SetRequestList rebuilds the local copy and the panel, which then
 * fills each visible row through SetGridData. SetAgree drops one entry and refreshes the panel,
 * while AgreeFriend and ShowInfo look keys up in SocialMng's request list and send packets.
 * InitControl has to run first, since every list change goes through the drag panel it finds.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendRequest : MonoBehaviour 
{
	public GameObject			RequestItem;
	private UIDraggablePanel2	m_DragScript;
	/// <summary>
	/// Request data by key, with m_IndexList holding the same keys in display order, so a row index
	/// maps to a key and the key maps to its data.
	/// </summary>
	private Dictionary<int, SocialMng.FriendData>	m_RequestList = new Dictionary<int, SocialMng.FriendData>();
	private List<int>										m_IndexList = new List<int>();
	private GameObject						m_noTipsObj = null;
	
	public void InitControl()
	{
		m_DragScript = transform.FindChild("PanelItems").GetComponent<UIDraggablePanel2>();
	}
	
	public void SetData()
	{
		CS_MAIL_FRIEND_LIST	packetInfo = new CS_MAIL_FRIEND_LIST();
		ConnectMng.GetInstance().SendPacket(packetInfo, new string[]{"SC_MAIL_FRIEND_LIST"});
		
		ShowNoItemTips(false);
	}
	
	public void SetRequestList(Dictionary<int, SocialMng.FriendData> list)
	{
		ClearList();
		foreach(KeyValuePair<int, SocialMng.FriendData> val in list)
        {
			AddRequestList(val.Key, val.Value);
        }		
		m_DragScript.Init( m_RequestList.Count, new UIDraggablePanel2.ChangeIndexDelegate(this.SetGridData));
		
		ShowNoItemTips(list == null || list.Count == 0);
	}
	
	private void SetGridData(UIListItem item, int index)
	{
		// The row index goes through m_IndexList: with keys added as 7 then 3, row 1 shows key 3,
		// passed on as "3" with its level text, name, table, logout time and login flag.
		item.Target.GetComponent<FriendRequestData>().SetPrefabData	(
								m_IndexList[index].ToString(),
								StringMng.GetInstance().SumString("Lv", m_RequestList[m_IndexList[index]].Level),
								m_RequestList[m_IndexList[index]].Name,
								m_RequestList[m_IndexList[index]].hTable,
								m_RequestList[m_IndexList[index]].strLogoutTime,
								m_RequestList[m_IndexList[index]].isLogin
								);
	}
	
	private void ShowNoItemTips(bool bShow)
	{
		if (bShow == false)
		{
			// Hiding does nothing until the tip has been created by a first show.
			if (m_noTipsObj != null)
				m_noTipsObj.SetActive(false);
			return;
		}
		
		if (bShow == true)
		{
			// 없으면 만들어준다.
			if (m_noTipsObj == null)
				m_noTipsObj = UIMng.SELF.AddNoItemTips(gameObject, StringMng.GetInstance().Get(1297));
			
			m_noTipsObj.SetActive(true);
		}
	}
	
	public void AddRequestList(int key, SocialMng.FriendData data)
	{
		// Dictionary.Add throws on a key it already holds, so a duplicate never reaches
		// m_IndexList.
		m_RequestList.Add(key, data);
		m_IndexList.Add(key);
	}
	
	private void ClearList()
	{
		m_IndexList.Clear();
		m_DragScript.RemoveAll();
		m_RequestList.Clear();
		Util.GetInstance().Optimization();
	}
	
	public void SetAgree(int key, bool bSucc)
	{
		if (m_RequestList.ContainsKey(key) == false)
		{
			Debug.LogError("FriendRequest.SetAgree Not Fount Key : " + key);
		}
		else
		{
			for (int i = 0 ; i < m_IndexList.Count ; i++)
			{
				if (m_IndexList[i] == key)
				{
					// Keys are unique in the dictionary, so at most one slot matches. The panel is
					// re-sized to the remaining count, or, when none remain, emptied with the tip
					// shown and the method left before the dictionary removal below.
					m_IndexList.RemoveAt(i);
					if (m_IndexList.Count == 0)
					{
						m_DragScript.RemoveAll();
						
						ShowNoItemTips(true);
						
						return;
					}
					else
					{
						m_DragScript.Init( m_IndexList.Count, new UIDraggablePanel2.ChangeIndexDelegate(this.SetGridData));
					}
				}
			}
			m_RequestList.Remove(key);
		}		
		
		ShowNoItemTips(m_RequestList.Count == 0);
	}
	
	public void AgreeFriend(int key, bool bAgree)
	{
		// Looks the key up in SocialMng's request list rather than the local copy. Agreeing and
		// refusing send the same packet, told apart by bAgree.
		Dictionary<int, SocialMng.FriendData> list = SocialMng.GetInstance().GetRequestList();
		if (list.ContainsKey(key) == false)
		{
			Debug.LogError("FriendRequest.AgreeFriend Not Fount Key : " + key);
		}
		else
		{
			SocialMng.FriendData data = list[key];
			
			CS_FRIEND_OK_NO packetInfo = new CS_FRIEND_OK_NO(data.MailKey, data.FriendKey, data.Name, data.Level, bAgree);
			ConnectMng.GetInstance().SendPacket(packetInfo, new string[]{"SC_FRIEND_OK_NO"});
		}
	}
	
	public void ShowInfo(int key)
	{
		Dictionary<int, SocialMng.FriendData> list = SocialMng.GetInstance().GetRequestList();

		if (list.ContainsKey(key) == false)
		{
			Debug.LogError("FriendRequest.ShowInfo Not Fount Key : " + key);
		}
		else
		{
			// A zero HeroHandle means there is no hero to fetch, so a message is shown instead of
			// sending CS_FRIENDHERO.
			if (list[key].HeroHandle == 0)
			{
				MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1300));
				return;
			}
			
			CS_FRIENDHERO packetInfo = new CS_FRIENDHERO(list[key].HeroHandle);
			ConnectMng.GetInstance().SendPacket(packetInfo, new string[]{"SC_FRIENDHERO"});
		}
	}
}
