/*
 * Runs one user raid map session as a state machine over PvState. Create builds the single
 * controller and picks a starting state from the room's wait time; the state overrides then move
 * Create to Waiting, Waiting to Stundby when the countdown runs out, and ExitWait to Non before
 * leaving the map. ResponseNotify switches to Playing or End, and End starts EndState once, which
 * places a portal and then either spawns a reward NPC on clear or starts a ten-minute exit
 * countdown. The overrides share the countdown written by SetCountTime and read by GetCountTime,
 * the count UI, the start and exit buttons, and m_clear, which ResponseNotify sets before EndState
 * reads it.
 */
using System.Collections;
using UnityEngine;
using PvState = PvController.PvState;

public class UserRaidMapController : DungeonControllerSuperClass
{
    /// <summary>
    /// Set both in Awake and in Create; because Create returns early when it is already set, only
    /// one controller is built per session.
    /// </summary>
    private static UserRaidMapController s_instance;
    public override RoomType roomType { get { return RoomType.UserRaid; } }
    protected override bool isMemberDisp { get { return false; } }
    public static UserRaidMapController instance { get { return s_instance; } }

    /// <summary>
    /// Lets EndStateExec start the EndState coroutine only on its first call while the state is
    /// End.
    /// </summary>
    private bool m_endStateStart = false;
    private bool m_clear = false;
    /// <summary>
    /// 600 seconds, the length of the exit countdown after an uncleared raid; EndState divides it
    /// by 60 to show 10 in the message.
    /// </summary>
    private readonly float EXIT_WAIT_TIME = 10.0f * 60.0f;
    private readonly int RECEPTION_MAP_ENTRANCE_NO = 1;

    public static System.Collections.IEnumerator Create(PvpRoomDetailInfo _roomDetailInfo)
    {
        // A second call while a controller exists does nothing and creates no new GameObject.
        if (instance != null) { yield break; }

        var inputRoomDetailInfo = _roomDetailInfo;

        var gameObj = new GameObject("UserRaidMapController");
        var uc = gameObj.AddComponent<UserRaidMapController>();
        UserRaidMapController.s_instance = uc;
        if (uc == null) { yield break; }

        // A positive wait time asks the server to force a start: Success gives Stundby and any
        // other result gives Create. A zero or negative wait time goes straight to Playing.
        if (inputRoomDetailInfo.waitTime_sec > 0)
        {
            var state = ServerApiResult.None;
            yield return CommonApi.PvpForceStart((dst) => state = dst);

            if (state == ServerApiResult.Success) { instance.state = PvState.Stundby; }
            else { instance.state = PvState.Create; }
        }
        else
        {
            instance.state = PvState.Playing;
        }

        instance.ParticipantListSet(inputRoomDetailInfo);
        instance.SetCountTime(Time.fixedTime, inputRoomDetailInfo.waitTime_sec);
        // Runs after the participants and the first countdown are set; for Waiting or Playing it
        // sets the countdown again.
        instance.RoomInfoUpdate(inputRoomDetailInfo);
    }

    // --- MonoBehaviourメソッド ---

    protected override void Awake()
    {
        base.Awake();
        s_instance = this;
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
    }

    // --- DungeonControllerSuperClassメソッド ---

    private void ParticipantListSet(PvpRoomDetailInfo _roomDetailInfo)
    {
        // 参加者一覧
        foreach (PvpRoomPalyerInfo info in _roomDetailInfo.playerInfoS)
        {
            participantList.Add(info.character_no);
        }

        // Removing and re-adding moves the local player to the end of the list, so the authority
        // is the first other player, or the local player if alone. Example: [5,7,9] with local 7
        // becomes [5,9,7], so the authority is 5.
        int myPlayerNo = PlayerController.inst.fieldPlayer.playerNo;
        participantList.Remove(myPlayerNo);
        participantList.Add(myPlayerNo);
        authorityPlayer = participantList[0];
    }

    protected override void RoomInfoUpdate(PvpRoomDetailInfo _info)
    {
        base.RoomInfoUpdate(_info);

        if (state == PvState.Waiting) { SetCountTime(Time.fixedTime, myRoomDetailInfo.waitTime_sec); StartButtonCreate(); }
        // The playing countdown starts once the wait is over: with a 30 second wait at fixedTime
        // 100 it starts at 130 and runs for duration_sec.
        if (state == PvState.Playing) { SetCountTime(myRoomDetailInfo.waitTime_sec + Time.fixedTime, myRoomDetailInfo.duration_sec); }
    }

    protected override void CreateStateExec()
    {
        // Once DISP_TIME has passed since dispTime, dispTime is reset to 0 and waiting begins with
        // an exit button.
        if (Time.fixedTime > dispTime + DISP_TIME) { dispTime = 0; state = PvState.Waiting; this.exitButton = CreateExitButton(); }
    }

    protected override void WaitingStateExec()
    {
        // Damage stays annulled while waiting; PlayingStateExec turns it back on.
        if (!NetManager.inst.isDamageAnnul) { NetManager.inst.isDamageAnnul = true; }
        if (exitButton == null && !PlayerController.inst.isDead) { this.exitButton = CreateExitButton(); }
        if (countObj == null) { base.CountUICreate(); base.StartButtonCreate(); }

        int time = GetCountTime();

        // A remaining time of 0 is still shown, and waiting ends only when it goes negative.
        // Destroying countObj also closes an open start confirmation window.
        if (time >= 0)
        {
            if (countLabel != null) { countLabel.text = DungeonControllerSuperClass.GetCountTimeMinutesText(time, false); }
        }
        else
        {
            DestroyImmediate(countObj);
            state = PvState.Stundby;
        }
    }

    protected override void StundbyStateExec()
    {
        if (this.countObj != null) { DestroyImmediate(this.countObj); }
    }

    protected override void PlayingStateExec()
    {
        if (startButton != null) { Destroy(startButton); }
        if (NetManager.inst.isDamageAnnul) { NetManager.inst.isDamageAnnul = false; }
        if (exitButton == null && !PlayerController.inst.isDead) { this.exitButton = CreateExitButton(); }
        if (countObj == null) { base.CountUICreate(); }

        int time = GetCountTime();
        countLabel.text = DungeonControllerSuperClass.GetCountDayHoursTimeText(time);
    }

    protected override void EndStateExec()
    {
        // 終了した時の挙動（報酬入手＆お館様の降臨）
        if (!m_endStateStart)
        {
            m_endStateStart = true;
            StartCoroutine(this.EndState());
        }
    }

    protected override void ExitWaitStateExec()
    {
        if (countObj == null) { base.CountUICreate(); }

        int time = GetCountTime();

        if (time > 0)
        {
            if (countLabel != null) { countLabel.text = DungeonControllerSuperClass.GetCountTimeMinutesText(time, false); }
        }
        else
        {
            // The state is set to Non before ExitExec, so this branch does not run again.
            DestroyImmediate(countObj); state = PvState.Non; ExitExec();
        }
    }

    public override void ResponseNotify(PvpNotifyType _type)
    {
        // All starts play with a fresh duration countdown, while Clear and End differ only in the
        // m_clear flag that EndState reads.
        if (_type == PvpNotifyType.All) { state = PvState.Playing; base.CountUICreate(); base.SetCountTime(Time.fixedTime, myRoomDetailInfo.duration_sec); }
        if (_type == PvpNotifyType.Clear) { m_clear = true; state = PvState.End; }
        if (_type == PvpNotifyType.End) { m_clear = false; state = PvState.End; }
    }

    protected override IEnumerator StartButtonExec(System.Action<bool> _res)
    {
        var yesNoObj = GuildManager.CreateYesNoWindow((dst) => _res(dst), StringTable.GetStringTable(StringTable.TableData.UAF_TEXT_0002), StringTable.GetStringTable(StringTable.TableData.UAF_TEXT_0003), GameConstants.UI_ROOT_PATH);
        // A destroyed Unity object tests false, so the loop ends when the window closes itself or
        // when the count UI is gone.
        while (yesNoObj)
        {
            // カウントUIが無くなったら確認ウィンドウを閉じる
            if (!countObj) { DestroyImmediate(yesNoObj); break; }
            yield return null;
        }
    }

    protected override IEnumerator ExitButtonExec(System.Action<bool> _res)
    {
        var yesNoObj = GuildManager.CreateYesNoWindow((dst) => _res(dst), StringTable.GetStringTable(StringTable.TableData.UAF_TEXT_0004), StringTable.GetStringTable(StringTable.TableData.UAF_TEXT_0005), GameConstants.UI_ROOT_PATH);
        while (yesNoObj)
        {
            // カウントUIが無くなったら確認ウィンドウを閉じる
            if (!countObj) { DestroyImmediate(yesNoObj); break; }
            yield return null;
        }
    }

    protected override void ExitExec()
    {
        UserRaidUtil.ChangeMapUserRaidReception(this.myRoomDetailInfo);
    }

    // --- その他メソッド ---

    private GameObject CreateExitButton()
    {
        // 戻るボタンを作る
        return UIManager.inst.CreateExitButton(StringTable.GetStringTable(StringTable.TableData.UAF_TEXT_0001), this);
    }

    // 終了した時の挙動（報酬入手＆お館様の降臨）
    System.Collections.IEnumerator EndState()
    {
        // any_master_id is used as the key into the user raid table.
        var raidId = instance.myRoomDetailInfo.any_master_id;
        var element = GlobalResources.GLOBAL_RESOURCES.userRaidData.find(raidId);

        // ポータル作成
        SceneManager.portalManager.AddNewMapQuestPortal(element.portal_pos, NetManager.inst.LastEnteredFieldNo, instance.RECEPTION_MAP_ENTRANCE_NO);

        if (m_clear)
        {
            // お館様を降臨させる
            var npcNo = int.Parse(GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.USER_RAID_REWARD_NPC_NO).value[0]);
            var npcElement = GlobalResources.GLOBAL_RESOURCES.npcData.find(npcNo);
            if (npcElement != null)
            {
                // The rotation is written onto the table element before it is handed to
                // AddNPCTask.
                npcElement.directionY = element.reward_rot;
                CommonUtilBase.StartCoroutine(SceneManager.npcManager.AddNPCTask
                (
                    (npc) =>
                    {
                        // The callback places the spawned NPC at the reward position and tags it
                        // with the raid id.
                        var trans = npc.transform;
                        trans.position = new Vector3(element.reward_pos.x, element.reward_pos.y, element.reward_pos.z);
                        npc.userRaidUID = instance.myRoomDetailInfo.any_master_id;
                    },
                    npcElement
                ));
            }
        }
        else
        {
            // 未クリアで閉じたときの表示を作る
            var msgFormat = StringTable.GetStringTable(StringTable.TableData.UAF_TEXT_0006);
            // EXIT_WAIT_TIME / 60 gives 10, the number of minutes formatted into the message.
            var msgText = string.Format(msgFormat, instance.EXIT_WAIT_TIME / 60.0f);
            GainItemWindow.ShowGainItemWindow(msgText, true);

            var time = Time.fixedTime;
            // The 600 second countdown starts now, and ExitWaitStateExec leaves the map when it
            // reaches zero.
            SetCountTime(time, EXIT_WAIT_TIME);
            state = PvState.ExitWait;
        }

        // 戻るボタンを削除する
        if (exitButton) { Destroy(exitButton); }

        yield break;
    }
}
