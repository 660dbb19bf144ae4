using System.Collections;

/// <summary>
/// Handler for one server message; gets the whole decoded message, NAME included.
/// </summary>
public delegate void ProtocolHandler(Hashtable packet);
