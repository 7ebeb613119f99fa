/*
 * Keeps the list of mob controllers shown around the local player and manages their whole life:
 * creation, culling, rendering and destruction. Mobs are built by cloning a hidden prototype that
 * is made once on first use. Installation weapons are built directly instead. Every frame, Update
 * drops mobs outside the player's receive radius. Once per mobExistUpdateWaitTime it removes dead
 * or destroyed entries and recomputes each mob's rendering and life-bar state from the
 * draw-distance setting. Mob assets are cached by name in mobResMap, and summon effects are cached
 * by monster number. A one-shot predicate/callback pair lets callers wait until a mob with a
 * particular seat appears.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.AI;

public class MobManager : MonoBehaviour, IEnumerable<FieldPlayerController>
{
    /// <summary>
    /// Starts as a no-op lambda and is put back to one after each firing, so CheckCreateSeatIDMob
    /// and CancelCreateMobID can invoke it without a null check unless a caller assigns null.
    /// </summary>
    public System.Action<FieldPlayerController> dstModInfo = (FieldPlayerController info) => { };
    /// <summary>
    /// Predicate that decides whether a controller, with the seat passed alongside it, is the mob a
    /// pending request waits for.
    /// </summary>
    public delegate bool CreateMobCheck(FieldPlayerController controller, SeatNo seatno);

    /// <summary>
    /// Only list of managed mobs; entries can become Unity-null once their GameObject is destroyed,
    /// which is why several loops null-check.
    /// </summary>
    List<FieldPlayerController> mobList;
    /// <summary>
    /// Asset cache by mesh name; a key holding null means a load is still in progress or produced
    /// no object.
    /// </summary>
    CompactDictionary<string, UnityEngine.Object> mobResMap;
    /// <summary>
    /// Found by name in Awake and used only as the origin for draw-distance checks in
    /// CreateDrawMobList.
    /// </summary>
    GameObject player;
    public OptionGraphicSettingWindow.DistanceNum opDisNum;

    private const float LIFEBAR_DISP_DISTANCE = 10f;
    /// <summary>
    /// Squared so the life-bar test can compare against a squared distance without a square root:
    /// 10 * 10 = 100.
    /// </summary>
    private const float LIFEBAR_DISP_DISTANCE_SQR = LIFEBAR_DISP_DISTANCE * LIFEBAR_DISP_DISTANCE;

    /// <summary>
    /// The values are distances in world units; MIDDLE and LONG are read by GetDrawDist.
    /// </summary>
    private enum DrawDistance
    {
        SHORT = 20,
        MIDDLE = 30,
        LONG = 40,
    }
    /// <summary>
    /// Added to the draw distance of mobs whose monster scale is 1, except under the LONG setting.
    /// </summary>
    private const float BIG_MONSTER_DISTANCE_ADJUST = 20f;
    /// <summary>
    /// Replaces the whole draw distance for scale-1 mobs under the LONG setting.
    /// </summary>
    private const float BIG_MONSTER_DISTANCE_ADJUST_LONG = 100f;

    /// <summary>
    /// Seconds between runs of the existence cleanup and visibility pass in Update.
    /// </summary>
    private float mobExistUpdateWaitTime = 1f;
    /// <summary>
    /// Time.time of the last UpdateExistMobIdList run; 0 at start, so the first pass runs once
    /// Time.time passes 1.
    /// </summary>
    private float mobExistUpdateWaitStartTime;

    private bool isMobHideOnOff = false;
    public bool IsMobHideOnOff
    {
        get
        {
            return isMobHideOnOff;
        }
    }

    /// <summary>
    /// Inactive template cloned by CreateMob; it is built lazily and kept for the life of this
    /// manager.
    /// </summary>
    private GameObject originFieldPlayer;

    public CreateMobCheck createCheckMatch;
    /// <summary>
    /// Spawn effects keyed by monster number; only successful lookups are stored.
    /// </summary>
    CompactDictionary<int, EffectElement> summonSpawnEffectCache = new CompactDictionary<int, EffectElement>();

    void Awake()
    {
        mobList = new List<FieldPlayerController>();

        mobResMap = new CompactDictionary<string, UnityEngine.Object>();

        // The found object must exist when CreateDrawMobList runs, because that method reads its
        // transform without a check.
        player = GameObject.Find(Module.Strings.Assets.ABASSEDS());

        // PlayerPrefs.GetInt returns 0 for a missing key, so an unsaved setting casts to 0 and the
        // check below falls back to SHORT.
        opDisNum = (OptionGraphicSettingWindow.DistanceNum)PlayerPrefs.GetInt(GameConstants.TABLE_MENU_Distance_KEY);
        if (opDisNum == 0)
        {
            opDisNum = OptionGraphicSettingWindow.DistanceNum.SHORT;
        }

        ConstElement hideConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.MOB_HIDE_ON_OFF_FLAG);
        if (hideConst != null)
        {
            // Only an integer value of exactly 1 turns the flag on; a non-numeric value makes
            // int.Parse throw here during Awake.
            isMobHideOnOff = int.Parse(hideConst.value[0]) == 1;
        }
    }

    // モブ追加
    public FieldPlayerController AddNewMob(SeatNo seatId, SeatNo summonerSeatNo, Vector3 pos)
    {
        // Creation and registration are separate so AddNewWvWMob can reuse AddMob with a
        // differently built controller.
        var mob = CreateMob(seatId, summonerSeatNo, pos);
        AddMob(mob);
        return mob;
    }
    FieldPlayerController CreateMob(SeatNo seatId, SeatNo summonerSeatNo, Vector3 pos)
    {
        GameObject cloneObject = null;
        FieldPlayerController result = null;

        // The prototype is built on the first call and reused by every later clone.
        if (originFieldPlayer == null)
        {
            //基本のオブジェクトを作成する
            originFieldPlayer = CreatePrototype();
        }

        // 複製する
        cloneObject = GameObject.Instantiate(originFieldPlayer);
        // The clone inherits the prototype's inactive state and disabled components; they are
        // switched on below before the controller is handed back.
        cloneObject.name = Module.Strings.Game.MOB_s() + seatId;

        // 複製したオブジェクトをアクティブにする。
        cloneObject.SetActive(true);

        // The position is adjusted by reference before it is applied, so the caller's original
        // value stays unchanged.
        CommonUtilBase.AdjustHeight(ref pos, GameConstants.GROUND_ADJUST_Y);
        cloneObject.transform.position = pos;

        result = cloneObject.GetComponent<FieldPlayerController>();
        result.enabled = true;
        result.charCtrl.enabled = true;
        result.fieldPlayer.enabled = true; // FieldPlayer.cs

        result.seatId = seatId;
        result.PlayerSummonerSeatNo = summonerSeatNo;

        // Clones get a NavMeshObstacle only if the prototype was built with auto-quest enabled;
        // the prototype leaves it disabled and it is enabled here per clone.
        if (SceneManager.autoQuestManager.isAutoQuestEnable)
        {
            NavMeshObstacle agent = cloneObject.GetComponent<NavMeshObstacle>();
            if (agent != null)
            {
                agent.enabled = true;
            }
        }

        // A summoner seat of 0 skips the lookup; otherwise a nearby-character request runs
        // asynchronously, and its callback may set IsBlackList after this method has returned.
        if (summonerSeatNo != 0)
        {
            CommonApi.NearCharacterListStart((NearCharacterInfoResponse.NearCharacterInfo[] info) =>
            {
                foreach (var character in info)
                {
                    if (character.seat_no == summonerSeatNo)
                    {
                        // A blacklisted summoner makes CreateDrawMobList keep this mob unrendered.
                        result.IsBlackList = BlackListManager.Contains(character.player_no);
                        break;
                    }
                }
            });
        }

        return result;
    }

    GameObject CreatePrototype()
    {
        //2022/01/12プレイヤーと同様の実装を行う
        //主な処理は側面にあるFieldPlayerController - FieldPlayerに任せ、このオブジェクトによる処理を扱わないようにする
        //なので大半についてはコンポーネントを作成の上で処理なしにしておく
        GameObject result = new GameObject(Module.Strings.Game.MOB_s());
        // Every component is added disabled and the object is deactivated at the end, so the
        // template itself never runs logic; CreateMob enables the copies.
        FieldPlayerController resultContoller = result.AddComponent<FieldPlayerController>();
        resultContoller.enabled = false;
        CharacterController characterController = result.AddComponent<CharacterController>();
        characterController.enabled = false;

        FieldPlayer fieldPlayer = result.AddComponent<FieldPlayer>();
        fieldPlayer.enabled = false;
        // A center y of 0.9, which is half the 1.8 height, puts the capsule's bottom at the
        // object's origin.
        characterController.center = new Vector3(0f, 0.9f, 0f);
        characterController.height = 1.8f;//CharacterController.height
        characterController.radius = 0.5f;//CharacterController.radius
        characterController.slopeLimit = 89f;//CharacterController.slopeLimit
        characterController.stepOffset = 0.3f;//CharacterController.stepOffset
        resultContoller.charCtrl = characterController;
        resultContoller.fieldPlayer = fieldPlayer;

        //オブジェクト上の表記はPlayerと同様
        result.layer = AvabelLayerMask.inst.ENEMY;

        // The obstacle is configured as a carving box 1.5 x 3 x 1.5 and then left disabled;
        // SetMeshObstacleEnable and CreateMob turn it on for the clones.
        if (SceneManager.autoQuestManager.isEnableAutoQuest)
        {
            NavMeshObstacle navMesh = result.AddComponent<NavMeshObstacle>();
            navMesh.shape = NavMeshObstacleShape.Box;
            navMesh.size = new Vector3(1.5f, 3f, 1.5f);
            navMesh.carving = true;
            navMesh.enabled = true;
            navMesh.carvingMoveThreshold = 1f;
            navMesh.carvingTimeToStationary = 1f;
            navMesh.carveOnlyStationary = false;
            navMesh.enabled = false;
        }

        // Inactive, so Instantiate produces inactive copies.
        result.SetActive(false);
        return result;
    }
    public FieldPlayerController AddNewWvWMob(SeatNo seatId, Vector3 pos, WvWObjectElement wvwObj)
    {
        FieldPlayerController mob = null;

        // Installation weapons skip the prototype; everything else goes through CreateMob with
        // summoner seat 0, so no blacklist lookup runs.
        if (wvwObj.isInstallationWeapon) { mob = CreateInstallationWeapon(seatId, pos); }
        else { mob = CreateMob(seatId, 0, pos); }

        // Set before AddMob, so the entry is complete by the time it is registered.
        mob.WvWObjectInfo = wvwObj;

        AddMob(mob);
        return mob;
    }
    FieldPlayerController CreateInstallationWeapon(SeatNo seatId, Vector3 pos)
    {
        // Built directly and left active, with no NavMeshObstacle; returning it as a
        // FieldPlayerController means InstallationWeaponController converts to that type.
        GameObject result = new GameObject(Module.Strings.Game.MOB() + seatId);
        InstallationWeapon.InstallationWeaponController resultContoller = result.AddComponent<InstallationWeapon.InstallationWeaponController>();
        resultContoller.charCtrl = result.AddComponent<CharacterController>();

        CharacterController characterController = resultContoller.charCtrl;
        // Same capsule as the prototype: height 1.8, centered at 0.9.
        characterController.center = new Vector3(0f, 0.9f, 0f);
        characterController.height = 1.8f;//CharacterController.height
        characterController.radius = 0.5f;//CharacterController.radius
        characterController.slopeLimit = 89f;//CharacterController.slopeLimit
        characterController.stepOffset = 0.3f;//CharacterController.stepOffset

        CommonUtilBase.AdjustHeight(ref pos, GameConstants.GROUND_ADJUST_Y);
        result.transform.position = pos;

        result.layer = AvabelLayerMask.inst.ENEMY;
        resultContoller.seatId = seatId;
        resultContoller.fieldPlayer = result.AddComponent<FieldPlayer>();

        return resultContoller;
    }

    void AddMob(FieldPlayerController mobObject)
    {
        // No duplicate check; adding the same controller twice would make it appear twice in every
        // loop.
        mobList.Add(mobObject);
    }

    // モブ取得
    public GameObject GetMob(int idx)
    {
        // Indexes the list directly, so an index outside 0..GetMobCount()-1 throws
        // ArgumentOutOfRangeException.
        return mobList[idx].gameObject;
    }
    public FieldPlayerController GetMobCtrl(int idx)
    {
        return mobList[idx];
    }
    public List<FieldPlayerController> GetMonsterNoMob(int monsterNo)
    {
        // Returns a new list, empty when nothing matches; mobs without monster data never match.
        return mobList.FindAll((FieldPlayerController check) =>
        {
            if (check.monster == null) { return false; }
            return check.monster.monster_no == monsterNo;
        });
    }

    // モブ数取得
    public int GetMobCount()
    {
        return mobList.Count;
    }

    public FieldPlayerController GetMobBySeatId(SeatNo seatId)
    {
        // Linear scan returning the first match, skipping destroyed entries; returns null when no
        // mob has that seat.
        for (int i = 0; i < mobList.Count; i++)
        {
            if (mobList[i] != null && mobList[i].seatId == seatId)
            {
                return mobList[i];
            }
        }

        return null;
    }

    //  モブ取得用イテレータ
    public IEnumerator<FieldPlayerController> GetEnumerator()
    {
        // Walks mobList live, so adding or removing mobs while a caller iterates throws
        // InvalidOperationException from the list enumerator.
        foreach (var mob in mobList)
        {
            yield return mob;
        }

        yield break;
    }
    // for IEnumerable
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    void Update()
    {
        // Culling needs the local player's seat and position, so nothing, including the timed
        // pass, runs until it exists.
        if (PlayerController.inst == null)//プレイヤーがまだ来てないときは何もしない
        {
            return;
        }

        if (PlayerController.inst.xxxx_recieve_radius != null)
        {
            // Iterates backwards because Remove shrinks the list; a forward loop would skip the
            // element after each removal.
            for (int i = mobList.Count - 1; i >= 0; i--)
            {
                FieldPlayerController mobObj = mobList[i];
                if (!mobObj.IgnoreRangeDisp)
                {
                    // Mobs flagged IgnoreRangeDisp and the local player's own summons are never
                    // culled by the receive radius.
                    if (mobObj.PlayerSummonerSeatNo != PlayerController.inst.seatId)
                    {
                        // Squared distances are compared to avoid a square root; the mob is
                        // removed once it lies outside the radius.
                        if (mobObj != null &&
                            Vector3.SqrMagnitude(mobObj.transform.position - PlayerController.inst.transform.position)
                         > PlayerController.inst.sqr_xxxx_recieve_radius)
                        {
                            Remove(mobObj);
                            continue;
                        }
                    }
                }
            }
        }

        // With a 1 second wait, a pass that ran at Time.time 5.0 runs next on the first frame
        // after 6.0.
        if (Time.time > mobExistUpdateWaitStartTime + mobExistUpdateWaitTime)
        {
            // Cleanup runs first so the draw pass never reads a destroyed or dead mob.
            UpdateExistMobIdList();

            //モブの描画処理更新
            CreateDrawMobList();
        }
    }

    public void UpdateExistMobIdList()
    {
        // Resets the timer first, so an outside call also postpones the next pass in Update.
        mobExistUpdateWaitStartTime = Time.time;

        for (int i = mobList.Count - 1; i >= 0; i--)
        {
            FieldPlayerController mobObj = mobList[i];

            // A destroyed GameObject compares equal to null in Unity, so entries destroyed
            // elsewhere are pruned here.
            if (mobObj == null)//もし何かしらの理由で存在しなかった時用に
            {
                mobList.RemoveAt(i);
                continue;
            }

            // Dead mobs leave the list and are destroyed, but their minimap icons are not touched
            // here, unlike Remove.
            if (mobObj.IsAlive() == false)
            {
                mobList.Remove(mobObj);
                GameObject.Destroy(mobObj.gameObject);
            }
        }
    }

    // モブ削除
    public void Remove(FieldPlayerController mobObj)
    {
        // Unity's Destroy runs at the end of the frame, so the object stays reachable until then,
        // though it is already out of the list.
        mobList.Remove(mobObj);
        MiniMapWindow.inst.RemoveMobIcon(mobObj);
        GameObject.Destroy(mobObj.gameObject);
    }

    public void Reset()
    {
        // Iterates backwards so RemoveAt(i) does not shift entries that are still to be visited.
        for (int i = mobList.Count - 1; i >= 0; i--)
        {
            FieldPlayerController mobObj = mobList[i];

            if (mobObj != null)
            {
                GameObject.Destroy(mobObj.gameObject);
            }

            mobList.RemoveAt(i);
        }

        mobResMap.Clear();

        // Fires any pending dstModInfo with null, so a waiter learns its request ended without a
        // mob.
        InitCheckCreateSeatIDMob();

        // モブサモン・スポーン演出用のキャッシュも削除しておく
        summonSpawnEffectCache.Clear();
    }

    /// <summary>
    /// Coroutine that loads each named asset that is not cached yet, one after another, waiting on
    /// each load.
    /// </summary>
    public IEnumerator readyResourceTask(params string[] msh_nameS)
    {
        for (int i = 0; i < msh_nameS.Length; i++)
        {
            string msh_name = msh_nameS[i];
            {
                UnityEngine.Object loadObj;
                // A name already present, even with a null placeholder from an earlier load still
                // in flight, is skipped, so each asset is requested once.
                if (mobResMap.TryGetValue(msh_name, out loadObj) == true)
                {
                    continue;
                }

                loadObj = null;
                // Reserves the key before yielding, so a second call made during the load sees it
                // and does not start another.
                mobResMap.Add(msh_name, null);
                // The path is the mob root, the name, the separator, the name again, then the
                // scene's mob suffix.
                string path = string.Concat(
                    GameConstants.RESOURCE_PATH_MOB,
                    msh_name,
                    GameConstants.RESOURCE_PATH_SLASH,
                    msh_name,
                    SceneManager.inst.LowSuffix_Mob);

                string err = null;
                yield return AssetBundleManager.LoadResourceStart(
                    (loadErr, loadedObj) =>
                    {
                        err = loadErr;
                        loadObj = loadedObj;
                    },
                    path);

                // Overwrites the placeholder with whatever the callback delivered, which may be
                // null; that entry is then never retried by this method.
                mobResMap[msh_name] = loadObj;
            }
        }
    }

    //先にリソースを読み込んでおく場合の専用処理
    public void readyResource(string msh_name, UnityEngine.Object loadObj)
    {
        // First registration wins; an existing entry, including a pending null placeholder, is
        // left alone.
        if (mobResMap.ContainsKey(msh_name))
        {
            return;
        }
        mobResMap.Add(msh_name, loadObj);
    }

    public UnityEngine.Object loadResouce(string msh_name)
    {
        UnityEngine.Object loadObj = null;
        // Returns null both for unknown names and for assets still loading; callers cannot tell
        // the two apart.
        if (mobResMap.TryGetValue(msh_name, out loadObj) == true)
        {
            return loadObj;
        }
        else
        {
            return null;
        }
    }

    // Dictionaryの要素が重くて読み込みできないやつ用
    public UnityEngine.Object loadResouceExtra(string msh_name)
    {
        // On a miss this starts a background load and returns null, so callers must ask again
        // later; the placeholder stops repeated calls from starting more loads.
        UnityEngine.Object loadObj = null;
        if (mobResMap.TryGetValue(msh_name, out loadObj) == true)
        {
            return loadObj;
        }
        else
        {
            StartCoroutine(readyResourceTask(msh_name));
            return null;
        }
    }

    public float GetDrawDist()
    {
        float result = 0f;

        // SHORT yields 20, MIDDLE 30 and LONG 40; any other value leaves 0, which hides every mob
        // not flagged IgnoreRangeDisp.
        switch (opDisNum)
        {
            case OptionGraphicSettingWindow.DistanceNum.SHORT:
                {
                    result = (float)BIG_MONSTER_DISTANCE_ADJUST;
                }
                break;
            case OptionGraphicSettingWindow.DistanceNum.MIDDLE:
                {
                    result = (float)DrawDistance.MIDDLE;
                }
                break;
            case OptionGraphicSettingWindow.DistanceNum.LONG:
                {
                    result = (float)DrawDistance.LONG;
                }
                break;
        }

        return result;
    }

    void CreateDrawMobList()
    {
        float dis_x = 0f;
        float dis_z = 0f;
        float drawDist = GetDrawDist();
        float dis = 0f;

        Vector3 playerPos = player.transform.position;

        bool isDispMob = false;

        for (int i = 0; i < mobList.Count; i++)
        {
            //プレイヤーとの距離取得
            Vector3 mobPos = mobList[i].transform.position;
            // Only x and z are used, so height differences never affect visibility or the life
            // bar.
            dis_x = playerPos.x - mobPos.x;
            dis_z = playerPos.z - mobPos.z;
            dis = drawDist;

            // Example: under MIDDLE a scale-1 mob gets 30 + 20 = 50; under LONG it gets 100
            // regardless of the base 40.
            if (mobList[i].monster.scale == 1)
            {
                if (opDisNum == OptionGraphicSettingWindow.DistanceNum.LONG)
                {
                    dis = BIG_MONSTER_DISTANCE_ADJUST_LONG;
                }
                else
                {
                    dis += BIG_MONSTER_DISTANCE_ADJUST;
                }
            }

            // Example: dx 30 and dz 40 give 2500; a normal MIDDLE mob needs at most 30 * 30 = 900
            // and stays hidden, while a scale-1 mob's 50 * 50 = 2500 lets it show.
            float dist = dis_x * dis_x + dis_z * dis_z;

            isDispMob = false;

            // A mob is shown only if summon display permits it, it is in range or flagged
            // IgnoreRangeDisp, it is not hiding and its summoner is not blacklisted.
            if (mobList[i].isPermitDispSummon)
            {
                //IgnoreRangeDispフラグの立ったMobは距離関係なしで表示、それ以外は距離外なら描画しない
                if (mobList[i].IgnoreRangeDisp || dist <= (float)(dis * dis))
                {
                    //モブが非表示じゃなければ処理
                    if (mobList[i].isHiding == false)
                    {
                        isDispMob = (mobList[i].IsBlackList ? false : true);
                    }
                }
            }

            //前回と処理が違っていたら
            if (isDispMob != mobList[i].isRendering)
            {
                // RenderChange runs only when the state flips, so unchanged mobs cost nothing each
                // pass.
                CommonUtilBase.RenderChange(mobList[i].gameObject, isDispMob);
                mobList[i].isRendering = isDispMob;
            }

            //ライフバー表示の距離チェック
            if (isDispMob && dis_x * dis_x + dis_z * dis_z <= LIFEBAR_DISP_DISTANCE_SQR)
            {
                // The bar needs the mob shown and within 10 units, which is 100 squared; the
                // example at 2500 stays off even when rendered.
                mobList[i].IsInHpBarViewDist(true);
            }
            else
            {
                mobList[i].IsInHpBarViewDist(false);
            }
        }
    }

    public void CheckCreateSeatIDMob(FieldPlayerController checkPlayer)
    {
        // One-shot: after the first match the callback gets the controller, then both delegates
        // are reset so later mobs trigger nothing.
        if (createCheckMatch != null)
        {
            if (createCheckMatch(checkPlayer, checkPlayer.seatId))
            {
                dstModInfo(checkPlayer);
                createCheckMatch = null;
                dstModInfo = (FieldPlayerController info) => { };
            }
        }
    }

    public void CancelCreateMobID(FieldPlayerController controller, SeatNo cancelMobSeatID)
    {
        if (createCheckMatch != null)
        {
            // Uses the same predicate as creation, but a match notifies the waiter with null
            // instead of a controller.
            if (createCheckMatch(controller, cancelMobSeatID))
            {
                createCheckMatch = null;
                dstModInfo(null);
                dstModInfo = (FieldPlayerController info) => { };
            }
        }
    }

    public void InitCheckCreateSeatIDMob()
    {
        // Notifies any waiter with null but leaves dstModInfo assigned; only the predicate is
        // cleared.
        if (dstModInfo != null)
        {
            dstModInfo(null);
        }

        createCheckMatch = null;
    }

    /// <summary>モブに持たせているナビゲーションメッシュの有効をすべて変更</summary>
    public void SetMeshObstacleEnable(bool enable)
    {
        // Only clones made while auto-quest was enabled carry a NavMeshObstacle; the others are
        // skipped by the null check.
        for (int i = 0; i < mobList.Count; ++i)
        {
            NavMeshObstacle mesh = mobList[i].GetComponent<NavMeshObstacle>();
            if (mesh != null)
            {
                mesh.enabled = enable;
            }
        }
    }

    /// <summary>
    /// 召喚モンスターが召喚・スポーンする専用のEventをまとめた処理
    /// </summary>
    public void ExecuteSummonMobSpawnEvent(FieldPlayerController fieldPlCtrl)
    {
        // Plays only for player summons whose summoner is the local player, so other players'
        // summons spawn without this effect.
        if (fieldPlCtrl.IsMob == false) return;
        if (fieldPlCtrl.IsPlayerSummon == false) return;
        if (fieldPlCtrl.PlayerSummonerSeatNo != PlayerController.inst.seatId) //自分でサモンを呼び出したとき以外は表示しない
        {
            return;
        }

        EffectElement element = null;

        // Missing table entries are not cached, so a monster without a spawn event repeats both
        // lookups on every call.
        if (!summonSpawnEffectCache.TryGetValue(fieldPlCtrl.monster.monster_no, out element))
        {
            SummonEventElement eve = GlobalResources.GLOBAL_RESOURCES.summonEventData.find((SummonEventElement ele) =>
            {
                return (ele.monsterNo == fieldPlCtrl.monster.monster_no && ele.eventType == SummonEventElement.EventType.SUMMON_MOB);
            });

            if (eve == null) return;

            element = GlobalResources.GLOBAL_RESOURCES.effectData.find(eve.effectId);
            if (element == null) return;

            //先にキャッシュしておく
            summonSpawnEffectCache.Add(fieldPlCtrl.monster.monster_no, element);
        }

        if (element == null) { return; }

        //召喚したモンスター用のポインタポイントを取得しとく
        Transform pointer = fieldPlCtrl.getBone(Module.Strings.Bones.AP_POINTER());
        // Falls back to the root transform when the bone is missing; Unity's bool conversion also
        // treats a destroyed transform as missing.
        if (!pointer)
        {
            pointer = fieldPlCtrl.transform;
        }

        EffectManager.inst.MakeEffect(element, pointer.position, pointer.rotation);
    }
    /// <summary>
    /// 召喚モンスターのチーム表示Eventをまとめた処理
    /// </summary>
    public void ExecuteSummonMobTeamEvent(FieldPlayerController fieldPlCtrl)
    {
        if (fieldPlCtrl.IsMob == false) return;
        if (fieldPlCtrl.IsPlayerSummon == false) return;

        SummonEventElement.EventType eventType = SummonEventElement.EventType.NON;
        PlayerController playerCtrl = PlayerController.inst;

        //自身が召喚したプレイヤーサモン
        if (fieldPlCtrl.PlayerSummonerSeatNo == playerCtrl.seatId)
        {
            // Checked before teams, so the local player's own summons always get SELF even though
            // they share its team.
            eventType = SummonEventElement.EventType.SELF;
        }
        //チーム処理
        else if (fieldPlCtrl.fieldPlayer.teamType == playerCtrl.fieldPlayer.teamType)
        {
            eventType = SummonEventElement.EventType.FRIEND;
        }
        else
        {
            eventType = SummonEventElement.EventType.ENEMY;
        }

        //同じイベントの表示が既にあれば何もしない
        if (fieldPlCtrl.SummonIdentifyEffect != null)
        {
            // Keeps the current marker when the event type is unchanged, so repeated refreshes do
            // not rebuild it.
            if (fieldPlCtrl.SummonIdentifyEffectEventType == eventType)
            {
                return;
            }
        }

        SummonEventElement element = GlobalResources.GLOBAL_RESOURCES.summonEventData.find((SummonEventElement ele) =>
        {
            return (ele.monsterNo == fieldPlCtrl.monster.monster_no && ele.eventType == eventType);
        });

        // If no entry exists for the new type, the previous marker stays attached.
        if (element == null)
        {
            return;
        }

        GameObject createTeamID = EffectManager.GetSystemEffectObjectByID(element.effectId);

        if (createTeamID == null)
        {
            return;
        }

        // The old marker is destroyed only after a replacement object exists.
        if (fieldPlCtrl.SummonIdentifyEffect != null)
        {
            Destroy(fieldPlCtrl.SummonIdentifyEffect);
        }

        fieldPlCtrl.SummonIdentifyEffect = createTeamID;

        fieldPlCtrl.SummonIdentifyEffectEventType = eventType;

        createTeamID.transform.SetParent(fieldPlCtrl.transform);
        createTeamID.transform.localPosition = Vector3.zero;
        // Multiplies the effect's existing local scale, so a scale of 1 with effectScale 2 becomes
        // 2.
        createTeamID.transform.localScale = createTeamID.transform.localScale * element.effectScale;
    }

    public void ExecuteSummonMobDispEvent(FieldPlayerController fieldPlCtrl, OptionGraphicSettingWindow.SummonDisp dispType)
    {
        // Mobs that are not player summons are always permitted; only player summons follow the
        // option.
        if (fieldPlCtrl.IsMob == false)
        {
            fieldPlCtrl.isPermitDispSummon = true;
        }
        else if (fieldPlCtrl.IsPlayerSummon == false)
        {
            fieldPlCtrl.isPermitDispSummon = true;
        }
        else
        {
            switch (dispType)
            {
                case OptionGraphicSettingWindow.SummonDisp.ALL:
                    fieldPlCtrl.isPermitDispSummon = true;
                    break;

                case OptionGraphicSettingWindow.SummonDisp.PARTY:
                    // PARTY shows the local player's own summons plus those of party members.
                    fieldPlCtrl.isPermitDispSummon = fieldPlCtrl.PlayerSummonerSeatNo == PlayerController.inst.seatId
                        || PartyManager.inst.IsPartyMemberBySeatId(fieldPlCtrl.PlayerSummonerSeatNo);
                    break;

                case OptionGraphicSettingWindow.SummonDisp.ME:
                    fieldPlCtrl.isPermitDispSummon = fieldPlCtrl.PlayerSummonerSeatNo == PlayerController.inst.seatId;
                    break;

                case OptionGraphicSettingWindow.SummonDisp.NON:
                    fieldPlCtrl.isPermitDispSummon = false;
                    break;
            }
        }

        // This can only switch rendering off; a summon made visible again is turned back on by
        // CreateDrawMobList on its next pass, which sees the mismatch.
        fieldPlCtrl.isRendering = fieldPlCtrl.isRendering && !fieldPlCtrl.isHiding && fieldPlCtrl.isPermitDispSummon;
        CommonUtilBase.RenderChange(fieldPlCtrl.gameObject, fieldPlCtrl.isRendering);
    }

    public void UpdateSummonDispSetting(OptionGraphicSettingWindow.SummonDisp dispType)
    {
        for (int i = 0; i < mobList.Count; ++i)
        {
            // Applies a new summon display option to every mob at once, rather than waiting for
            // each mob's own event.
            ExecuteSummonMobDispEvent(mobList[i], dispType);
        }
    }

    public void SetRenderQueue(int queue)
    {
        // Skips destroyed entries, which can remain until the next cleanup pass.
        for (int i = mobList.Count - 1; i >= 0; --i)
        {
            FieldPlayerController mobObj = mobList[i];

            if (mobObj != null)
            {
                mobObj.SetRenderQueue(queue);
            }
        }
    }

    public void ResetRenderQueue()
    {
        // Skips destroyed entries, mirroring SetRenderQueue.
        for (int i = mobList.Count - 1; i >= 0; --i)
        {
            FieldPlayerController mobObj = mobList[i];

            if (mobObj != null)
            {
                mobObj.ResetRenderQueue();
            }
        }
    }

    public void UpdateLifeBarPanel()
    {
        for (int i = 0; i < mobList.Count; ++i)
        {
            // No null check, so a destroyed entry that cleanup has not pruned yet would fail here.
            mobList[i].LifeBarColorUpdate();
        }
    }

    public void UpdateSummonMobTeamEvent()
    {
        for (int i = 0; i < mobList.Count; ++i)
        {
            // Recomputes SELF, FRIEND or ENEMY for every mob, for example after the local player's
            // team changes.
            ExecuteSummonMobTeamEvent(mobList[i]);
        }
    }
}
