/*
 * Routes two server packets about payment orders to PaymentMng. The order-id reply is passed on
 * whole, while the order-info reply is first read for its result code and order id.
 */
using System.Collections;
using UnityEngine;

public class PayProcessor:GeneralProcessor{

	protected override void InitEventMap()
	{
        base.InitEventMap();
	}
	
	protected override void InitProtocolMap()
	{
		m_ProtocolMap["SC_GET_ORDER_ID"] = new ProtocolHandler(ON_SC_GET_ORDER_ID);
		m_ProtocolMap["SC_GET_ORDER_INFO"] = new ProtocolHandler(ON_SC_GET_ORDER_INFO);
    }

    private void ON_SC_GET_ORDER_ID(Hashtable GPakcet)
    {
        PaymentMng.GetInstance().HandleOrderId(GPakcet);
    }

    private void ON_SC_GET_ORDER_INFO(Hashtable GPakcet)
    {
        // RESULT must be present and integral: a missing key makes ToString throw, and non-integer
        // text makes int.Parse throw, so PaymentMng is then not called.
        int result = int.Parse(GPakcet["RESULT"].ToString());
        string order = GPakcet["ORDERID"].ToString();

        Util.CustomLog("---> SC_GET_ORDER_INFO result = " + result+" order= "+order);

        PaymentMng.GetInstance().OnSCGetOrderInfo(order,result);

    }


}
