/*
 * Constructor adds a single NAME entry equal to the class name, CS_ALL_FRIENDSLIST.
 */
using System;

[Serializable]
public class CS_ALL_FRIENDSLIST: PacketWorker
{
	public CS_ALL_FRIENDSLIST(){
		_ht.Add("NAME","CS_ALL_FRIENDSLIST");
	}
}
