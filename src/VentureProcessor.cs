/*
 * Turns server replies about ventures (chapter lists and rewards, normal and super venture starts
 * and results, endless runs, and the heroes, gear and items they drop) into client state changes
 * and UI updates. InitProtocolMap binds each reply name to one handler, and each handler reads the
 * named fields out of the reply Hashtable. Start handlers store the venture key and drop UID, then
 * either build the battle pack and loading screen or show a refusal message. Finish handlers clear
 * enemies and monsters before opening the result panel. Much of the state lives in static fields
 * on GameMng, PanelVentureEx and the manager singletons.
 */
using System.Collections;
using UnityEngine;

public class VentureProcessor : GeneralProcessor
{
  public VentureProcessor()
  {
  }

  /// <summary>
  /// Registers no local events; all work here is driven by the protocol map.
  /// </summary>
  protected override void InitEventMap()
  {
  }

  /// <summary>
  /// Each key is a reply name and maps to one handler on this instance, so adding a reply means
  /// adding both an entry here and a handler method.
  /// </summary>
  protected override void InitProtocolMap()
  {
    this.m_ProtocolMap["SC_CLEAR_CHAPTER"] = new ProtocolHandler(this.ON_SC_CLEAR_CHAPTER);
    this.m_ProtocolMap["SC_SUCC_VENTURELIST"] = new ProtocolHandler(this.ON_SC_SUCC_VENTURELIST);
    this.m_ProtocolMap["SC_CHPREWARD_INFO"] = new ProtocolHandler(this.ON_SC_CHPREWARD_INFO);
    this.m_ProtocolMap["SC_GET_VENTRUE_CHAPTER_REWARD"] = new ProtocolHandler(this.ON_SC_GET_VENTRUE_CHAPTER_REWARD);
    this.m_ProtocolMap["SC_STARTVENTURE"] = new ProtocolHandler(this.ON_SC_STARTVENTURE);
    this.m_ProtocolMap["SC_FINISHVENTURE"] = new ProtocolHandler(this.ON_SC_FINISHVENTURE);
    this.m_ProtocolMap["SC_INFINITE_INFO"] = new ProtocolHandler(this.ON_SC_INFINITE_INFO);
    this.m_ProtocolMap["SC_INFINITE_START"] = new ProtocolHandler(this.ON_SC_INFINITE_START);
    this.m_ProtocolMap["SC_INFINITE_RESULT"] = new ProtocolHandler(this.ON_SC_INFINITE_RESULT);
    this.m_ProtocolMap["SC_STARTSUPERVENTURE"] = new ProtocolHandler(this.ON_SC_STARTSUPERVENTURE);
    this.m_ProtocolMap["SC_FINISHSUPERVENTURE"] = new ProtocolHandler(this.ON_SC_FINISHSUPERVENTURE);
    this.m_ProtocolMap["SC_STARTSUPERVENTURE_FAIL"] = new ProtocolHandler(this.ON_SC_STARTSUPERVENTURE_FAIL);
    this.m_ProtocolMap["SC_HERO_VENTURE"] = new ProtocolHandler(this.ON_SC_HERO_VENTURE);
    this.m_ProtocolMap["SC_GEAR_VENTURE"] = new ProtocolHandler(this.ON_SC_GEAR_VENTURE);
    this.m_ProtocolMap["SC_ITEM_VENTURE"] = new ProtocolHandler(this.ON_SC_ITEM_VENTURE);
    this.m_ProtocolMap["SC_SUPER_VENTURE_INFO"] = new ProtocolHandler(this.ON_SC_SUPER_VENTURE_INFO);
  }

  private void ON_SC_SUPER_VENTURE_INFO(Hashtable GPakcet)
  {
    // The super venture list is only shown when the panel instance exists; otherwise the reply is
    // dropped and nothing is stored.
    if (PanelVentureEx.instance != null)
      PanelVentureEx.instance.InitPanelSuperVenture((ArrayList) GPakcet["LIST"]);
  }

  private void ON_SC_INFINITE_INFO(Hashtable GPakcet)
  {
    // Remaining plays are the configured cap minus the server's used COUNT, e.g. a cap of 5 and a
    // COUNT of 2 gives 3, shown in the gray colour.
    PanelVentureEx.m_EndlessPlayCount = GlobalConfig.getInt("endless_play_count") - int.Parse(GPakcet["COUNT"].ToString());
    PanelVentureEx.m_LabelLimitEndless.text = StringMng.GetInstance().Get(2072, PanelVentureEx.m_EndlessPlayCount.ToString());
    // Only an exact zero turns the label red; a COUNT above the cap gives a negative number, which
    // stays gray.
    if (PanelVentureEx.m_EndlessPlayCount == 0)
      PanelVentureEx.m_LabelLimitEndless.color = Color.red;
    else
      PanelVentureEx.m_LabelLimitEndless.color = UIMng.GRAY_COLOR;
  }

  private void ON_SC_CLEAR_CHAPTER(Hashtable GPakcet)
  {
    GuardMng.SELF.ShowVentureTab((ArrayList) GPakcet["CHINFO"]);
  }

  private void ON_SC_SUCC_VENTURELIST(Hashtable GPakcet)
  {
    // The current chapter is set first because the clear list, status and load flag calls below
    // all read GameMng.m_curChapter.
    GameMng.m_curChapter = int.Parse(GPakcet["CH"].ToString());
    UIMng.SELF.SetVentureClearList((ArrayList) GPakcet["VENTURE"], GameMng.m_curChapter);
    ArrayList status = (ArrayList) GPakcet["STATUS"];
    VentureLoader.GetInstance().setChapterStatus(GameMng.m_curChapter, status);
    // The chapter is marked loaded and REFRESH_CHAPTER is published only after its clear list and
    // status are stored, so listeners see the new data.
    GameMng.m_venLoadflag[GameMng.m_curChapter] = true;
    EventDispatcher.SELF.Publish("REFRESH_CHAPTER", GameMng.m_curChapter);
  }

  private void ON_SC_CHPREWARD_INFO(Hashtable GPakcet)
  {
    // GID is kept in a static field as well as in the info object passed to the panel.
    PanelVentureEx.m_nRewardGiftBoxID = int.Parse(GPakcet["GID"].ToString());
    ChapterRewardInfo info = new ChapterRewardInfo(int.Parse(GPakcet["CHAPTER"].ToString()), int.Parse(GPakcet["STEP"].ToString()), int.Parse(GPakcet["STARS"].ToString()), int.Parse(GPakcet["GID"].ToString()));
    // Unity's SendMessage calls a method named ShowRewardInfo on the panel's GameObject, so
    // renaming that method breaks this by name.
    PanelVentureEx.instance.SendMessage("ShowRewardInfo", info);
  }

  private void ON_SC_GET_VENTRUE_CHAPTER_REWARD(Hashtable GPakcet)
  {
    // The stars and gift box ID are zero here; only CHAPTER, STEP and the result CODE carry
    // meaning for ResponseRewardResult.
    ChapterRewardInfo info = new ChapterRewardInfo(int.Parse(GPakcet["CHAPTER"].ToString()), int.Parse(GPakcet["STEP"].ToString()), 0, 0);
    info.m_rewardFlag = int.Parse(GPakcet["CODE"].ToString());
    PanelVentureEx.instance.SendMessage("ResponseRewardResult", info);
  }

  private void ON_SC_STARTVENTURE(Hashtable GPakcet)
  {
    // These fields and KEY and UID are parsed before bAble is checked, so a refused reply must
    // still carry them; a missing key gives null and ToString throws.
    int ventureId = int.Parse(GPakcet["NID"].ToString());
    int actingPower = int.Parse(GPakcet["ActingPower"].ToString());
    int mode = int.Parse(GPakcet["MODE"].ToString());
    GameMng.m_VentureKEY = long.Parse(GPakcet["KEY"].ToString());
    DropMng.GetInstance().SetVentureUID(int.Parse(GPakcet["UID"].ToString()));
    // bAble is tested by its text, so any value whose string contains True counts as allowed.
    if (GPakcet["bAble"].ToString().Contains("True"))
    {
      UIMng.SELF.ClearAllUI(false);
      UIMng.SELF.ShowVentureLoading();
      // The pack is initialised before the loading UI because the loading total adds the pack's
      // monster count to the model loading count.
      VenturePack.GetInstance().InitPack(PanelVentureEx.SelectedIndex, mode);
      UIMng.SELF.VentureLoadingUI.Init(VentureLoading.TYPE.VENTURE, ModelMng.GetInstance().GetLoadingCount() + VenturePack.GetInstance().GetMonsterTotalCount(), ventureId, actingPower, mode);
      // Old drops are cleared before the new hero, gear and item lists are handed to the drop
      // generator.
      DropMng.GetInstance().ClearDrop();
      DropMng.GetInstance().InitGenerate((ArrayList) GPakcet["HC"], (ArrayList) GPakcet["GC"], (ArrayList) GPakcet["IC"]);
      ModelMng.GetInstance().LoadSFXInCoroutine(true);
      VenturePack.GetInstance().LoadMonster();
    }
    else
    {
      // On refusal the running-pack flag is reset and the gear level-up button is enabled again
      // before any message.
      GuardMng.SetRunningPack(false);
      ObjectMng.GetInstance().GearLevelUpButton(true);
      string reason = GPakcet["REASON"].ToString();
      if (reason.CompareTo("ACT") == 0)
        MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(27076));
      else if (reason.CompareTo("H") == 0)
        MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1909));
      else if (reason.CompareTo("G") == 0)
        MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1910));
      else if (reason.CompareTo("S") == 0)
      {
        // For reason S a message appears only in hard or extreme mode; any other mode shows
        // nothing.
        if (mode == VenturePack.VentureHard)
          MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1267));
        else if (mode == VenturePack.VentureExtreme)
          MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1268));
      }
      else
      {
        // An unknown reason other than STEP returns silently, with the refusal state already
        // restored above.
        if (reason.CompareTo("STEP") != 0)
          return;
        MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(2021));
      }
    }
  }

  private void ON_VENTURE_BROKEN(EventData data)
  {
    // The result panel is closed only when no main page exists; otherwise this returns without
    // change.
    if (!(UIMng.SELF.MainPage == null))
      return;
    UIMng.SELF.PanelResultUI.Close();
  }

  private void ON_SC_FINISHVENTURE(Hashtable GPakcet)
  {
    EventDispatcher.SELF.Publish("ON_BATTLE_RESULT_BACK");
    Util.CustomLog("ON_SC_FINISHVENTURE战斗结果返回：：：：：：：：：");
    // Setting this PacketLossMng entry to null clears the stored finish-venture packet once its
    // reply has come back.
    PacketLossMng.GetInstance().pk_finish_venture = null;
    bool isSuccess = false;
    // bSucc is matched by text like bAble, so anything containing True means success.
    if (GPakcet["bSucc"].ToString().Contains("True"))
      isSuccess = true;
    Util.CustomLog("Finish Venture = " + isSuccess);
    // Enemies and monsters are removed before either result panel opens, on both outcomes.
    Floor.AllClearEnemyList();
    ObjectMng.GetInstance().RemoveAllMonster();
    if (isSuccess)
    {
      UIMng.SELF.ShowQuestSuccess(int.Parse(GPakcet["Gold"].ToString()), int.Parse(GPakcet["Food"].ToString()), int.Parse(GPakcet["EXP"].ToString()), int.Parse(GPakcet["BP"].ToString()), int.Parse(GPakcet["ITEM1"].ToString()), int.Parse(GPakcet["ITEM2"].ToString()), int.Parse(GPakcet["TEXP"].ToString()), int.Parse(GPakcet["MGOLD"].ToString()), int.Parse(GPakcet["MFOOD"].ToString()), false);
      // Only a successful normal venture records the clear flag, keyed by the ID and MODE sent
      // back.
      VentureLoader.GetInstance().SetClearFlag(int.Parse(GPakcet["ID"].ToString()), int.Parse(GPakcet["MODE"].ToString()));
      // The return here skips only the level-up flag; the result panel and clear flag are already
      // set.
      if (!GPakcet["LVUP"].ToString().Contains("True"))
        return;
      PlayerData.CURRENTPLAYER.EventStatus.IsLevelUp = true;
    }
    else
      UIMng.SELF.ShowQuestFail(int.Parse(GPakcet["Gold"].ToString()), int.Parse(GPakcet["Food"].ToString()), int.Parse(GPakcet["EXP"].ToString()), int.Parse(GPakcet["BP"].ToString()), int.Parse(GPakcet["MGOLD"].ToString()), int.Parse(GPakcet["MFOOD"].ToString()), false);
  }

  private void ON_SC_STARTSUPERVENTURE(Hashtable GPakcet)
  {
    // As with the normal start, every field here is parsed before bAble, so a refused reply must
    // contain all of them.
    int ventureId = int.Parse(GPakcet["NID"].ToString());
    int race = int.Parse(GPakcet["RACE"].ToString());
    int actingPower = int.Parse(GPakcet["ActingPower"].ToString());
    int mode = int.Parse(GPakcet["MODE"].ToString());
    int hp = int.Parse(GPakcet["HpLv"].ToString());
    int atk = int.Parse(GPakcet["AtkLv"].ToString());
    int defLv = int.Parse(GPakcet["DefLv"].ToString());
    int mLv = int.Parse(GPakcet["MLv"].ToString());
    GameMng.m_VentureKEY = long.Parse(GPakcet["KEY"].ToString());
    DropMng.GetInstance().SetVentureUID(int.Parse(GPakcet["UID"].ToString()));
    if (GPakcet["bAble"].ToString().Contains("True"))
    {
      // Unlike the normal start, this destroys the guard UI instead of clearing all UI.
      GuardUIMng.SELF.DestroyGuard();
      UIMng.SELF.ShowVentureLoading();
      // The pack is built from the server's venture ID, race and mode rather than the panel's
      // selected index, and must exist before its monster count feeds the loading total.
      SuperVenturePack.GetInstance().InitPack(ventureId, race, mode);
      UIMng.SELF.VentureLoadingUI.Init(VentureLoading.TYPE.SUPERVENTURE, ModelMng.GetInstance().GetLoadingCount() + SuperVenturePack.GetInstance().GetMonsterTotalCount(), ventureId, actingPower, mode);
      DropMng.GetInstance().ClearDrop();
      DropMng.GetInstance().InitGenerate((ArrayList) GPakcet["HC"], (ArrayList) GPakcet["GC"], (ArrayList) GPakcet["IC"]);
      ModelMng.GetInstance().LoadSFXInCoroutine(true);
      // Monsters load with the HP, attack, defence and M levels from the reply.
      SuperVenturePack.GetInstance().LoadMonster(hp, atk, defLv, mLv);
    }
    else
    {
      GuardMng.SetRunningPack(false);
      ObjectMng.GetInstance().GearLevelUpButton(true);
      string reason = GPakcet["REASON"].ToString();
      if (reason.CompareTo("ACT") == 0)
        MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(27076));
      else if (reason.CompareTo("H") == 0)
        MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1909));
      else if (reason.CompareTo("G") == 0)
        MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1910));
      else if (reason.CompareTo("S") == 0)
      {
        // The mode is compared with VenturePack's hard and extreme values here too, so a message
        // appears only for those two modes.
        if (mode == VenturePack.VentureHard)
          MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1267));
        else if (mode == VenturePack.VentureExtreme)
          MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1268));
      }
      else
      {
        if (reason.CompareTo("STEP") != 0)
          return;
        MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(2021));
      }
    }
  }

  private void ON_SC_STARTSUPERVENTURE_FAIL(Hashtable GPakcet)
  {
    // Only an RS of LV shows a message, filled with the required super venture level from
    // ConstValueTable; any other RS is ignored.
    if (!GPakcet["RS"].ToString().Equals("LV"))
      return;
    MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(6016, ConstValueTable.GetInstance().GetSuperVentureLV().ToString()));
  }

  private void ON_SC_FINISHSUPERVENTURE(Hashtable GPakcet)
  {
    EventDispatcher.SELF.Publish("ON_BATTLE_RESULT_BACK");
    Util.CustomLog("ON_SC_FINISHSUPERVENTURE战斗结果返回：：：：：：：：：");
    PacketLossMng.GetInstance().pk_finish_super_venture = null;
    bool isSuccess = false;
    if (GPakcet["bSucc"].ToString().Contains("True"))
      isSuccess = true;
    Util.CustomLog("Finish SuperVenture = " + isSuccess);
    Floor.AllClearEnemyList();
    ObjectMng.GetInstance().RemoveAllMonster();
    if (isSuccess)
    {
      UIMng.SELF.ShowQuestSuccess(int.Parse(GPakcet["Gold"].ToString()), int.Parse(GPakcet["Food"].ToString()), int.Parse(GPakcet["EXP"].ToString()), int.Parse(GPakcet["BP"].ToString()), int.Parse(GPakcet["ITEM1"].ToString()), int.Parse(GPakcet["ITEM2"].ToString()), int.Parse(GPakcet["TEXP"].ToString()), int.Parse(GPakcet["MGOLD"].ToString()), int.Parse(GPakcet["MFOOD"].ToString()), false);
      // Super venture success sets no clear flag; only the level-up flag can follow the result
      // panel.
      if (!GPakcet["LVUP"].ToString().Contains("True"))
        return;
      PlayerData.CURRENTPLAYER.EventStatus.IsLevelUp = true;
    }
    else
    {
      // Gear attacks are restarted before the fail panel opens; the success path does not do this.
      ObjectMng.GetInstance().RestartGearAttackInvoke();
      UIMng.SELF.ShowQuestFail(int.Parse(GPakcet["Gold"].ToString()), int.Parse(GPakcet["Food"].ToString()), int.Parse(GPakcet["EXP"].ToString()), int.Parse(GPakcet["BP"].ToString()), int.Parse(GPakcet["MGOLD"].ToString()), int.Parse(GPakcet["MFOOD"].ToString()), false);
    }
  }

  private void ON_SC_HERO_VENTURE(Hashtable GPakcet)
  {
    // The same HINFO list both adds heroes to the roster and fills the result panel's hero drop
    // cards.
    HeroMng.GetInstance().AddHero((ArrayList) GPakcet["HINFO"], true);
    PanelResultEx.SetHeroDropCardList((ArrayList) GPakcet["HINFO"]);
  }

  private void ON_SC_GEAR_VENTURE(Hashtable GPakcet)
  {
    // The same GINFO list both goes into the gear bag and fills the result panel's gear drop
    // cards.
    GearMng.GetInstance().AddGearBag((ArrayList) GPakcet["GINFO"]);
    PanelResultEx.SetGearDropCardList((ArrayList) GPakcet["GINFO"]);
  }

  private void ON_SC_ITEM_VENTURE(Hashtable GPakcet)
  {
    // The same ITEMS list both goes into the shop table's item list and fills the result panel's
    // item drops.
    ShopTable.GetInstance().AddItemList((ArrayList) GPakcet["ITEMS"]);
    PanelResultEx.SetGearDropItemList((ArrayList) GPakcet["ITEMS"]);
  }

  private void ON_SC_INFINITE_START(Hashtable GPakcet)
  {
    // bool.Parse accepts only True or False text, ignoring case, so other SUCC values throw here.
    bool isSuccess = bool.Parse(GPakcet["SUCC"].ToString());
    DropMng.GetInstance().SetVentureUID(int.Parse(GPakcet["UID"].ToString()));
    if (isSuccess)
    {
      UIMng.SELF.ShowVentureLoading();
      // The endless loading total is the model loading count alone, with mode 0, since no monster
      // pack is built before StartVenture.
      UIMng.SELF.VentureLoadingUI.Init(VentureLoading.TYPE.INFINITE, ModelMng.GetInstance().GetLoadingCount(), int.Parse(GPakcet["ID"].ToString()), int.Parse(GPakcet["ActingPower"].ToString()), 0);
      ModelMng.GetInstance().LoadSFXInCoroutine(true);
      EndlessVenture.GetInstance().StartVenture(int.Parse(GPakcet["ID"].ToString()));
    }
    else
    {
      string reason = GPakcet["REASON"].ToString();
      // Reasons A, LV and C each show a message, with LV filled from the endless level in
      // ConstValueTable; any other reason is silent.
      if (reason.CompareTo("A") == 0)
        MsgBoxMng.GetInstance().ShowMessageBox_None(StringMng.GetInstance().Get(27076));
      else if (reason.CompareTo("LV") == 0)
        MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1040, ConstValueTable.GetInstance().GetEndlessLevel().ToString()));
      else
      {
        if (reason.CompareTo("C") != 0)
          return;
        MsgBoxMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(2073));
      }
    }
  }

  private void ON_SC_INFINITE_RESULT(Hashtable GPakcet)
  {
    EventDispatcher.SELF.Publish("ON_BATTLE_RESULT_BACK");
    Util.CustomLog("ON_SC_INFINITE_RESULT战斗结果返回：：：：：：：：：");
    PacketLossMng.GetInstance().pk_finish_infinite = null;
    // Unlike the normal finish, drops are cleared here at result time and not at start.
    DropMng.GetInstance().ClearDrop();
    Floor.AllClearEnemyList();
    ObjectMng.GetInstance().RemoveAllMonster();
    int oldRecord = int.Parse(GPakcet["OLD"].ToString());
    int newRecord = int.Parse(GPakcet["NEW"].ToString());
    // Win or loss comes from CBaseTree.bLive on the client, not from a field in the reply;
    // newRecord goes where other handlers pass EXP.
    if (!CBaseTree.bLive)
      UIMng.SELF.ShowQuestFail(0, 0, newRecord, 0, int.Parse(GPakcet["EGOLD"].ToString()), int.Parse(GPakcet["EFOOD"].ToString()), true);
    else
      UIMng.SELF.ShowQuestSuccess(0, 0, newRecord, 0, 0, 0, 0, int.Parse(GPakcet["EGOLD"].ToString()), int.Parse(GPakcet["EFOOD"].ToString()), true);
    // A new record needs a strictly higher value: OLD 10 and NEW 12 sets it, while OLD 10 and NEW
    // 10 does not.
    if (oldRecord < newRecord)
      UIMng.SELF.PanelResultUI.SetNewRecord(true);
    else
      UIMng.SELF.PanelResultUI.SetNewRecord(false);
    // Only the FOOD and GOLD entries of the reply are applied to the player.
    PlayerData.CURRENTPLAYER.SetProperties(GPakcet, new string[2]
    {
      "FOOD",
      "GOLD"
    });
    // The endless run is reset and gear attacks restarted last, after the result panel and player
    // values are set.
    EndlessVenture.GetInstance().Reset();
    ObjectMng.GetInstance().RestartGearAttackInvoke();
  }
}
