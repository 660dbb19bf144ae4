using UnityEngine;

public class GoogleStore : MonoBehaviour
{
	public static string APP_ID = "YOUR_GOOGLE_APP_ID";
	public static string KEY = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
    public static string m_purchaseItemID;
    public static string purchaseData;
    public static string signature;
	
	void Start ()
    {
		m_purchaseItemID = string.Empty;
		purchaseData = string.Empty;
		signature = string.Empty;
    }
	
	/// <summary>
	/// Records the item ID in the static field the billing listener reads, then initializes billing
	/// with KEY. The listener carries the purchase on from the billing-supported event.
	/// </summary>
	public static void purchaseProduct(CrystalItem crystalItem)
	{
		m_purchaseItemID = crystalItem.itemID;
		GoogleIAB.init(KEY);
	}
}
