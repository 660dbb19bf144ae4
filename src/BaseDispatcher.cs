using System;
using System.Collections.Generic;

/// <summary>
/// Handler lists by name, shared by ProtocolDispatcher and EventDispatcher. A handler registered
/// twice is called twice. Lists are replaced, never changed in place, so a publish that is running
/// keeps walking the list it started with while its handlers register or remove handlers.
/// </summary>
public class BaseDispatcher
{
	protected Dictionary<string, List<Delegate>> mHandleMap = new Dictionary<string, List<Delegate>>();

	protected void RegistHandle(string type, Delegate handler)
	{
		List<Delegate> list;
		list = mHandleMap.TryGetValue(type, out list) ? new List<Delegate>(list) : new List<Delegate>();
		list.Add(handler);
		mHandleMap[type] = list;
	}

	/// <summary>
	/// Removes one registration of the handler; an emptied list stays in the map.
	/// </summary>
	protected void DeleteHandle(string type, Delegate handler)
	{
		List<Delegate> list;
		if (!mHandleMap.TryGetValue(type, out list))
			return;
		list = new List<Delegate>(list);
		list.Remove(handler);
		mHandleMap[type] = list;
	}

	/// <summary>
	/// Drops every handler registered for the name.
	/// </summary>
	public void RemoveHandles(string type)
	{
		mHandleMap.Remove(type);
	}
}
