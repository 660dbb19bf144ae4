using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One row of the crystal shop (ShopCristal): the crystal pack stored under its index in
/// CrystalTable, with its crystal count, its price and a buy button. Buying goes to the platform's
/// payment path; the server only adds crystals for a paid order.
/// </summary>
public class CrystalItemLabel : MonoBehaviour
{
	private int m_Index;

	public void InitControl(int index)
	{
		m_Index = index;
		name = index.ToString();

		Transform button = transform.FindChild("Button_Buy");
		button.GetComponent<UIButtonMessage>().target = gameObject;
		button.GetComponent<UIButtonMessage>().functionName = "OnBuy";

		Refresh();
	}

	/// <summary>
	/// A pack the server did not list for this platform hides its row.
	/// </summary>
	public void Refresh()
	{
		CrystalItem item = GetItem();
		gameObject.SetActive(item != null);
		if (item == null)
			return;

		transform.FindChild("Label_Crystal").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(item.Crystalcount);
		transform.FindChild("Label_Money").GetComponent<UILabel>().text = item.Money;
	}

	private CrystalItem GetItem()
	{
		Dictionary<int, CrystalItem> itemList = CrystalTable.GetInstance().GetItemList();
		CrystalItem item;
		if (itemList.TryGetValue(m_Index, out item))
			return item;
		return null;
	}

	/// <summary>
	/// Store platforms get an order id from the server first (PaymentMng); the plain path goes
	/// through Purchase. Either way one order may run at a time.
	/// </summary>
	void OnBuy()
	{
		CrystalItem item = GetItem();
		if (item == null || !PaymentMng.GetInstance().CanBuyItem())
			return;

		if (Purchase.PS_TYPE == PURCHASE_SERVICE.NeteaseSDK)
			PaymentMng.GetInstance().RequestOrder(item);
		else
			Purchase.PurchaseItem(item);
	}
}
