/*
 * Constructor adds only a NAME entry, CS_REQ_FRIEND_LIST, and takes no parameters.
 */
using System;

[Serializable]
public class CS_REQ_FRIEND_LIST: PacketWorker
{
	public CS_REQ_FRIEND_LIST(){
		_ht.Add("NAME","CS_REQ_FRIEND_LIST");
	}
}
