/*
 * Chooses a payment path by runtime platform and routes crystal purchases along it. Purchase_Init
 * sets PS_TYPE once at Start. PurchaseItem stores the chosen item in m_Crystal, which
 * PurchaseItemSuccesful and the store listeners read later, so PurchaseItem must come first.
 */
using UnityEngine;

public class Purchase : MonoBehaviour {

    public static CrystalItem m_Crystal;

    public static PURCHASE_SERVICE PS_TYPE;

	void Start()
	{
		Purchase_Init();
	}

	void Purchase_Init()
	{
		//플랫폼에 따라서 결제서비스 분기
		//window, Editer - default
		PS_TYPE = PURCHASE_SERVICE.NORMAL;

		// iPhone maps to IOS and Android maps to NeteaseSDK, while any other platform, such as the
		// editor, stays NORMAL.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			PS_TYPE = PURCHASE_SERVICE.IOS;
		else if(Application.platform == RuntimePlatform.Android)
			PS_TYPE = PURCHASE_SERVICE.NeteaseSDK;

		switch(PS_TYPE)
		{
		case PURCHASE_SERVICE.NORMAL:
			break;
		case PURCHASE_SERVICE.IOS:
			transform.FindChild(POOL_PREFAB_TYPE.iOS_Store_Kit.ToString()).gameObject.SetActive(true);
			break;
		case PURCHASE_SERVICE.NeteaseSDK:
			break;
		}
	}

    public static void PurchaseItem(CrystalItem crystal)
    {
        m_Crystal = crystal;

		// The purchasing indicator is shown only for store paths, because NORMAL completes at once
		// below and needs none.
		if(PS_TYPE != PURCHASE_SERVICE.NORMAL)
        	if (UIMng.SELF.IsValid()) UIMng.SELF.ShowPurchaseing(true);

		switch(PS_TYPE)
		{
		case PURCHASE_SERVICE.NORMAL:
			PurchaseItemSuccesful(string.Empty);
			break;
		case PURCHASE_SERVICE.IOS:
			Debug.Log("PURCHASE_SERVICE.iOS");
			break;
		}
    }

    public static void PurchaseItemSuccesful(string value)
    {
		Util.CustomLog("PurchaseItemSuccesful");
		Util.CustomLog("----------------------------------------------");
		Util.CustomLog("crystal.Crystalcount : " + m_Crystal.Crystalcount);
		Util.CustomLog("Purchase.PS_TYPE : " + (int)PS_TYPE);
		Util.CustomLog("----------------------------------------------");
		switch(PS_TYPE)
		{
		case PURCHASE_SERVICE.NORMAL:
			// NORMAL sends the buy packet directly, with empty purchase data and signature because
			// no store is involved.
			CS_BUY_CR packet = new CS_BUY_CR(m_Crystal.Crystalcount, m_Crystal.Money, GoogleStore.APP_ID, m_Crystal.itemID, string.Empty, string.Empty, (int)PS_TYPE, string.Empty);
			ConnectMng.GetInstance().SendPacket(packet, LOBBY_PROTOCOL.SC_BUY_CR.ToString());
			break;
		case PURCHASE_SERVICE.IOS:
			break;
		case PURCHASE_SERVICE.NeteaseSDK:
			string uid = value;
			CS_CH_QUERY packetQUERY = new CS_CH_QUERY(uid);
			ConnectMng.GetInstance().SendData(packetQUERY);
			break;
		}
    }
}
