/*
 * Adds each purchase argument to _ht as a string under a fixed key, after NAME. It also adds a
 * timestamp taken when the object is built.
 */
using System;

[Serializable]
public class CS_BUY_CR: PacketWorker
{
	public CS_BUY_CR(int _CR, string _money,string appid, string pid, string receipt1, string receipt2,int _PayWay,string _Com)
	{
		_ht.Add ("NAME", "CS_BUY_CR");
		_ht.Add ("CR", _CR.ToString());
		_ht.Add ("MONEY", _money);
		// DateTime.Now gives local time, and the default ToString layout follows the current
		// culture.
		_ht.Add ("TIME",DateTime.Now.ToString());
		_ht.Add("APPID",appid);
		_ht.Add("PID",pid);
		_ht.Add("REC1",receipt1);
		_ht.Add("REC2",receipt2);
		_ht.Add("PAY",_PayWay.ToString());
		_ht.Add("COM",_Com);

	}
}
