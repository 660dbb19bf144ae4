/*
 * Lazily created single dispatcher for network protocol messages, built on BaseDispatcher's
 * handler map. Handlers are added and removed by message name, and Publish calls each
 * ProtocolHandler registered for a name with the message's Hashtable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProtocolDispatcher : BaseDispatcher {
    private static ProtocolDispatcher _self = null;

    public static ProtocolDispatcher SELF {
        get {
            if (_self == null) {
                _self = new ProtocolDispatcher();
            }
            return _self;
        }
    }

    public void RegistProtocolHandle(string type, ProtocolHandler handler) {
        RegistHandle(type, handler);
    }

    public void RemoveProtocolHandle(string type, ProtocolHandler handler) {
        DeleteHandle(type, handler);
    }

    public bool Publish(string netMsg, Hashtable arg) {
        if (mHandleMap == null || !mHandleMap.ContainsKey(netMsg)) {
            // False means no entry exists for this message name.
            return false;
        }

        List<System.Delegate> mHandlerList = mHandleMap != null ? mHandleMap[netMsg] : null;

        // The count is read once, so handlers appended during dispatch are not called in this
        // pass.
        int length = mHandlerList == null ? 0 : mHandlerList.Count;

        if (length > 0) {
            for (int i = 0; i < length; i++) {
                // Delegates of any other type are skipped by this cast.
                var handle_item = mHandlerList[i] as ProtocolHandler;

                if (handle_item != null) {
                    handle_item(arg);
                }
            }
        }
        // True even when the name's list is empty or holds no ProtocolHandler.
        return true;
    }
}
