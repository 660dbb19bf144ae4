/*
 * Adds NAME and the bool under BCR, stored as "True" or "False".
 */
using System;

[Serializable]
public class CS_OPEM_GSLOT: PacketWorker
{
	public CS_OPEM_GSLOT(bool _CR)
	{
		_ht.Add ("NAME", "CS_OPEM_GSLOT");
		_ht.Add ("BCR", _CR.ToString());
	}
}
