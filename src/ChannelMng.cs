using UnityEngine;

/// <summary>
/// Per-channel feature switches. The functions a channel lacks are listed, comma separated, in the
/// GlobalConfig value "closed_functions_&lt;channel&gt;"; a channel without that entry has all of
/// them.
/// </summary>
public class ChannelMng
{
	public enum FUNCTION
	{
		Picture,
		Share,
		MonthCard,
	}

	private static ChannelMng instance;
	public static ChannelMng SELF
	{
		get
		{
			if (instance == null)
				instance = new ChannelMng();
			return instance;
		}
	}

	private string[] m_Closed;

	public bool IsOpen(FUNCTION function)
	{
		if (m_Closed == null)
		{
			string value = GlobalConfig.GetConfig("closed_functions_" + PlatformMng.GetChannel());
			m_Closed = string.IsNullOrEmpty(value) ? new string[0] : value.Split(',');
		}
		foreach (string closed in m_Closed)
		{
			if (closed.Trim() == function.ToString())
				return false;
		}
		return true;
	}
}
