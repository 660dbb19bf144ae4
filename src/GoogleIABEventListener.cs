/*
 * Drives the Google Play billing sequence for one crystal item, whose ID is held in
 * GoogleStore.m_purchaseItemID throughout. Once billing is supported, it consumes that item and
 * queries inventory for that item alone. Each consume result, success or failure, starts the
 * actual purchase. When the purchase awaits verification, its data and signature are stored in
 * GoogleStore, then read back on success to build the buy packet for the server. Failures are only
 * logged, except a failed purchase, which also hides the purchasing indicator.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoogleIABEventListener : MonoBehaviour
{
	/// <summary>
	/// Subscribes to the static manager events, and OnDisable removes the same handlers, so
	/// re-enabling adds no duplicates and a disabled listener receives nothing.
	/// </summary>
	void OnEnable()
	{
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}

	void OnDisable()
	{
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}

	void billingSupportedEvent()
	{
		Debug.Log( "billingSupportedEvent" );
		// Consumes any copy of the item still owned before buying it again; the consume callbacks
		// then call purchaseProduct.
		GoogleIAB.consumeProduct(GoogleStore.m_purchaseItemID);
		// queryInventory() 대신 queryInventory(itemid)으로 체크
		string[] skuIds = { GoogleStore.m_purchaseItemID };
		Util.CustomLog(GoogleStore.m_purchaseItemID);
		GoogleIAB.queryInventory(skuIds);
	}
	
	void billingNotSupportedEvent( string error )
	{
		Debug.Log( "billingNotSupportedEvent: " + error );
	}
	
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Debug.Log( "queryInventorySucceededEvent" );		
		GoogleIAB.consumeProduct(GoogleStore.m_purchaseItemID);
	}
	
	void queryInventoryFailedEvent( string error )
	{
		Debug.Log( "queryInventoryFailedEvent: " + error );
	}
	
	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
		Debug.Log( "purchaseCompleteAwaitingVerificationEvent" );
		Util.CustomLog("purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature );
		// Kept in static fields because purchaseSucceededEvent receives only a GooglePurchase and
		// reads these values back from here.
		GoogleStore.purchaseData = purchaseData;
		GoogleStore.signature = signature;
		
	}
	
	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "purchaseSucceededEvent" );
		Util.CustomLog("purchaseSucceededEvent. purchaseData: " + GoogleStore.purchaseData + ", signature: " + GoogleStore.signature);

		// Crystal count and price come from Purchase.m_Crystal, which Purchase.PurchaseItem sets,
		// so that call must have run first.
		CS_BUY_CR packet = new CS_BUY_CR(Purchase.m_Crystal.Crystalcount, Purchase.m_Crystal.Money, GoogleStore.APP_ID, GoogleStore.m_purchaseItemID, GoogleStore.purchaseData, GoogleStore.signature, (int)Purchase.PS_TYPE, string.Empty);
		ConnectMng.GetInstance().SendPacket(packet, LOBBY_PROTOCOL.SC_BUY_CR.ToString());
		
		// Cleared only after the packet is built, since the constructor above still reads the ID.
		GoogleStore.m_purchaseItemID = string.Empty;
		
		if (UIMng.SELF.IsValid()) UIMng.SELF.ShowPurchaseing(false);
	}
	
	void purchaseFailedEvent( string error )
	{
		Debug.Log( "purchaseFailedEvent: " + error );
		if (UIMng.SELF.IsValid()) UIMng.SELF.ShowPurchaseing(false);
	}

	void consumePurchaseSucceededEvent(GooglePurchase purchase)
	{
		Debug.Log( "consumePurchaseSucceededEvent: " );

		GoogleIAB.purchaseProduct(GoogleStore.m_purchaseItemID);
	}

	void consumePurchaseFailedEvent( string error )
	{
		Debug.Log( "consumePurchaseFailedEvent: " + error );
		GoogleIAB.purchaseProduct(GoogleStore.m_purchaseItemID);
	}
}
