/*
 * Loads visual effect prefabs through AssetBundleManager and keeps one inactive template instance
 * of each under a child "EffectCache" object. Playable effects are clones of those templates.
 * Three tables hold the templates: `effectPrehabTable` is an insertion-ordered cache capped at 100
 * entries that evicts its oldest entry, `residentEffectPrehabTable` is not capped, and the static
 * `sysEffectPrehabTable` holds system effects that are loaded up front with retries. Clones
 * registered in `effList` are shown by `Update` once their start delay passes and destroyed once
 * their stay time runs out. Each effect element maps to a concrete path through the graphics
 * quality type. Most static helpers reach the cache through `inst`, so `Awake` must have run
 * first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using UnityEngine;


public partial class EffectManager : MonoBehaviour
{
    /// <summary>
    /// Set in `Awake`. The static loaders and getters all call through it, so they fail if no
    /// manager has woken yet.
    /// </summary>
    public static EffectManager inst;

    /// <summary>
    /// Parent object for every cached template, created in `Awake` as a child of the manager.
    /// Clones are instantiated from these templates and are not parented here.
    /// </summary>
    GameObject effect_cache;

    /// <summary>
    /// Size limit for `effectPrehabTable`. When the table already holds this many keys, adding a
    /// new path first destroys and removes the entry at index 0. For example, with 100 cached
    /// paths, a request for a 101st path evicts the oldest one before reserving its own slot.
    /// </summary>
    int effectPrehabCacheMax = 100;

    /// <summary>
    /// Live effect clones whose show and destroy timing `Update` drives. It may briefly contain
    /// null entries, because `AddEffect` accepts null and `Update` prunes them.
    /// </summary>
    List<EffectController> effList;

    /// <summary>
    /// Keys are full resource paths and values are template objects. A null value marks a load that
    /// is still running. A hit removes the key and adds it again, which moves it to the end, so
    /// index 0 is always the least recently used entry and is the one evicted.
    /// </summary>
    OrderedDictionary effectPrehabTable = new OrderedDictionary();

	/// <summary>
	/// Fallback paths, used when the effect table has no element for the matching ID. Callers
	/// append `SceneManager.inst.LowEffectSuffix` to them both when preloading and when cloning, so
	/// the keys match.
	/// </summary>
	private static readonly string levelupPath = GameConstants.RESOURCE_PATH_EFFECT + "system" + GameConstants.RESOURCE_PATH_SLASH + "levelup_obj";
	private static readonly string levelupJobPath = GameConstants.RESOURCE_PATH_EFFECT + "system" + GameConstants.RESOURCE_PATH_SLASH + "levelupjob_obj";
	private static readonly string achieveEffPath = GameConstants.RESOURCE_PATH_EFFECT + "system" + GameConstants.RESOURCE_PATH_SLASH + "achieve_obj"; 

	/// <summary>
	/// Local Z offset that `GetLevelupObject` gives the level-up clone under its wrapper root.
	/// </summary>
	private const float LEVEL_UP_DISTANCE = 1.5f;
	private static readonly string shadowDirPath = "shadowRip";
	private static readonly string shadowResPath = GameConstants.RESOURCE_PATH_EFFECT + shadowDirPath + GameConstants.RESOURCE_PATH_SLASH + "pendShadow_obj";
	private static readonly string waterRippleResPath = GameConstants.RESOURCE_PATH_EFFECT + shadowDirPath + GameConstants.RESOURCE_PATH_SLASH + "WaterRipple_obj";
	private static readonly string waterSplashResPath = GameConstants.RESOURCE_PATH_EFFECT + shadowDirPath + GameConstants.RESOURCE_PATH_SLASH + "WaterSplash_obj";
    
	/// <summary>
	/// Effect-table IDs. When an ID is found, its path comes from `GetSystemEffectQualityPath`;
	/// otherwise the matching fixed path is used where one exists.
	/// </summary>
	private static readonly string m_LevelupID = "skill_0103";
	private static readonly string m_LevelupJobID = "skill_0110";
	private static readonly string m_AchieveID = "skill_0118";
	private static readonly string m_ShadowID = "skill_0015";
	private static readonly string m_ShadowWaterRippleID = "skill_0016";
	private static readonly string m_ShadowWaterSplashID = "skill_0017";

	private static readonly string m_PortalEntranceID = "skill_0001";
	private static readonly string m_PortalFieldID = "skill_0002";

	private static readonly string m_ChargeLv1ID = "skill_0010";
	private static readonly string m_ChargeLv2ID = "skill_0011";
	private static readonly string m_ChargeLv3ID = "skill_0012";

	private static readonly string m_SkillBurstID = "skill_0013";
	private static readonly string m_RivivalID = "skill_0107";
	private static readonly string m_RareDropID = "skill_0014";
	private static readonly string m_DigialCurrencyID = "skill_0032";
	private static readonly string m_LoginBonusStampID = "skill_0037";

	private static readonly string m_SuccessID = "skill_0105";
	private static readonly string m_ExcellentSuccessID="skill_0115";
	private static readonly string m_FailedID = "skill_0106";
	private static readonly string m_ClassChangeID="skill_0102";
	private static readonly string m_Job1ID="skill_0111";
	private static readonly string m_Job2ID="skill_0112";
	private static readonly string m_Job3ID="skill_0113";
	private static readonly string m_CompleteID="skill_0114";
	private static readonly string m_EvolvedID="skill_0116";
    private static readonly string m_RareGetID="skill_0117";
    private static readonly string m_GachaRare1ID = "skill_0119";
    private static readonly string m_GachaRare2ID = "skill_0120";

     /// <summary>
     /// Folder under the effect root that holds the portal effects. It is shared by `portalResPath`
     /// and `SetPortalEffectPass`, so preloaded keys and lookup keys agree.
     /// </summary>
     private static string portalDirName = "field" + GameConstants.RESOURCE_PATH_SLASH + "portal";
     private static string[] portalName = {"base", "new"};
	/// <summary>
	/// Indexed by `(int)PortalLooksType` in `GetPortalObject`, so only the type values 0 and 1 have
	/// an entry.
	/// </summary>
	private static string[] portalResPath = {
		GameConstants.RESOURCE_PATH_EFFECT + portalDirName + GameConstants.RESOURCE_PATH_SLASH + portalName [0],
		GameConstants.RESOURCE_PATH_EFFECT + portalDirName + GameConstants.RESOURCE_PATH_SLASH + portalName [1],
	};

    private static string chargeName = "effect";
	/// <summary>
	/// Indexed by `chargeIndex` in the fallback branch of `SetChargeObject`, which is valid for
	/// indices 0 to 2 only.
	/// </summary>
	private static string[] chargeResPath = {
		GameConstants.RESOURCE_PATH_EFFECT + chargeName + GameConstants.RESOURCE_PATH_SLASH + "skill_chage_lv1",
		GameConstants.RESOURCE_PATH_EFFECT + chargeName + GameConstants.RESOURCE_PATH_SLASH + "skill_chage_lv2",
		GameConstants.RESOURCE_PATH_EFFECT + chargeName + GameConstants.RESOURCE_PATH_SLASH + "skill_chage_lv3",
	};

    private static string burstLightEffPath = GameConstants.RESOURCE_PATH_EFFECT + "skill" + GameConstants.RESOURCE_PATH_SLASH + "burstlight_obj";


    // 属性バースト表示のカラー値配列
    public static Color32[] ElementBurstColors = new Color32[8] {
        new Color32(110, 255, 237, 255), // 無
        new Color32(255, 0, 0, 255),     // 火
        new Color32(0, 0, 255, 255),     // 水
        new Color32(0, 255, 0, 255),     // 風
        new Color32(255, 110, 0, 255),   // 地1
        new Color32(255, 255, 255, 255), // 光
        new Color32(170, 0, 255, 255),   // 闇
        new Color32(255, 50, 100, 255),  // 地2
    };


    // 属性バースト表示の基準となる銃弾サイズ
    private static readonly float BurstEffectStartSize = 0.33f;

    // 属性バースト表示テクスチャのサイズ
    private static readonly float BurstTextureBaseSize = 100.0f;


    /// <summary>
    /// Cleared at the end of `ChangeSystemEffectQualityTask`, after the system effects have been
    /// reloaded at the new quality.
    /// </summary>
    public static bool needChangeEffectQuality = false;


    /// <summary>
    /// Slot names for `DirectAccessIndex`; `Max` is the array length. Each slot caches the table
    /// index of one system effect ID so that repeated getters can call `findElement` instead of
    /// searching by ID again.
    /// </summary>
    enum SystemEffect
    {
        Shadow,
        ShadowWaterRipple,
        ShadowWaterSplash,

        ChargeLv1,
        ChargeLv2,
        ChargeLv3,

        Max
    }

    /// <summary>
    /// Static, so it outlives any single manager instance. A path is added with a null value as
    /// soon as its load begins, which lets later requests for the same path skip loading. The value
    /// becomes the template on success and stays null if every retry fails.
    /// </summary>
    static CompactDictionary<string, UnityEngine.Object> sysEffectPrehabTable = new CompactDictionary<string, UnityEngine.Object>();
    /// <summary>
    /// Templates that are not subject to the size limit. They are destroyed only by `Reset` or
    /// `ClearEffectPrefabChache`. A null value marks a resident load in progress.
    /// </summary>
    CompactDictionary<string, UnityEngine.Object> residentEffectPrehabTable = new CompactDictionary<string, UnityEngine.Object>();
    /// <summary>
    /// Each slot is -1 until its getter first runs `findIndex`. After that, the getter reuses the
    /// stored index until `ResetDirectAccessIndex` runs again.
    /// </summary>
    static int[] DirectAccessIndex = new int[(int)SystemEffect.Max];

    /// <summary>
    /// Sets up the singleton, the live list and the template parent, and marks every direct-access
    /// slot as unresolved. The static helpers rely on all of these.
    /// </summary>
    void Awake()
    {
        inst = (EffectManager)this;

        this.effList = new List<EffectController>();

        this.effect_cache = new GameObject("EffectCache");
        this.effect_cache.transform.parent = this.transform;

        ResetDirectAccessIndex();
    }

    /// <summary>
    /// Stamps the time when tracking starts, so that `startTime` and `stayTime` are measured from
    /// the moment of registration rather than from the moment of creation. A null controller is
    /// still added and is then dropped on the next `Update`.
    /// </summary>
    public void AddEffect(EffectController effObj)
    {
        if (effObj != null)
        {
            effObj.stayStartTime = Time.time;
        }
        effList.Add(effObj);
    }

    /// <summary>
    /// Uses the defaults: a 10 second stay, no delay, speed 1, no bound target, and the Auto
    /// quality path.
    /// </summary>
    public GameObject MakeEffect(string hitEffName, Vector3 pos, Quaternion rotation)
    {
        EffectElement effele = GlobalResources.GLOBAL_RESOURCES.effectData.find(hitEffName);
        return MakeEffect(effele, pos, rotation, 10.0f, 0.0f, 1.0f, null, AvatarUtilBase.GraphicsQualityType.Auto);
    }
    public GameObject MakeEffect(string hitEffName, Vector3 pos, Quaternion rotation, float stayTime, float startTime, float speed, GameObject target, AvatarUtilBase.GraphicsQualityType quality)
    {
        EffectElement effele = GlobalResources.GLOBAL_RESOURCES.effectData.find(hitEffName);
        return MakeEffect(effele, pos, rotation, stayTime, startTime, speed, target, quality);
    }

	  /// <summary>
	  /// Returns the registered clone's GameObject. It returns null when the element is null, when
	  /// the path for the chosen quality is empty, when the template is not cached yet (that first
	  /// call only starts the load), or when the template has no `EffectController`.
	  /// </summary>
	  public GameObject MakeEffect(EffectElement hitEff, Vector3 pos, Quaternion rotation, float stayTime, float startTime, float speed, GameObject target, AvatarUtilBase.GraphicsQualityType quality)
    {           
        var effect = GetEffectObject(hitEff, ref pos, ref rotation, stayTime, startTime, speed, target,quality);
        if (effect != null)
        {
            this.AddEffect(effect);
            return effect.gameObject;
        }

        return null;
    }

    public GameObject MakeEffect(string hitEffName, Vector3 pos, Quaternion rotation, float stayTime, float startTime, float speed, GameObject target, FieldPlayerController targetController)
    {
        EffectElement effele = GlobalResources.GLOBAL_RESOURCES.effectData.find(hitEffName);
        return MakeEffect(effele, pos, rotation, stayTime, startTime, speed, target, targetController);
    }
    
    /// <summary>
    /// This overload takes no quality argument and always resolves the Auto path. Before
    /// registering the clone, it hands the clone the target controller.
    /// </summary>
    public GameObject MakeEffect(EffectElement hitEff, Vector3 pos, Quaternion rotation, float stayTime, float startTime, float speed, GameObject target, FieldPlayerController targetController)
    {
        var effect = GetEffectObject(hitEff, pos, rotation, stayTime, startTime, speed, target);
        if (effect != null)
        {
            effect.SetTargetController(targetController);
            this.AddEffect(effect);
            return effect.gameObject;
        }
        return null;
    }

	/// <summary>
	/// Quality defaults to Medium and becomes player-specific when a target controller is given.
	/// The extra `true` passed to `SetTargetController` separates condition effects from those made
	/// by `MakeEffect`. The controller is returned, or null on the same failures as `MakeEffect`.
	/// </summary>
	public EffectController MakeConditionEffect(string hitEffName, Vector3 pos, Quaternion rotation, float stayTime, float startTime, float speed, GameObject target, FieldPlayerController targetController)
	{
		EffectElement effele = GlobalResources.GLOBAL_RESOURCES.effectData.find(hitEffName);

		AvatarUtilBase.GraphicsQualityType quality = AvatarUtilBase.GraphicsQualityType.Medium;
		if(targetController != null) {
			quality = SceneManager.inst.GetEffectQualityType(targetController.fieldPlayer.playerNo);
		}

		EffectController effect = GetEffectObject(effele, ref pos, ref rotation, stayTime, startTime, speed, target, quality);
		if(effect != null)
		{
			effect.SetTargetController(targetController, true);
			this.AddEffect(effect);
		}
		return effect;
	}
    // Update is called once per frame
    void Update()
    {
        EffectController effObj;
        // Walks backwards, so removing the current entry does not shift the entries that are still
        // to be visited.
        for (int i = effList.Count - 1; i >= 0; --i)
        {
            effObj = effList[i];
            if (effObj == null)
            {
                effList.RemoveAt(i);
                continue;
            }
            // `Show` runs every frame once the delay has passed, not only once. Example:
            // stayStartTime 5.0 and startTime 0.5 show the effect from 5.5; with stayTime 2 and
            // `autoDestroy` set, the effect is destroyed on the first frame after 7.5.
            if (Time.time >= effObj.stayStartTime + effObj.startTime)
            {
                effObj.Show();
            }
            if (effObj != null
                && effObj.autoDestroy)
            {
                if (Time.time > effObj.stayStartTime + effObj.startTime + effObj.stayTime)
                {
                    effList.Remove(effObj);
                    // A child named "temporary" is detached to the scene root before the effect is
                    // destroyed, because destroying a parent also destroys its children.
                    var eff_obj_parent = effObj.transform.Find("temporary");
                    if (eff_obj_parent != null)
                    {
                        eff_obj_parent.parent = null;
                    }
                    UnityEngine.Object.Destroy (effObj.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Removes one effect immediately, whatever its timers say. The controller must not be null,
    /// since its transform is read. A child named "eff_obj" is detached so that it outlives the
    /// destroyed effect.
    /// </summary>
    public void RemoveEffect(EffectController effect_controller)
    {
        effList.Remove(effect_controller);

        Transform eff_obj_parent = effect_controller.transform.Find("eff_obj");
        if (eff_obj_parent != null)
        {
            eff_obj_parent.parent = null;
        }

        UnityEngine.Object.Destroy(effect_controller.gameObject);
    }

    /// <summary>
    /// Destroys every live effect and every resident template and empties both collections.
    /// `effectPrehabTable` and the static system table are left as they are.
    /// </summary>
    public void Reset()
    {
        EffectController effObj = null;
        for (int i = effList.Count - 1; i >= 0; --i)
        {
            effObj = effList[i];

            if (effObj != null)
            {
                UnityEngine.Object.Destroy (effObj.gameObject);
            }

            effList.RemoveAt(i);
        }

        // Null values belong to resident loads that have not finished. They are skipped, and
        // clearing the table makes those loads discard their result when they complete.
        foreach (var item in residentEffectPrehabTable.GetEnumerable())
        {
            if (item.Value != null)
            {
                UnityEngine.Object.Destroy(item.Value);
            }
        }

        residentEffectPrehabTable.Clear();
    }

    /// <summary>
    /// Callback form of the template lookup. A resident template is handed over at once. A hit in
    /// the ordered cache is moved to the end and handed over. On a miss, the raw loaded asset is
    /// cached and passed to `dst` when the load finishes. A key whose value is still null counts as
    /// a hit, so `dst` then receives null.
    /// </summary>
    void GetEffectPrehab(System.Action<UnityEngine.Object> dst, string path)
    {
        UnityEngine.Object prefab;
        // The null check lets a resident path that is still loading fall through to the ordered
        // cache.
        if (residentEffectPrehabTable.TryGetValue(path, out prefab) && prefab != null)
        {
            CommonUtilBase.SetAnimationActive(prefab as GameObject, true);
            dst(prefab);
            return;
        }

        if (effectPrehabTable.Contains(path))
        {
            prefab = (UnityEngine.Object)effectPrehabTable[path];
            effectPrehabTable.Remove(path);
        }
        else
        {
            // The callback stores the loaded asset itself, not an instantiated template as
            // `LoadEffectPrehabStart` does.
            AssetBundleManager.LoadResourceStart((string arg1, UnityEngine.Object arg2) => {
                prefab = arg2;
                // If another request added this path while the load ran, the key is removed first,
                // because `OrderedDictionary.Add` throws on a duplicate key.
                if (effectPrehabTable.Contains(path))
                {
                    effectPrehabTable.Remove(path);
                }
                else if(effectPrehabTable.Count >= effectPrehabCacheMax)
                {
                    // Index 0 holds the entry that was added or touched longest ago, so it is the
                    // one evicted.
                    var removePrehab = (UnityEngine.Object)effectPrehabTable[0];
                    if(removePrehab != null)
                    {
                        UnityEngine.Object.Destroy(removePrehab);
                    }
                    effectPrehabTable.RemoveAt(0);
                }
                effectPrehabTable.Add(path, prefab);
                dst(prefab);
            }, path, AssetBundleManager.UnloadTiming.FewSecondsLater, AssetBundleManager.LOAD_PRIORITY.NORMAL);
            return;
        }

        // Removing the key and adding it again moves the entry to the end of the order, which
        // marks it as most recently used.
        CommonUtilBase.SetAnimationActive(prefab as GameObject, false);
        effectPrehabTable.Add(path, prefab);
        CommonUtilBase.SetAnimationActive(prefab as GameObject, true);
        dst(prefab);
    }

    // まだアセットバンドルをDLしていなくて Prefabがない場合は何もせずに戻る
    UnityEngine.Object LoadEffectPrehabTry(string path)
    {
        // Synchronous lookup: it returns a template or null and never waits. On a miss it reserves
        // the path with a null value, starts the load and returns null, so callers get nothing on
        // the first request and a template on a later one. A path that is already loading returns
        // null without starting a second load.
        UnityEngine.Object cachedPrefab;

        // A resident path that is still loading holds null, and that null is what gets returned.
        if (residentEffectPrehabTable.TryGetValue(path, out cachedPrefab))
        {
            CommonUtilBase.SetAnimationActive(cachedPrefab as GameObject, true);
            return cachedPrefab;
        }

        if (effectPrehabTable.Contains(path))
        {
            var prefab = (UnityEngine.Object)effectPrehabTable[path];
            effectPrehabTable.Remove(path);
            CommonUtilBase.SetAnimationActive(prefab as GameObject, false);
            effectPrehabTable.Add(path, prefab);
            CommonUtilBase.SetAnimationActive(prefab as GameObject, true);
            return prefab;
        }
        else
        {
            // Makes room before reserving the new path. Example: at 100 entries, index 0 is
            // destroyed and removed, and the table is back to 100 after the `Add` below.
            if (effectPrehabTable.Count >= effectPrehabCacheMax)
            {
                var removePrehab = (UnityEngine.Object)effectPrehabTable[0];
                if (removePrehab != null)
                {
                    UnityEngine.Object.Destroy(removePrehab);
                }
                effectPrehabTable.RemoveAt(0);
            }

            // The null placeholder is what the load callback checks for. If the path is evicted or
            // cleared before the load finishes, the loaded asset is thrown away instead of
            // registered.
            effectPrehabTable.Add(path, null);

            LoadEffectPrehabStart(path, false);
            return null;
        }
    }

    /// <summary>
    /// Loads `path` asynchronously and turns the asset into a template. The template is an
    /// inactive, persistent instance under `effect_cache`, with animation off, a disabled
    /// `EffectController` and a `FixedTrailIssue` on each trail. It is stored in the resident or
    /// ordered table only if that table still holds the key. A null asset leaves the placeholder as
    /// it is.
    /// </summary>
    UnityEngine.Coroutine LoadEffectPrehabStart(string path, bool isResidentScene)
    {
		return AssetBundleManager.LoadResourceStart((string arg1, UnityEngine.Object arg2) => {
            if (arg2 != null)
            {
                bool isRegister = false;
                if (isResidentScene)
                {
                    if (GenericDictionaryExtention.ContainsKey(residentEffectPrehabTable, path))
                    {
                        isRegister = true;
                    }
                }
                else if (effectPrehabTable.Contains(path))
                {
                    isRegister = true;
                }

                if (isRegister)
                {
                    GameObject prefab = UnityEngine.Object.Instantiate(arg2) as GameObject;

                    //ログインシーンなど UIRoot が破棄されるタイミングの前に Destroy されないよう破棄しない
                    prefab.SetActive(false);
                    UnityEngine.Object.DontDestroyOnLoad(prefab);

                    var eff_obj_trans = prefab.transform;
                    eff_obj_trans.parent = this.effect_cache.transform;

                    CommonUtilBase.SetAnimationActive(prefab, false);
                    // The controller on the template stays disabled; `GetEffectObject` enables it
                    // on each clone.
                    var eff = prefab.AddComponent<EffectController>();
                    eff.enabled = false;

                    if (isResidentScene)
                    {
                        residentEffectPrehabTable[path] = prefab;
                    }
                    else
                    {
                        effectPrehabTable[path] = prefab;
                    }

                    // The `true` argument includes inactive children, so every trail renderer in
                    // the hierarchy gets its own `FixedTrailIssue` component pointing back at it.
                    var trailRenderrs = prefab.GetComponentsInChildren<TrailRenderer>(true);
                    int i = 0;
                    while (i < trailRenderrs.Length)
                    {
                        var tr = trailRenderrs[i];
                        var fti = tr.gameObject.AddComponent<FixedTrailIssue>();
                        fti.targetTrailRenderer = tr;
                        ++i;
                    }
                }

                // Once the template instance exists, or once the key has gone, the loaded source
                // object is no longer needed. It is destroyed with asset destruction allowed.
                GameObject.DestroyImmediate(arg2, true);
            }
		}, path, AssetBundleManager.UnloadTiming.FewSecondsLater, AssetBundleManager.LOAD_PRIORITY.NORMAL);
    }

    /// <summary>
    /// Makes a path resident. Any template for it in the ordered cache is destroyed and dropped, so
    /// the path never lives in both tables. The method returns null if the path is already resident
    /// or loading; otherwise it reserves the path and returns the load coroutine.
    /// </summary>
    public UnityEngine.Coroutine LoadResidentEffectPrehabStart(EffectElement effEle)
    {
        string path = GameConstants.RESOURCE_PATH_EFFECT + SceneManager.inst.GetSystemEffectQualityPath(effEle);

        UnityEngine.Object prefab;
        if (effectPrehabTable.Contains(path))
        {
            prefab = (UnityEngine.Object)effectPrehabTable[path];
            effectPrehabTable.Remove(path);
            if (prefab != null)
            {
                UnityEngine.Object.Destroy(prefab);
            }
        }

        if(GenericDictionaryExtention.ContainsKey(residentEffectPrehabTable, path))
        {
            return null;
        }

        residentEffectPrehabTable.Add(path, null);

        return LoadEffectPrehabStart(path, true);
    }

    /// <summary>
    /// Preloads one element at the given quality. It returns null without loading when Medium has
    /// no low path or when the path is already cached or loading, and otherwise it returns the load
    /// coroutine. Example: with an effect_path of "x", Low requests the resource root plus "x_low".
    /// </summary>
    public UnityEngine.Coroutine LoadEffectPrehabStart(EffectElement effEle, AvatarUtilBase.GraphicsQualityType quality)
    {
        string effPath = null;

        // An empty low path means the element has no Medium variant, so there is nothing to load.
        if (quality == AvatarUtilBase.GraphicsQualityType.Medium && effEle.low_effect_path == string.Empty)
        {
            return null;
        }

        if (quality == AvatarUtilBase.GraphicsQualityType.Auto)
        {
            effPath = effEle.effect_path;
        }
        else if (quality == AvatarUtilBase.GraphicsQualityType.Medium)
        {
            effPath = effEle.low_effect_path;
        }
        else if (quality == AvatarUtilBase.GraphicsQualityType.Low)
        {
            effPath = effEle.effect_path + "_low";
        }

        var path = GameConstants.RESOURCE_PATH_EFFECT + effPath;

        if (!effectPrehabTable.Contains(path))
        {
            // Same eviction rule as `LoadEffectPrehabTry`: the oldest entry goes before the new
            // placeholder is added.
            if(effectPrehabTable.Count >= effectPrehabCacheMax)
            {
                var prefab = (UnityEngine.Object)effectPrehabTable[0];
                if(prefab != null)
                {
                    UnityEngine.Object.Destroy(prefab);
                }
                effectPrehabTable.RemoveAt(0);
            }

            effectPrehabTable.Add(path, null);

            return LoadEffectPrehabStart(path, false);
        }

        return null;
    }

    /// <summary>
    /// Returns null for a null or empty ID and for an ID that is not in the effect table.
    /// </summary>
    public static EffectController GetEffectObject(string effId, float stayTime, float startTime, AvatarUtilBase.GraphicsQualityType quality)
    {
        EffectController effect = null;
        if (effId != null && effId != string.Empty)
        {
            EffectElement ele = GlobalResources.GLOBAL_RESOURCES.effectData.find(effId);
            if (ele != null)
            {
                effect = GetEffectObject(ele, stayTime, startTime, quality);
            }
        }
        return effect;
    }

    /// <summary>
    /// Builds an inactive clone with only its timing set; position and rotation are left as in the
    /// template. The clone is not registered, so the caller must pass it to `AddEffect` for
    /// `Update` to show it. A missing template starts a load and returns null.
    /// </summary>
    public static EffectController GetEffectObject(EffectElement effEle, float stayTime, float startTime, AvatarUtilBase.GraphicsQualityType quality)
    {
        string effPath = null;

        if (effEle == null)
        {
            return null;
        }

        if (quality == AvatarUtilBase.GraphicsQualityType.Medium && effEle.low_effect_path == string.Empty)
        {
            return null;
        }

        if (quality == AvatarUtilBase.GraphicsQualityType.Auto)
        {
            effPath = effEle.effect_path;
        }
        else if (quality == AvatarUtilBase.GraphicsQualityType.Medium)
        {
            effPath = effEle.low_effect_path;
        }
        else if (quality == AvatarUtilBase.GraphicsQualityType.Low)
        {
            effPath = effEle.effect_path + "_low";
        }
        var path = GameConstants.RESOURCE_PATH_EFFECT + effPath;
        var prefab = inst.LoadEffectPrehabTry(path);
        if (prefab == null)
        {
            return null;
        }

        // The template is inactive, so the clone also starts inactive. Its `EffectController` is
        // copied from the template in the disabled state and is enabled below.
        GameObject clone = (GameObject)UnityEngine.Object.Instantiate(prefab);
        var eff_obj = clone.GetComponent<EffectController>();
        if (eff_obj == null)
        {
            return null;
        }

        eff_obj.enabled = true;
        eff_obj.stayTime = stayTime;
        eff_obj.startTime = startTime;

        clone.SetActive(false);

        return eff_obj;
    }

    public static EffectController GetEffectObject(EffectElement effEle, Vector3 pos, Quaternion rotation, float stayTime, float startTime, float speed, GameObject target)
    {
        return GetEffectObject(effEle, ref pos, ref rotation, stayTime, startTime, speed, target, AvatarUtilBase.GraphicsQualityType.Auto);
    }
    
    /// <summary>
    /// Main clone builder. Medium needs a non-empty low path, and every other quality needs a
    /// non-empty effect_path. The clone's rotation is the given rotation applied on top of the
    /// template's own rotation. Animation and particle speeds are scaled by `speed`. The clone
    /// stays inactive and unregistered.
    /// </summary>
    public static EffectController GetEffectObject(EffectElement effEle, ref Vector3 pos, ref Quaternion rotation, float stayTime, float startTime, float speed, GameObject target, AvatarUtilBase.GraphicsQualityType quality)
    {
        string effPath = null;

        if (effEle == null)
        {
            return null;
        }

        if (quality == AvatarUtilBase.GraphicsQualityType.Medium)
        {
            if (effEle.low_effect_path == string.Empty)
            {
                return null;
            }
        }
        else if (string.IsNullOrEmpty(effEle.effect_path))
        {
            return null;
        }

        if (quality == AvatarUtilBase.GraphicsQualityType.Auto)
        {
            effPath = effEle.effect_path;
        }
        else if (quality == AvatarUtilBase.GraphicsQualityType.Medium)
        {
            effPath = effEle.low_effect_path;
        }
        else if (quality == AvatarUtilBase.GraphicsQualityType.Low)
        {
            effPath = effEle.effect_path + "_low";
        }

        var path = GameConstants.RESOURCE_PATH_EFFECT + effPath;

        // The first request for a path only starts the load, so that request yields null.
        var prefab = inst.LoadEffectPrehabTry(path);
        if (prefab == null) {
            return null;
        }

		GameObject clone = (GameObject)UnityEngine.Object.Instantiate(prefab);
        var eff_obj = clone.GetComponent<EffectController>();
        if (eff_obj == null)
        {
            return null;
        }

        eff_obj.enabled = true;
        eff_obj.stayTime = stayTime;
        eff_obj.startTime = startTime;

        // With a target, the position and rotation are stored as binding data for
        // `EffectController` to apply against the target; without one, they are written straight
        // into the world transform.
        if (target != null)
        {
            eff_obj.bind_target = target;
            eff_obj.bind_offset = pos;
            eff_obj.bind_rotation = rotation * eff_obj.transform.rotation;
        }
        else
        {
            eff_obj.transform.position = pos;
            eff_obj.transform.rotation = rotation * eff_obj.transform.rotation;
        }

        // Every animation state in the hierarchy, inactive ones included, gets its speed set to
        // `speed` directly, even when `speed` is 1.
        Animation[] anims = clone.GetComponentsInChildren<Animation>(true);
        for (int i = 0; i < anims.Length; ++i)
        {
            Animation anim = anims[i];
            foreach (AnimationState state in anim)
            {
                state.speed = speed;
            }
        }

        // Particle playback speed is multiplied rather than set, so it keeps the template's own
        // rate as a base. Example: a template at 0.5 with speed 2 plays at 1.0. The step is
        // skipped at speed 1.
        if (speed != 1.0f)
        {
            ParticleSystem[] particleSystems = clone.GetComponentsInChildren<ParticleSystem>(true);
            for (int i = 0; i < particleSystems.Length; i++)
            {
                ParticleSystem particleSystem = particleSystems[i];
                particleSystem.playbackSpeed *= speed;
            }

        }

        // The clone stays hidden until `Update` reaches its start time and calls `Show`.
        clone.SetActive(false);

        return eff_obj;
    }
    /// <summary>
    /// Callback form of effect creation. An empty ID or an unknown ID calls `dst(null)` at once;
    /// otherwise the request is passed on with the resolved element.
    /// </summary>
    public static void StartEffect(Action<EffectController> dst, string effect_id, float stay_time, float start_time)
    {
        if (string.IsNullOrEmpty(effect_id))
        {
            dst(null);
            return;
        }

        EffectElement effect_element = GlobalResources.GLOBAL_RESOURCES.effectData.find(effect_id);
        if (effect_element == null)
        {
            dst(null);
            return;
        }

        StartEffect(dst, effect_element, stay_time, start_time);
    }

    public static void StartEffect(Action<EffectController> dst, EffectElement effect_element, float stay_time, float start_time)
    {
        if (effect_element == null)
        {
            dst(null);
            return;
        }

        // Quality follows the local player's setting, so `PlayerController.inst` must be set
        // before this method is called.
        AvatarUtilBase.GraphicsQualityType quality = SceneManager.inst.GetEffectQualityType(PlayerController.inst.fieldPlayer.playerNo);

        string effPath = null;

        // Unlike the `GetEffectObject` checks, this one treats a null low path the same as an
        // empty one.
        if (quality == AvatarUtilBase.GraphicsQualityType.Medium && string.IsNullOrEmpty(effect_element.low_effect_path))
        {
            dst(null);
            return;
        }

        if (quality == AvatarUtilBase.GraphicsQualityType.Auto)
        {
            effPath = effect_element.effect_path;
        }
        else if (quality == AvatarUtilBase.GraphicsQualityType.Medium)
        {
            effPath = effect_element.low_effect_path;
        }
        else if (quality == AvatarUtilBase.GraphicsQualityType.Low)
        {
            effPath = effect_element.effect_path + "_low";
        }
        var path = GameConstants.RESOURCE_PATH_EFFECT + effPath;

        // The template may come from the cache or from a fresh asynchronous load, so `dst` can run
        // either within this call or later.
        inst.GetEffectPrehab((UnityEngine.Object prefab) => {
            if (prefab != null)
            {
                GameObject clone = (GameObject)UnityEngine.Object.Instantiate(prefab);
                // A fresh `EffectController` is added to the clone here, instead of reading one
                // from the template. The clone is then registered, so `Update` shows it after
                // `start_time`.
                var eff_obj = clone.AddComponent <EffectController>();

                eff_obj.stayTime = stay_time;
                eff_obj.startTime = start_time;

                clone.SetActive(false);
                EffectManager.inst.AddEffect(eff_obj);

                dst(eff_obj);
            }
            else
            {
                dst(null);
            }
        }, path);
    }

    /// <summary>
    /// Destroys every cached template in the ordered and resident tables and empties both. Loads
    /// still running will then find their key missing and discard their result. System effect
    /// templates are not touched.
    /// </summary>
    public void ClearEffectPrefabChache()
    {
        IDictionaryEnumerator enm = effectPrehabTable.GetEnumerator();
        while(enm.MoveNext())
        {
            var data = (DictionaryEntry)enm.Current;
            if (data.Value == null)
            {
                continue;
            }
            Destroy((UnityEngine.Object)data.Value);
        }

        effectPrehabTable.Clear();

        foreach (var item in residentEffectPrehabTable.GetEnumerable())
        {
            if (item.Value != null)
            {
                UnityEngine.Object.Destroy(item.Value);
            }
        }

        residentEffectPrehabTable.Clear();
    }

    public void LoadEffectsBySkillItem(SkillItemElement skillItem)
    {
        LoadEffectsBySkillItem(skillItem, 0, 0);
    }

    /// <summary>
    /// Warms the ordered cache for all effects of a skill item, including its derived skills for
    /// the given weapon types. Each `LoadEffectPrehabTry` call only starts the loads for paths that
    /// are missing, so clones made right away may still come back null.
    /// </summary>
    public void LoadEffectsBySkillItem(SkillItemElement skillItem, int right_weapon_type, int left_weapon_type)
    {
        List<string> skillIds = skillItem.GetSkillIds();
        List<SkillElement> skills = SkillElement.GetSkillElementsAddDeriveSkills(skillIds, right_weapon_type, left_weapon_type);
        List<EffectElement> effEles = SkillElement.GetEffectsBySkills(skills);
        AvatarUtilBase.GraphicsQualityType quality = SceneManager.inst.GetEffectQualityType(PlayerController.inst.fieldPlayer.playerNo);
        foreach (EffectElement effEle in effEles)
        {
            string effPath = null;
            if (quality == AvatarUtilBase.GraphicsQualityType.Auto)
            {
                effPath = effEle.effect_path;
            }
            else if (quality == AvatarUtilBase.GraphicsQualityType.Medium)
            {
                effPath = effEle.low_effect_path;
            }
            else if (quality == AvatarUtilBase.GraphicsQualityType.Low)
            {
                effPath = effEle.effect_path + "_low";
            }
            // Skips elements that have no path for this quality, such as a Medium request whose
            // low path is empty.
            if (effPath == string.Empty)
            {
                continue;
            }

            var path = GameConstants.RESOURCE_PATH_EFFECT + effPath;
            LoadEffectPrehabTry(path);
        }
    }

    /// <summary>
    /// 指定した武器カテゴリの武器通常スキル（上段）に含まれるすべてのエフェクトをロードする
    /// ※先頭要素で武器カテゴリ一つ分しか見ていない
    /// </summary>
    /// <param name="wepCateNo">Wep cate no.</param>
    public void LoadEffectsByWepCateDefSkill(int wepCateNo, int dualType, int left_weapon_type)
    {
        // The weapon category lookup must succeed for `wepCateNo` and `dualType`, since its
        // `defaultSkillItemNo` is read without a check. `wepCateNo` is also passed on as the right
        // weapon type.
        int skillItemNo = GlobalResources.GLOBAL_RESOURCES.weaponCategoryData.find(wepCateNo, dualType).defaultSkillItemNo;
        SkillItemElement skillItemElem = GlobalResources.GLOBAL_RESOURCES.skillItemData.find(skillItemNo);

        LoadEffectsBySkillItem(skillItemElem, wepCateNo, left_weapon_type);
    }

    /// <summary>
    /// -1 is the value the system effect getters test for before they redo `findIndex`. `Awake`
    /// calls this method, and any later call forces every slot to be looked up again.
    /// </summary>
    public static void ResetDirectAccessIndex()
    {
        // ダイレクトアセスインデックスをリセット
        for (int i = 0; i < EffectManager.DirectAccessIndex.Length; i += 1)
        {
            EffectManager.DirectAccessIndex[i] = (-1);
        }
    }

    /// <summary>
    /// Starts the shadow load on the manager. Yielding the returned coroutine waits until that load
    /// has reported to `dst`.
    /// </summary>
    public static UnityEngine.Coroutine LoadSystemEffectStart(Action<string> dst)
    {
        return EffectManager.inst.StartCoroutine(EffectManager.inst.LoadSystemEffectTask(dst));
    }

    // 起動時エフェクトのバックグラウンドロード開始
    public static Coroutine BackgroundLoadSystemEffectStart(System.Action<string> dst, System.Action<int, int> progress = null)
    {
        // The three background starters differ only in which list of effect elements they pass to
        // the shared task.
        return EffectManager.inst.StartCoroutine(
            EffectManager.inst.BackgroundLoadSystemEffectTask(dst, GlobalResources.GLOBAL_RESOURCES.effectData.GetSystemEffects(), progress)
            );
    }

    // 起動時エフェクトのバックグラウンドロード開始
    public static Coroutine BackgroundLoadFirstLoadEffectStart(System.Action<string> dst, System.Action<int, int> progress = null)
    {
        return EffectManager.inst.StartCoroutine(
            EffectManager.inst.BackgroundLoadSystemEffectTask(dst, GlobalResources.GLOBAL_RESOURCES.effectData.GetFirstLoadElements(), progress)
            );
    }

    // 起動時エフェクトのバックグラウンドロード開始
    public static Coroutine BackgroundLoadAfterLoadEffectStart(System.Action<string> dst, System.Action<int, int> progress = null)
    {
        return EffectManager.inst.StartCoroutine(
            EffectManager.inst.BackgroundLoadSystemEffectTask(dst, GlobalResources.GLOBAL_RESOURCES.effectData.GetAfterLoadElements(), progress)
            );
    }

    // 起動時エフェクトのロード
    IEnumerator BackgroundLoadSystemEffectTask(Action<string> dst, List<EffectElement> system_effect_elements, Action<int, int> progress)
    {
        // 総数
        var totalCount = system_effect_elements.Count;

        // ダウンロード済み数
        int doneDownloadCount = 0;

        // Each call to elementDst, whether it reports success or failure, also raises the finished count.
        // The fixed paths below call dst directly, so they do not count.
        var elementDst = (Action<string>)Delegate.Combine(dst, new Action<string>((string result) => { ++doneDownloadCount; }));

        // A no-op default lets the wait loop at the end call `progress` without a null check.
        if(progress == null)
        {
            progress = new Action<int, int>((int max, int count) => {
                
            });
        }

        if (system_effect_elements.Count > 0)
        {
            for (int i = 0; i < totalCount; ++i)
            {
                // Each element load runs as its own coroutine and is not awaited here, so those
                // loads proceed alongside the fixed paths below.
                this.StartCoroutine(_PrepareSystemEffectObject(elementDst, system_effect_elements[i]));
            }
        }

        {
            // Fixed paths are loaded one after another. A path that is already in the system table
            // reports `dst(null)` at once and is not loaded again.
            yield return PrepareSystemEffectObject(dst, levelupPath + SceneManager.inst.LowEffectSuffix);
        }
        {
            yield return PrepareSystemEffectObject(dst, levelupJobPath + SceneManager.inst.LowEffectSuffix);
        }
        {
			yield return PrepareSystemEffectObject(dst, achieveEffPath + SceneManager.inst.LowEffectSuffix);
        }
        {
            yield return PrepareSystemEffectObject(dst, waterRippleResPath + SceneManager.inst.LowEffectSuffix);
        }
        {
            yield return PrepareSystemEffectObject(dst, waterSplashResPath + SceneManager.inst.LowEffectSuffix);
        }
        {
            // Portal effect files listed in the field portal data are preloaded under the same
            // keys that `GetPortalObject(string)` builds later.
            string[] portalNameArray = GlobalResources.GLOBAL_RESOURCES.fieldPortalData.GetEffectNameArray();

			if(portalNameArray.Length > 0) {
				foreach (string portalEffectName in portalNameArray)
				{
					yield return PrepareSystemEffectObject(dst, SetPortalEffectPass(portalEffectName));
				}
			}
			yield return PrepareSystemEffectObject(dst, portalResPath[0] + SceneManager.inst.LowEffectSuffix);
			yield return PrepareSystemEffectObject(dst, portalResPath[1] + SceneManager.inst.LowEffectSuffix);
        }
        {
			yield return PrepareSystemEffectObject(dst, chargeResPath[0] + SceneManager.inst.LowEffectSuffix);
        }
        {
			yield return PrepareSystemEffectObject(dst, chargeResPath[1] + SceneManager.inst.LowEffectSuffix);
        }
        {
			yield return PrepareSystemEffectObject(dst, chargeResPath[2] + SceneManager.inst.LowEffectSuffix);
        }

        {
            yield return PrepareSystemEffectObject(dst, burstLightEffPath + SceneManager.inst.LowEffectSuffix);
        }

        {
			// This element is loaded through its plain effect_path plus the suffix, not through
			// `GetSystemEffectQualityPath`.
			EffectElement effectElement = GlobalResources.GLOBAL_RESOURCES.effectData.find("skill_0150");
			if (effectElement != null)
			{
				yield return PrepareSystemEffectObject(dst, GameConstants.RESOURCE_PATH_EFFECT + effectElement.effect_path + SceneManager.inst.LowEffectSuffix);
			}
        }

        // Waits until every element load has reported, calling `progress(total, done)` once per
        // frame. Example: with 10 elements and 7 finished, it reports (10, 7) and yields. An empty
        // list skips the wait.
        while (doneDownloadCount < totalCount)
        {
            progress(totalCount, doneDownloadCount);
            yield return null;
        }
    }

    /// <summary>
    /// Loads one system effect template. A path that is already known, whether loaded, loading or
    /// failed, reports `dst(null)` at once. Otherwise the path is reserved with null and loaded,
    /// with up to three attempts, and `dst` gets null on success or a tagged message after the last
    /// failure.
    /// </summary>
    static IEnumerator PrepareSystemEffectObject(Action<string> dst, string path)
    {
        int retryCnt = 0;
        string errStr = null;
        bool finish = false;

        if(sysEffectPrehabTable.ContainsKey(path))
        {
            dst(null);
            yield break;
        }

        // Reserving the key first keeps parallel callers for the same path from starting duplicate
        // loads.
        sysEffectPrehabTable.Add(path, null);

        // Counts attempts in total, not extra tries. Fail, fail, fail takes `retryCnt` to 1, 2 and
        // 3, and the third failure ends the loop with an error.
        int retryMax = 3;

        while(true)
        {
            // Yielding the load coroutine means the flags set by the callback are checked only
            // after that attempt has run. Either a non-null error or a null asset counts as a
            // failed attempt.
            yield return AssetBundleManager.LoadResourceStart((string arg1, UnityEngine.Object arg2) => {
                if (arg1 != null || arg2 == null)
                {
                    retryCnt = retryCnt + 1;
                    errStr = arg1 + " : " + path;
                    return;
                }

                finish = true;

                var go = UnityEngine.Object.Instantiate(arg2) as GameObject;
                go.SetActive(false);
				UnityEngine.Object.DontDestroyOnLoad(go);

                go.transform.parent = EffectManager.inst.effect_cache.transform;

                CommonUtilBase.SetAnimationActive(go, false);
                var trailRenderrs = go.GetComponentsInChildren<TrailRenderer>(true);
                for (int i = 0; i < trailRenderrs.Length; ++i)
                {
                    var tr = trailRenderrs[i];
                    var fti = tr.gameObject.AddComponent<FixedTrailIssue>();
                    fti.targetTrailRenderer = tr;
                }

                // Replaces the null placeholder, so `GetSystemEffectObject` can start cloning this
                // path.
                sysEffectPrehabTable[path] = go;

                GameObject.DestroyImmediate(arg2, true);
            }, path, AssetBundleManager.UnloadTiming.FewSecondsLater, AssetBundleManager.LOAD_PRIORITY.NORMAL);

            if(finish)
            {
                break;
            }

            if (retryCnt >= retryMax)
            {
                // The placeholder is left as null, so later requests for this path neither reload
                // it nor get a clone.
                dst("[SystemEffect] " + errStr);
                yield break;
            }
        }

        dst(null);
    }

    /// <summary>
    /// Resolves an element to its quality path and loads it as a system effect. A null element
    /// finishes without calling `dst`.
    /// </summary>
    static IEnumerator _PrepareSystemEffectObject(Action<string> dst, EffectElement eff)
    {
        if (eff != null)
        {
            yield return EffectManager.inst.StartCoroutine(PrepareSystemEffectObject(dst, GameConstants.RESOURCE_PATH_EFFECT + SceneManager.inst.GetSystemEffectQualityPath(eff)));
        }
    }

    /// <summary>
    /// Loads the shadow effect only. If the shadow ID is in the effect table, its element path is
    /// used; otherwise the fixed shadow path is used as it stands.
    /// </summary>
    IEnumerator LoadSystemEffectTask(Action<string> dst)
    {
        //影
        var effectElem = GlobalResources.GLOBAL_RESOURCES.effectData.find(EffectManager.m_ShadowID);// skill_0015/pendShadow_obj
        if (effectElem != null)
        {
            yield return _PrepareSystemEffectObject(dst, effectElem);
        }
        else
        {
            yield return PrepareSystemEffectObject(dst, shadowResPath);
        }
    }

    public static GameObject GetSystemEffectObjectByID(string effectId)
    {
        EffectElement effectElem = GlobalResources.GLOBAL_RESOURCES.effectData.find(effectId);
        if (effectElem == null)
        {
            return null;
        }
        return GetSystemEffectObject(GameConstants.RESOURCE_PATH_EFFECT + SceneManager.inst.GetSystemEffectQualityPath(effectElem));
    }

    /// <summary>
    /// Returns an active clone with animation turned on, or null when the path was never loaded, is
    /// still loading or failed. The clone is not tracked in `effList`, so the caller owns it and
    /// must destroy it.
    /// </summary>
    static GameObject GetSystemEffectObject(string path)
    {
        UnityEngine.Object prefab;
        if (sysEffectPrehabTable.TryGetValue(path, out prefab))
        {
            if (prefab != null)
            {
                GameObject clone = (GameObject)UnityEngine.Object.Instantiate(prefab);
                clone.SetActive(true);
                CommonUtilBase.SetAnimationActive(clone, true);
                return clone;
            }
        }
        return null;
    }

	/// <summary>
	/// The clone is wrapped in a new root named "leveup" and set 1.5 units along the root's local Z
	/// axis, so placing or turning the root carries the offset along with it.
	/// </summary>
	public static GameObject GetLevelupObject() {
		EffectElement effectElem = GlobalResources.GLOBAL_RESOURCES.effectData.find(m_LevelupID); //skill_0103
		GameObject leveupEffect;

		if (effectElem == null) {
			leveupEffect = GetSystemEffectObject (levelupPath + SceneManager.inst.LowEffectSuffix);
		} else {
			leveupEffect = GetSystemEffectObject (GameConstants.RESOURCE_PATH_EFFECT + SceneManager.inst.GetSystemEffectQualityPath(effectElem));
		}

		if (leveupEffect == null) {
			return null;
		}

		var leveupEffectRoot = new GameObject("leveup");
		var leveupEffectChild = leveupEffect;

		leveupEffectChild.transform.parent = leveupEffectRoot.transform;
		TransformExtend.SetLocalPosZ(leveupEffectChild.transform, LEVEL_UP_DISTANCE);

		return leveupEffectRoot;
	}

	public static GameObject GetLevelupJobObject() {
		EffectElement effectElem = GlobalResources.GLOBAL_RESOURCES.effectData.find(m_LevelupJobID); //skill_0110
		if (effectElem == null) {
			return GetSystemEffectObject (levelupJobPath + SceneManager.inst.LowEffectSuffix);
		}

		return GetSystemEffectObject (GameConstants.RESOURCE_PATH_EFFECT + SceneManager.inst.GetSystemEffectQualityPath(effectElem));
	}

	public static GameObject GetAchieveEffect() {
		EffectElement effectElem = GlobalResources.GLOBAL_RESOURCES.effectData.find(m_AchieveID); //skill_0118
		if (effectElem == null) {
			return GetSystemEffectObject (achieveEffPath + SceneManager.inst.LowEffectSuffix);
		}

		return GetSystemEffectObject (GameConstants.RESOURCE_PATH_EFFECT + SceneManager.inst.GetSystemEffectQualityPath(effectElem));
	}

	/// <summary>
	/// The FIELD type uses the field portal ID and every other type uses the entrance ID. The
	/// fallback path indexes `portalResPath` by the type value.
	/// </summary>
	public static GameObject GetPortalObject(PortalLooksType type)
	{
		string id = type == PortalLooksType.FIELD ? m_PortalFieldID : m_PortalEntranceID;
		EffectElement effectElem = GlobalResources.GLOBAL_RESOURCES.effectData.find(id);
		return effectElem == null
			? GetSystemEffectObject(portalResPath[(int)type] + SceneManager.inst.LowEffectSuffix) //skill_0002
			: GetSystemEffectObject(GameConstants.RESOURCE_PATH_EFFECT + SceneManager.inst.GetSystemEffectQualityPath(effectElem));
	}

    /// <summary>
    /// Builds the same key that the background loader uses for portal file names, so only names
    /// that were preloaded produce a clone.
    /// </summary>
    public static GameObject GetPortalObject(string effectFileName)
    {
        return GetSystemEffectObject(SetPortalEffectPass(effectFileName));
    }

    /// <summary>
    /// Adds the effect root but no quality suffix, so `effect_path` must already name the exact
    /// variant that was loaded.
    /// </summary>
    public static GameObject GetPortalObjectToPath(string effect_path)
    {
        string path = GameConstants.RESOURCE_PATH_EFFECT + effect_path;
        return GetSystemEffectObject(path);
    }

	/// <summary>
	/// The table index is looked up once and cached in its direct-access slot. Later calls go
	/// straight to `findElement` until `ResetDirectAccessIndex` runs.
	/// </summary>
	public static GameObject GetWaterRippleObject()
	{
        EffectElement effectElem = null;
        if (DirectAccessIndex[(int)SystemEffect.ShadowWaterRipple] == -1)
        {
            DirectAccessIndex[(int)SystemEffect.ShadowWaterRipple] = GlobalResources.GLOBAL_RESOURCES.effectData.findIndex(m_ShadowWaterRippleID);
        }
        effectElem = GlobalResources.GLOBAL_RESOURCES.effectData.findElement(DirectAccessIndex[(int)SystemEffect.ShadowWaterRipple]); //skill_0016
        
		if (effectElem == null) {
			return GetSystemEffectObject (waterRippleResPath + SceneManager.inst.LowEffectSuffix);  
		}
		return GetSystemEffectObject (GameConstants.RESOURCE_PATH_EFFECT + SceneManager.inst.GetSystemEffectQualityPath(effectElem));
	}

	public static GameObject GetWaterSplashObject() {
        EffectElement effectElem = null;
        if (DirectAccessIndex[(int)SystemEffect.ShadowWaterSplash] == -1)
        {
            DirectAccessIndex[(int)SystemEffect.ShadowWaterSplash] = GlobalResources.GLOBAL_RESOURCES.effectData.findIndex(m_ShadowWaterSplashID);
        }
        effectElem = GlobalResources.GLOBAL_RESOURCES.effectData.findElement(DirectAccessIndex[(int)SystemEffect.ShadowWaterSplash]); //skill_0017
        

        if (effectElem == null) {
			return GetSystemEffectObject (waterSplashResPath + SceneManager.inst.LowEffectSuffix);  
		}

		return GetSystemEffectObject (GameConstants.RESOURCE_PATH_EFFECT + SceneManager.inst.GetSystemEffectQualityPath(effectElem));
	}

    /// <summary>
    /// Clones the shadow and parents it to `parentObj`, which must be non-null whenever a clone
    /// exists. Returns null, leaving the parent untouched, when the shadow has not been loaded.
    /// </summary>
    public static GameObject SetShadowObject(GameObject parentObj)
    {
        GameObject shadowObj = null;

        EffectElement effectElem = null;
        if (DirectAccessIndex[(int)SystemEffect.Shadow] == -1)
        {
            //ダイレクトアセスインデックスが設定されていない場合、設定する
            DirectAccessIndex[(int)SystemEffect.Shadow] = GlobalResources.GLOBAL_RESOURCES.effectData.findIndex(EffectManager.m_ShadowID);
        }
        effectElem = GlobalResources.GLOBAL_RESOURCES.effectData.findElement(DirectAccessIndex[(int)SystemEffect.Shadow]);// skill_0015/pendShadow_obj

        if (effectElem != null)
        {
            shadowObj = GetSystemEffectObject(GameConstants.RESOURCE_PATH_EFFECT + SceneManager.inst.GetSystemEffectQualityPath(effectElem));
        }
        else
        {
            shadowObj = GetSystemEffectObject(shadowResPath + SceneManager.inst.LowEffectSuffix);
        }

        if (shadowObj != null)
        {
            // 親オブジェクトにエフェクトを登録
            shadowObj.transform.parent = parentObj.transform;
        }

        return shadowObj;
    }

    /// <summary>
    /// `chargeIndex` 0 and 1 select levels 1 and 2; any other value selects the level 3 slot and
    /// ID. Example: 2 uses ChargeLv3 and its ID. When no element is found, the fixed path
    /// `chargeResPath[chargeIndex]` is used instead.
    /// </summary>
    public static GameObject SetChargeObject(Transform parentObj, int chargeIndex)
    {
        GameObject chargeObj = null;

        EffectElement effectElem = null;
        var direct_access_id = chargeIndex == 0 ? SystemEffect.ChargeLv1 : (chargeIndex == 1 ? SystemEffect.ChargeLv2 : SystemEffect.ChargeLv3);
        if (chargeIndex == 0)
        {
			if (DirectAccessIndex [(int)direct_access_id] == -1) {
				    //ダイレクトアセスインデックスが設定されていない場合、設定する
					DirectAccessIndex [(int)direct_access_id] = GlobalResources.GLOBAL_RESOURCES.effectData.findIndex (m_ChargeLv1ID);
			}
        }
        else if(chargeIndex == 1)
        {
			if (DirectAccessIndex [(int)direct_access_id] == -1) {
			    //ダイレクトアセスインデックスが設定されていない場合、設定する
					DirectAccessIndex [(int)direct_access_id] = GlobalResources.GLOBAL_RESOURCES.effectData.findIndex (m_ChargeLv2ID);
				}
        }
        else
        {
			if (DirectAccessIndex [(int)direct_access_id] == -1) {
                //ダイレクトアセスインデックスが設定されていない場合、設定する
					DirectAccessIndex [(int)direct_access_id] = GlobalResources.GLOBAL_RESOURCES.effectData.findIndex (m_ChargeLv3ID);
				}
        }
		effectElem = GlobalResources.GLOBAL_RESOURCES.effectData.findElement(DirectAccessIndex [(int)direct_access_id]); 
        if (effectElem != null)
        {
            chargeObj = GetSystemEffectObject(GameConstants.RESOURCE_PATH_EFFECT + SceneManager.inst.GetSystemEffectQualityPath(effectElem));
        }
        else
        {
            chargeObj = GetSystemEffectObject(chargeResPath[chargeIndex] + SceneManager.inst.LowEffectSuffix);
        }

        if (chargeObj != null)
        {
            // 親オブジェクトにエフェクトを登録
            chargeObj.transform.parent = parentObj;
        }

        return chargeObj;
    }
    /// <summary>
    /// Result: the effect root, the portal folder, a slash, `fileName`, then the current quality
    /// suffix. This has to match the key built during preloading, or the portal lookup misses.
    /// </summary>
    public static string SetPortalEffectPass(string fileName)
    {
        string dirPath = portalDirName;
        string path = GameConstants.RESOURCE_PATH_EFFECT + dirPath + GameConstants.RESOURCE_PATH_SLASH + fileName + SceneManager.inst.LowEffectSuffix;
        return path;
    }

    /// <summary>
    /// Adds the effect root in front and the current quality suffix at the end.
    /// </summary>
    public static string SetEffectPass(string path)
    {
        path = GameConstants.RESOURCE_PATH_EFFECT + path + SceneManager.inst.LowEffectSuffix;
        return path;
    }

    /// <summary>
    /// Returns an unregistered clone of an ordered-cache template. The first request for a path
    /// only starts its load and returns null.
    /// </summary>
    public GameObject GetEffectObject(string path)
    {
        string fullpath = GameConstants.RESOURCE_PATH_EFFECT + path;
        var prefab = inst.LoadEffectPrehabTry(fullpath);
        if (prefab == null)
        {
            return null;
        }

        return (GameObject)UnityEngine.Object.Instantiate(prefab);
    }

    public static GameObject GetRevivalEffectObject()
    {
        EffectElement effectElem = GlobalResources.GLOBAL_RESOURCES.effectData.find(m_RivivalID); //skill_0107
        if (effectElem != null)
        {
            return GetSystemEffectObject(GameConstants.RESOURCE_PATH_EFFECT + SceneManager.inst.GetSystemEffectQualityPath(effectElem));
        }
        return null;
    }


    // バーストライトオブジェクト生成
    public static GameObject GetBurstLightObject()
    {
        EffectElement effectElem = GlobalResources.GLOBAL_RESOURCES.effectData.find(m_SkillBurstID); // skill_0013

        if (effectElem == null)
        {
            return GetSystemEffectObject(burstLightEffPath + SceneManager.inst.LowEffectSuffix);
        }
        return GetSystemEffectObject(GameConstants.RESOURCE_PATH_EFFECT + SceneManager.inst.GetSystemEffectQualityPath(effectElem));
    }

    /// <summary>
    /// レアドロップエフェクト
    /// </summary>
    /// <returns>The rare drop.</returns>
    public static GameObject GetRareDrop()
    {
        EffectElement effectElem = GlobalResources.GLOBAL_RESOURCES.effectData.find(m_RareDropID); //skill_0014
        if (effectElem != null)
        {
            return GetSystemEffectObject(GameConstants.RESOURCE_PATH_EFFECT + SceneManager.inst.GetSystemEffectQualityPath(effectElem));
        }

        return null;
    }

	/// <summary>
	/// デジタル通貨獲得演出
	/// </summary>
	public static GameObject GetDigialCurrencyCoinDrop()
	{
		EffectElement effectElem = GlobalResources.GLOBAL_RESOURCES.effectData.find(m_DigialCurrencyID); //skill_0032
		if(effectElem != null)
		{
			return GetSystemEffectObject(GameConstants.RESOURCE_PATH_EFFECT + SceneManager.inst.GetSystemEffectQualityPath(effectElem));
		}

		return null;
	}

	public static GameObject GetLoginBonusStampEffectObject()
	{
		EffectElement effectElem = GlobalResources.GLOBAL_RESOURCES.effectData.find(m_LoginBonusStampID); //skill_0037
		if(effectElem != null)
		{
			return GetSystemEffectObject(GameConstants.RESOURCE_PATH_EFFECT + SceneManager.inst.GetSystemEffectQualityPath(effectElem));
		}

		return null;
	}

    static GameObject GetUIEffectObject(string id)
    {
        EffectElement effectElem = GlobalResources.GLOBAL_RESOURCES.effectData.find(id);
        if (effectElem != null)
        {
            return GetSystemEffectObject(GameConstants.RESOURCE_PATH_EFFECT + SceneManager.inst.GetSystemEffectQualityPath(effectElem));
        }
        return null;
    }

    /// <summary>
    /// Parents the effect under the center UI anchor and schedules its destruction after the given
    /// seconds. It returns false, doing nothing, when the effect is null, for example when it has
    /// not been loaded.
    /// </summary>
    bool StartUIEffect(GameObject effectObject, float durationTime_s)
    {
        if (effectObject == null)
        {
            return false;
        }

        effectObject.transform.parent = GameSystemBase.AnchorCenter.transform;
        UnityEngine.Object.Destroy(effectObject, durationTime_s);

        return true;
    }

    /// <summary>
    /// Two effects play together, each for 2 seconds; if either one is not loaded, only the other
    /// appears.
    /// </summary>
    public void StartGachaRare1Effect()
    {
        StartUIEffect(GetUIEffectObject(m_RareGetID), 2.0f);
        StartUIEffect(GetUIEffectObject(m_GachaRare1ID), 2.0f);
    }

    public void StartGachaRare2Effect()
    {
        StartUIEffect(GetUIEffectObject(m_RareGetID), 2.0f);
        StartUIEffect(GetUIEffectObject(m_GachaRare2ID), 2.0f);
    }

    public void StartJobChangeEffect()
    {
        StartUIEffect(GetUIEffectObject(m_ClassChangeID), 2.0f);
    }


    public void StartSuccessEffect()
    {
        StartUIEffect(GetUIEffectObject(m_SuccessID), 2.0f);
    }

    public void StartExcellentSuccessEffect()
    {
        StartUIEffect(GetUIEffectObject(m_ExcellentSuccessID), 2.0f);
    }

    public void StartFailedEffect()
    {
        StartUIEffect(GetUIEffectObject(m_FailedID), 2.0f);
    }

//転職
    public void StartJob1Effect()
    {
        StartUIEffect(GetUIEffectObject(m_Job1ID), 2.0f);
    }

    public void StartJob2Effect()
    {
        StartUIEffect(GetUIEffectObject(m_Job2ID), 2.0f);
    }

    public void StartJob3Effect()
    {
        StartUIEffect(GetUIEffectObject(m_Job3ID), 2.0f);
    }

//討伐クエスト達成演出（スキル進化も含む）
    public void StartCompleteEffect()
    {
        StartUIEffect(GetUIEffectObject(m_CompleteID), 2.0f);
    }

//SPスキル
    public void StartEvolvedEffect()
    {
        StartUIEffect(GetUIEffectObject(m_EvolvedID), 2.0f);
    }


    /// <summary>
    /// Recolors and resizes every direct child particle system of a burst light clone; each of
    /// those children must carry a `ParticleSystem`. `element_type` indexes `ElementBurstColors`,
    /// so it must be below 8. Size is 0.33 times `tex_size` over 100; for example, a `tex_size` of
    /// 50 gives 0.165.
    /// </summary>
    public static GameObject GetBurstLightObject(byte element_type, float tex_size)
    {
        GameObject burstLightObj = GetBurstLightObject();
        if (burstLightObj == null)
        {
            return null;
        }

        // パーティクル本体
        foreach (Transform tras in burstLightObj.transform)
        {
            // パーティクル区間のシミュレーション速度を設定
            ParticleSystem ps = tras.gameObject.GetComponent<ParticleSystem>();
            ps.startColor = ElementBurstColors[element_type];

            // パーティクルサイズの再計算・設定
            var curTexSize = tex_size / BurstTextureBaseSize;
            var curSize = BurstEffectStartSize * curTexSize;

            // Simulates 0.2 seconds from a restart, children included, and then plays, so the
            // burst appears already under way. The start size is assigned after this call.
            ps.Simulate(0.2f, true, true);
            ps.Play();
            ps.startSize = curSize;
        }

        return burstLightObj;
    }

    /// <summary>
    /// Rebuilds all system effects for a new quality. It destroys and clears every system template,
    /// so no path counts as already loaded, then reloads the shadow and the full system list. Any
    /// errors are collected into a message box whose close action quits the application.
    /// </summary>
    public static IEnumerator ChangeSystemEffectQualityTask()
    {
        string err_text = null;
        string message = null;

        foreach (var item in EffectManager.sysEffectPrehabTable.GetEnumerable())
        {
            UnityEngine.Object.Destroy(item.Value);
        }

        EffectManager.sysEffectPrehabTable.Clear();

        // The shadow load reports exactly one result, and null means success, so `err_text` ends
        // up non-null only on failure.
        yield return EffectManager.LoadSystemEffectStart((string error) => { err_text = error; });

        if (err_text != null)
        {
            message = StringTable.SystemUI4 + Environment.NewLine + StringTable.SystemUI1;
        }

        // Cleared so that a shadow failure, which is already in `message`, is not picked up again
        // as a background error.
        err_text = null;
        // Null results are ignored, so a success that arrives after a failure cannot erase the
        // recorded error.
        yield return EffectManager.BackgroundLoadSystemEffectStart((string error) => { if (error != null) { err_text = error; } }, null);

        // err_text holds only the last error reported by the background load, because each error
        // passed to dst overwrites it.
        if (err_text != null)
        {
            err_text = "速度移動効果ロード失敗" + Environment.NewLine + err_text;
            message = message + Environment.NewLine + err_text;
        }

        // The flag is cleared whether or not the reload succeeded, before any error is shown.
        EffectManager.needChangeEffectQuality = false;

        if (message != null)
        {
            message = message + Environment.NewLine + StringTable.SystemUI5;

            // Waits on the message box, whose callback ends the application, so any load failure
            // during a quality change closes the game.
            yield return EffectManager.inst.StartCoroutine(CommonApiBase.MessageBoxTask(() => {
                UnityEngine.Application.Quit();
            }, string.Empty, message, true));
        }
    }
}
