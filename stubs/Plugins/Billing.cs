// Stand-in for the store and SDK plug-ins: Prime31 Google IAB, T-Store IAP, NtUniSdk order store, Kogarasi web view callback.
// No purchase is ever paid here; only a test's own call to SetPaidForTest lets the next purchase of that product succeed.
using System;
using System.Collections.Generic;

public class GooglePurchase
{
	public string productId;
	public string orderId;
	public string originalJson;
	public string signature;
}

public class GoogleSkuInfo
{
	public string productId;
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void BillingSupported()
	{
		if (billingSupportedEvent != null) billingSupportedEvent();
	}

	internal static void BillingNotSupported(string error)
	{
		if (billingNotSupportedEvent != null) billingNotSupportedEvent(error);
	}

	internal static void QueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
	}

	internal static void QueryInventoryFailed(string error)
	{
		if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(error);
	}

	internal static void PurchaseSucceeded(GooglePurchase p)
	{
		if (purchaseCompleteAwaitingVerificationEvent != null) purchaseCompleteAwaitingVerificationEvent(p.originalJson, p.signature);
		if (purchaseSucceededEvent != null) purchaseSucceededEvent(p);
	}

	internal static void PurchaseFailed(string error)
	{
		if (purchaseFailedEvent != null) purchaseFailedEvent(error);
	}

	internal static void ConsumeSucceeded(GooglePurchase p)
	{
		if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(p);
	}

	internal static void ConsumeFailed(string error)
	{
		if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error);
	}
}

// Answers at once through GoogleIABManager's events. Owned (bought, not yet consumed) products are kept.
public static class GoogleIAB
{
	private static bool sInitialised;
	private static readonly HashSet<string> sPaidForTest = new HashSet<string>();
	private static readonly Dictionary<string, GooglePurchase> sOwned = new Dictionary<string, GooglePurchase>();
	private static int sOrderCount;

	// For tests only: the next purchase of sku is answered as paid.
	public static void SetPaidForTest(string sku)
	{
		sPaidForTest.Add(sku);
	}

	public static void init(string publicKey)
	{
		if (string.IsNullOrEmpty(publicKey))
		{
			GoogleIABManager.BillingNotSupported("no public key");
			return;
		}
		sInitialised = true;
		GoogleIABManager.BillingSupported();
	}

	public static void queryInventory(string[] skus)
	{
		if (!sInitialised)
		{
			GoogleIABManager.QueryInventoryFailed("billing not initialised");
			return;
		}
		List<GooglePurchase> purchases = new List<GooglePurchase>();
		List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
		foreach (string sku in skus)
		{
			GoogleSkuInfo info = new GoogleSkuInfo();
			info.productId = sku;
			infos.Add(info);
			GooglePurchase p;
			if (sOwned.TryGetValue(sku, out p))
				purchases.Add(p);
		}
		GoogleIABManager.QueryInventorySucceeded(purchases, infos);
	}

	public static void purchaseProduct(string sku)
	{
		if (!sInitialised)
		{
			GoogleIABManager.PurchaseFailed("billing not initialised");
			return;
		}
		if (sku == null || !sPaidForTest.Remove(sku))
		{
			GoogleIABManager.PurchaseFailed("purchase not paid: " + sku);
			return;
		}
		GooglePurchase p = new GooglePurchase();
		p.productId = sku;
		p.orderId = "TEST." + (++sOrderCount).ToString();
		p.originalJson = "{\"orderId\":\"" + p.orderId + "\",\"productId\":\"" + sku + "\",\"purchaseState\":0}";
		// No signature is made here, whereas a Google Play purchase carries a signature over
		// originalJson that can be checked with the app's public key.
		p.signature = "";
		sOwned[sku] = p;
		GoogleIABManager.PurchaseSucceeded(p);
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase p;
		if (!sInitialised || sku == null || !sOwned.TryGetValue(sku, out p))
		{
			GoogleIABManager.ConsumeFailed("item not owned: " + sku);
			return;
		}
		sOwned.Remove(sku);
		GoogleIABManager.ConsumeSucceeded(p);
	}
}

// Answers through the callbacks at once with the store's JSON reply.
public static class AndroidTstore
{
	public delegate void TstoreCallback(string json);

	private static readonly HashSet<string> sPaidForTest = new HashSet<string>();
	private static int sTxCount;

	// For tests only: the next purchase of productId is answered as paid.
	public static void SetPaidForTest(string productId)
	{
		sPaidForTest.Add(productId);
	}

	public static void Purchase(string appId, string productId, string productName, string tid, TstoreCallback onSuccess, TstoreCallback onError)
	{
		Dictionary<string, object> result = new Dictionary<string, object>();
		Dictionary<string, object> reply = new Dictionary<string, object>();
		reply["api_version"] = "1";
		reply["identifier"] = tid;
		reply["method"] = "purchase";
		reply["result"] = result;
		if (productId == null || !sPaidForTest.Remove(productId))
		{
			result["code"] = "9100";
			result["message"] = "purchase not paid";
			if (onError != null)
				onError(MiniJSON.Json.Serialize(reply));
			return;
		}
		string txid = "TX" + (++sTxCount).ToString();
		Dictionary<string, object> product = new Dictionary<string, object>();
		product["name"] = productName;
		product["id"] = productId;
		product["price"] = 0L;
		result["code"] = "0000";
		result["message"] = "";
		result["txid"] = txid;
		result["receipt"] = "TEST-" + txid;
		result["product"] = new List<object> { product };
		if (onSuccess != null)
			onSuccess(MiniJSON.Json.Serialize(reply));
	}

	public static void Exit()
	{
	}
}

namespace NtUniSdk.Unity3d
{
	public class NtOrderInfo
	{
		public string orderId;
		public string sdkOrderId;
		public string productId;
		public string transactionReceipt;
	}

	// Orders the SDK has checked and the game has not yet confirmed; nothing is ever paid here, so none arrive.
	public static class SdkU3d
	{
		private static readonly List<NtOrderInfo> sChecked = new List<NtOrderInfo>();

		public static NtOrderInfo[] getCheckedOrders()
		{
			return sChecked.ToArray();
		}

		public static void removeCheckedOrders(string orderId)
		{
			sChecked.RemoveAll(o => o.orderId == orderId);
		}
	}
}

namespace Kogarasi.WebView
{
	public interface IWebViewCallback
	{
		void onLoadStart(string url);
		void onLoadFinish(string url);
		void onLoadFail(string url);
	}
}
