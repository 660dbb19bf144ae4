using System.Collections;

/// <summary>
/// Gift box replies and the server's "something new" pushes, which set the NewMng markers.
/// </summary>
public class NewProcessor : GeneralProcessor
{
	protected override void InitProtocolMap()
	{
		m_ProtocolMap["SC_GIFTBOX_LIST"] = ON_SC_GIFTBOX_LIST;
		m_ProtocolMap["SC_HELLO_INFO"] = ON_SC_HELLO_INFO;
		m_ProtocolMap["SC_GET_GIFTBOX"] = ON_SC_GET_GIFTBOX;
		m_ProtocolMap["SC_GET_GIFTBOX_ALL"] = ON_SC_GET_GIFTBOX_ALL;
		m_ProtocolMap["SC_GIFT_BOX"] = ON_SC_GIFT_BOX;
		m_ProtocolMap["SC_GIFT_CODE"] = ON_SC_GIFT_CODE;
		m_ProtocolMap["SC_AR_NEW"] = ON_SC_AR_NEW;
		m_ProtocolMap["SC_NEWHELLO"] = ON_SC_NEWHELLO;
		m_ProtocolMap["SC_REQ_MAKEFRIEND"] = ON_SC_REQ_MAKEFRIEND;
		m_ProtocolMap["SC_DAYPAY_NEW"] = ON_SC_DAYPAY_NEW;
	}

	private void SetNew(NewMng.Type type, bool bNew)
	{
		NewMng.SELF.SetNew(type, bNew ? 1 : 0);
		NewMng.SELF.SetMenuNewImage();
	}

	/// <summary>
	/// GIFT: the gifts waiting in the box; the open gift panel lists them.
	/// </summary>
	private void ON_SC_GIFTBOX_LIST(Hashtable GPakcet)
	{
		ArrayList gifts = (ArrayList)GPakcet["GIFT"];
		NewMng.SELF.SetNew(NewMng.Type.Gift, gifts.Count > 0 ? 1 : 0);
		EventDispatcher.SELF.Publish(EventDefine.REFRESH_GIFT_BOX, gifts);
	}

	/// <summary>
	/// HELLO: friend gifts, possibly in parts; FINISH ("True") marks the last part.
	/// </summary>
	private void ON_SC_HELLO_INFO(Hashtable GPakcet)
	{
		bool bFinish = GPakcet["FINISH"].ToString().Contains("True");
		EventDispatcher.SELF.Publish(EventDefine.REFRESH_GIFT_FRIEND, (ArrayList)GPakcet["HELLO"], bFinish);
	}

	/// <summary>
	/// One gift claimed: KEY, and COUNT of ITEM (got at TIME) go into the bag.
	/// </summary>
	private void ON_SC_GET_GIFTBOX(Hashtable GPakcet)
	{
		ShopTable.GetInstance().AddItem(int.Parse(GPakcet["ITEM"].ToString()), int.Parse(GPakcet["COUNT"].ToString()), long.Parse(GPakcet["TIME"].ToString()));
		UIMng.SELF.UseGiftBox(int.Parse(GPakcet["KEY"].ToString()));
	}

	/// <summary>
	/// Every gift claimed: KEYS are the claimed gifts, ITEMS what they gave.
	/// </summary>
	private void ON_SC_GET_GIFTBOX_ALL(Hashtable GPakcet)
	{
		if (GPakcet["ITEMS"] != null)
			ShopTable.GetInstance().AddItemList((ArrayList)GPakcet["ITEMS"]);
		UIMng.SELF.GetAllGiftBox((ArrayList)GPakcet["KEYS"]);
	}

	/// <summary>
	/// A linked gift went into the box; it shows on the next list.
	/// </summary>
	private void ON_SC_GIFT_BOX(Hashtable GPakcet)
	{
		SetNew(NewMng.Type.Gift, true);
	}

	private void ON_SC_GIFT_CODE(Hashtable GPakcet)
	{
		UIMng.SELF.GiftCodeReceive(GPakcet);
	}

	/// <summary>
	/// TYPE: the achievement category with a step ready to claim.
	/// </summary>
	private void ON_SC_AR_NEW(Hashtable GPakcet)
	{
		AchievementMng.AchieveType type = (AchievementMng.AchieveType)int.Parse(GPakcet["TYPE"].ToString());
		NewMng.SELF.SetNew(NewMng.SELF.AchievementTypeToNewType(type), 1);
		NewMng.SELF.UpdateActiveAchieveNew();
	}

	private void ON_SC_NEWHELLO(Hashtable GPakcet)
	{
		SetNew(NewMng.Type.Gift_Friend, true);
	}

	private void ON_SC_REQ_MAKEFRIEND(Hashtable GPakcet)
	{
		SetNew(NewMng.Type.Friend, true);
	}

	private void ON_SC_DAYPAY_NEW(Hashtable GPakcet)
	{
		SetNew(NewMng.Type.DailyReturn, true);
	}
}
