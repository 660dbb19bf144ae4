/*
 * Serializable packet whose constructor stores CS_REQ_TUTOCARD under the NAME key in _ht.
 */
using System;

[Serializable]
public class CS_REQ_TUTOCARD : PacketWorker
{
	public CS_REQ_TUTOCARD()
	{
		_ht.Add("NAME", "CS_REQ_TUTOCARD");
	}
};
