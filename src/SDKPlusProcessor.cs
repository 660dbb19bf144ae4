/*
 * Registers one handler that forwards the whole SC_SDK_WEB packet to SDKPlusMng.HandleToken
 * without reading any field.
 */
using System.Collections;
using UnityEngine;

class SDKPlusProcessor : GeneralProcessor
{
	protected override void InitEventMap()
	{
        base.InitEventMap();
	}
	
	protected override void InitProtocolMap()
	{
		m_ProtocolMap["SC_SDK_WEB"] = new ProtocolHandler(ON_SC_SDK_WEB);
    }

    private void ON_SC_SDK_WEB(Hashtable GPakcet)
    {
        SDKPlusMng.GetInstance().HandleToken(GPakcet);
    }
}
