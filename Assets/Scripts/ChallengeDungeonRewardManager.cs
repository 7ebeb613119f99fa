/*
 * Spawns reward-chest NPCs for a challenge dungeon's floors, lays them out in a grid of rows of
 * five, and keeps them in step with the server's reward list. Create makes a single instance, and
 * Awake registers it and loads the chest NPC data. Start then runs Init, which reads the grid
 * spacing, fetches reward info, spawns chests and adds a portal. After that, Update refetches
 * every 10 seconds, and CreateRewardWindow refetches once a floor's window closes. Each chest
 * stores its floor id in NPCController.GeneralValue, so a refresh only adds chests for floors it
 * has not spawned yet.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class ChallengeDungeonRewardManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. Create hands back this instance while it still exists, so only one manager
    /// lives at a time.
    /// </summary>
    public static ChallengeDungeonRewardManager inst;

    public int CDungeonNo { get => m_CDungeonNo; }
    private int m_CDungeonNo;
    /// <summary>
    /// Holds the last non-null list from the server and keeps it when a later fetch returns
    /// nothing.
    /// </summary>
    private ChallengeItemListResponse.BoxInfo[] m_RewardInfos;

    public ChallengeItemListResponse.BoxInfo[] RewardInfos { get => m_RewardInfos; }

    // 보상상자가 너무 많아을 경우를 대비해서 행 당 최대 5개씩 위치시킨다.
    private readonly int ONE_ROW_MAX_BOX = 5;
    private readonly float BOX_SPACE = 5f;
    /// <summary>
    /// Holds the chests spawned by CreateRewardBoxNpc. IsExistFloorBox searches it to avoid
    /// spawning a second chest for a floor.
    /// </summary>
    private List<NPCController> m_RewardBoxList;
    /// <summary>
    /// Per-axis distance between chests. It stays zero when no const row matches, which stacks
    /// every chest on the anchor point.
    /// </summary>
    private Vector3 m_BoxSpace = Vector3.zero;
    private float m_BoxSpaceX = 5f, m_BoxSpaceZ = 5f;
    private readonly int REWARD_BOX_NPC_NO = 637;
    private NPCElement m_RewardBoxNpcEle;
    private ChallengeDungeonFloorElement[] m_CDFloorElements;

    private DateTime m_PrevInfoTime;
    private float m_RowSpaceY;
    private int m_FloorFieldNo;

    public static ChallengeDungeonRewardManager Create(int in_dungeon_no)
    {
        if (inst) return inst;

        // AddComponent runs Awake at once, before the two fields below are set. Start runs a frame
        // later, so the dungeon number and floor list are ready by the time Init needs them.
        var newObj = new GameObject("ChallengeDungeonRewardManager").AddComponent<ChallengeDungeonRewardManager>();
        newObj.m_CDungeonNo = in_dungeon_no;
        newObj.m_CDFloorElements = GlobalResources.GLOBAL_RESOURCES.challeDungeonFloorData.Find(in_dungeon_no);

        return newObj;
    }

    private void Awake()
    {
        inst = this;

        m_RewardBoxList = new List<NPCController>();
        m_RewardBoxNpcEle = GlobalResources.GLOBAL_RESOURCES.npcData.find(REWARD_BOX_NPC_NO);

        // Starts the 10-second refresh timer that Update checks.
        m_PrevInfoTime = DateTime.Now;
    }

    private IEnumerator Start()
    {
        yield return Init();
    }

    public IEnumerator Init()
    {
        RewardBoxSpaceSet();
        yield return RewardInfoUpdate();
        AddRewardRoomPortal();
    }

    private void RewardBoxSpaceSet()
    {
        var elements = GlobalResources.GLOBAL_RESOURCES.constData.elements;
        ConstElement data = null;

        // 포털 보상상자 영역에 대한 const_name과 필드 번호
        var cdFloorElement = GlobalResources.GLOBAL_RESOURCES.challeDungeonFloorData.Find(m_CDungeonNo, 999);

        // Without this entry, m_FloorFieldNo stays 0 and the spacing stays zero.
        if (cdFloorElement == null)
            return;

        m_FloorFieldNo = cdFloorElement.field_no;

        // Takes the first const row whose name matches and whose second value equals the field
        // number as text.
        for (int i = 0; i < elements.Length; i++)
        {
            var element = elements[i];

            if(element.const_name == GameConstants.CHALLE_DUN_REWARD_SPACE)
            {
                if(element.value[1] == m_FloorFieldNo.ToString())
                {
                    data = element;
                    break;
                }
            }
        }

        if(data != null)
        {
            // The first value holds "x,y,z". For example, "4,0.5,6" gives spacing (4, 0.5, 6). The
            // invariant culture keeps '.' as the decimal separator whatever the device locale.
            string[] values = data.value[0].Split(',');

            m_BoxSpace.x = float.Parse(values[0], CultureInfo.InvariantCulture); 
            m_BoxSpace.y = float.Parse(values[1], CultureInfo.InvariantCulture); 
            m_BoxSpace.z = float.Parse(values[2], CultureInfo.InvariantCulture); 
        }
    }

    private void Update()
    {
        // Runs a refetch once 10 seconds have passed since the last refresh ended.
        if(DateTime.Now - m_PrevInfoTime >= TimeSpan.FromSeconds(10.0))
        {
            m_PrevInfoTime = DateTime.Now;
            StartCoroutine(RewardInfoUpdate());
        }
    }

    public IEnumerator RewardInfoUpdate()
    {
        // A null response, or one without infoS, leaves the previous list in place, so existing
        // chests are kept.
        yield return CommonApi.ChallengeItemListStart(new Action<ChallengeItemListResponse>(response =>
        {
            if (response == null) { return; }
            if (response.infoS != null) m_RewardInfos = response.infoS;
        }));

        yield return CreateRewardBoxNpc();

        // Reset only after the spawning finishes, so the 10 seconds count from the end of this
        // refresh.
        m_PrevInfoTime = DateTime.Now;
    }

    public IEnumerator CreateRewardBoxNpc()
    {
        // Falls back to the world origin as the anchor when the field has no reward-box start
        // point.
        FieldSpecialInfo? data = FieldSpecials.Find(
            GlobalResources.GLOBAL_RESOURCES.fieldSpecialInfoList,
            FieldSpecialInfo.FieldSpecialType.CHALLE_DUN_REWARD_BOX_START,
            m_FloorFieldNo);

        Vector3 pos = Vector3.zero;

        if (data.HasValue)
            pos = data.Value.pos;

        // Example: 12 floors give ceil(12 / 5) = 3 rows, the last holding 2 chests.
        int roudRowCount = (int)Mathf.Ceil(m_CDFloorElements.Length / (float)ONE_ROW_MAX_BOX);

        int floorCount = m_CDFloorElements.Length;

        // For 3 rows, centerRow = 2, so the middle row sits on the anchor. For 4 rows, 4 / 2 + 0.5
        // = 2.5, which puts the anchor halfway between rows 2 and 3.
        float centerRow = roudRowCount % 2 == 0 ? roudRowCount / 2 + 0.5f : Mathf.Ceil(roudRowCount / 2f);
        // 5 / 2 is integer division, so centerColumn is 2, and columns x = 0..4 sit at +2..-2
        // spacings from the anchor.
        int centerColumn = (int)Mathf.Ceil(ONE_ROW_MAX_BOX / 2);

        for (int z = 0; z < roudRowCount; z++)
        {
            for (int x = 0; x < ONE_ROW_MAX_BOX; x++)
            {
                // 보상 보물상자가 (5 * N) 개가 아니면 스킵
                if (z * ONE_ROW_MAX_BOX + x >= floorCount)
                    continue;

                int f_id = m_CDFloorElements[z * ONE_ROW_MAX_BOX + x].floor_id;

                // 보상상자에 대한 서버정보를 가지고 있는지 체크
                var chkForInfo = GetRewardInfo(f_id);

                // Floors the server has not reported get no chest yet; a later refresh adds them.
                if (chkForInfo.HasValue == false)
                    continue;

                // 이미 높이별 보물상자들이 만들어진 경우는 스킵
                if (IsExistFloorBox(f_id))
                    continue;

                // Each later row steps one spacing toward -z and one toward +y from the previous
                // one.
                float pos_x = (centerColumn - x) * m_BoxSpace.x + pos.x;
                float pos_y = (z + 1 - centerRow) * m_BoxSpace.y + pos.y;
                float pos_z = (centerRow - (z + 1)) * m_BoxSpace.z + pos.z;

                // Yielding spawns one chest at a time. pos_x, pos_y, pos_z and f_id are declared
                // inside the loop, so each callback keeps its own values.
                yield return SceneManager.npcManager.AddNPCTask(res =>
                {
                    if (res != null)
                    {
                        var trans = res.transform;
                        var npcController = res as NPCController;

                        if (npcController != null)
                        {
                            // The floor id stored here is what IsExistFloorBox matches on.
                            npcController.GeneralValue = f_id;
                            m_RewardBoxList.Add(npcController);
                        }

                        npcController.SetName(string.Format(StringTable.GetStringTable(StringTable.TableData.CHALLE_DUN_REWARD_BOX_NAME), f_id));

                        trans.rotation = Quaternion.identity;
                        trans.position = new Vector3(pos_x, pos_y, pos_z);
                    }
                }, m_RewardBoxNpcEle);
            }
        }
    }

    /// <summary>
    /// Linear search that returns the first entry for the floor, or null before any server list has
    /// arrived.
    /// </summary>
    private ChallengeItemListResponse.BoxInfo? GetRewardInfo(int f_id)
    {
        if(m_RewardInfos != null)
        {
            var infos = m_RewardInfos;

            for (int i = 0; i < infos.Length; i++)
            {
                var info = infos[i];

                if (info.floor_id == f_id)
                    return info;
            }
        }

        return null;
    }

    private bool IsExistFloorBox(int f_id)
    {
        bool chkForExist = false;

        foreach (var box in m_RewardBoxList)
        {
            if (box.GeneralValue == f_id)
            {
                chkForExist = true;
                break;
            }
        }

        return chkForExist;
    }

    public IEnumerator CreateRewardWindow(int f_id)
    {
        var f_c_dungeon_info = GetRewardInfo(f_id);

        if (f_c_dungeon_info.HasValue == false)
        {
            yield break;
        }

        GameObject go;

        // An opened chest shows the bag window; otherwise the reward window is shown.
        if (f_c_dungeon_info.Value.is_opened)
            go = ChallengeDungeonRewardBagWindow.Create(res => { }, f_id).gameObject;
        else
            go = ChallengeDungeonRewardWindow.Create(res => { }, f_id).gameObject;

        // A destroyed Unity object tests false, so this waits until the window is closed. The
        // refetch then picks up its result.
        while (go)
            yield return null;

        yield return RewardInfoUpdate();
    }

    public void AddRewardRoomPortal()
    {
        var element = GlobalResources.GLOBAL_RESOURCES.challeDungeonData.Find(m_CDungeonNo);
        // Places the portal at the dungeon's configured position, with the last entered field
        // number and the dungeon entrance number as its targets.
        SceneManager.portalManager.AddNewEvolutionPortal(element.portal_pop_pos, NetManager.inst.LastEnteredFieldNo, GameConstants.GetDungeonEntranceNo());
    }

    /// <summary>
    /// Spawns chests for every floor of dungeon 90001 without server info, duplicate checks or
    /// tracking in m_RewardBoxList. It uses the same grid maths as CreateRewardBoxNpc.
    /// </summary>
    public static IEnumerator DebugCreateRewardBoxNpc()
    {
        FieldSpecialInfo? data = FieldSpecials.Find(
            GlobalResources.GLOBAL_RESOURCES.fieldSpecialInfoList,
            FieldSpecialInfo.FieldSpecialType.CHALLE_DUN_REWARD_BOX_START);

        Vector3 pos = Vector3.zero;

        if (data.HasValue)
            pos = data.Value.pos;

        var floorData = GlobalResources.GLOBAL_RESOURCES.challeDungeonFloorData.Find(90001);

        int floorCount = floorData.Length;
        int roudRowCount = (int)Mathf.Ceil(floorCount / 5f);

        float centerRow = roudRowCount % 2 == 0 ? roudRowCount / 2 + 0.5f : Mathf.Ceil(roudRowCount / 2f);
        int centerColumn = (int)Mathf.Ceil(5 / 2);

        NPCElement npcEle = GlobalResources.GLOBAL_RESOURCES.npcData.find(637);

        // Reads spacing from three separate const entries, one per axis. Each falls back to 5, 0
        // and 5 when its entry is missing.
        var constData = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.CHALLE_DUN_REWARD_SPACE_X);
        float boxSpaceX = 5f;
        float boxSpaceY = 0f;
        float boxSpaceZ = 5f;

        if (constData != null)
            boxSpaceX = float.Parse(constData.value[0], CultureInfo.InvariantCulture);

        constData = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.CHALLE_DUN_REWARD_SPACE_Y);

        if (constData != null)
            boxSpaceY = float.Parse(constData.value[0], CultureInfo.InvariantCulture);

        constData = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.CHALLE_DUN_REWARD_SPACE_Z);

        if (constData != null)
            boxSpaceZ = float.Parse(constData.value[0], CultureInfo.InvariantCulture);

        for (int z = 0; z < roudRowCount; z++)
        {
            for (int x = 0; x < 5; x++)
            {
                if (z * 5 + x >= floorCount)
                    continue;

                int f_id = floorData[z * 5 + x].floor_id;

                float pos_x = (centerColumn - x) * boxSpaceX + pos.x;
                float pos_y = (z + 1 - centerRow) * boxSpaceY + pos.y;
                float pos_z = (centerRow - (z + 1)) * boxSpaceZ + pos.z;

                // Runs the spawn on NetManager's coroutine host because this static method has no
                // instance of its own. Yielding that coroutine still spawns the chests one by one.
                yield return NetManager.inst.StartCoroutine(SceneManager.npcManager.AddNPCTask(res =>
                {
                    if (res != null)
                    {
                        var trans = res.transform;
                        var npcController = res as NPCController;

                        if(npcController != null)
                        {
                            npcController.GeneralValue = f_id;
                            npcController.SetName(string.Format(StringTable.GetStringTable(StringTable.TableData.CHALLE_DUN_REWARD_BOX_NAME), f_id));
                        }

                        trans.rotation = Quaternion.identity;
                        trans.position = new Vector3(pos_x, pos_y, pos_z);
                    }
                }, npcEle));
            }
        }
    }
}
