/// <summary>
/// An event as EventDispatcher hands it to its handlers: the event name and the published values.
/// </summary>
public class EventData
{
	public string type;
	public object[] args;

	public EventData()
	{
		args = new object[0];
	}

	public EventData(string type, params object[] args)
	{
		this.type = type;
		this.args = args;
	}
}
