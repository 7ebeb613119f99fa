/*
 * Runs one raid quest map session as a state machine built on DungeonControllerSuperClass. Create
 * builds a single GameObject holding the controller, optionally asks the server to force the
 * start, then fills the participant list, countdown and room info. Each overridden state method
 * manages the countdown UI, the start and exit buttons and the damage-nullify flag, while
 * ResponseNotify moves the state on server notifications. On End, EndState runs once to reserve
 * the quest clear, place a return portal and an optional next-stage portal, and switch to
 * ExitWait. ExitWaitStateExec then counts down before ExitExec requests leaving the map.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// レイドクエスト用のマップコントローラ
/// </summary>
public class QuestWorldBossMapController : DungeonControllerSuperClass
{
    /// <summary>
    /// Create and Awake both assign this, and Create builds nothing while it is non-null.
    /// </summary>
    private static QuestWorldBossMapController s_instance;

    public override RoomType roomType
    {
        get
        {
            return RoomType.QuestWorldBoss;
        }
    }

    protected override bool isMemberDisp { get { return false; } }

    public static QuestWorldBossMapController instance
    {
        get
        {
            return s_instance;
        }
    }

    /// <summary>
    /// Lets repeated calls of EndStateExec start the EndState coroutine only once.
    /// </summary>
    private bool m_endStateStart = false;
    /// <summary>
    /// Exit countdown in seconds; the end message shows it divided by 60, so 300 becomes 5.
    /// </summary>
    private readonly float EXIT_WAIT_TIME = 300.0f;
    /// <summary>
    /// Entrance number used both for the ExitExec lookup and for the portals placed in EndState.
    /// </summary>
    private readonly int QUEST_MAP_ENTRANCE_NO = 6;

    /// <summary>
    /// 生成
    /// </summary>
    /// <param name="_roomDetailInfo"></param>
    /// <returns></returns>
    public static IEnumerator Create(PvpRoomDetailInfo _roomDetailInfo)
    {
        //既に生成済み
        if (instance != null)
        {
            // Returns without touching the existing instance or its room info.
            yield break;
        }

        PvpRoomDetailInfo roomDetailInfo = _roomDetailInfo;
        GameObject father = new GameObject("QuestWorldBossMapSF");
        // Unity runs Awake inside AddComponent, which already sets s_instance to this same
        // component.
        QuestWorldBossMapController questworId = father.AddComponent<QuestWorldBossMapController>();
        s_instance = questworId;

        if (questworId == null)
        {
            yield break;
        }

        //待機時間がある
        if (roomDetailInfo.waitTime_sec > 0)
        {
            //出撃の承認
            ServerApiResult result = ServerApiResult.None;
            // result stays None unless the callback sets it, and only Error aborts the setup.
            yield return CommonApi.PvpForceStart((ServerApiResult dst) => { result = dst; });

            //エラー判断
            if (result == ServerApiResult.Error)
            {
                // On error the controller stays in Stundby with no participants or countdown set.
                instance.state = PvController.PvState.Stundby;
                yield break;
            }

            // In Create, the wait message is shown until CreateStateExec moves on to Waiting.
            instance.state = PvController.PvState.Create;
            instance.waitMsg = StringTable.GetStringTable(StringTable.TableData.MULTI_RAID_WAIT);
        }
        //待機時間がない
        else
        {
            instance.state = PvController.PvState.Playing;
        }

        // RoomInfoUpdate runs last and may restart the countdown, but only in Waiting or Playing.
        // For example, with Playing, waitTime 0 and duration 600, the countdown runs 600 seconds
        // from now.
        instance.ParticipantListSet(roomDetailInfo);
        instance.SetCountTime(Time.fixedTime, roomDetailInfo.waitTime_sec);
        instance.RoomInfoUpdate(roomDetailInfo);

        yield break;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        s_instance = this;
    }

    /// <summary>
    /// 更新
    /// </summary>
    protected override void FixedUpdate()
    {
        base.FixedUpdate();
    }

    /// <summary>
    /// 参加者リストの設定
    /// </summary>
    /// <param name="_roomDetailInfo"></param>
    private void ParticipantListSet(PvpRoomDetailInfo _roomDetailInfo)
    {
        for (int i = 0; i < _roomDetailInfo.playerInfoS.Length; i++)
        {
            PvpRoomPalyerInfo info = _roomDetailInfo.playerInfoS[i];
            participantList.Add(info.character_no);
        }

        //自身をリストに入れる
        int playerId = PlayerController.inst.fieldPlayer.playerNo;
        // Remove followed by Add moves the local player to the end. For example, [5,8,3] with own
        // number 8 becomes [5,3,8], and the authority is 5. The list is never empty here, so index
        // 0 is safe.
        participantList.Remove(playerId);

        participantList.Add(playerId);

        authorityPlayer = participantList[0];
    }

    /// <summary>
    /// 情報更新
    /// </summary>
    /// <param name="_info"></param>
    protected override void RoomInfoUpdate(PvpRoomDetailInfo _info)
    {
        base.RoomInfoUpdate(_info);

        //待機時間がある
        if (state == PvController.PvState.Waiting)
        {
            // Waiting restarts the wait countdown from the current time.
            SetCountTime(Time.fixedTime, myRoomDetailInfo.waitTime_sec);
            StartButtonCreate();
        }
        //待機時間がない
        else if (state == PvController.PvState.Playing)
        {
            // The start is shifted by the wait time, so the duration counts only after the wait
            // ends.
            SetCountTime(myRoomDetailInfo.waitTime_sec + Time.fixedTime, myRoomDetailInfo.duration_sec);
        }
    }

    #region NONE
    /// <summary>
    /// 作成
    /// </summary>
    protected override void CreateStateExec()
    {
        // The Create state is held until DISP_TIME has passed since dispTime, then the controller
        // moves to Waiting.
        if (Time.fixedTime > (dispTime + DISP_TIME))
        {
            dispTime = 0.0f;
            state = PvController.PvState.Waiting;

            exitButton = CreateExitButton();
        }

        return;
    }

    /// <summary>
    /// 待機
    /// </summary>
    protected override void WaitingStateExec()
    {
        int time;

        //ダメージなし
        if (!NetManager.inst.isDamageAnnul)
        {
            // Damage is turned off while waiting, and PlayingStateExec turns it back on.
            NetManager.inst.isDamageAnnul = true;
        }

        //退出ボタン
        if (exitButton == null && !PlayerController.inst.isDead)
        {
            exitButton = CreateExitButton();
        }

        //時間がない
        if (countObj == null)
        {
            // The first pass only builds the UI, so the time is checked from the next call onward.
            CountUICreate();
            StartButtonCreate();
        }
        else
        {
            //制限時間が終わった
            time = GetCountTime();
            // A negative remaining time moves the controller to Stundby, yet the label is still
            // updated in this same call.
            if (time < 0)
            {
                state = PvController.PvState.Stundby;
            }

            //制限時間
            if (countLabel != null)
            {
                //制限時間再表示
                countLabel.text = GetCountTimeMinutesText(time);
            }
            else
            {
                // Destroying countObj without a label makes the next call rebuild the count UI.
                DestroyImmediate(countObj);
            }
        }

        return;
    }

    /// <summary>
    /// 待機
    /// </summary>
    protected override void StundbyStateExec()
    {
        //制限時間が残っている
        if (countObj != null)
        {
            // Removing countObj also closes an open start dialog, because StartButtonExec watches
            // countObj.
            DestroyImmediate(countObj);
        }

        return;
    }

    /// <summary>
    /// 開始
    /// </summary>
    protected override void PlayingStateExec()
    {
        //開始ボタンがあるか
        if(startButton != null)
        {
            // Destroy is deferred, so the button object can still exist later in this frame.
            Destroy(startButton);
        }

        //ダメージ
        if(NetManager.inst.isDamageAnnul)
        {
            NetManager.inst.isDamageAnnul = false;
        }

        //退出ボタンがない(PC死亡時は出さない)
        if(exitButton == null && !PlayerController.inst.isDead)
        {
            exitButton = CreateExitButton();
        }

        return;
    }

    /// <summary>
    /// 終了
    /// </summary>
    protected override void EndStateExec()
    {
        if (!m_endStateStart)
        {
            m_endStateStart = true;

            StartCoroutine(EndState());
        }

        return;
    }

    /// <summary>
    /// 退室待機
    /// </summary>
    protected override void ExitWaitStateExec()
    {
        int time = 0;

        if (countObj == null)
        {
            CountUICreate();
        }
        else
        {
            time = GetCountTime();

            // A remaining time of exactly 0 counts as finished.
            if (time > 0)
            {
                if (countLabel != null)
                {
                    countLabel.text = GetCountTimeMinutesText(time);
                }
            }
            else
            {
                DestroyImmediate(countObj);
                // The state is set to Non before ExitExec, so this countdown branch does not run
                // again.
                state = PvController.PvState.Non;
                ExitExec();
            }
        }

        return;
    }

    //バトルが始まると呼ばれる
    public override void ResponseNotify(PvpNotifyType _type)
    {
        if(_type == PvpNotifyType.Start)
        {
            state = PvController.PvState.Playing;
            // Start resets the countdown to the full duration, counted from when the notification
            // arrives.
            SetCountTime(Time.fixedTime, myRoomDetailInfo.duration_sec);
        }
        else if(_type == PvpNotifyType.End)
        {
            state = PvController.PvState.End;
        }
        else if(_type == PvpNotifyType.Exit)
        {
            ExitStart();
        }
        return;
    }
    #endregion

    #region Base
    //出撃開始ボタンが押された
    protected override IEnumerator StartButtonExec(System.Action<bool> _res)
    {
        var dialogObj = GuildManager.CreateYesNoWindow((bool isYes) =>
        {
            _res(isYes);
        }, StringTable.GetStringTable(StringTable.TableData.FIELD_EXIT_INFO00), StringTable.GetStringTable(StringTable.TableData.MULTI_RAID_START_INFO), GameConstants.UI_ROOT_PATH);

        // If countObj is gone while the dialog is open, this code closes the dialog without
        // calling _res.
        while (dialogObj)
        {
            //制限時間が終わった
            if (!countObj)
            {
                GameObject.DestroyImmediate(dialogObj);
                break;
            }
            yield return null;
        }
    }

    //退室開始ボタンが押された
    protected override IEnumerator ExitButtonExec(System.Action<bool> _res)
    {
        var dialogObj = GuildManager.CreateYesNoWindow((bool isYes) =>
        {
            _res(isYes);
        }, StringTable.GetStringTable(StringTable.TableData.MULTI_RAID_EXIT_TITLE), StringTable.GetStringTable(StringTable.TableData.MULTI_RAID_EXIT_INFO), GameConstants.UI_ROOT_PATH);

        // Keeps the coroutine alive until the dialog object is destroyed.
        while (dialogObj)
        {
            yield return null;
        }
    }

    //退室
    protected override void ExitExec()
    {
        // With a matching entrance, the request sends its field, position and angle. Otherwise
        // only the last entered field number is sent.
        FieldEntranceElement elm = GlobalResources.GLOBAL_RESOURCES.fieldEntranceData.find(NetManager.inst.LastEnteredFieldNo, (byte)QUEST_MAP_ENTRANCE_NO);
        if (elm != null)
        {
            GameCommandApi.RequestCommand("QuestWorldBossQuit", new object[] { elm.field_no, elm.position_x, elm.position_y, elm.position_z, elm.angle });
        }
        else
        {
            GameCommandApi.RequestCommand("QuestWorldBossQuitDefault", new object[] { NetManager.inst.LastEnteredFieldNo });
        }
    }

    /// <summary>
    /// 退出ボタンの生成
    /// </summary>
    private GameObject CreateExitButton()
    {
        return UIManager.inst.CreateExitButton(StringTable.GetStringTable(StringTable.TableData.MULTI_RAID_EXIT_BUTTON), this);
    }

    /// <summary>
    /// 終了演出
    /// </summary>
    /// <returns></returns>
    private IEnumerator EndState()
    {
        //フィールド側に戻る
        if (exitButton != null)
        {
            Destroy(exitButton);
        }

        // The response is ignored, and the portals are placed after the request finishes.
        yield return CommonApi.QuestClearReserveStart((QuestClearReserveResponse _response) =>
        {
        }, myRoomDetailInfo.any_master_id);

        QuestElement quest = GlobalResources.GLOBAL_RESOURCES.questData.find(myRoomDetailInfo.any_master_id);
        PortalController portal = SceneManager.portalManager.AddNewMapQuestPortal(quest.portalPos, NetManager.inst.LastEnteredFieldNo, QUEST_MAP_ENTRANCE_NO);
        portal.SetText(StringTable.GetStringTable(StringTable.TableData.MULTI_RAID_EXIT_BUTTON));
        // Sets the name display height to 2.5, the same as the next-stage portal below.
        portal.DispNameTall = 2.5f;

        // The second portal is added only when graid_next_quest is positive and that quest exists
        // in questData.
        if (quest.graid_next_quest > 0)
        {
            QuestElement nextQuestElement = GlobalResources.GLOBAL_RESOURCES.questData.find(quest.graid_next_quest);
            if (nextQuestElement != null)
            {
                PortalController portal2 = SceneManager.portalManager.AddNewGraidQuestNextPortal(quest.graid_next_portalPos, NetManager.inst.LastEnteredFieldNo, QUEST_MAP_ENTRANCE_NO, quest.graid_next_quest);
                portal2.SetText(StringTable.GetStringTable(StringTable.TableData.MULTI_GRAID_NEXT_STAGE));
                portal2.DispNameTall = 2.5f;
            }
        }

        GainItemWindow.ShowGainItemWindow(string.Format(StringTable.GetStringTable(StringTable.TableData.MULTI_RAID_EXIT), EXIT_WAIT_TIME / 60.0f), true);

        // ExitWaitStateExec builds the count UI on its first call, then counts down the 300
        // seconds set here.
        state = PvController.PvState.ExitWait;
        SetCountTime(Time.fixedTime, EXIT_WAIT_TIME);

        yield break;
    }
    #endregion
}
