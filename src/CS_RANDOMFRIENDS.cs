/*
 * Constructor adds only a NAME entry, CS_RANDOMFRIENDS, and takes no parameters.
 */
using System;

[Serializable]
public class CS_RANDOMFRIENDS: PacketWorker
{
	public CS_RANDOMFRIENDS(){
		_ht.Add("NAME","CS_RANDOMFRIENDS");
	}
}
