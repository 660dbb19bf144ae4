/*
 * Keeps one lazily created shared dispatcher that registers and removes handlers per event type
 * string through the base class, and on publish wraps the type and arguments in an EventData and
 * calls each handler stored under that type.
 */
using System;
using System.Collections.Generic;

public class EventDispatcher : BaseDispatcher
{
	private static EventDispatcher _self = null;

	/// <summary>
	/// Created on the first read and returned on every later read.
	/// </summary>
	public static EventDispatcher SELF
	{
		get
		{
			if(_self == null)
                _self = new EventDispatcher();

			return _self;
		}
	}

	public void RegistEventHandle(string type, EventHandler handler)
	{
		RegistHandle(type, handler);
	}
	
	public void RemoveEventHandle(string type, EventHandler handler)
	{
		DeleteHandle(type, handler);
	}
	
	private void Publish(EventData evtData)
	{
		// Publishing a type with no registrations does nothing.
		if(mHandleMap == null || !mHandleMap.ContainsKey(evtData.type)) return;
		
		List<Delegate> vList = mHandleMap != null ? mHandleMap[evtData.type] : null;
		
		// The count is read once, so handlers added during dispatch are not called in this pass.
		int vLength = vList == null ? 0 : vList.Count;
		
		if(vLength > 0)
		{
			for(int i = 0; i < vLength; i++)
			{
				// Delegates in the list that are not an EventHandler are skipped.
				EventHandler handler = vList[i] as EventHandler;
				
				if(handler != null) handler(evtData);
			}
		}
	}
    public void Publish(string eventType, params object[] args)
    {
        Publish(new EventData(eventType, args));
    }
}
