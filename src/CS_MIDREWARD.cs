/*
 * Both classes store the reward integer as decimal text under REWARD. MID_REWARD keeps it in its
 * own _ht2 Hashtable rather than in _ht.
 */
using System;
using System.Collections;

[Serializable]
class MID_REWARD
{
	public Hashtable _ht2 = new Hashtable();
	
	public MID_REWARD(int _Reward){
		_ht2.Add ("REWARD", _Reward.ToString());
	}
}
[Serializable]
public class CS_MIDREWARD : PacketWorker
{
	public CS_MIDREWARD(int _Reward)
	{
		_ht.Add ("NAME", "CS_MIDREWARD");
		_ht.Add ("REWARD", _Reward.ToString());
	}
}
