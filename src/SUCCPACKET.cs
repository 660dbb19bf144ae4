/// <summary>
/// Success reply naming pkName; exceptions from its Adds are caught and printed rather than thrown.
/// </summary>
public class SUCCPACKET : PacketWorker
{
	public SUCCPACKET (string s1)
	{
		try
		{
			_ht.Add("NAME", @"SUCCPACKET");
			_ht.Add("pkName", s1);
		}
		catch (System.Exception ex)
		{
			System.Console.WriteLine(ex.Data);
		}
	}
}
