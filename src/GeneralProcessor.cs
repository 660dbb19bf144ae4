/*
 * Plain-class base for logic objects that handle events and protocol messages. A subclass fills
 * m_EventMap and m_ProtocolMap in InitEventMap and InitProtocolMap; Initialize calls those and
 * then registers every entry with the global dispatchers, and UnInitialize removes them again.
 * Initialize must run first for the maps to hold anything.
 */
using System.Collections.Generic;
using UnityEngine;

public class GeneralProcessor {
    protected Dictionary<string, EventHandler> m_EventMap = new Dictionary<string, EventHandler>();
    protected Dictionary<string, ProtocolHandler> m_ProtocolMap = new Dictionary<string, ProtocolHandler>();

    /// <summary>
    /// Registers each map entry under its name with the event dispatcher.
    /// </summary>
    private void RegistEventMap() {
        Dictionary<string, EventHandler>.Enumerator iter = m_EventMap.GetEnumerator();
        while (iter.MoveNext()) {
            string type = iter.Current.Key;
            EventHandler handler = iter.Current.Value;
            EventDispatcher.SELF.RegistEventHandle(type, handler);
        }
    }

    private void UnRegistEventMap() {
        Dictionary<string, EventHandler>.Enumerator iter = m_EventMap.GetEnumerator();
        while (iter.MoveNext()) {
            string type = iter.Current.Key;
            EventHandler handler = iter.Current.Value;
            EventDispatcher.SELF.RemoveEventHandle(type, handler);
        }
        // The event map is emptied after removal; the protocol removal below leaves its map
        // entries in place.
        m_EventMap.Clear();
    }

    private void RegistProtocolMap() {
        Dictionary<string, ProtocolHandler>.Enumerator iter = m_ProtocolMap.GetEnumerator();
        while (iter.MoveNext()) {
            string type = iter.Current.Key;
            ProtocolHandler handler = iter.Current.Value;
            ProtocolDispatcher.SELF.RegistProtocolHandle(type, handler);
        }
    }

    private void UnRegistProtocolMap() {
        Dictionary<string, ProtocolHandler>.Enumerator iter = m_ProtocolMap.GetEnumerator();
        while (iter.MoveNext()) {
            string type = iter.Current.Key;
            ProtocolHandler handler = iter.Current.Value;
            ProtocolDispatcher.SELF.RemoveProtocolHandle(type, handler);
        }
    }

    /// <summary>
    /// Order matters: the maps are filled before registration, or nothing would be registered.
    /// </summary>
    public void Initialize() {
        InitEventMap();
        InitProtocolMap();

        RegistEventMap();
        RegistProtocolMap();
    }

    /// <summary>
    /// Removes event handlers first, then protocol handlers.
    /// </summary>
    public void UnInitialize() {
        UnRegistEventMap();
        UnRegistProtocolMap();
    }

    /// <summary>
    /// Empty hooks for subclasses to override.
    /// </summary>
    protected virtual void OnUserLogout() {

    }

    protected virtual void OnUserLogin() {

    }

    /// <summary>
    /// Subclasses add name and handler pairs to m_EventMap here.
    /// </summary>
    protected virtual void InitEventMap() {

    }

    /// <summary>
    /// Subclasses add name and handler pairs to m_ProtocolMap here.
    /// </summary>
    protected virtual void InitProtocolMap() {

    }
}
