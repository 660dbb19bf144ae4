using System;
using System.Collections;

/// <summary>
/// Base of every message class: _ht is the message body that SendJSon encodes, and NAME in it
/// names the message. The helpers use Hashtable.Add, so a key written twice throws.
/// </summary>
[Serializable]
public class PacketWorker
{
	public Hashtable _ht = new Hashtable();

	public void addName(string name)
	{
		_ht.Add("NAME", name);
	}

	public void add(string key, object value)
	{
		_ht.Add(key, value);
	}

	// Numbers travel as text like every other value.
	public void addInt(string key, int value)
	{
		_ht.Add(key, value.ToString());
	}
}
