using UnityEngine;
using MiniJSON;
using System.Collections.Generic;


public class T_Store : MonoBehaviour 
{
    static T_Store instance;
	string APP_ID = "YOUR_TSTORE_APP_ID";
    private string m_purchaseItem;
	public GameObject m_StoreEventListener;
	private bool isPurchasing = true;

	private string api_version;
	private string identifier;
	private string method;
	private string code;
	private string message = string.Empty;
	private string txid;
	private string receipt;
	private string a_name;
	private string id;
	private string price = string.Empty;

    public static T_Store GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(T_Store)) as T_Store;
 
            if (!instance)
            {
                Debug.LogError("There needs to be one active T_Store script on a GameObject in your scene.");
            }
        }
 
        return instance;
    }
 
    void Start ()
    {
		InitIAP();
    }

	void OnDestroy()
	{
		#if UNITY_ANDROID
			AndroidTstore.Exit();
		#endif
	}

	void  InitIAP()
	{
			m_StoreEventListener.SetActive(true);
	}

    public void popPurchaseDlg(CrystalItem crystal)
    {
        m_purchaseItem = crystal.itemID;

		Util.CustomLog("TStore popPurchaseDlg : " + m_purchaseItem);

        if (isPurchasing)
        {
            isPurchasing = false;
            AndroidTstore.Purchase(APP_ID, m_purchaseItem, string.Empty, "000000000_00000000000_0000000000", TstoreCallBack, TstoreCallBackError);

            ResultToDefault();
        }
    }

    public void TstoreCallBack(string jsonString)
    {
		Util.CustomLog("(TstoreCallBack)" + jsonString);
        isPurchasing = true;
        if (!Deserialize(jsonString)) return;

		m_purchaseItem = string.Empty;
    }

    public void TstoreCallBackError(string jsonString)
    {
		if (UIMng.SELF.IsValid()) UIMng.SELF.ShowPurchaseing(false);

		Util.CustomLog("(TstoreCallBackError)" + jsonString);
    }
    


    private bool Deserialize(string jsonString)
    {
        var dict = Json.Deserialize(jsonString) as Dictionary<string, object>;

        this.api_version = (string)dict["api_version"];
        Util.CustomLog("dict['api_version']: " + this.api_version);
        this.identifier = (string)dict["identifier"];
        Util.CustomLog("dict['identifier']: " + this.identifier);
        this.method = (string)dict["method"];
        Util.CustomLog("dict['method']: " + this.method);
        var dict2 = (Dictionary<string, object>)dict["result"];
        this.code = (string)dict2["code"];
        Util.CustomLog("result Json code : " + this.code);
        this.message = (string)dict2["message"];
        Util.CustomLog("result Json message : " + this.message);

		if (this.code.Equals("0000"))
		{
			this.txid = (string)dict2["txid"];
			Util.CustomLog("result Json txid : " + this.txid);
			this.receipt = (string)dict2["receipt"];
			Util.CustomLog("result Json receipt : " + this.receipt);
			var dict3 = (List<object>)dict2["product"];
			var dict4 = (Dictionary<string, object>)dict3[0];
			this.a_name = (string)dict4["name"];
			Util.CustomLog("product Json name : " + dict4["name"]);
			this.id = (string)dict4["id"];
			Util.CustomLog("product Json id : " + this.id);

			long priceInt = (long)dict4["price"];
			Util.CustomLog("product Json priceInt : " + priceInt.ToString());
			this.price = priceInt.ToString();
			Util.CustomLog("product Json price : " + this.price);

			CS_BUY_CR packet = new CS_BUY_CR(Purchase.m_Crystal.Crystalcount, Purchase.m_Crystal.Money, APP_ID, txid, receipt, string.Empty, (int)Purchase.PS_TYPE, string.Empty);
			ConnectMng.GetInstance().SendPacket(packet, LOBBY_PROTOCOL.SC_BUY_CR.ToString());

			return true;
		}
		else
		{
			MsgBoxMng.GetInstance().ShowMessageBox(this.message);
			if (UIMng.SELF.IsValid()) UIMng.SELF.ShowPurchaseing(false);
			return false;
		}
    }

	void ResultToDefault()
	{
		this.api_version = 
		this.identifier = 
		this.method = 	
		this.code = 
		this.message = 		
		this.txid = 
		this.receipt = 
		this.a_name = 
		this.id = 
		this.price = string.Empty;
	}
}
