/*
 * Holds one server-list entry built from a packet Hashtable, keeping every field except the group
 * id as text, and maps its state string to a status sprite name.
 */
using UnityEngine;
using System.Collections;

public class ServerData  {
	public int groupId;				//组ID
	public string groupname;		//组名
	
	public string state;			//状态
	public string ip;				//Ip
	public string port;				//端口
	public string usercount;		//在线人数
	
	public string ver;				//版本号

	public string rVer;				//Rversion
	
	public string keyid;			//角色的ID
	
	public string nick;				//角色名	
	public string lv;				//角色等级
	
	public string logouttime;		//退出时间
	
	public ServerData(Hashtable params_)
	{
		// Every listed key must be present, because a missing one gives null from the Hashtable
		// and ToString then throws; GROUP must also parse as an integer.
		groupId = int.Parse(params_["GROUP"].ToString());	
		groupname = params_["NAME"].ToString();
		
		ip = params_["IP"].ToString();
		state = params_["STATE"].ToString();
		port = params_["PORT"].ToString();
		usercount = params_["USERCOUNT"].ToString();
		
		ver = params_["VER"].ToString();
		rVer = params_["RVER"].ToString();
		
		keyid = params_["KEYID"].ToString();
		nick = params_["NICK"].ToString();
		lv = params_["LV"].ToString();
		
		logouttime = params_["LOGOUTTIME"].ToString();
	}

	public string GetStatusImage()
	{

		// Matches are exact and case-sensitive: "HOT" gives "ServerStatus04", but "hot" falls
		// through to null.
		if(state.Equals("HOT"))
			return "ServerStatus04";
		if(state.Equals("NEW"))
			return "ServerStatus03";
		if(state.Equals("REPAIR"))
			return "ServerStatus01";
		if(state.Equals("GOOD"))
			return "ServerStatus02";
		if(state.Equals("REC"))
			return "ServerStatus05";
		// Any state not listed above yields null.
		return null;
	}
}
