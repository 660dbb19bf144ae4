/*
 * Routes SC_CHANNEL packets through the inherited protocol map to a handler whose body is empty.
 */
using System.Collections;

	public class ChannelProcessor : GeneralProcessor
	{
		public ChannelProcessor( )
		{
		}
		
		protected override void InitProtocolMap ()
		{
			m_ProtocolMap["SC_CHANNEL"] = new ProtocolHandler( ON_SC_CHANNEL );
		}
		
		private void ON_SC_CHANNEL( Hashtable packet )
		{
		}
	}
