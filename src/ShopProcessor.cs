/*
 * Maps shop-related server messages to handlers that update player currencies, heroes, gear, items
 * and the shop UI. Buy-item and use-item replies are passed on to ShopMng, while hero picks, VIP
 * offers, gear purchases, currency top-ups, bulk item purchases, the full item list and hero
 * rental are handled here. The two use-item failure replies only show a message picked by string
 * id. Several handlers finish by publishing SHOP_BUY_ITEM_BACK through NoticeBuyItemBack.
 */
using System;
using System.Collections;


public class ShopProcessor : GeneralProcessor
{
    public ShopProcessor()
    {
    }

    protected override void InitEventMap()
    {
        Util.CustomLog("ShopProcessor：：：InitEventMap");
    }

    protected override void InitProtocolMap()
    {
        // Several keys are the same reply names ShopMng lists when it sends a packet, such as
        // SC_HERO_PICK, SC_BUY_ITEM and SC_USE_ITEM.
        m_ProtocolMap["SC_HERO_PICK"] = ON_SC_HERO_PICK;
        m_ProtocolMap["SC_VIP_PURCHASE"] = ON_SC_VIP_PURCHASE;
        m_ProtocolMap["SC_BUY_GEAR"] = ON_SC_BUY_GEAR;
        m_ProtocolMap["SC_BUY_CR"] = ON_SC_BUY_CR;
        m_ProtocolMap["SC_BUY_ITEM"] = ON_SC_BUY_ITEM;
        m_ProtocolMap["SC_BUY_ITEMS"] = ON_SC_BUY_ITEMS;
        m_ProtocolMap["SC_ALL_ITEMS"] = ON_SC_ALL_ITEMS;
        m_ProtocolMap["SC_BUYRENTHERO"] = ON_SC_BUYRENTHERO;
        m_ProtocolMap["SC_USE_ITEM"] = ON_SC_USE_ITEM;
        m_ProtocolMap["SC_USE_ITEM_FAILGOLD"] = delegate(Hashtable GPakcet) { MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(27096)); };
        m_ProtocolMap["SC_USE_ITEM_FAILFOOD"] = delegate(Hashtable GPakcet) { MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(27097)); };

    }

    private void ON_SC_HERO_PICK(Hashtable GPakcet)
    {
        // The heroes from HEROS are added first, then BP and CR are passed to UseBP and UseCP.
        int CR = int.Parse(GPakcet["CR"].ToString());
        int BP = int.Parse(GPakcet["BP"].ToString());
        HeroMng.GetInstance().AddHero((ArrayList)GPakcet["HEROS"], true);
        PlayerData.CURRENTPLAYER.UseBP(BP);
        PlayerData.CURRENTPLAYER.UseCP(CR);

        string metod = GPakcet["METHOD"].ToString();
        // METHOD FREE or ITEM marks the gacha as free-type; any other value marks it as not free.
        if (metod.CompareTo("FREE") == 0 || metod.CompareTo("ITEM") == 0)
        {
            UIMng.SELF.SetFreeTypeGacha(true);
        }
        else
        {
            UIMng.SELF.SetFreeTypeGacha(false);
        }

        // During the tutorial no gacha view opens and no event is published; otherwise BP above
        // zero opens the BP view and zero or less opens CR, so BP 0 with CR 300 shows CR.
        if (!NewTutorialMng.bRunning)
        {
            if (int.Parse(GPakcet["BP"].ToString()) > 0)
            {
                UIMng.SELF.ShowHeroGacha(HeroGacha.GachaType.BP, true);
            }
            else
            {
                UIMng.SELF.ShowHeroGacha(HeroGacha.GachaType.CR, true);
            }
            NoticeBuyItemBack();
        }
    }

    private void NoticeBuyItemBack()
    {
        EventDispatcher.SELF.Publish("SHOP_BUY_ITEM_BACK");
    }

    private void ON_SC_VIP_PURCHASE(Hashtable GPakcet)  // 获取VIP特惠礼包
    {
        
        // TYPE is compared with the names of ShopTable.SELL_TYPE values; GEAR, OTHER and VIP fill
        // the matching page, and any other type is ignored.
        if (GPakcet["TYPE"].ToString().Equals(ShopTable.SELL_TYPE.GEAR.ToString()))
        {
            UIMng.SELF.PanelNewShopUI.GearInit((ArrayList)GPakcet["ITEM"]);
        }
        else if (GPakcet["TYPE"].ToString().Equals(ShopTable.SELL_TYPE.OTHER.ToString()))
        {
            UIMng.SELF.PanelNewShopUI.EtcInit((ArrayList)GPakcet["ITEM"]);
        }
        else if (GPakcet["TYPE"].ToString().Equals(ShopTable.SELL_TYPE.VIP.ToString()))
        {
            UIMng.SELF.PanelNewShopUI.VipInit((ArrayList)GPakcet["ITEM"]);
        }
    }

    private void ON_SC_BUY_GEAR(Hashtable GPakcet)   //添加装备
    {
        // GOLD is applied before the list is checked, so it updates even when no gear arrives.
        PlayerData.CURRENTPLAYER.SetProperties(GPakcet, new string[] { "GOLD" });
        ArrayList gearlist = (ArrayList)GPakcet["GEARLIST"];
        // An empty GEARLIST shows a plain message while GuardMng.IsRunningPack is set; otherwise
        // it opens the full-tips popup whose jump action hides inventory and store. No event is
        // published on this branch.
        if(gearlist.Count == 0){
            if (GuardMng.IsRunningPack)
            {
                MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1256));
            }
            else
            {
                PanelHeroFullTips.SetOnJump(delegate()
                {
                    UIMng.SELF.HideInventory();
                    UIMng.SELF.HideStorePanel();
                });
                NotEnoughUIMng.SELF.ShowHeroFullTips(PanelHeroFullTips.CALL_TYPE.Gear);
            }
        }
        else
        {
            int i = 0;
            foreach (Hashtable ht in gearlist)
            {
                GearMng.GetInstance().AddGear(int.Parse(ht["GEARHANDLE"].ToString())
                    , int.Parse(ht["GEARID"].ToString())
                    , int.Parse(ht["GEARLV"].ToString())
                    , int.Parse(ht["ENCHANT"].ToString())
                    , int.Parse(ht["GEAREXP"].ToString())
                    , int.Parse(ht["FLOOR"].ToString())
                    , long.Parse(ht["MAKETIME"].ToString())
                    , float.Parse(ht["GEARPOS"].ToString())
                     , int.Parse(ht["NEXTEXP"].ToString())
                     
                    );
                // TYPE belongs to the whole packet but is parsed on every pass; only the first
                // gear outside the tutorial drives UI.
                int type = int.Parse(GPakcet["TYPE"].ToString()); //单抽0 还是 10 连抽1

                if (i == 0 && !NewTutorialMng.bRunning && type == 1)//第1个则提示，不显示太多的tips 10抽显示一个即可
                {
                    GearMng.GearData gear=GearMng.GetInstance().GetGearInfoHandle(int.Parse(ht["GEARHANDLE"].ToString()));
                    // Shows the first gear's grade color tag and name with the total number of
                    // gears received.
                    MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1948,
                        new string[] { gear.GetGearGradeColorTag(), gear.m_GearXML.strName, gearlist.Count.ToString() }));

                    UIMng.SELF.HideMiniShop(true);//返回装备商店
                }
                else if (i == 0 && !NewTutorialMng.bRunning && type == 2)//装备包
                {
                    // A gear pack sets pull count 1 before opening the ITEM gacha view without the
                    // flag the other calls pass as true.
                    ShopMng.SELF.SetPullCount(1);
                    UIMng.SELF.ShowHeroGacha(HeroGacha.GachaType.ITEM, false);
                }
                ++i;
            }
            // Published once, after every gear in the list has been added.
            NoticeBuyItemBack();
        }
    }

    private void ON_SC_BUY_CR(Hashtable GPakcet)
    {
        // Order checking ends and the purchasing indicator hides before SUCC is read, so both also
        // happen on failure.
        PaymentMng.GetInstance().OnOrderStatusCheckEnd();
        if (UIMng.SELF.IsValid())
        {
            UIMng.SELF.ShowPurchaseing(false);
        }

        if (bool.Parse(GPakcet["SUCC"].ToString()))
        {
            // CR replaces CP outright rather than adding to it.
            PlayerData.CURRENTPLAYER.CP = int.Parse(GPakcet["CR"].ToString());
            //加钻石
            string msg = StringMng.GetInstance().Get(1226, new string[]{GPakcet["ADDCR"].ToString()});
            int bcr = int.Parse(GPakcet["BCR"].ToString());
            // With BCR 0 only the first text shows; above zero a second text with the BCR amount
            // is joined after a blank line.
            if (bcr > 0)//加绑钻
            {
                msg = StringMng.GetInstance().SumString(msg, "\n\n", StringMng.GetInstance().Get(1987, new string[] { bcr.ToString() }));
            }
            MsgBoxMng.GetInstance().ShowMessageBox_None(msg);
            NoticeBuyItemBack();


            int vipLevel = VipMng.GetInstance().GetTotalCristal();
           
        }
        else
        {
            MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1305));
        }
    }

    private void ON_SC_BUY_ITEM(Hashtable GPakcet)
    {
        ShopMng.SELF.HandleBuyItem(GPakcet);
    }

    private void ON_SC_BUY_ITEMS(Hashtable GPakcet)
    {
        // CR sets CP once before the loop; each ITEMS entry updates ShopTable and shows its own
        // message, so three entries give three messages.
        PlayerData.CURRENTPLAYER.CP = int.Parse(GPakcet["CR"].ToString());
        foreach (Hashtable d in (ArrayList)GPakcet["ITEMS"])
        {
            int id = int.Parse(d["ID"].ToString());
            int count = int.Parse(d["COUNT"].ToString());
            ShopTable.GetInstance().SetItem(id, int.Parse(d["TCOUNT"].ToString()), long.Parse(d["GETTIME"].ToString()));
            MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(1231, new string[] { ShopTable.GetInstance().GetItemName(id), count.ToString() }));
        }

        // The refresh touches only the mini shop and inventory views that currently exist.
        if (UIMng.SELF.IsMiniShopExist())
        {
            UIMng.SELF.HideMiniShop(false);
        }
        if (UIMng.SELF.IsExistInventory())
        {
            UIMng.SELF.AllUpdateInventory();
        }

    }

    private void ON_SC_ALL_ITEMS(Hashtable GPakcet)
    {
        ShopTable.GetInstance().SetItemList((ArrayList)GPakcet["ITEMS"]);
    }

    private void ON_SC_BUYRENTHERO(Hashtable GPakcet)
    {
        // The rent detail view hides before SUCC is checked, so it closes on failure too.
        UIMng.SELF.HideHeroRentDetail();
        bool bSucc = bool.Parse(GPakcet["SUCC"].ToString());
        if (bSucc)
        {
            // On success the heroes come from HINFO and CP is replaced by the reply's CR.
            HeroMng.GetInstance().AddHero((ArrayList)GPakcet["HINFO"], true);
            UIMng.SELF.ShowHeroGacha(HeroGacha.GachaType.RENT, true);
            PlayerData.CURRENTPLAYER.CP = int.Parse(GPakcet["CR"].ToString());
        }
        else
        {
            MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1623));
        }
    }
    private void ON_SC_USE_ITEM(Hashtable GPakcet)
    {
        ShopMng.SELF.HandleUseItem(GPakcet);
    }
}
