/*
 * Runs a quest-map room on the client. Init builds the participant list and authority player from
 * the room detail info, then sets the starting state and countdowns. The state-hook overrides then
 * move the room through Create, Waiting, Stundby or Playing, End and ExitWait. Along the way they
 * create and remove the countdown, exit, start and auto buttons, the enemy-count label and a
 * rescue-request control. Server notifications in ResponseNotify switch states. The End path
 * reserves the quest clear, opens a portal and waits EXIT_WAIT_TIME seconds before ExitExec
 * requests a map change back to the entrance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RescueBoard.Ctrl;

public class QuestMapController : DungeonControllerSuperClass {
    /// <summary>
    /// Seconds spent in ExitWait after the quest ends; the end message shows it in minutes, 300 /
    /// 60 = 5.
    /// </summary>
    private readonly float EXIT_WAIT_TIME = 300f;

    /// <summary>
    /// Entrance numbers picked by ReturnEntranceNo and cast to byte for the fieldEntranceData
    /// lookup.
    /// </summary>
    private readonly int QUEST_MAP_ENTRANCE_NO = 6;
    private readonly int QUEST_MAP_EVENT_ENTRANCE_NO = 7;

    /// <summary>
    /// Set outside this file; ParticipantListSet reads it once and resets it, so only the first
    /// controller built after it is set uses the first-listed authority rule.
    /// </summary>
    public static bool isAuthorFirstEnter = false;

    /// <summary>
    /// Keeps EndStateExec from starting the EndState coroutine more than once.
    /// </summary>
    private bool m_endStateStart = false;
    private QuestElement m_quest = null;

    /// <summary>
    /// Only exists for the authority player of a rescueable quest while Waiting; the Stundby,
    /// Playing and End paths, a full room and OnDestroy all remove it.
    /// </summary>
    private RescueRequestController rescueRequestCtrl;

    private bool isRescueable = false;

    /// <summary>
    /// Last counts received are kept so UpdateEnemyCountText can fill the label when it is created
    /// later.
    /// </summary>
    private int remainingCount = 0;
    private int maxCount = 0;

    public enum ReturnType {
        Forcing,
        Own,
        Participants
    }

    public override RoomType roomType { get { return RoomType.QuestMap; } }

    protected override bool isMemberDisp { get { return false; } }

    public static QuestMapController instance { get; private set; }

    public int ParticipantNum { get { return participantList.Count; } }

    private int ReturnEntranceNo {
        get {
            // Falls back to 6 while m_quest is still null, and for any quest that is not an event
            // special quest.
            return (m_quest != null && m_quest.isEventSplDefQuest) ? QUEST_MAP_EVENT_ENTRANCE_NO : QUEST_MAP_ENTRANCE_NO;
        }
    }

    public bool IsRescueable { get { return isRescueable; } }

    public static IEnumerator Create(PvpRoomDetailInfo _roomDetailInfo) {
        GameObject controllerObj = new GameObject("QuestMapController");
        // AddComponent runs Awake at once, which also sets instance, before Init reads the room
        // info.
        instance = controllerObj.AddComponent<QuestMapController>();
        instance.Init(_roomDetailInfo);

        yield break;
    }

    private void Init(PvpRoomDetailInfo _roomDetailInfo) {
        PvpRoomDetailInfo roomDetailInfo = _roomDetailInfo;

        RescueableQuestElement rescueableQuestElement = GlobalResources.GLOBAL_RESOURCES.rescueableQuestData.find(_roomDetailInfo.any_master_id);
        // A quest counts as rescueable when its master id appears in the rescueable quest data.
        isRescueable = (rescueableQuestElement != null);

        // Order matters: RoomInfoUpdate compares participantList.Count with maximum_join and
        // switches on state, so both must be set first.
        ParticipantListSet(roomDetailInfo);
        SetCountTime(Time.fixedTime, roomDetailInfo.waitTime_sec);
        // A wait of 0 seconds skips Create and Waiting; RoomInfoUpdate then starts the duration
        // countdown with no offset.
        state = (roomDetailInfo.waitTime_sec > 0) ? PvController.PvState.Create : PvController.PvState.Playing;
        waitMsg = StringTable.GetStringTable(StringTable.TableData.Stril2879);

        RoomInfoUpdate(roomDetailInfo);
    }

    protected override void Awake() {
        base.Awake();
        instance = this;
    }

    protected override void Start() {
        base.Start();

        StartCoroutine(ReturnCheck());
    }

    private void OnDestroy() {
        if (rescueRequestCtrl) {
            DestroyRescueCtrl();
        }
    }

    private IEnumerator ReturnCheck() {
        // Waits for the main player, then polls every frame until the local player holds
        // authority; non-authority clients stay in this loop.
        while (!(NetManager.inst.mainPlayer)) {
            yield return null;
        }

        while (AuthorityPlayer != NetManager.inst.mainPlayer.playerNo) {
            yield return null;
        }

        // Rescueable quests give two extra seconds before the capacity check.
        if (isRescueable) {
            yield return new WaitForSeconds(2);
        }

        // A party member is sent back only when the room holds more than maximum_join; a player
        // outside a party is always sent back.
        if (PartyManager.inst.IsPartyAffiliation()) {
            if (myRoomDetailInfo.maximum_join < participantList.Count) {
                ReturnEntrance(ReturnType.Participants);
            }
        } else {
            ReturnEntrance(ReturnType.Forcing);
        }
    }

    protected override void FixedUpdate() {
        base.FixedUpdate();
    }

    private void ParticipantListSet(PvpRoomDetailInfo _roomDetailInfo) {
        PvpRoomPalyerInfo[] playerInfoS = _roomDetailInfo.playerInfoS;

        for (int i = 0; i < playerInfoS.Length; i++) {
            PvpRoomPalyerInfo info = playerInfoS[i];
            // The list keeps character_no values in server order; they act as player numbers
            // below.
            participantList.Add(info.character_no);
        }

        int myPlayerNo = PlayerController.inst.fieldPlayer.playerNo;

        if (isAuthorFirstEnter) {
            isAuthorFirstEnter = false;
            // The first entrant takes the first listed player as authority.
            authorityPlayer = participantList[0];
        } else {
            // Moves the local player to the end of the list; if absent, Remove does nothing and
            // the number is appended. NetManager's authority is used once, then cleared to 0.
            participantList.Remove(myPlayerNo);
            participantList.Add(myPlayerNo);
            authorityPlayer = (NetManager.inst.instRoomAuthorityPlayerNo == 0) ? participantList[0] : NetManager.inst.instRoomAuthorityPlayerNo;
            NetManager.inst.instRoomAuthorityPlayerNo = 0;
        }
    }

    protected override void RoomInfoUpdate(PvpRoomDetailInfo _info) {
        base.RoomInfoUpdate(_info);

        // A full room ends rescue requests.
        if (participantList.Count >= _info.maximum_join) {
            DestroyRescueCtrl();
        }

        m_quest = GlobalResources.GLOBAL_RESOURCES.questData.find(_info.any_master_id);

        switch (state) {
            case PvController.PvState.Waiting:
                SetCountTime(Time.fixedTime, myRoomDetailInfo.waitTime_sec);
                StartButtonCreate();
                break;
            case PvController.PvState.Playing:
                // The duration countdown is offset by the wait time, so it runs after the waiting
                // period.
                SetCountTime(Time.fixedTime + myRoomDetailInfo.waitTime_sec, myRoomDetailInfo.duration_sec);
                break;
            default:
                break;
        }
    }

    protected override void CreateStateExec () {
        // Create turns into Waiting once fixedTime passes dispTime + DISP_TIME.
        if (Time.fixedTime > dispTime + DISP_TIME) {
            dispTime = 0;
            state = PvController.PvState.Waiting;
            exitButton = CreateExitButton();
        }
    }

    protected override void WaitingStateExec () {
        // Damage stays annulled through Waiting; PlayingStateExec clears it.
        if (!NetManager.inst.isDamageAnnul) {
            NetManager.inst.isDamageAnnul = true;
        }

        if (exitButton == null && !PlayerController.inst.isDead) {
            exitButton = CreateExitButton();
        }

        // A null countObj marks the first Waiting frame; the rescue control is attached 120 units
        // above the life-bar icon.
        if (countObj == null) {
            CountUICreate();
            StartButtonCreate();

            if (AuthorityPlayer == PlayerController.inst.fieldPlayer.playerNo && isRescueable && !rescueRequestCtrl) {
                GameObject barIcon = PlayerController.inst.GetLifeBarPanel().IconCtrlObj;

                rescueRequestCtrl = RescueRequestController.Create(myRoomDetailInfo.room_uid);
                rescueRequestCtrl.transform.SetParent(barIcon.transform, false);
                rescueRequestCtrl.transform.localPosition = new Vector3(0f, 120f, -5f);
            }
        }

        int time = GetCountTime();

        // When the wait runs out, destroying countObj also closes any open start or exit window,
        // because their loops watch it.
        if (time < 0) {
            DestroyImmediate(countObj);
            state = PvController.PvState.Stundby;
        } else if (countLabel != null) {
            countLabel.text = GetCountTimeMinutesText(time);
        }
    }

    protected override void StundbyStateExec() {
        if (countObj != null) {
            DestroyImmediate(countObj);
        }

        // DestroyRescueCtrl does nothing when no control exists, so repeated Stundby frames are
        // harmless.
        DestroyRescueCtrl();
    }

    protected override void PlayingStateExec() {
        if (startButton != null) {
            Destroy(startButton);
        }

        DestroyRescueCtrl();

        if (NetManager.inst.isDamageAnnul) {
            NetManager.inst.isDamageAnnul = false;
        }

        if (exitButton == null && !PlayerController.inst.isDead) {
            exitButton = CreateExitButton();
        }

        if (countObj == null) {
            CountUICreate();
        }

        // The enemy-count UI is built once and filled from the stored counts.
        if (!count2ndObj) {
            Count2ndUICreate();
            UpdateEnemyCountText();
        }

        if (autoButton == null) {
            AutoButtonCreate();
        }

        int time = GetCountTime();

        countLabel.text = GetCountTimeMinutesText(time);
    }

    protected override void EndStateExec() {
        // EndState runs as a coroutine because it waits on the quest-clear request.
        if (!m_endStateStart) {
            m_endStateStart = true;

            StartCoroutine(EndState());
        }
    }

    protected override void ExitWaitStateExec() {
        if (countObj == null) {
            CountUICreate();
        }

        int time = GetCountTime();

        // State becomes Non before ExitExec so this hook does not request the map change again.
        if(time <= 0) {
            DestroyImmediate(countObj);

            state = PvController.PvState.Non;

            ExitExec();
        } else if (countLabel != null) {
            countLabel.text = GetCountTimeMinutesText(time);
        }
    }

    public override void ResponseNotify(PvpNotifyType _type) {
        // delete_ok exits, enemy_unEncounter ends the quest, and end_ok starts Playing with a
        // fresh duration countdown.
        if (_type == PvpNotifyType.delete_ok) {
            ExitStart();
        } else if (_type == PvpNotifyType.enemy_unEncounter) {
            state = PvController.PvState.End;
        } else if (_type == PvpNotifyType.end_ok) {
            state = PvController.PvState.Playing;

            BattleStartUICreate();

            CountUICreate();
            AutoButtonCreate();
            SetCountTime(Time.fixedTime, myRoomDetailInfo.duration_sec);

            if (!count2ndObj) {
                Count2ndUICreate();
                UpdateEnemyCountText();
            }
        }
    }

    protected override IEnumerator StartButtonExec(System.Action<bool> _res) {
        GameObject createWindow = GuildManager.CreateYesNoWindow(res => {
            _res(res);
        }, StringTable.GetStringTable(StringTable.TableData.Stril1082), StringTable.GetStringTable(StringTable.TableData.Stril2874), GameConstants.UI_ROOT_PATH);

        // Closes the yes/no window if the countdown object is destroyed while it is open.
        while (createWindow) {
            if (!countObj) {
                DestroyImmediate(createWindow);
            }

            yield return null;
        }
    }

    protected override IEnumerator ExitButtonExec(System.Action<bool> _res) {
        GameObject createWindow = GuildManager.CreateYesNoWindow(flag => {
            _res(flag);
        }, StringTable.GetStringTable(StringTable.TableData.Stril2875), StringTable.GetStringTable(StringTable.TableData.Stril2876), GameConstants.UI_ROOT_PATH);

        // Same guard as the start window: the prompt closes when countObj goes away.
        while (createWindow) {
            if (!countObj) {
                DestroyImmediate(createWindow);
            }

            yield return null;
        }
    }

    protected override void ExitExec() {
        // With an entrance record, the player moves to its field, position and angle; without one,
        // only the field number is sent.
        FieldEntranceElement element = GlobalResources.GLOBAL_RESOURCES.fieldEntranceData.find(NetManager.inst.LastEnteredFieldNo, (byte)ReturnEntranceNo);

        if(element != null) {
            GameCommandApi.RequestCommand(EventCommandScript.COMMAND_CHANGE_MAP, element.field_no, element.position_x, element.position_y, element.position_z, element.angle);
        } else {
            GameCommandApi.RequestCommand(EventCommandScript.COMMAND_CHANGE_MAP, NetManager.inst.LastEnteredFieldNo);
        }
    }

    private GameObject CreateExitButton() {
        GameObject exitButtonObj = UIManager.inst.CreateExitButton(StringTable.GetStringTable(StringTable.TableData.Stril2877), this);
        // The new button matches the controller's current visibility.
        CommonUtilBase.SetActiveRecursively(exitButtonObj, visible);
        return exitButtonObj;
    }

    private IEnumerator EndState() {
        if (exitButton != null) {
            Destroy(exitButton);
        }

        DestroyRescueCtrl();

        // Waits for the clear reservation; the response is ignored.
        yield return CommonApi.QuestClearReserveStart(_response => {
        }, myRoomDetailInfo.any_master_id);

        // Opens a portal at the quest's position leading back to the chosen entrance.
        SceneManager.portalManager.AddNewMapQuestPortal(m_quest.portalPos, NetManager.inst.LastEnteredFieldNo, ReturnEntranceNo);

        GainItemWindow.ShowGainItemWindow(string.Format(StringTable.GetStringTable(StringTable.TableData.Stril2878), EXIT_WAIT_TIME / 60f), true);

        SetCountTime(Time.fixedTime, EXIT_WAIT_TIME);

        BattleFinishUICreate();

        // The info panel is marked clear only when it tracks this same quest.
        if (m_quest.quest_id == QuestInfoPanelManager.Instance.QuestID) {
            QuestInfoPanelManager.Instance.QuestClear();
        }

        // ExitWait then counts down EXIT_WAIT_TIME before ExitExec.
        state = PvController.PvState.ExitWait;
    }

    public IEnumerator CheckReturnEntrance() {
        // Asks the local player to leave only when other participants are present.
        if (participantList.Count > 1) {
            ReturnEntrance(ReturnType.Own);
        }

        yield break;
    }

    public void ReturnEntrance(ReturnType type) {
        string add = string.Empty;
        switch(type) {
            case ReturnType.Forcing:
                add = StringTable.GetStringTable(StringTable.TableData.Stril2881);
                break;
            case ReturnType.Own:
                add = StringTable.GetStringTable(StringTable.TableData.Stril2883);
                break;
            case ReturnType.Participants:
                add = StringTable.GetStringTable(StringTable.TableData.Stril2882);
                break;
            default:
                // Any other value uses the same message as Forcing.
                add = StringTable.GetStringTable(StringTable.TableData.Stril2881);
                break;
        }

        // Hides the main UI; the OK window starts the exit whatever result it returns.
        UIManager.MainUIVisible = false;
        OkWindowExec.Create(_res => { ExitStart(); }, StringTable.GetStringTable(StringTable.TableData.Stril2875), add);
    }

    private void DestroyRescueCtrl () {
        if (rescueRequestCtrl) {
            rescueRequestCtrl.transform.parent = null;
            Object.Destroy(rescueRequestCtrl.gameObject);
            // Clearing the field makes later checks treat the control as gone.
            rescueRequestCtrl = null;
        }
    }

    #region

    protected override void BattleStartUICreate () {
        // Start and finish banners share a position and differ only in sprite.
        BattleUICreate(AtlasResources.inst.main_atlas2, "wood_quest_08", new Vector3(560, 140f, 1));
    }

    protected override void BattleFinishUICreate () {
        BattleUICreate(AtlasResources.inst.main_atlas2, "wood_quest_09", new Vector3(560, 140f, 1));
    }

    public override void ReceiveEnemyCountNotify(int _remainingCount, int _maxCount) {
        this.remainingCount = _remainingCount;
        this.maxCount = _maxCount;
        UpdateEnemyCountText();
    }

    private void UpdateEnemyCountText() {
        // Before Count2ndUICreate runs there is no label; the counts stay stored for it.
        if (count2ndLabel) {
            count2ndLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.Stril2884), remainingCount, maxCount);
        }
    }
    #endregion
}
