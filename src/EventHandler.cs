/// <summary>
/// Handler for an EventDispatcher event.
/// </summary>
public delegate void EventHandler(EventData data);
