/*
 * Adds NAME and puts the given ArrayList object under FRIEND without converting it to text.
 */
using System.Collections;
using System;

[Serializable]
public class SC_ALL_FRIENDSLIST: PacketWorker
{
	public SC_ALL_FRIENDSLIST(ArrayList _FRIENDS){
		_ht.Add("NAME","SC_ALL_FRIENDSLIST");
		_ht.Add("FRIEND",_FRIENDS);
	}
}
