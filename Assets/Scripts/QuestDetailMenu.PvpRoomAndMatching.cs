/*
 * Drives a quest detail panel's room and matching flows as coroutines that call server APIs and
 * wait for their callbacks. Each flow hides this panel (and usually the quest list), waits on a
 * server call that reports back through a lambda setting a local flag, then either enters an
 * instance map and deletes the quest menus or shows the windows again. The nullable field
 * m_roomInfo carries the chosen room between flows. CreatePvpRoomStart may hand off to
 * MatchingWaitGraidBossMap, which waits on a matching dialog frame by frame.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class QuestDetailMenu : UiPanelControl
{

    /// <summary>
    /// Fetches the room list with argument 0, rebuilds the detail label from the quest state, then
    /// puts one formatted entry per room ahead of that text.
    /// </summary>
    IEnumerator<object> ShowRoomListInfo()
    {
        PvpRoomInfo[] _roomInfoS = null;

        yield return CommonApi.WorldBossQuestListRoomStart(
            (long _reserve_map_uid, PvpRoomInfo[] _infoS) =>
            {
                _roomInfoS = _infoS;
            }, 0);

        // The label is rebuilt before the room text is prepended, so repeated calls do not pile up
        // earlier room lists.
        m_questDetailLabel.text = QuestUtil.ConvertQuestDetailString(
            m_questElement,
            m_category,
            m_acceptQuestInfo,
            Bag,
            EqInfo,
            m_roomInfo,
            campaignElement
        );

        string room_text = "";
        // _roomInfoS stays null unless the room list callback ran, so an empty list stands in here;
        // the create-room path checks for null instead.
        foreach (var info in _roomInfoS ?? new PvpRoomInfo[0])
        {
            room_text += string.Format("", info.room_uid, info.mission_no, info.current_join, info.maximum_join);
        }
        room_text += "";

        m_questDetailLabel.text = room_text + m_questDetailLabel.text;
    }



    /// <summary>
    /// Hides both menus, requests an instance map for m_questElement, and shows them again only if
    /// the server result is not RESULT_OK.
    /// </summary>
    IEnumerator<object> MakeStartMap()
    {
        WindowOFF();
        QuestListMenu.instance.WindowOFF();

        bool success = false;

        yield return
        QuestUtil.MakeInstanceMap(
          serverApiResult =>
          {
              success = serverApiResult == ServerApiResult.RESULT_OK;
          },
          m_questElement
        );

        if (success == false)
        {
            WindowON();
            QuestListMenu.instance.WindowON();
        }
    }



    /// <summary>
    /// Reserves the room in m_roomInfo; m_roomInfo must hold a value, because reading .Value on an
    /// empty nullable throws InvalidOperationException.
    /// </summary>
    IEnumerator<object> ReserveCancelStart()
    {
        WindowOFF();

        bool success = false;

        yield return
        CommonApi.PvpReserveStart(
              serverApiResult =>
              {
                  success = serverApiResult == ServerApiResult.RESULT_OK;
              },
              m_roomInfo.Value.room_uid
        );

        // Both outcomes end by deleting the quest menus, the failure path only after the player
        // closes the OK dialog, and this panel is not shown again on either path.
        if (success == true)
        {
            yield return QuestUtil.EnterInstanceMap(m_roomInfo.Value.room_uid);

            QuestUtil.ForceAllDeleteQuestMenu();
        }
        else
        {
            string body_text = StringTable.GetStringTable((StringTable.TableData)2755);
            string ok_text = StringTable.GetStringTable((StringTable.TableData)2797);
            OpenOkDialog(
                  body_text,
                  ok_text,
                  () =>
                  {
                      QuestUtil.ForceAllDeleteQuestMenu();
                  }
                  );
        }
    }



    /// <summary>
    /// Shows a connect dialog and stops any running auto guide. It then joins an open room for this
    /// quest, or else creates a world boss map.
    /// </summary>
    IEnumerator<object> CreatePvpRoomStart(object _coMono)
    {
        WindowOFF();
        QuestListMenu.instance.WindowOFF();

        // 新規ルーム取得
        CommonUtilBase.CreateConnectDialog();

        if (PlayerController.inst.autoGuideController.IsRunning == true)
        {
            PlayerController.inst.autoGuideController.StopNodeForced();
        }

        PvpRoomInfo[] _roomInfoS = null;

        yield return CommonApi.WorldBossQuestListRoomStart(
            (long _reserve_map_uid, PvpRoomInfo[] _infoS) =>
            {
                _roomInfoS = _infoS;
            }, 0);

        if (_roomInfoS != null)
        {
            if (0 < _roomInfoS.Length)
            {
                // The first matching room wins: for rooms at 4/4 then 2/4 for this quest, the 4/4
                // one is skipped and the 2/4 one is chosen.
                for (int index = 0; index < _roomInfoS.Length; index++)
                {
                    var info = _roomInfoS[index];

                    if (info.mission_no == m_questElement.quest_id)
                    {
                        // クエストの対象モンスター数と参加人数がまだ空いているかチェック
                        if (info.current_join < info.maximum_join)
                        {
                            m_roomInfo = info;

                            break;
                        }
                    }
                }
            }
        }

        // 参加できる討伐部屋があった場合
        if (m_roomInfo.HasValue == true)
        {
            yield return JoinInstanceMap();

            // ローカルでQuest情報から部屋情報を削除しておく
            m_roomInfo = null;
        }
        // 参加できる部屋がない場合
        else
        {
            bool success = false;
            // result starts as RESULT_OK, so the guerrilla branch needs the callback to report
            // DELETE_QUEST.
            MapApiResult result = MapApiResult.RESULT_OK;

            yield return
              QuestUtil.MakeInstanceWorldBossMap(
                (serverApiResult, mapApiResult) =>
                {
                    success = serverApiResult == ServerApiResult.RESULT_OK;
                    result = mapApiResult;
                },
                m_questElement
            );

            if (success == true)
            {
                //--GAME内へ移動
                yield return QuestUtil.EnterInstanceWorldBossMap(0L);

                // クエスト一覧から除いておく
                QuestUtil.ForceAllDeleteQuestMenu();
            }
            else if (m_questElement.isGuerrillaRaidLimitQuest == true
                && result == MapApiResult.DELETE_QUEST)
            {
                // Started rather than yielded, so the connect dialog below is removed while the
                // matching dialog waits.
                StartCoroutine(MatchingWaitGraidBossMap());
            }
            else
            {
                WindowON();
                QuestListMenu.instance.WindowON();
            }
        }

        // Reached on every branch, so the connect dialog opened at the start is always removed.
        CommonUtilBase.DeleteConnectDialog();
    }




    //--回帰エクエストのマッチング処理
	IEnumerator<object> MatchingWaitGraidBossMap()
	{
        // Polls once per frame until the dialog reports a match or is destroyed, since a destroyed
        // Unity object tests false.
        var matchingDialog = OpenQuestGraidLimitMapMatchDialog();

        bool matchSuccess = false;

        while (matchingDialog
                && matchingDialog.MatchSuccess == false)
        {
            yield return null;
        }

        // If the dialog was destroyed elsewhere, matchSuccess stays false and the menus are shown
        // again.
        if (matchingDialog)
        {
            matchSuccess = matchingDialog.MatchSuccess;
            Destroy(matchingDialog.gameObject);
        }

        if (matchSuccess == true)
        {
            //--GAME内へ移動
            yield return QuestUtil.EnterInstanceWorldBossMap(0L);

            QuestUtil.ForceAllDeleteQuestMenu();
        }
        else
        {
            WindowON();
            QuestListMenu.instance.WindowON();
        }
	}

}
