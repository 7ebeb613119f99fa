/*
 * Runs an automatic quest mode: it steers the player by stick input toward a navigation agent or
 * an enemy, and switches between per-frame behaviours. StartAutoQuest loads map data, spawns the
 * agent and fetches quest, inventory and equipment data. It then picks patrol, attack or
 * searching, and Update runs the chosen stateUpdate delegate each frame while the mode is enabled.
 * Every moving state turns the offset from the player to the agent into a stick direction and
 * pauses the agent when the player lags more than 3 units. Map changes must call StartChangeMap
 * and then EndChangeMap, and SetQuestProgress can end the mode through QuestCompleteExec.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AutoQuestManager : MonoBehaviour
{
    /// <summary>
    /// Seconds between destination recalculations in SearchingUpdate.
    /// </summary>
    const float UpdateInterval = 1.0f;
    /// <summary>
    /// Seconds between stick and distance checks in SearchingUpdate, and the whole tick period of
    /// MoveMapUpdate.
    /// </summary>
    const float styckUpdateInterval = 0.1f;
    const float _updateDirectionInterval = 0.3f;
    /// <summary>
    /// Player-to-target distance below which MoveToEnemyUpdate switches to attack and
    /// AttackEnemyUpdate turns toward the target.
    /// </summary>
    const float START_ATTACK_LENGTH = 5.0f;
    const float CHANGE_STTACK_STATE_LENGTH = 5;
    /// <summary>
    /// Tick period of AttackEnemyUpdate.
    /// </summary>
    const float ATTACK_UPDATE_INTERVAL = 0.5f;
    /// <summary>
    /// Tick period of MoveToEnemyUpdate.
    /// </summary>
    const float MOVE_TO_ENEMY_UPDATE_INTERVAL = 0.2f;

    /// <summary>
    /// Point index returned by GetNextPosition and passed back on its next call; StartAutoQuest
    /// sets it to -1.
    /// </summary>
    int targetIdx = -1;
    AutoQuestMapManager mapManager;
    AutoQuestNavigateAgent agent;
    AutoQuestTargetPointManager targetPointManager;
    AutoQuestController controller;
    AutoQuestTargetManager targetManager;

    GameObject _agentPrefab;

    public enum QuestTargetKind
    {
        DEFEAT,
        COLLECTION,
    }

    public enum autoState
    {
        SEARCHING,          //探索
        PATROL,             //巡回
        ATTACK_ENEMY,       //戦闘
        MOVE_TO_ENEMY,      //戦闘に向かうとき
        CHANGE_AREA,        //エリア移動中
        IDLE                //待機中
    }

    /// <summary>
    /// Behaviour that Update runs each frame; it starts as a no-op and is replaced only through
    /// ChangeState.
    /// </summary>
    System.Action stateUpdate = () => { };

    public float updateDirectionInterval { get { return _updateDirectionInterval; } }
    public bool isAutoQuestEnable { get; protected set; }
    /// <summary>
    /// Uses Unity's object-to-bool conversion, so this is false once the agent is destroyed or
    /// cleared.
    /// </summary>
    public bool isEnableAutoQuest { get { return agent; } }
    GameObject agentPrefab
    {
        get {
            // Loads the prefab on first access only and caches it for later agents.
            if (_agentPrefab) return _agentPrefab;
            return _agentPrefab = (GameObject)Resources.Load(Module.gwp<string>(0xFE83021C));
        }
    }

    /// <summary>
    /// Shared by all state updates, so a state switch keeps the previous throttle timestamp instead
    /// of restarting it.
    /// </summary>
    float prevUpdateTime;
    float prevStyckUpdateTime;
    FieldPlayerController targetController;
    List<ShortCutTouchButtonController> _shortCutButtonList;
    public List<ShortCutTouchButtonController> shortCutButtonList { get { return _shortCutButtonList; } }

    bool isPlayerDead { get { return PlayerController.inst.IsDead; } }

    public bool isAutoQuestMap { get; set; }
    public List<int> possibleTramsitionMapNoList { get { return mapManager.possibleTramsitionMapNoList; } }
    /// <summary>
    /// Camera-assist flag saved at start and written back in ReleaseAutoQuestResources.
    /// </summary>
    bool prevCameraAssist;
    const float moveSpeedCheckInterval = 1f;
    float prevMoveSpeedCheckTime;
    public System.DateTime judgeTime { get { return SceneManager.serverTimeManager.SeverTime; } }
    float playerToTargetLength;
    float playerToAgentLength;

    void CheckAgentMoveSpeed()
    {
        if (agent)
        {
            // Runs at most once per second of unscaled time. Example: run speed 5 gives the agent
            // speed 5.2, keeping it slightly faster than the player.
            if (Time.unscaledTime - prevMoveSpeedCheckTime >= 1f)
            {
                agent.SetSpeed(PlayerController.inst.runSpeed + 0.2f);
                prevMoveSpeedCheckTime = Time.unscaledTime;
            }
            return;
        }

        return;
    }

    // Use this for initialization
    void Awake()
    {
        targetPointManager = new AutoQuestTargetPointManager(this);
        targetManager = new AutoQuestTargetManager(this);
        mapManager = new AutoQuestMapManager(this);
        _shortCutButtonList = new List<ShortCutTouchButtonController>();
    }


    // Update is called once per frame
    void Update()
    {

        if (!isAutoQuestEnable)
        {
            return;
        }
        // Death ends the mode before any state logic runs this frame.
        if (isPlayerDead)
        {
            EndAutoQuest();
            return;
        }
        CheckAgentMoveSpeed();
        stateUpdate();
    }

    void ChangeState(autoState setState)
    {
        switch (setState)
        {
            case autoState.SEARCHING:
                stateUpdate = SearchingUpdate;
                break;
            case autoState.PATROL:
                stateUpdate = MoveMapUpdate;
                break;
            case autoState.MOVE_TO_ENEMY:
                stateUpdate = MoveToEnemyUpdate;
                break;
            case autoState.ATTACK_ENEMY:
                stateUpdate = AttackEnemyUpdate;
                break;
            case autoState.CHANGE_AREA:
            // CHANGE_AREA, IDLE and any other value install a no-op, so Update does nothing until
            // another state is set.
            case autoState.IDLE:
            default:
                stateUpdate = () => { };
                break;
        }
    }

    /// <summary>
    /// Each second it asks for the next search point and sends the agent there; every 0.1 seconds
    /// it re-aims the stick at the agent.
    /// </summary>
    void SearchingUpdate()
    {
        controller.KeyUpdate();

        if (Time.unscaledTime - prevUpdateTime > UpdateInterval) //更新時間だったら行き先を再計算
        {
            prevUpdateTime = Time.unscaledTime;
            Vector3 pos;
            // The previous index goes in and the new one comes back, so the point manager can
            // advance through its points.
            targetIdx = targetPointManager.GetNextPosition(targetIdx, agent.transform.position, out pos);
            agent.SetDestination(pos);
        }

        if (Time.unscaledTime - prevStyckUpdateTime > styckUpdateInterval)
        {
            prevStyckUpdateTime = Time.unscaledTime;
            playerToAgentLength = CalcPlayerToTarget(GetPlayerPos(), GetAgentPos());

            // The agent waits while it is more than 3 units ahead of the player and resumes once
            // the player closes in.
            if (playerToAgentLength > 3)
            {
                StopAgent();
            }
            else
            {
                ResumeAgent();
            }

            // An agent stopped for over a second is moved onto the player's position so the two do
            // not stay apart.
            if (agent.isStop && agent.StopTime > 1.0f)       //エージェントが止まってたら場所更新
            {
                agent.SetPos(PlayerController.inst.transform.position);
            }
        }
    }

    /// <summary>
    /// Every 0.1 seconds it retargets the agent at the portal to the next map on the route from the
    /// current channel field.
    /// </summary>
    void MoveMapUpdate()
    {
        controller.KeyUpdate();          //キー入力更新
        if (Time.unscaledTime - prevUpdateTime < styckUpdateInterval)
        {
            return;
        }
        prevUpdateTime = Time.unscaledTime;
        playerToAgentLength = CalcPlayerToTarget(GetPlayerPos(), GetAgentPos());
        Vector3 pos = targetPointManager.NextPortalPos(NetManager.inst.channelFieldNo, mapManager.NextMap(NetManager.inst.channelFieldNo));
        agent.SetDestination(targetPointManager.NextPortalPos(NetManager.inst.channelFieldNo, mapManager.NextMap(NetManager.inst.channelFieldNo)));
        if (playerToAgentLength > 3.0f)
        {
            StopAgent();
        }
        else
        {
            ResumeAgent();
        }
        if (agent.isStop && agent.StopTime > 1.0f)       //エージェントが止まってたら場所更新
        {
            agent.SetPos(PlayerController.inst.transform.position);
        }
    }

    /// <summary>
    /// Every 0.5 seconds it keeps facing a living target, or it looks for a new one and leaves the
    /// state.
    /// </summary>
    void AttackEnemyUpdate()
    {
        controller.KeyUpdate();      //キー入力更新

        if (Time.unscaledTime - prevUpdateTime < ATTACK_UPDATE_INTERVAL)
        {
            return;
        }
        prevUpdateTime = Time.unscaledTime;

        if (targetController != null && !targetController.IsDead)
        {
            playerToTargetLength = CalcPlayerToTarget(GetPlayerPos(), targetController.transform.position);

            if (playerToTargetLength < START_ATTACK_LENGTH)
            {                               //Targetがまだあったら攻撃方向に向く
                controller.AttackingUpdate(targetController.transform.position);
            }
            // A living target farther than START_ATTACK_LENGTH gets no AttackingUpdate call, and
            // the state stays ATTACK_ENEMY.
            return;
        }

        // The target is gone or dead, so the nearest living mob is chosen; if none exists, spawn
        // hooks are set and searching resumes.
        targetController = FindMobTarget(targetManager.targetMobNoList);
        if (targetController == null || targetController.IsDead)
        {
            targetController = null;
            PreparationWaitingForTargetGeneration();
            ChangeState(autoState.SEARCHING);
            return;
        }
        ChangeState(autoState.MOVE_TO_ENEMY);
    }

    //ターゲット
    void MoveToEnemyUpdate()
    {
        controller.KeyUpdate();          //キー入力更新

        if (Time.unscaledTime - prevUpdateTime < MOVE_TO_ENEMY_UPDATE_INTERVAL)
        {
            return;
        }
        prevUpdateTime = Time.unscaledTime;

        // Retargets when the target was lost or died during the approach; with no candidate it
        // falls back to searching.
        if (targetController == null || targetController.IsDead)
        {
            targetController = FindMobTarget(targetManager.targetMobNoList);        //ターゲット探し直し
            if (targetController == null || targetController.IsDead)
            {
                targetController = null;
                PreparationWaitingForTargetGeneration();
                ChangeState(autoState.SEARCHING);
                return;
            }
        }

        playerToAgentLength = CalcPlayerToTarget(GetPlayerPos(), GetAgentPos());
        agent.SetDestination(targetController.transform.position);

        if (playerToAgentLength > 3.0f)
        {
            StopAgent();
        }
        else
        {
            ResumeAgent();
        }

        if (agent.isStop && agent.StopTime > 1.0f)       //エージェントが止まってたら場所更新
        {
            agent.SetPos(PlayerController.inst.transform.position);
        }

        // Attack range is measured from the player, not the agent, because the player does the
        // attacking.
        Vector3 dir = targetController.transform.position - GetPlayerPos();
        float mag = dir.magnitude;

        if (mag < START_ATTACK_LENGTH)
        {
            // Stops the agent so it does not run on past the target while the player fights.
            agent.Stop();
            ChangeState(autoState.ATTACK_ENEMY);
        }
    }

    //クエスト開始時に呼ばれる初期化関数
    public IEnumerator StartAutoQuest(int fieldNo, Vector3 playerPos, QuestElement questInfo)
    {
        CommonUtilBase.CreateConnectDialog();
        yield return mapManager.Init(fieldNo);     //マップ更新
        controller = new AutoQuestController(this);
        targetIdx = -1;
        targetPointManager.SetMap(fieldNo, null);
        // The camera-assist setting is saved before it is disabled so that release can restore it.
        prevCameraAssist = PlayerCamera.inst.TargetCameraWork.isEnabled;
        PlayerCamera.inst.TargetCameraWork.isEnabled = false;
        // Rebuilds the list of the six shortcut buttons from the control pad on every start.
        shortCutButtonList.Clear();
        _shortCutButtonList.Add(UIManager.playerControlPad.shortcutButton1);
        _shortCutButtonList.Add(UIManager.playerControlPad.shortcutButton2);
        _shortCutButtonList.Add(UIManager.playerControlPad.shortcutButton3);
        _shortCutButtonList.Add(UIManager.playerControlPad.shortcutButton4);
        _shortCutButtonList.Add(UIManager.playerControlPad.shortcutButton5);
        _shortCutButtonList.Add(UIManager.playerControlPad.shortcutButton6);
        
        // Reuses an existing agent and only moves it to the given player position.
        if (agent == null)
        {
            agent = CreateAgent();
        }
        agent.SetPos(playerPos);
        Vector3 pos = targetPointManager.NextPortalPos(fieldNo, mapManager.NextMap(fieldNo));
        agent.SetDestination(pos);
        SceneManager.mobManager.SetMeshObstacleEnable(true);

        // All three requests start before any is awaited, so they run together and the wait lasts
        // as long as the slowest one.
        List<Coroutine> coroutineList = new List<Coroutine>();
        QuestAcceptListResponse questAcceptInfo = null;
        coroutineList.Add(CommonApi.QuestAcceptListStart(_obj => {
            questAcceptInfo = _obj;
        }));
        InventoryListResponsePacket bagPacket = null;
        coroutineList.Add(CommonApi.GetInventoryItemListStart(res => {
            bagPacket = res;
        }));
        EquipListResponsePacket equipPacket = null;
        coroutineList.Add(CommonApi.GetEquipInfoListStart(res => {
            equipPacket = res;
        }));


        for (var i = 0; i < coroutineList.Count; i++)
        {
            yield return coroutineList[i];
        }
        CommonUtilBase.DeleteConnectDialog();

        // Stays at a default instance when no accepted entry matches the quest_id; the first match
        // wins.
        QuestAcceptInfo questAcceptInfoa = new QuestAcceptInfo();		//empty
        for (var i = 0; i < questAcceptInfo.infoS.Length; i++)
        {
            if (questAcceptInfo.infoS[i].quest_id != questInfo.quest_id) continue;
            questAcceptInfoa = questAcceptInfo.infoS[i];
            break;
        }

        targetManager.SetQuestData(questInfo, questAcceptInfoa, ref bagPacket.inBag, equipPacket);

        // When the target is already met, resources are released and the completion dialog runs.
        // EndAutoQuest returns at once here because the mode is not enabled yet.
        if (targetManager.isTargetComplete)
        {
            ReleaseAutoQuestResources();
            EndAutoQuest();
            yield return QuestCompleteExec();
            yield break;
        }

        agent.SetSpeed(PlayerController.inst.runSpeed + 0.2f);
        // Builds the route from the start field to the map that holds the target mobs.
        mapManager.CreateRoute(fieldNo, targetManager.targetMobMapNo);   //最初に最短ルートを作る
        controller.AutoQuestStart();
        isAutoQuestEnable = true;

        // Off the target map, the agent patrols toward portals along the route.
        if (!CheckTargetMap())
        {
            ChangeState(autoState.PATROL);
            yield break;
        }

        FieldPlayerController target = FindMobTarget(targetManager.targetMobNoList);
        if (target != null && !target.IsDead)
        {
            ChangeState(autoState.ATTACK_ENEMY);
            yield break;
        }
        // No living target yet, so spawn hooks are registered and the agent searches until one
        // appears.
        PreparationWaitingForTargetGeneration();
        ChangeState(autoState.SEARCHING);
    }

    //クエスト終了時に呼ばれる終了化関数
    public void EndAutoQuest()
    {
        // Does nothing when the mode is already off, so repeated calls are harmless.
        if (!isAutoQuestEnable) return;

        CancelWaitingFortargetGenaration();
        targetPointManager.End();
        targetManager.End();
        controller.AutoQuestEnd();
        controller = null;
        // Restores the camera, disables mesh obstacles and destroys the agent.
        ReleaseAutoQuestResources();
        prevCameraAssist = false;
        isAutoQuestEnable = false;
    }

    private void ReleaseAutoQuestResources()
    {
        // Restores the camera-assist flag saved by StartAutoQuest.
        PlayerCamera.inst.TargetCameraWork.isEnabled = prevCameraAssist;
        SceneManager.mobManager.SetMeshObstacleEnable(false);
        if (agent != null)
        {
            Destroy(agent.gameObject);
            agent = null;
        }
    }

    /// <summary>
    /// Drops the agent and spawn hooks before a map change and idles until EndChangeMap.
    /// </summary>
    public void StartChangeMap()
    {
        if (!isAutoQuestEnable) return;
        if (agent)
        {
            Destroy(agent.gameObject);
            agent = null;
        }
        if (controller != null)
        {
            controller.Resume();
        }

        CancelWaitingFortargetGenaration();
        ChangeState(autoState.IDLE);
    }
    

    //新しいマップに行ったとき
    public void EndChangeMap(int nextMapNo)
    {
        if (!isAutoQuestEnable) return;

        // Arriving on a map outside the auto-quest maps ends the mode.
        if (!isAutoQuestMap)
        {
            EndAutoQuest();
            return;
        }

        // A fresh agent starts at the player's position, because StartChangeMap destroyed the old
        // one.
        agent = CreateAgent();
        agent.SetPos(GetPlayerPos());       //エージェントの位置をプレイヤー位置に強制
        agent.SetSpeed(PlayerController.inst.runSpeed + 0.2f);
        controller.ReStart();
        targetPointManager.SetMap(nextMapNo, null);

        if (!CheckTargetMap())
        {
            Vector3 pos = targetPointManager.NextPortalPos(nextMapNo, mapManager.NextMap(nextMapNo));
            agent.SetDestination(pos);
            ChangeState(autoState.PATROL);
            return;
        }

        FieldPlayerController target = FindMobTarget(targetManager.targetMobNoList);
        if (target != null && !target.IsDead)
        {
            ChangeState(autoState.ATTACK_ENEMY);
            return;
        }
        PreparationWaitingForTargetGeneration();
        ChangeState(autoState.SEARCHING);
    }

    /// <summary>
    /// Ends the mode and hides the main UI until the OK dialog's callback shows it again.
    /// </summary>
    public void EndBagFull()
    {
        if (!isAutoQuestEnable) return;

        EndAutoQuest();
        UIManager.MainUIVisible = false;
        OkWindowExec.Create(_obj =>
        {
            UIManager.MainUIVisible = true;
        }, Module.gwm<string>(0xA25CFFDE), Module.gwn<string>(0x283C1BED));
    }

    AutoQuestNavigateAgent CreateAgent()
    {
        GameObject agentObject = Instantiate(agentPrefab);
        return agentObject.GetComponent<AutoQuestNavigateAgent>();
    }

    public Vector3 GetAgentPos() { return agent.transform.position; }

    public void StopAgent() { agent.Stop(); }
    public void ResumeAgent() { agent.Resume(); }

    public Vector3 GetPlayerPos() { return PlayerController.inst.transform.position; }

    /// <summary>
    /// List order sets priority: the first monster number with any living mob wins, even if a later
    /// number has a nearer mob.
    /// </summary>
    FieldPlayerController FindMobTarget(List<int> monsterNoList)
    {
        FieldPlayerController target;
        for (int i = 0; i < monsterNoList.Count; i++)
        {
            target = FindMobTarget(monsterNoList[i]);
            if (target != null)
            {
                return target;
            }
        }

        return null;
    }

    FieldPlayerController FindMobTarget(int monsterNo)
    {
        List<FieldPlayerController> targetMotList = SceneManager.mobManager.GetMonsterNoMob(monsterNo);
        if (targetMotList.Count > 0)
        {

            // Compares squared distances, so mobs farther than 300 units (squared distance over
            // 90000) are never chosen; with <= a later mob wins a tie.
            float min = 90000;
            int minID = -1;
            Vector3 playerPos = GetPlayerPos();
            for (int id = 0; id < targetMotList.Count; id++)
            {
                if (targetMotList[id].IsDead) continue;
                var pos = targetMotList[id].transform.position - playerPos;
                var length = pos.sqrMagnitude;
                if (length <= min)
                {
                    min = length;
                    minID = id;
                }
            }
            if (minID >= 0)
            {
                return targetMotList[minID];
            }
        }
        return null;
    }

    /// <summary>
    /// Clears each hook only while it still points at this object's methods, leaving other handlers
    /// registered on mobManager in place.
    /// </summary>
    public void CancelWaitingFortargetGenaration()
    {
        if (SceneManager.mobManager.createCheckMatch == WaitCreateTargetMob)
        {
            SceneManager.mobManager.createCheckMatch = null;
        }
        if (SceneManager.mobManager.dstModInfo == GetTargetCreateMob)
        {
            SceneManager.mobManager.dstModInfo = null;
        }
    }

    //敵が生成されたときの処理コールバック。Ai_state、Controllerを再設定する
    public void PreparationWaitingForTargetGeneration()
    {
        // Registers this object's filter and handler on mobManager; a later registration replaces
        // earlier ones because these are plain assignments.
        SceneManager.mobManager.createCheckMatch = WaitCreateTargetMob;
        SceneManager.mobManager.dstModInfo = GetTargetCreateMob;
    }

    //敵が生成されたかのチェック用コールバック
    bool WaitCreateTargetMob(FieldPlayerController fieldplayer, SeatNo setID)
    {
        // Entries without monster data never match; otherwise the mob matches only when its
        // monster_no is in the target list.
        if (fieldplayer.monster == null)
        {
            return false;
        }
        if (targetManager.targetMobNoList.Contains(fieldplayer.monster.monster_no))
        {
            return true;
        }
        return false;
    }

    void GetTargetCreateMob(FieldPlayerController targetMobController)
    {
        // A newly created matching mob becomes the target, and the approach starts.
        targetController = targetMobController;
        ChangeState(autoState.MOVE_TO_ENEMY);
    }

    bool CheckTargetMap()
    {
        // True when the current channel field is the map that holds the target mobs.
        return NetManager.inst.channelFieldNo == targetManager.targetMobMapNo;
    }


    //目標達成状況を更新
    public void SetQuestProgress(int questID, ref int[] targetArray, QuestTargetKind kind)
    {
        // Ignored while the mode is off or when the update is for a quest other than the one
        // selected.
        if (!isAutoQuestEnable) return;

        if (targetManager.selectQuestInfo.quest_id != questID)
        {
            return;
        }

        targetManager.UpdateQuestProgress(kind, ref targetArray);

        //目的達成したら以降は何もしない
        if (targetManager.isTargetComplete)
        {
            // Idles first so no state logic runs while the completion dialog is up.
            ChangeState(autoState.IDLE);
            StartCoroutine(QuestCompleteExec());
            return;
        }

        targetController = FindMobTarget(targetManager.targetMobNoList);

        if (targetController != null && !targetController.IsDead)
        {
            ChangeState(autoState.MOVE_TO_ENEMY);
            return;
        }

        // Hooks are cleared and registered again around the switch to SEARCHING, so the next
        // matching spawn is picked up.
        CancelWaitingFortargetGenaration();
        ChangeState(autoState.SEARCHING);
        PreparationWaitingForTargetGeneration();
    }

    /// <summary>
    /// Returns the distance and also sets the controller stick. Under 1 unit the stick is centred;
    /// for example, a point 2 units straight to the camera's right gives stick (1, 0) and returns
    /// 2.
    /// </summary>
    float CalcPlayerToTarget(Vector3 playerPos, Vector3 targetPos)
    {
        float targetToLength = 0.0f;
        CalcToVectorLength((styckX, styckY, length) =>
        {
            targetToLength = length;
            if (length < 1.0f)
            {
                controller.SetStyckDirection(0, 0);
            }
            else
            {
                controller.SetStyckDirection(styckX, styckY);
            }
        }, ref playerPos, ref targetPos);
        return targetToLength;
    }

    void CalcToVectorLength(System.Action<float, float, float> dst,  ref Vector3 pos1, ref Vector3 pos2)
    {
        Vector3 dir = pos2 - pos1;
        float mag = dir.magnitude;
        // Converts the world offset into camera space, so x follows the camera's right and z its
        // forward; the normalised pair becomes the stick direction.
        Vector3 worldDir = Camera.main.transform.InverseTransformVector(dir);
        Vector3 styckDir = worldDir.normalized;
        dst(styckDir.x, styckDir.z, mag);
    }

    IEnumerator QuestCompleteExec()
    {
        UIManager.MainUIVisible = false;

        // When the accepting NPC can be reached by a map change, a yes/no dialog offers that move;
        // otherwise a plain OK dialog is shown.
        var acceptNpc = QuestUtil.CheckEnableReportmapChange(targetManager.selectQuestInfo.accept_npc);

        GameObject dialogObj = null;

        if (acceptNpc != null)
        {
            dialogObj = YesNoExec.Create(isYes =>
            {
                if (isYes)
                {
                    QuestUtil.QuestReportMapChange(acceptNpc);
                }
            }, Module.gwm<string>(0xDA5F8150), Module.gwl<string>(0xB2572F77)).gameObject;
        }
        else
        {
            dialogObj = OkWindowExec.Create(isOk => { }, Module.gwl<string>(0x5B3149CA), Module.gwp<string>(0x0168932B)).gameObject;
        }

        // The mode ends as soon as the dialog exists; the coroutine then waits until the dialog
        // object is destroyed before showing the main UI.
        EndAutoQuest();
        yield return new WaitWhile(() => dialogObj != null);

        UIManager.MainUIVisible = true;
    }

    /// <summary>
    /// Delegates to the map manager to check whether the given map is a transport map.
    /// </summary>
    public bool CheckPossibleTransitinoMap(int checkMapID)
    {
        return mapManager.CheckTransportMap(checkMapID);
    }

    /// <summary>
    /// Counts the steps from the current channel field to the given map.
    /// </summary>
    public int GetTargetMapToStepNum(int targetMapNo)
    {
        return mapManager.TargetMapMoveStepNum(NetManager.inst.channelFieldNo, targetMapNo);
    }
}
