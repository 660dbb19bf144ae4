/*
 * Parses push or app-link URLs of the form prefix?page=name&id=value: giftbox pages request a gift
 * box built from the id, while window pages send a fixed event request and open a store page.
 * Pending push URLs come from a shared field on Logo.
 */
using System;
using UnityEngine;

//------------------------------------------------------------------------------
//	CustomURL
public class CustomURL
	: MonoBehaviour
{
	//	CustomURL ()
	public CustomURL()
	{
	}

	//	Use this for initialization
	void Start()
	{
	}
	
	//	Update is called once per frame
	void Update()
	{
	}

	//	ProcessCustomURL ()
	private static void ProcessCustomURL(string arg)
	{
		// Splitting on '=' leaves the prefix in url[0], 'page&id' in url[1] and the value in
		// url[2]; fewer parts are ignored.
		string[] url = arg.Split('=');		
		if ( url.Length < 3 )
		{
			return;
		}
		
		if ( url[0].CompareTo("toogame://com.app.activity?page") != 0 )
		{
			return;
		}
		
		string[] page = url[1].Split('&');
		if ( page.Length < 2 )
		{
			return;
		}
		
		if ( page[1].CompareTo("id") != 0 )
		{
			return;
		}
		
		if ( page[0].CompareTo("giftbox") == 0 )
		{
			// A value like '12%Name' gives id 12 titled Name; without '%', a default title is
			// used.
			string[] idInfo = url[2].Split('%');
			if( idInfo.Length > 1 )
			{
				int id = int.Parse(idInfo[0]);
				
			    CS_GIFT_BOX sq = new CS_GIFT_BOX(idInfo[1], id, "push" );
			    ConnectMng.GetInstance().SendPacket( sq, new string[]{"SC_GIFT_BOX"} );					
			}
			else
			{
				int id = int.Parse(idInfo[0]);
				
			    CS_GIFT_BOX sq = new CS_GIFT_BOX("보상", id, "push" );
			    ConnectMng.GetInstance().SendPacket( sq, new string[]{"SC_GIFT_BOX"} );	
			}
		}
		else if ( page[0].CompareTo("window") == 0 )
		{
			// Only values 55 and 60 act; any other window value does nothing.
			if ( url[2].CompareTo("55") == 0 )
			{
				CS_GIFT_BOX sq = new CS_GIFT_BOX("댓글달기 이벤트", 10009, "event" );
			    ConnectMng.GetInstance().SendPacket( sq, new string[]{"SC_GIFT_BOX"} );
				
				Application.OpenURL("market://details?id=com.example.too");
			}
			else if ( url[2].CompareTo("60") == 0 )
			{
				CS_GIFT_BOX sq = new CS_GIFT_BOX("댓글달기 이벤트2", 10047, "event" );
			    ConnectMng.GetInstance().SendPacket( sq, new string[]{"SC_GIFT_BOX"} );
				
				Application.OpenURL(GameMng.GetStoreURL());
			}
		}
		else
		{
			return;
		}
	}

	public static void ProcessPushMessageCustomURL()
	{		
		ProcessCustomURL(Logo.m_pushCustomURL);
		
		// Cleared after processing so the same push URL is not handled again.
		Logo.m_pushCustomURL = string.Empty;
	}

	//	OnCustomURL ()
	public void OnCustomURL(string arg)
	{
		ProcessCustomURL(arg);
	}

}
