/*
 * MonoBehaviour base that mirrors every event and protocol handler it registers with the global
 * dispatchers in local maps keyed by name. Subclasses register through AddListener and
 * AddProtocolListener, can remove single names, and OnDestroy walks both maps to unregister
 * everything so no dispatcher keeps calling a destroyed object.
 */
using UnityEngine;
using System.Collections.Generic;

public class GeneralBehaviour : MonoBehaviour {
    /// <summary>
    /// One handler per name; the map is the record used to unregister.
    /// </summary>
    protected Dictionary<string, EventHandler> m_EventMap = new Dictionary<string, EventHandler>();
    protected Dictionary<string, ProtocolHandler> m_ProtocolMap = new Dictionary<string, ProtocolHandler>();

    /// <summary>
    /// Subclasses that override this must call base, or their handlers stay registered after
    /// destruction.
    /// </summary>
    protected virtual void OnDestroy() {
        RemoveAllListener();
        RemoveAllProtocolListener();
    }

    protected void AddProtocolListener(string listener, ProtocolHandler handler) {
        // The map entry is written first so the handler is recorded for removal.
        m_ProtocolMap[listener] = handler;
        ProtocolDispatcher.SELF.RegistProtocolHandle(listener, handler);
    }
    protected void RemoveProtocolListener(string listener) {
        // Unknown names are ignored, so removing twice is harmless.
        if (m_ProtocolMap.ContainsKey(listener) == true) {
            ProtocolDispatcher.SELF.RemoveProtocolHandle(listener, m_ProtocolMap[listener]);
            m_ProtocolMap.Remove(listener);
        }
    }

    protected void RemoveAllProtocolListener() {
    Dictionary<string, ProtocolHandler>.Enumerator iter = m_ProtocolMap.GetEnumerator();
        while (iter.MoveNext()) {
            string key = iter.Current.Key;
            ProtocolHandler value = iter.Current.Value;

            ProtocolDispatcher.SELF.RemoveProtocolHandle(key, value);
        }
        // Cleared after the loop because changing a Dictionary while enumerating it throws.
        m_ProtocolMap.Clear();
    }

    protected void AddListener(string listener, EventHandler handler) {
        m_EventMap[listener] = handler;
        EventDispatcher.SELF.RegistEventHandle(listener, handler);
    }

    protected void RemoveListener(string listener) {
        // Only names present in the map are removed from the dispatcher, using the exact stored
        // handler.
        if (m_EventMap != null && m_EventMap.ContainsKey(listener) == true) {
            EventDispatcher.SELF.RemoveEventHandle(listener, m_EventMap[listener]);
            m_EventMap.Remove(listener);
        }
    }

    protected void RemoveAllListener() {
        if (m_EventMap == null)
            return;

    Dictionary<string, EventHandler>.Enumerator iter = m_EventMap.GetEnumerator();
        while (iter.MoveNext()) {
            string key = iter.Current.Key;
            EventHandler value = iter.Current.Value;

            EventDispatcher.SELF.RemoveEventHandle(key, value);
        }
        m_EventMap.Clear();
    }

    /// <summary>
    /// Object here is UnityEngine.Object, since System is not imported; handlers receive the
    /// argument as the single element of an array.
    /// </summary>
    protected void PostEvent(string eventType, Object arg) {
        EventDispatcher.SELF.Publish(eventType, new object[] { arg });
    }

    protected void PostEvent(string eventType) {
        // An empty array, not null, is sent when there is no argument.
        EventDispatcher.SELF.Publish(eventType, new object[] { });
    }

    /// <summary>
    /// Arguments arrive in this order as elements 0 and 1.
    /// </summary>
    protected void PostEvent(string eventType, Object arg, Object argExt) {
        EventDispatcher.SELF.Publish(eventType, new object[] { arg, argExt });
    }

    
}
