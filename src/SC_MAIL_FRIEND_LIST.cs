/*
 * MAIL stores its fifteen arguments as entries in _ht2, converting each value except the sender
 * name to text. SC_MAIL_FRIEND_LIST adds an ArrayList under MAIL beside NAME.
 */
using System.Collections;
using System;

[Serializable]
public class MAIL
{
	public Hashtable _ht2 = new Hashtable();
	
	public MAIL(int _MailKey, int _SendKey, string _SendName, int _Job , int _item, string _MailText, int _nLv, int _nHeroHandle, int _nHeroID, System.DateTime logout
	            , int skid, int sklv, int hlv, int limit, int Loginflag)
	{
		_ht2.Add("KEY", _MailKey.ToString());	
		_ht2.Add("SKEY", _SendKey.ToString());	
		// _SendName is stored as given. _MailText below goes through ToString, so a null mail text
		// throws.
		_ht2.Add("SNAME", _SendName);
		_ht2.Add("JOB", _Job.ToString());	
		_ht2.Add("ITEM", _item.ToString());	
		_ht2.Add("MAIL", _MailText.ToString());			
		_ht2.Add("LV", _nLv.ToString());
		_ht2.Add("HHANDLE", _nHeroHandle.ToString());
		_ht2.Add("HID", _nHeroID.ToString());
		// The default DateTime.ToString() layout depends on the current culture.
		_ht2.Add("LOGOUT",logout.ToString());
		_ht2.Add("SKID", skid.ToString());
		_ht2.Add("SKLV", sklv.ToString());
		_ht2.Add("HLV", hlv.ToString());
		_ht2.Add("LIMIT", limit.ToString());
		// Loginflag goes under LF as decimal text, the same key FRIEND uses.
		_ht2.Add("LF" , Loginflag.ToString());
	}
}
[Serializable]
public class SC_MAIL_FRIEND_LIST: PacketWorker
{
	public SC_MAIL_FRIEND_LIST(ArrayList _Mail)
    {
		_ht.Add("NAME","SC_MAIL_FRIEND_LIST");
		// This MAIL key lives in _ht and is separate from the MAIL key inside each MAIL object's
		// _ht2.
		_ht.Add("MAIL",_Mail);
	}
}
