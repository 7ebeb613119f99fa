/*
 * Handles clicks on the gacha window's avatar-category buttons. A lazily built static table turns
 * the clicked object's name into an action number, and a switch runs that action: open the coin
 * purchase page, buy from a gacha set, change window mode, change sex, cycle characters or item
 * sets, or go back or close. m_IsClick blocks re-entry while an action runs, and every path clears
 * it, sometimes only inside a dialog or purchase callback. GetPlayerInfoList fills the static
 * m_PlayerInfo array that action 7 cycles through, using character and avatar packets from the
 * server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


//ガチャ画面
public partial class GachaWindow : UiPanelControl {

  // ボタン名とボタン番号の対応表
  static Dictionary<string, int> s_ButtonNoTable;

  /// <summary>
  /// Coroutine driven by the clicked button's GameObject; only its name is used to pick an action.
  /// </summary>
  public IEnumerator OnClickSelectAvatarCategory(GameObject component) {
    // A click that arrives while the flag is still set is dropped, including clicks made while a
    // dialog or purchase is waiting for its callback.
    if(m_IsClick) {
      yield break;
    }
    m_IsClick = true;

    string buttonName = component.name;
    int index = -1;
    if(buttonName != null) {
      // Built on the first click and shared by every instance; a name missing from the table
      // leaves index at -1, which falls to the default case.
      if(s_ButtonNoTable == null) {
        s_ButtonNoTable = new Dictionary<string, int>(10) {
          {Module.gwo<string>(637603868u), 0},
          {Module.gwm<string>(2118106536u), 8},
          {Module.gwm<string>(107892755u), 9},
          {Module.gwl<string>(164779249u), 1},
          {Module.gwp<string>(2211925297u), 5},
          {Module.gwp<string>(12540916u), 4},
          {Module.gwp<string>(2533629112u), 6},
          {Module.gwl<string>(3508564180u), 7},
          {Module.gwn<string>(1131921986u), 2},
          {Module.gwl<string>(4056585982u), 3},
        };
      }
      if(!s_ButtonNoTable.TryGetValue(buttonName, out index)) {
        index = -1;
      }
    }

    // Cases 1 to 3 follow the same order: a ban-level check, then a balance check, then the
    // purchase itself.
    switch(index) {
    case 0:
      m_IsClick = false;
      GachaWindowManager.inst.CreateCoinBuyPage(gameObject, Module.gwl<string>(2023651692u));
      break;
    case 1:
      // A ban level at or above NON_BUY_BANLV blocks buying; the preview model is hidden while the
      // dialog is open and shown again when it closes.
      if(NON_BUY_BANLV <= NetManager.inst.banLv) {
        m_PreviewControl.ModelDisp = false;
        OkWindowExec.Create((bool res) => {
          m_PreviewControl.ModelDisp = true;
          m_IsClick = false;
        }, StringTable.GetStringTable(StringTable.TableData.GachaConfirmTitle), StringTable.GetStringTable(StringTable.TableData.GachaBuyRestricted), true, false);
      }
      else {
        // Case 1 uses the first gacha set against the coin balance; for example, a price of 300
        // with 200 coins shows the shortage dialog, and closing it opens the coin buy page.
        GachaSet gachaSet = m_GachaDetailInfo.gacha_set[0];
        if(m_NowCoinNum < gachaSet.price) {
          m_PreviewControl.ModelDisp = false;
          OkWindowExec.Create((bool o_res) => {
            GachaWindowManager.inst.CreateCoinBuyPage(gameObject, Module.gwl<string>(2023651692u));
            m_IsClick = false;
          }, StringTable.GetStringTable(StringTable.TableData.GachaConfirmTitle), StringTable.GetStringTable(StringTable.TableData.GachaCoinShortage), true, false);
        }
        else {
          // The connect dialog stays up during the exchange and is removed in the callback, which
          // also hands the result to PurchaseResultExec.
          CommonUtilBase.CreateConnectDialog();
          yield return GachaWindowManager.PurchaseExec((GachaPurchaseInfo info) => {
            CommonUtilBase.DeleteConnectDialog();
            PurchaseResultExec(info);
            m_IsClick = false;
          }, m_GachaDetailInfo.gacha_id, gachaSet, Module.gwo<string>(2328260601u), this);
        }
      }
      break;
    case 2:
      if(NON_BUY_BANLV <= NetManager.inst.banLv) {
        m_PreviewControl.ModelDisp = false;
        OkWindowExec.Create((bool res) => {
          m_PreviewControl.ModelDisp = true;
          m_IsClick = false;
        }, StringTable.GetStringTable(StringTable.TableData.GachaConfirmTitle), StringTable.GetStringTable(StringTable.TableData.GachaBuyRestricted), true, false);
      }
      else {
        // Case 2 uses the second gacha set against the coin balance.
        GachaSet coinGachaSet = m_GachaDetailInfo.gacha_set[1];
        if(m_NowCoinNum < coinGachaSet.price) {
          m_PreviewControl.ModelDisp = false;
          OkWindowExec.Create((bool o_res) => {
            GachaWindowManager.inst.CreateCoinBuyPage(gameObject, Module.gwn<string>(3977645666u));
            m_IsClick = false;
          }, StringTable.GetStringTable(StringTable.TableData.GachaConfirmTitle), StringTable.GetStringTable(StringTable.TableData.GachaCoinShortage), true, false);
        }
        else {
          CommonUtilBase.CreateConnectDialog();
          yield return GachaWindowManager.PurchaseExec((GachaPurchaseInfo info) => {
            CommonUtilBase.DeleteConnectDialog();
            PurchaseResultExec(info);
            m_IsClick = false;
          }, m_GachaDetailInfo.gacha_id, coinGachaSet, Module.gwn<string>(3127393555u), this);
        }
      }
      break;
    case 3:
      if(NON_BUY_BANLV <= NetManager.inst.banLv) {
        m_PreviewControl.ModelDisp = false;
        OkWindowExec.Create((bool res) => {
          m_PreviewControl.ModelDisp = true;
          m_IsClick = false;
        }, StringTable.GetStringTable(StringTable.TableData.GachaConfirmTitle), StringTable.GetStringTable(StringTable.TableData.GachaBuyRestricted), true, false);
      }
      else {
        // Case 3 reads the same second set as case 2 but checks m_NowGachaPoint; on a shortage,
        // closing the dialog only restores the model and opens no buy page.
        GachaSet pointGachaSet = m_GachaDetailInfo.gacha_set[1];
        if(m_NowGachaPoint < pointGachaSet.price) {
          m_PreviewControl.ModelDisp = false;
          OkWindowExec.Create((bool o_res) => {
            m_PreviewControl.ModelDisp = true;
            m_IsClick = false;
          }, StringTable.GetStringTable(StringTable.TableData.GachaConfirmTitle), StringTable.GetStringTable(StringTable.TableData.GachaPointShortage), true, false);
        }
        else {
          CommonUtilBase.CreateConnectDialog();
          yield return GachaWindowManager.PurchaseExec((GachaPurchaseInfo info) => {
            CommonUtilBase.DeleteConnectDialog();
            PurchaseResultExec(info);
            m_IsClick = false;
          }, m_GachaDetailInfo.gacha_id, pointGachaSet, Module.gwp<string>(1279029273u), this);
        }
      }
      break;
    case 4:
      yield return WindowModeChange(WindowMode.LineUp);
      m_IsClick = false;
      break;
    case 5:
      yield return WindowModeChange(WindowMode.Preview);
      m_IsClick = false;
      break;
    case 6:
      SexChangeExec();
      m_IsClick = false;
      break;
    case 7:
      if(GachaWindow.m_PlayerInfo != null && GachaWindow.m_PlayerInfo.Length > 0) {
        // Wraps to the first character, so with 3 characters number 2 goes to 0; the null and
        // length check keeps the modulo from dividing by zero.
        GachaWindow.m_PlayerInfoNo = (GachaWindow.m_PlayerInfoNo + 1) % GachaWindow.m_PlayerInfo.Length;
        Character_Change(GachaWindow.m_PlayerInfoNo);
      }
      m_IsClick = false;
      break;
    case 8:
      if(m_AvatarItemSetList.Count > 0) {
        // Same wrap over the item sets; an empty list leaves the selection unchanged.
        m_AvatarItemSetSelectNo = (m_AvatarItemSetSelectNo + 1) % m_AvatarItemSetList.Count;
        yield return PreviewStart(m_AvatarItemSetSelectNo);
      }
      m_IsClick = false;
      break;
    case 9:
      // From any non-top mode, returns to the top screen that matches the selected category; from
      // a top screen, reports Reopen through m_Result and destroys this window.
      if(m_NowWindowMode != WindowMode.AvatarTop && m_NowWindowMode != GachaWindow.WindowMode.GachaTop) {
        WindowMode windowMode = (m_SelectGachaCategory == GachaWindowManager.GachaCategory.Avatar) ? WindowMode.AvatarTop : WindowMode.GachaTop;
        yield return WindowModeChange(windowMode);
        m_IsClick = false;
      }
      else {
        m_Result(GameConstants.WindowResult.Reopen);
        m_IsClick = false;
        Destroy(gameObject);
      }
      break;
    default:
      m_IsClick = false;
      break;
    }
  }

  /// <summary>
  /// Static coroutine; all requests run between StartAuth and EndAuth.
  /// </summary>
  static IEnumerator GetPlayerInfoList() {
    ChrListResponsePacket chrListPacket = null;
    List<ChrAvatar2ResponsePacket> chrAvatar2Packets = null;
    NetManager netManager = NetManager.inst;
    yield return netManager.StartAuth();

    chrAvatar2Packets = new List<ChrAvatar2ResponsePacket>();
    // Subscribed before the list request so that avatar packets arriving during or after the
    // exchange are collected.
    PacketRecieveHandler packetRecieveHandler = new PacketRecieveHandler((PacketType type, ResponsePacket packet) => {
      ChrAvatar2ResponsePacket chrAvatar2ResponsePacket = packet as ChrAvatar2ResponsePacket;
      if(chrAvatar2ResponsePacket != null) {
        chrAvatar2Packets.Add(chrAvatar2ResponsePacket);
      }
    });
    netManager.packetRecieveEvent += packetRecieveHandler;
    yield return NetManager.inst.ExchangePacket<ChrListResponsePacket>((ChrListResponsePacket r) => {
      chrListPacket = r;
    }, new ChrListRequestPacket());

    // chrListPacket has been set by the exchange callback by this point; its count decides how
    // many avatar packets to wait for.
    int chrNum = chrListPacket.inChrNum;
    GachaWindow.m_PlayerInfo = null;
    // Polls once per frame until the number of avatar packets reaches the character count;
    // m_PlayerInfo stays null while waiting.
    while(chrAvatar2Packets.Count < chrNum) {
      yield return null;
    }
    netManager.packetRecieveEvent -= packetRecieveHandler;
    netManager.EndAuth();

    if(chrNum > 0) {
      // A null inFieldNo becomes map number 0.
      GachaWindow.m_PlayerInfo = new CharacterSelectWindow.LoginCharaInfo[chrNum];
      for(int i = 0; i < chrNum; i++) {
        GachaWindow.m_PlayerInfo[i].info.PlayerNo = chrListPacket.inCharaInfo[i].inCharaNo;
        GachaWindow.m_PlayerInfo[i].info.JobNo = chrListPacket.inCharaInfo[i].inJobNo;
        GachaWindow.m_PlayerInfo[i].info.CountryNumber = chrListPacket.inCharaInfo[i].inCountryNo;
        GachaWindow.m_PlayerInfo[i].info.Lv = chrListPacket.inCharaInfo[i].inLv;
        GachaWindow.m_PlayerInfo[i].info.mapNo = chrListPacket.inCharaInfo[i].inFieldNo ?? 0;
      }
    }
    // Avatar packets are matched to characters by order of arrival, so the i-th packet received
    // fills the i-th character; with zero characters nothing runs and m_PlayerInfo stays null.
    for(int i = 0; i < chrNum; i++) {
      ChrAvatar2ResponsePacket avatarPacket = chrAvatar2Packets[i];
      GachaWindow.m_PlayerInfo[i].info.SetInfo(avatarPacket);
    }
  }
}
