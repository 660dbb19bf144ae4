/*
 * Runs the search tab. One scrolling list shows either found or recommended players with
 * SearchItem rows, or the player's own sent requests with RequestedItem rows. Both kinds share
 * m_SearchList and m_IndexList, and SetGridData picks the row component from the template
 * currently set, so the template must be switched together with the contents. Player data is read
 * from SocialMng's show list. Finding by name, fetching random players, sending, cancelling and
 * listing requests go out as packets. SetFindFriend, OnMyRequest, RemoveReqFriend and RemoveList
 * update the list from results passed in.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendSearch : MonoBehaviour 
{
	public GameObject			SearchItem;
	public GameObject			RequestedItem;
	
	private GameObject			m_Input;
	
	private UIDraggablePanel2	m_DragScript;
	
	public const int	RECOMMNAD_BTN	= 0;
	public const int	REQUEST_BTN		= 1;
	public const int 	BTN_MAX			= 2;
	
	/// <summary>
	/// Row data by key, with m_IndexList giving the display order; ClearList empties both together.
	/// </summary>
	private Dictionary<int, SocialMng.FriendData>	m_SearchList = new Dictionary<int, SocialMng.FriendData>();
	private List<int>										m_IndexList = new List<int>();
	
	public void InitControl()
	{
		m_DragScript = transform.FindChild("PanelItems").GetComponent<UIDraggablePanel2>();
		
		m_Input = transform.FindChild("Input").gameObject;
		
		transform.FindChild("Label_Recommand").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1293);
		transform.FindChild("Button_Refresh").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(2013);
		
		transform.FindChild("Button_Refresh").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_Find").GetComponent<UIButtonMessage>().target = gameObject;
	}
	
	public void SetData()
	{
		if( m_SearchList.Count > 0 )
		{
			// OnSearch clears first and reloads from MakeShowList when the find list is not
			// empty.
			OnSearch();	
		}
		//find한 리스트가 있으면
		else if (SocialMng.GetInstance().GetShowList().Count != 0)
		{
			// This branch runs only when the local list is empty, so the show list is copied
			// without clearing first. Only when the show list is empty too does the last branch
			// ask the server for random players.
			foreach(KeyValuePair<int, SocialMng.FriendData> val in SocialMng.GetInstance().GetShowList())
	        {
				AddFindList(val.Key, val.Value);
	        }		
			
			m_DragScript.TemplatePrefab = SearchItem;
			m_DragScript.Init( m_IndexList.Count, new UIDraggablePanel2.ChangeIndexDelegate(SetGridData));
		}
		else
		{
			ClearList();
			OnRefresh();
		}
	}
	
	public int SearchFriendCount()
	{
		return m_SearchList.Count;
	}
	
	/// <summary>
	/// Dictionary.Add throws on a key it already holds, leaving m_IndexList unchanged;
	/// AddRequestList below fills the same collections the same way.
	/// </summary>
	public void AddFindList(int key, SocialMng.FriendData data)
	{
		m_SearchList.Add(key, data);
		m_IndexList.Add(key);
	}
	
	public void AddRequestList(int key, SocialMng.FriendData data)
	{
		m_SearchList.Add(key, data);
		m_IndexList.Add(key);
	}
	
	public void ClearList()
	{
		m_IndexList.Clear();
		m_DragScript.RemoveAll();
		m_SearchList.Clear();
		Util.GetInstance().Optimization();
	}
	
	public void OnFind()
	{
		string strName = m_Input.transform.FindChild("Label").GetComponent<UILabel>().text;
		
		// Searching for one's own nickname, or for a name failing CheckPlayerNameLength, is
		// refused with a message before any packet is sent.
		if (strName.Equals(PlayerData.CURRENTPLAYER.NickName) == true)
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(2127));
			return;
		}
		
		if (Util.CheckPlayerNameLength(strName) == false)
		{
			MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1177));
			
			return;
		}
			
		CS_LOOKFRIEND	packetInfo = new CS_LOOKFRIEND(strName);
		ConnectMng.GetInstance().SendPacket(packetInfo, new string[]{"SC_LOOKFRIEND"});
	}
	
	public void SetFindFriend(int key)
	{
		// Key 0 means no player was found. The message includes the typed name, and the current
		// list is left in place.
		if (key == 0)
		{
			MsgBoxMng.GetInstance().ShowMessageBox(
	StringMng.GetInstance().Get(1295, m_Input.transform.FindChild("Label").GetComponent<UILabel>().text));
		}
		else
		{
			ClearList();
			Dictionary<int, SocialMng.FriendData> dic = SocialMng.GetInstance().GetShowList();
			
			// A key missing from the show list leaves the panel with zero rows, since the list was
			// already cleared above.
			if (dic.ContainsKey(key) == true)
				AddFindList(key, dic[key]);
			else
				Debug.LogError("SetFindFriend.SetFindFriend Not Found Key : " + key);
			
			m_DragScript.TemplatePrefab = SearchItem;
			m_DragScript.Init( m_IndexList.Count, new UIDraggablePanel2.ChangeIndexDelegate(SetGridData));
		}
	}
	
	public void SetFindFriend(bool bFind)
	{
		if (bFind == false)
		{
			MsgBoxMng.GetInstance().ShowMessageBox(
	StringMng.GetInstance().Get(1295, m_Input.transform.FindChild("Label").GetComponent<UILabel>().text));
		}
		else
		{			
			// A successful find hides the recommendation label, which OnSearch shows again, and
			// replaces the list with the whole show list.
			transform.FindChild("Label_Recommand").gameObject.SetActive(false);
			Dictionary<int, SocialMng.FriendData> dic = SocialMng.GetInstance().GetShowList();		
			ClearList();
			foreach(KeyValuePair<int, SocialMng.FriendData> val in dic)
	        {
				AddFindList(val.Key, val.Value);
	        }		
			
			m_DragScript.TemplatePrefab = SearchItem;
			m_DragScript.Init( m_IndexList.Count, new UIDraggablePanel2.ChangeIndexDelegate(SetGridData));
		}
	}
	
	public void OnSearch()
	{
		transform.FindChild("Label_Recommand").gameObject.SetActive(true);
		
		// With an empty find list the current rows are kept and only re-shown with the search
		// template.
		if (SocialMng.GetInstance().GetFindListCount() != 0)
		{
			Dictionary<int, SocialMng.FriendData> dic = SocialMng.GetInstance().MakeShowList();		
			ClearList();
			foreach(KeyValuePair<int, SocialMng.FriendData> val in dic)
	        {
				AddFindList(val.Key, val.Value);
	        }		
		}
		
		m_DragScript.TemplatePrefab = SearchItem;
		m_DragScript.Init( m_IndexList.Count, new UIDraggablePanel2.ChangeIndexDelegate(SetGridData));
	}
	
	public void OnRefresh()
	{
		CS_RANDOMFRIENDS	packetInfo = new CS_RANDOMFRIENDS();
		ConnectMng.GetInstance().SendPacket(packetInfo, new string[]{"SC_RANDOMFRIENDS"});
	}
	
	public void OnRequest()
	{
		CS_REQ_FRIEND_LIST	packetInfo = new CS_REQ_FRIEND_LIST();
		ConnectMng.GetInstance().SendPacket(packetInfo, new string[]{"SC_REQ_FRIEND_LIST"});
	}
	
	public void ShowInfo(int key)
	{
		Dictionary<int, SocialMng.FriendData> dic = SocialMng.GetInstance().GetShowList();
		if (dic.ContainsKey(key) == false)
		{
			Debug.LogError("SetFindFriend.ShowInfo Not Found Key : " + key);
		}
		else
		{
			if (dic[key].HeroHandle == 0)
			{
				MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1300));
				return;
			}
			
			CS_FRIENDHERO	packetInfo = new CS_FRIENDHERO(dic[key].HeroHandle);
			ConnectMng.GetInstance().SendPacket(packetInfo, new string[]{"SC_FRIENDHERO"});
		}
	}
	
	// 취소
	public void CancleReqFriend(int key)
	{
		// 우리쪽 리스트에서 그 친구의 key를 찾는다
		Dictionary<int, SocialMng.FriendData> dic = SocialMng.GetInstance().GetShowList();
		if (dic.ContainsKey(key) == false)
		{
			Debug.LogError("SetFindFriend.ShowInfo Not Found Key : " + key);
		}
		else
		{
			// 친구의 key를 서버에 전달한다
			CS_DELETE_FREQ	packetInfo = new CS_DELETE_FREQ(dic[key].FriendKey); 
			// The server gets the FriendKey stored for that entry, not the list key.
			ConnectMng.GetInstance().SendPacket(packetInfo, new string[]{"SC_REMOVE_REQFRIEND"});
		}
	}
	
	public void RemoveReqFriend(int key)
	{
		// Removes the key from SocialMng's find list and from the local collections. Keys are
		// unique, so the loop re-sizes the panel at most once, and not at all when the key is
		// absent.
		SocialMng.GetInstance().RemoveFindedFriend(key);
		
		for (int i = 0 ; i < m_IndexList.Count ; i++)
		{
			if (m_IndexList[i] == key)
			{
				m_IndexList.RemoveAt(i);
				m_DragScript.Init( m_IndexList.Count, new UIDraggablePanel2.ChangeIndexDelegate(SetGridData));
			}
		}
		if (m_SearchList.ContainsKey(key) == true)
		{
			m_SearchList.Remove(key);	
		}
	}
	
	public void RequestFriend(int key)
	{
		Dictionary<int, SocialMng.FriendData> dic = SocialMng.GetInstance().GetShowList();
		if (dic.ContainsKey(key) == false)
		{
			Debug.LogError("SetFindFriend.RequestFriend Not Found Key : " + key);
		}
		else 
		{
			// An existing friend is refused with a message naming them. Otherwise the request
			// carries the key plus the name, level, hero handle and hero ID from the show list.
			if (SocialMng.GetInstance().IsFriend(key) == true)
			{
				MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1364, dic[key].Name));
				return;
			}
			
			CS_MAKEFRIEND	packetInfo = new CS_MAKEFRIEND(key, 
							dic[key].Name, dic[key].Level, dic[key].HeroHandle, 
							dic[key].HeroID);
			ConnectMng.GetInstance().SendPacket(packetInfo, new string[]{"SC_MAKEFRIEND"});
		}
	}
	
	public void RemoveList(int key, bool bSucc, string reason)
	{	
		// A key missing from the local list is only logged. Otherwise the player is dropped from
		// SocialMng and from the local list whether or not bSucc is set, and the success message
		// appears only when it is.
		if (m_SearchList.ContainsKey(key) == false)
		{
			Debug.LogError("SetFindFriend.RemoveList Not Found Key : " + key);
		}
		else
		{
			string name = SocialMng.GetInstance().GetShowListName(key);
			
			if (bSucc == true)
				MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1304, name));

			SocialMng.GetInstance().RemoveFindedFriend(key);
			
			m_SearchList.Remove(key);
			
			for (int i = 0 ; i < m_IndexList.Count ; i++)
			{
				if (m_IndexList[i] == key)
				{
					m_IndexList.RemoveAt(i);
					m_DragScript.Init( m_IndexList.Count, new UIDraggablePanel2.ChangeIndexDelegate(SetGridData));
				}
			}
		}
	}
	
	public void OnMyRequest(Dictionary<int, SocialMng.FriendData> list)
	{
		ClearList();
		// An empty list clears the data and empties the panel.
		if (list.Count == 0)
			return;
		
		
		
		foreach(KeyValuePair<int, SocialMng.FriendData> val in list)
        {
			AddRequestList(val.Key, val.Value);
        }		
		
		// Requested rows take the RequestedItem template; on an empty list the template stays
		// whatever it was.
		m_DragScript.TemplatePrefab = RequestedItem;
		m_DragScript.Init( m_IndexList.Count, new UIDraggablePanel2.ChangeIndexDelegate(SetGridData));
	}
	
	private void SetGridData(UIListItem item, int index)
	{
		// The template in use tells which list is loaded. Found players get their row activated
		// and also receive logout time and login flag, while requested rows get only key, name,
		// level and table.
		if (m_DragScript.TemplatePrefab == SearchItem)
		{
			item.Target.SetActive(true);
			item.Target.GetComponent<FriendSearchData>().SetPrefabData(
								m_IndexList[index].ToString(),
								m_SearchList[m_IndexList[index]].Name,
								StringMng.GetInstance().SumString("Lv",m_SearchList[m_IndexList[index]].Level),
								m_SearchList[m_IndexList[index]].hTable,
								m_SearchList[m_IndexList[index]].strLogoutTime,
								m_SearchList[m_IndexList[index]].isLogin);
		}
		else
		{			
			item.Target.GetComponent<FriendRequestedData>().SetPrefabData(
								m_IndexList[index].ToString(),
								m_SearchList[m_IndexList[index]].Name,
								StringMng.GetInstance().SumString("Lv",m_SearchList[m_IndexList[index]].Level),
								m_SearchList[m_IndexList[index]].hTable);
		}
	}
}
