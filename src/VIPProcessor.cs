/*
 * Routes VIP and crystal packets to handlers by packet name. The crystal info reply stores the
 * reward data and republishes the CRINFO array as ON_SC_REQ_CRINFOS for ShopCristal. The VIP info
 * reply loads VipMng, refreshes any open shop views, updates the player's maximum stamina and
 * activity, and on a zero total requests the first bonus. That bonus reply, SC_FIRST_BONUS, also
 * lands in CrystalTable.SetReward.
 */
using System.Collections;
using UnityEngine;

public class VIPProcessor : GeneralProcessor
{
    protected override void InitEventMap()
    {
        
    }

    protected override void InitProtocolMap()
    {
        m_ProtocolMap["SC_VIPINFO"] = ON_SC_VIPINFO;
        m_ProtocolMap["SC_REQ_CRINFOS"] = ON_SC_REQ_CRINFOS;        
        m_ProtocolMap["SC_FIRST_BONUS"] = delegate(Hashtable GPakcet) { CrystalTable.GetInstance().SetReward(GPakcet); };
    }

    void ON_SC_REQ_CRINFOS(Hashtable GPakcet)
    {        
        CrystalTable.GetInstance().SetReward(GPakcet);      
        // Rewards are stored before the event is published, so listeners read the updated table.
        EventDispatcher.SELF.Publish("ON_SC_REQ_CRINFOS", (ArrayList)GPakcet["CRINFO"]);
    }

    void ON_SC_VIPINFO(Hashtable GPakcet)
    {
        int totalCost = int.Parse(GPakcet["TOTAL"].ToString());
        int vipLevel = int.Parse(GPakcet["VLV"].ToString());
        ArrayList vipInfo = (ArrayList)GPakcet["VITEM"];

        VipMng.GetInstance().Init(totalCost, vipLevel, vipInfo);

        // The shop's VIP list is rebuilt only when the shop object exists and is active.
        if (UIMng.SELF.GetShop() != null && UIMng.SELF.GetShop().activeInHierarchy)
        {
            UIMng.SELF.GetShop().GetComponent<PanelNewShopUI>().AddVIPList();
        }

        UIMng.SELF.UpdateShopCrystal();

        PlayerData.CURRENTPLAYER.MaxStamina = int.Parse(GPakcet["ST"].ToString());      //변경된 최대스테미너
        PlayerData.CURRENTPLAYER.MaxMobilty = int.Parse(GPakcet["AC"].ToString());      //변경된 최대활동력

        // A total of 0 triggers a first bonus request, whose reply fills the first-purchase
        // rewards.
        if (totalCost == 0)
        {
            CS_FIRST_BONUS pkt = new CS_FIRST_BONUS();
            ConnectMng.GetInstance().SendData(pkt, null);
        }
    }
}
