/// <summary>
/// Uses the same PID, B1–B5 and B1C–B5C layout as SC_DAYPAY_UI, with every value as decimal text.
/// Here PID carries _PayNum instead of a gift id, so only NAME tells the two apart. Each item
/// shares its index with its count, such as B5 with B5C.
/// </summary>
public class SC_DAYPAY_UI2 : PacketWorker
{
	public SC_DAYPAY_UI2 (int _PayNum,int _BonusItem1,int _BonusItemCount1,
	                     int _Bonusitem2,int _BonusItemCount2,int _BonusItem3,
	                     int _BonusItemCount3,int _Bonusitem4,int _BonusItemCount4,
	                     int _Bonusitem5,int _BonusItemCount5)
	{
		_ht.Add("NAME","SC_DAYPAY_UI2");
		_ht.Add("PID",_PayNum.ToString());
		_ht.Add("B1",_BonusItem1.ToString());
		_ht.Add("B1C",_BonusItemCount1.ToString());
		_ht.Add ("B2",_Bonusitem2.ToString());
		_ht.Add ("B2C",_BonusItemCount2.ToString());
		_ht.Add ("B3",_BonusItem3.ToString());
		_ht.Add ("B3C",_BonusItemCount3.ToString());
		_ht.Add ("B4",_Bonusitem4.ToString());
		_ht.Add ("B4C",_BonusItemCount4.ToString());
		_ht.Add ("B5",_Bonusitem5.ToString());
		_ht.Add ("B5C",_BonusItemCount5.ToString());
	}
}
