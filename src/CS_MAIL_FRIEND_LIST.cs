/*
 * Constructor adds only a NAME entry, CS_MAIL_FRIEND_LIST, and takes no parameters.
 */
using System;

[Serializable]
public class CS_MAIL_FRIEND_LIST: PacketWorker
{
	public CS_MAIL_FRIEND_LIST(){
		_ht.Add("NAME","CS_MAIL_FRIEND_LIST");
	}
}
