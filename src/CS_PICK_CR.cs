/*
 * Defines a request for CR information by MARKET, the CRINFOS record for one entry, and a reply
 * that bundles a list of such records with four bonus item and count pairs. A separate first-bonus
 * request gets back the same four pairs without a list.
 */
using System.Collections;

[System.Serializable]
public class CS_REQ_CRINFOS : PacketWorker
{
	public CS_REQ_CRINFOS(int _market)
	{
		_ht.Add("NAME", @"CS_REQ_CRINFOS");
        _ht.Add("MARKET", _market.ToString());
	}
}

[System.Serializable]
public class CRINFOS
{
	public Hashtable _ht2 = new Hashtable();
	/// <summary>
	/// Fills its own public _ht2 rather than a packet table. PAYMENTID is stored without ToString,
	/// so a null id is kept, while a null _flatform throws NullReferenceException.
	/// </summary>
	public CRINFOS(string _flatform, string _PaymentID, int s1, int s2, int s3, int _BonusCp)
	{
        _ht2.Add("PLATFORM", _flatform.ToString());
        _ht2.Add("PAYMENTID", _PaymentID);
		_ht2.Add("COUTN", s1.ToString());
		_ht2.Add("COST", s2.ToString());
		_ht2.Add("RATE", s3.ToString());
        _ht2.Add("BCP", _BonusCp.ToString());
	}
}

[System.Serializable]
public class SC_REQ_CRINFOS : PacketWorker
{
	/// <summary>
	/// Each pair follows a fixed key scheme: item n goes to Bn and its count to BnC. For example,
	/// item 7 with count 3 in slot 2 gives B2 "7" and B2C "3".
	/// </summary>
	public SC_REQ_CRINFOS(ArrayList _CRInfo,
						int _BonusItem1,
						int _BonusItemCount1,
						int _Bonusitem2,
						int _BonusItemCount2,
						int _BonusItem3,
						int _BonusItemCount3,
						int _Bonusitem4,
						int _BonusItemCount4)
	{
		_ht.Add("NAME", @"SC_REQ_CRINFOS");
		_ht.Add("CRINFO", _CRInfo);
        _ht.Add("B1", _BonusItem1.ToString());
        _ht.Add("B1C", _BonusItemCount1.ToString());
        _ht.Add("B2", _Bonusitem2.ToString());
        _ht.Add("B2C", _BonusItemCount2.ToString());
        _ht.Add("B3", _BonusItem3.ToString());
        _ht.Add("B3C", _BonusItemCount3.ToString());
        _ht.Add("B4", _Bonusitem4.ToString());
        _ht.Add("B4C", _BonusItemCount4.ToString());
	}
}

[System.Serializable]
public class CS_FIRST_BONUS : PacketWorker
{
	public CS_FIRST_BONUS()
	{
		_ht.Add("NAME", @"CS_FIRST_BONUS");
	}
}

[System.Serializable]
public class SC_FIRST_BONUS : PacketWorker
{
	public SC_FIRST_BONUS(
						int _BonusItem1,
						int _BonusItemCount1,
						int _Bonusitem2,
						int _BonusItemCount2,
						int _BonusItem3,
						int _BonusItemCount3,
						int _Bonusitem4,
						int _BonusItemCount4)
	{
		_ht.Add("NAME", @"SC_FIRST_BONUS");
        _ht.Add("B1", _BonusItem1.ToString());
        _ht.Add("B1C", _BonusItemCount1.ToString());
        _ht.Add("B2", _Bonusitem2.ToString());
        _ht.Add("B2C", _BonusItemCount2.ToString());
        _ht.Add("B3", _BonusItem3.ToString());
        _ht.Add("B3C", _BonusItemCount3.ToString());
        _ht.Add("B4", _Bonusitem4.ToString());
        _ht.Add("B4C", _BonusItemCount4.ToString());
	}
}
