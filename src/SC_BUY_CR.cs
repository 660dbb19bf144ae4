using System;

[Serializable]
public class SC_BUY_CR: PacketWorker
{
	/// <summary>
	/// The purchase result reports the new total, the amount added and the bonus separately.
	/// </summary>
	public SC_BUY_CR(int _CR, int _ADDCR, int _BounusCR, int _money, bool _bSucc)
	{
		_ht.Add ("NAME", "SC_BUY_CR");
		_ht.Add ("CR", _CR.ToString ());
		_ht.Add ("ADDCR", _ADDCR.ToString ());
		_ht.Add ("BCR", _BounusCR.ToString ());
		_ht.Add ("MONEY", _money.ToString ());
		// A bool is sent as the text "True" or "False", not as 1 or 0.
		_ht.Add ("SUCC", _bSucc.ToString());
	}
}
