/*
 * Runs one in-app purchase at a time. CanBuyItem gates requests, and RequestOrder asks the server
 * for an order ID. HandleOrderId stores that ID and hands the payment to the platform store.
 * AutoCheckOrderStatus then polls the server every m_order_check_time seconds until
 * OnOrderStatusCheckEnd or the retry cap stops it. On app-store builds each order is also saved
 * under a server:user key in encrypted prefs. ResendCheckedOrder uses those keys to re-submit
 * unfinished orders that belong to the current server and user, and DeleteDiskTransaction removes
 * them once the server answers.
 */
using UnityEngine;
using System.Collections;
using NtUniSdk.Unity3d;

public class PaymentMng : MonoBehaviour {
	/// <summary>
	/// Struct, so each copy passed to a packet or to BuyItem keeps its own field values;
	/// m_currentPayment is changed in place.
	/// </summary>
	public struct PaymentInfo
	{
		public string orderId ;
		public string appOrderId ;
		public string repecipt ;
		public string signature;
		public string consumesn;
		public CrystalItem item;
	}


	/// <summary>
	/// AutoCheckOrderStatus resets the count to 0. Calls 1 to 5 each send a query, and the sixth
	/// call ends checking, about 50 seconds after polling starts.
	/// </summary>
	private const int m_order_check_max_count = 5;
	private const float m_order_check_time = 10.0f;	
	private static PaymentMng instance;

	public PaymentInfo m_currentPayment;
	private int m_payStatusCheckCount;
	private bool m_IsOrderChecking;
	/// <summary>
	/// Starts at -100 so the 10-second gate in CanBuyItem lets the first purchase through at once.
	/// </summary>
	private float m_LastBuyTime = -100.0f;

	public static PaymentMng GetInstance()
	{
		if(!instance)
		{
			instance = FindObjectOfType(typeof(PaymentMng)) as PaymentMng;
			if (!instance) 
				Debug.LogError ("There needs to be one active PaymentMng script on a GameObject in your scene.");
		}
		return instance;
	}

	public bool CanBuyItem()
	{
		if( m_IsOrderChecking )
			return false;

		float fcurrTime = Time.time;

		// CancelBuy and OnOrderStatusCheckEnd reset the time to 0, which unblocks buying only once
		// Time.time reaches 10.
		if( fcurrTime - m_LastBuyTime < 10.0f)
			return false;

		return true;
	} 	

	/// <summary>
	/// Clears the previous order ID before the server reply arrives in HandleOrderId.
	/// </summary>
	public void RequestOrder(CrystalItem crystalItem)
	{
		PlatformMng.SELF.Set360IDInfo();		
		m_currentPayment.item = crystalItem;
		m_currentPayment.orderId = null;

		CS_GET_ORDER_ID packet = new CS_GET_ORDER_ID(crystalItem.itemID);                        
		ConnectMng.GetInstance().SendPacket(packet, new string[1]{"SC_GET_ORDER_ID"});

		// Starts the 10-second cooldown checked by CanBuyItem.
		m_LastBuyTime = Time.time;
	}

	public void HandleOrderId( Hashtable packet)
	{
		string orderID = packet["ORDERID"].ToString();
		m_currentPayment.orderId = orderID;
		m_currentPayment.signature = packet["SIGNATURE"].ToString();
		m_currentPayment.consumesn = packet.ContainsKey("CONSUMESN") ? packet["CONSUMESN"].ToString() : string.Empty;

		// The key is the order ID and the value is the server:user string that ResendCheckedOrder
		// later compares against.
		if (PlatformMng.IsAppStore()) {			
			string uniqueID = CreateOrderUniqueID();
			EncryptedPlayerPrefs.SetString(m_currentPayment.orderId, uniqueID) ;
			PlayerPrefs.Save();
		}

		PlatformMng.BuyItem (m_currentPayment);
	}

	public void CheckOrderStatus()
	{
		m_payStatusCheckCount++;
		Util.CustomLog("payment------------------>CheckOrderStatus:( " + System.DateTime.Now.ToString() +") " + m_payStatusCheckCount);
		// Count 6 is the first to pass this check, so five status requests are sent in total.
		if( m_payStatusCheckCount > m_order_check_max_count)
		{
			OnOrderStatusCheckEnd();
			return ;
		}
		CS_GET_ORDER_INFO packet = new CS_GET_ORDER_INFO (m_currentPayment);
		ConnectMng.GetInstance().SendData(packet, null);
	}

	public string CreateOrderUniqueID()
	{
		return string.Format("{0}:{1}", ServerMng.SELF.SelectedServerID.ToString(), PlayerData.CURRENTPLAYER.UserID) ;
	}

	public void CancelBuy()
	{
		m_IsOrderChecking = false;
		m_LastBuyTime = 0;
	}

	public void OnOrderStatusCheckEnd()
	{
		Util.CustomLog("---------------<>>>OnOrderStatusCheckEnd");		
		// Setting 999 makes any scheduled CheckOrderStatus call end straight away even if it was
		// already queued.
		m_payStatusCheckCount = 999;
		m_IsOrderChecking = false;
		m_LastBuyTime = 0;

		if(IsInvoking("CheckOrderStatus"))
		{
			CancelInvoke("CheckOrderStatus");
		}

	}

	/// <summary>
	/// Any earlier polling is cancelled before the counter is reset, so only one repeating schedule
	/// exists. The first check is sent at once, and repeats start after m_order_check_time.
	/// </summary>
	public void AutoCheckOrderStatus(string orderId, string appOrderId, string repecipt)
	{
		Util.CustomLog("------> AutoCheckOrderStatus>>> ");
		SceneMng.GetInstance().HideConnect();		
		if(IsInvoking("CheckOrderStatus"))
		{
			CancelInvoke("CheckOrderStatus");
		}

		m_IsOrderChecking = true;
		m_payStatusCheckCount = 0;
		m_currentPayment.repecipt = repecipt;
		m_currentPayment.appOrderId = appOrderId;
		CheckOrderStatus();			
		InvokeRepeating("CheckOrderStatus", m_order_check_time, m_order_check_time);//10초마다 주문번호 상태를 체크한다.
	}

	/// <summary>
	/// The result is not read; any server reply removes the stored record.
	/// </summary>
	public void OnSCGetOrderInfo(string orderID, int result)
	{
		DeleteDiskTransaction (orderID);
	}

	public void DeleteDiskTransaction(string orderid)
	{
		if (PlatformMng.IsAppStore ()) {
			NtUniSdk.Unity3d.SdkU3d.removeCheckedOrders(orderid);
			EncryptedPlayerPrefs.DeleteKey(orderid);
			PlayerPrefs.Save();
			Util.CustomLog(">>> deleteorder = " + orderid);
		}		
	}

	/// <summary>
	/// Runs only on app-store builds, and re-sends an order only when its stored server:user string
	/// matches the current one. Orders from another account or server are skipped.
	/// </summary>
	public void ResendCheckedOrder()
	{
		if( PlatformMng.IsAppStore() )
		{
			NtOrderInfo[] orderInfos = SdkU3d.getCheckedOrders();
			foreach (NtOrderInfo info in orderInfos)
			{
				Util.CustomLog(">>> resentcheckedorder = " + info.orderId);
				string so = EncryptedPlayerPrefs.GetString(info.orderId, string.Empty);
				Util.CustomLog(">>> uniqueID = " + so) ;
				string uniqouID = CreateOrderUniqueID();
				if (! so.Equals(uniqouID))
				{
					Util.CustomLog(">>>Not the same serverid or userid:" + so + ":" + uniqouID);
					continue;
				}
				PaymentInfo pinfo = new PaymentInfo();
				// The store's order ID goes into orderId and its app order ID into appOrderId,
				// matching the fields AutoCheckOrderStatus fills for a live purchase.
				pinfo.orderId = info.sdkOrderId;
				pinfo.appOrderId = info.orderId;
				pinfo.repecipt = info.transactionReceipt;
				pinfo.item = new CrystalItem();
				pinfo.item.itemID = info.productId;
				CS_GET_ORDER_INFO packet = new CS_GET_ORDER_INFO (pinfo);
				ConnectMng.GetInstance().SendData(packet, null);				
			}
		}
	}
}
