/*
 * A persistent singleton component that, on Awake, builds the game's long-lived managers and
 * configs, creates the main UI and publishes that UI's anchors into static fields of
 * GameSystemBase. Update drives the remark window and fixed chat every frame, and drives attack
 * collisions only once GameSystemBase.isInitFinished is true. Static helpers manage memory:
 * LateUpdateGC and LateUpdateUnloadResources use Stopwatches and adaptive thresholds, and
 * UnloadUnusedAssetAsync keeps at most one Resources.UnloadUnusedAssets operation in flight, which
 * LowMemoryWarning shares. ChangeMainUITask swaps the main UI at runtime: it loads the button
 * atlas, builds the new UI through CreateMainUI, moves the old anchor's children across and then
 * destroys the old UI.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

/*
    ゲーム全体のマネージャー
*/
public partial class GameSystem : GameSystemBase
{
    /// <summary>
    /// Assigned in Awake, so it is null before this component has awoken.
    /// </summary>
    public static GameSystem inst { get; private set; }

    public DungeonControllerSuperClass dungenController { get; set; }

    public AttackCollisionManager attackCollisionManager;

    // battle royale event
    public Event201509.EventController battleRoyaleEventController { get; set; }
    // guild battle
    public AsfGuildBattle.EventController asfGuildBattleEventController { get; set; }

    public UIManager uiManager { get; private set; }
    public QuestManager questManager { get; private set; }
    public ChatDatas chatDatas { get; private set; }
    public RemarkWindow remark_window { get; private set; }
    public FixedChatManager fixedChatManager { get; private set; }
    public FixedChatListAcquisiton fixedChatListAcquisiton { get; private set; }
    public MenuIconDatas menuIconDatas { get; private set; }

    /// <summary>
    /// Not stored here; each read goes through SoundManager.inst.
    /// </summary>
    public SoundConfig soundConfig{ get{ return SoundManager.inst.soundConfig; } }
    public VoiceConfig voiceConfig { get; private set; }
    public UISoundConfig uiSoundConfig { get; private set; }
    public VoiceChatConfig voiceChatConfig { get; private set; }
    public GuidelineManager guideLineManager { get; private set; }

    public OptionGraphicSettingWindow.MenuType? reserveMainMenuType { get; set; }

    public LoginBonusReceive loginBonusReceive { get; private set; }

    protected float m_previousUnloadTime;

    public int? freeGachaNo { get; set; }
    /// <summary>
    /// True as soon as freeGachaNo holds any value, including 0.
    /// </summary>
    public bool freeGachaChecked
    {
        get { return freeGachaNo != null; }
    }

    /// <summary>
    /// Set-only. It looks up the anchor under the static UI root and sets every UIPanel found by
    /// GetComponentsInChildren, which includes one on the anchor itself. If the anchor is missing,
    /// the value is silently dropped.
    /// </summary>
    public bool game_system_panel_enabled
    {
        set
        {
            var anchor = GameObject.Find(GameConstants.STATIC_UI_ROOT_PATH + Module.gwl<string>(477034697u));
            if (anchor == null)
            {
                return;
            }
            var components = anchor.GetComponentsInChildren<UIPanel>();
            for (var i = 0; i < components.Length; i++)
            {
                var component = components[i];
                component.enabled = value;
            }
        }
    }

    /// <summary>
    /// Reads and writes only the UIPanel on the anchor object itself, not on its children. It needs
    /// CreateMainUI to have set npcNameAnchor, and that anchor must carry a UIPanel.
    /// </summary>
    public bool npc_name_panel_enabled
    {
        get { return ((UIPanel)GameSystemBase.npcNameAnchor.GetComponent(typeof(UIPanel))).enabled; }
        set { ((UIPanel)GameSystemBase.npcNameAnchor.GetComponent(typeof(UIPanel))).enabled = value; }
    }

    public bool mob_name_panel_enabled
    {
        get { return ((UIPanel)GameSystemBase.mobNameAnchor.GetComponent(typeof(UIPanel))).enabled; }
        set
        {
            // The anchor's own panel decides whether anything changes. When it already equals
            // value, child panels are left as they are, even if they differ from it.
            if (value != ((UIPanel)GameSystemBase.mobNameAnchor.GetComponent(typeof(UIPanel))).enabled) { 
                var components = GameSystemBase.mobNameAnchor.GetComponentsInChildren<UIPanel>();
                for (var i = 0; i < components.Length; i++)
                {
                    var component = components[i];
                    component.enabled = value;
                }	
	        }
        }
    }

    void Awake()
    {
        // シーン遷移で破棄しない
        DontDestroyOnLoad(this);

        // Must be set before CreateMainUI runs, because that method reads inst.guideLineManager.
        inst = this;

        Application.lowMemory += LowMemoryWarning;

        // ゲームシステムの初期化
        GameSystemBase.base_inst = this;

        // 生成
        attackCollisionManager = new AttackCollisionManager();

        // quest_manager コンポーネントを加える (GuidelineManager subscribes to its events)
        questManager = (new GameObject(Module.gwm<string>(2011187011u))).AddComponent<QuestManager>();
        // Parenting under this object lets the manager survive scene loads together with it.
        questManager.transform.parent = transform;

        // ガイドライン
        guideLineManager = new GuidelineManager();

        // ui_manager コンポーネントを加える
        uiManager = (new GameObject(Module.gwo<string>(3840179723u))).AddComponent<UIManager>();
        // uiManager must exist before CreateMainUI, which stores the new main UI in
        // uiManager.mainUi.
        uiManager.transform.parent = transform;

        // シーンに保持させる (its NetManager is read by CreateMainUI)
        GameObject system_obj = new GameObject(Module.gwl<string>(2846116247u), typeof(SceneManager));
        system_obj.transform.parent = gameObject.transform;
        // SoundManager is moved under the persistent system object so it lives as long as this
        // object does.
        SoundManager.inst.transform.SetParent(system_obj.transform);

        // The chat data is made before the main UI, whose RemarkTypeSelectUI.Awake reads it.
        chatDatas = new ChatDatas();

        // メインUIのコンポーネントを属性を設定して加える
        OptionGraphicSettingWindow.MenuType main_ui_type = (OptionGraphicSettingWindow.MenuType)CommonApi.LoadMenuType();
        CreateMainUI(main_ui_type);


        // チャット欄のコンポーネント
        GameSystemBase.uiRoot = GameObject.Find(Module.gwp<string>(3115240240u)).GetComponent<UIRoot>();

        // 定型文の管理
        remark_window = new RemarkWindow();
        remark_window.Initialize();

        // 固定チャットの管理
        fixedChatManager = new FixedChatManager();
        fixedChatListAcquisiton = new FixedChatListAcquisiton();
        fixedChatListAcquisiton.LoadAllSettings();

        // メニューアイコンの管理
        menuIconDatas = new MenuIconDatas();

        // This is the separate UGUI UIManager singleton, not the uiManager field created above.
        UGUI.UIManager.instance.gameObject.SetActive(false);
        UGUI.TapEffect.Create();

        // voice load
        voiceConfig = new VoiceConfig();
        voiceConfig.Load();

        // ui sound load
        uiSoundConfig = new UISoundConfig();
        uiSoundConfig.Load();

        // voice chat load
        voiceChatConfig = new VoiceChatConfig();
        voiceChatConfig.Load();

        UIUtil.defaultFont = defaultFont;

        // ログイン時の受け取り
        loginBonusReceive = new LoginBonusReceive();

        ConstData global_res_const_data = GlobalResources.GLOBAL_RESOURCES.constData;
        // The slot capacity comes from the first value of the const entry. For example, a value of
        // "4" gives SLOT_CAP 4, and an absent entry falls back to 2. int.Parse throws on a
        // non-numeric value.
        ConstElement ele = global_res_const_data.Find(GameConstants.DEFAULT_ITEM_SLOT_CAPACITY);
        if (ele != null)
        {
            GameConstants.SLOT_CAP = int.Parse(ele.value[0]);
        }
        else
        {
            GameConstants.SLOT_CAP = 2;
        }

        // The notification and display toggles are read from saved settings into GameSystemBase
        // statics once, at startup.
        GameSystemBase.GuerrillaNotifyEnable = (CommonApi.LoadGuerrillaQuestNotifyEnable());

        // 攻城戦募集通知の有効無効
        GameSystemBase.SiegeNotifyEnable = (CommonApi.LoadSiegeNotifyEnable());

        // 討伐募集通知の有効無効
        GameSystemBase.RaidNotifyEnable = (CommonApi.LoadUserRaidNotifyEnable());

        GameSystemBase.InspectionDispEnable = (CommonApi.LoadInspectionDispEnable());
    }


    /// <summary>
    /// The remark window and fixed chat update even before initialization has finished; only attack
    /// collision waits for it.
    /// </summary>
    void Update()
    {
        remark_window.Update();

        fixedChatManager.Update();

        if (!GameSystemBase.isInitFinished)
        {
            return;
        }

        attackCollisionManager.Update();
    }

    private static Stopwatch heapReleaseSw = new Stopwatch();
    const long mbBase = 1024 * 1024;                // MB基数
    private const long heapReleaseTimeThreshold = 5 * 1000;  // 経過時間(ms)
    private const long heapReleaseThreshold = 5 * mbBase; // C#リソースメモリ増加閾値(MB)
    /// <summary>
    /// The value 0 means "not yet captured". The first read of heapThreshold records the current
    /// managed heap size as the baseline.
    /// </summary>
    private static long _heapThreshold = 0;
    private static long heapThreshold
    {
        get
        {
            if (_heapThreshold != 0)
            {
                return _heapThreshold;
            }

            var total = GC.GetTotalMemory(false);
            _heapThreshold = total;
            return _heapThreshold;
        }
        set
        {
            _heapThreshold = value;
        }
    }

    private static int heapReleaseTryLimit = 5;
    private static int heapReleaseTryMax = 1;
    private static int heapReleaseTryCount = 0;
    /// <summary>
    /// Collects only when the heap has grown at least 5 MB past the baseline, and returns whether
    /// it did. For example, with a baseline of 100 MB and a total of 106 MB, it collects; if that
    /// frees 3 MB, which is under 5 MB, it stops and moves the baseline to 106 + 5 = 111 MB, so the
    /// next collection needs 116 MB. If a collection frees 5 MB or more and the retry count is
    /// below heapReleaseTryMax, the baseline stays and the next over-threshold call collects again.
    /// </summary>
    private static bool LateUpdateGC()
    {
        var total = GC.GetTotalMemory(false);
        bool isOverThreshold = total - heapThreshold >= heapReleaseThreshold;
        if (!isOverThreshold)
        {
            return isOverThreshold;
        }
        heapReleaseTryCount++;
        // A gap of more than 5 s since the previous run discards the retry count, so the stop test
        // below then depends only on how much memory was freed.
        if (heapReleaseSw.ElapsedMilliseconds > heapReleaseTimeThreshold)
        {
            // 初期化
            heapReleaseTryCount = 0;
            heapReleaseSw.Reset();
        }
        var sw = new Stopwatch();
        sw.Start();
        GC.Collect();
        var totalAfterCollect = GC.GetTotalMemory(false);
        sw.Stop();
        bool isstop = total - totalAfterCollect < heapReleaseThreshold;
        isstop |= heapReleaseTryCount >= heapReleaseTryMax;
        if (isstop)
        {
            heapReleaseTryCount = 0;
            // Each stop allows one more retry next time, capped at heapReleaseTryLimit (5).
            heapReleaseTryMax = Mathf.Min(heapReleaseTryMax + 1, heapReleaseTryLimit);
            heapThreshold = heapReleaseThreshold + total;
        }
        heapReleaseSw.Reset();
        heapReleaseSw.Start();
        return isOverThreshold;
    }

    private static Stopwatch resourceUnloadSw = new Stopwatch();
    private const long lowMemoryWarningThreshold = 30 * mbBase;
    /// <summary>
    /// 5 × 60 × 1000 ms, which is five minutes between timed unloads.
    /// </summary>
    private const float resourceUnloadInterval = 5 * 60 * 1000;   // 経過時間(ms)
    
    private static int assetReleaseThresholdLimit = 100;
    /// <summary>
    /// With limits equal to the starting values, assetReleaseTryMax stays at 1 and
    /// assetReleaseThreshold at 100, because Mathf.Min(100 + 5, 100) = 100.
    /// </summary>
    private static int assetReleaseThreshold = 100;
    private static int assetReleaseTryLimit = 1;
    private static int assetReleaseTryMax = 1;
    private static int assetReleaseTryCount = 0;
    /// <summary>
    /// Unloads unused assets when five minutes have passed or avatargen.countGenerated has reached
    /// the threshold. Nothing happens while an earlier unload is still running. A run restarts the
    /// timer and resets the generated count; only runs triggered by the count advance the retry
    /// counters.
    /// </summary>
    private static void LateUpdateUnloadResources()
    {
        bool tryUnloadResources = resourceUnloadSw.ElapsedMilliseconds >= resourceUnloadInterval;
        if (isUnloadUnusedAsset)
        {
            return;
        }

        var gene_count_over = (avatargen.countGenerated >= assetReleaseThreshold);
        tryUnloadResources |= gene_count_over;

        if (!tryUnloadResources)
            return;

        UnloadUnusedAsset();

        resourceUnloadSw.Reset();
        resourceUnloadSw.Start();

        avatargen.ResetGeneratedCount();

        if (!gene_count_over)
            return;

        assetReleaseTryCount++;
        if (assetReleaseTryCount < assetReleaseTryMax)
            return;

        assetReleaseTryCount = 0;
        assetReleaseTryMax = Mathf.Min(assetReleaseTryMax + 1, assetReleaseTryLimit);
        assetReleaseThreshold = Mathf.Min(assetReleaseThreshold + 5, assetReleaseThresholdLimit);
    }

    /// <summary>
    /// True only while the most recently started unload operation has not finished.
    /// </summary>
    private static bool isUnloadUnusedAsset
    {
        get
        {
            return unloadUnusedAssetsOperation != null && !unloadUnusedAssetsOperation.isDone;
        }
    }

    /// <summary>
    /// Returns false when the request was skipped because an unload is already running.
    /// </summary>
    public static bool UnloadUnusedAsset()
    {
        var result = UnloadUnusedAssetAsync();
        return result != null;
    }

    private static AsyncOperation unloadUnusedAssetsOperation;
    /// <summary>
    /// The single stored operation ensures a second unload is not started until the first reports
    /// isDone; callers get null in that case.
    /// </summary>
    public static AsyncOperation UnloadUnusedAssetAsync()
    {
        if (isUnloadUnusedAsset)
        {
            return null;
        }
        unloadUnusedAssetsOperation = Resources.UnloadUnusedAssets();
        return unloadUnusedAssetsOperation;
    }

    private static Stopwatch lowMemoryCheckSw = new Stopwatch();
    private const float lowMemoryCheckInterval = 1 * 1000;

    /// <summary>
    /// Starting the stopwatches at class load makes the first five-minute and one-second intervals
    /// count from then.
    /// </summary>
    static GameSystem()
    {
        resourceUnloadSw.Start();
        lowMemoryCheckSw.Start();
    }

    // Update()より後に呼ばれる
    void LateUpdate()
    {
        if (isUnloadUnusedAsset)
        {
            return;
        }

        if (lowMemoryCheckSw.ElapsedMilliseconds < lowMemoryCheckInterval) {
            return;
        }

        lowMemoryCheckSw.Reset();
        lowMemoryCheckSw.Start();
    }

    void LowMemoryWarning()
    {
        // The unload is skipped if one is already running, but the GC.Collect still happens.
        GC.Collect();
        UnloadUnusedAsset();
    }

    /// <summary>
    /// Errors from the atlas load go to errorDest, yet the swap still goes on. The old main UI and
    /// old bottom-left anchor are captured before CreateMainUI overwrites
    /// GameSystemBase.anchorBottomLeft.
    /// </summary>
    public IEnumerator ChangeMainUITask(global::System.Action<string> errorDest, OptionGraphicSettingWindow.MenuType main_ui_type)
    {
        // Finishes the atlas setup before the new UI is built, so the new buttons can use it.
        yield return SetupRenewalResource(errorDest);

        MainUI main_ui = uiManager.mainUi;
        Transform ui_transform = GameSystemBase.anchorBottomLeft.transform;

        // 新しいメインUIの生成
        CreateMainUI(main_ui_type);

        // 黒幕表示開始
        NetManager.inst.fadeBgSprite.alpha = 1;

        // 古いアンカーの子を新しいアンカーへ移す
        for (int i = ui_transform.childCount - 1; i >= 0; i--)
        {
            // Iterating from the last child keeps the indices valid, since each SetParent removes
            // a child from the old anchor. Passing false keeps the child's local position and
            // scale.
            var childTransform = ui_transform.GetChild(i);
            childTransform.SetParent(GameSystemBase.anchorBottomLeft.transform, false);
        }

        // The pad's buttons were reassigned by CreateMainUI, so the player controller is pointed
        // at the pad again.
        PlayerController.inst.SetControlPad(UIManager.playerControlPad);
        // ステータスバーを再初期化する
        uiManager.mainUi.status_bar.InitStatusBar(PlayerController.inst);
        // 終了ボタンを表示する
        UIManager.inst.exit_button_visible = true;

        // Waits one frame before reinitializing the pad and destroying the old UI.
        yield return null;

        // プレイヤーコントロールパッドを再初期化する
        UIManager.playerControlPad.SequentialInit();
        // 古いメインUIの削除
        UnityEngine.Object.Destroy(main_ui.gameObject);
    }

    // 常駐リソースの対応
    public static IEnumerator SetupRenewalResource(global::System.Action<string> errorDest)
    {
        // atlas stays null for the old menu type, or when the load reports an error, and null is
        // then passed to SetRenewalButtonAtlas. This method reads the saved menu type itself
        // rather than taking a parameter.
        UIAtlas atlas = null;
        bool isOldMenuType = CommonApi.LoadMenuType() == 1;
        if (!isOldMenuType)
        {
            // When the renewal atlas is already loaded, it exits without calling
            // SetRenewalButtonAtlas.
            if (AtlasResources.inst.isReadyRenewalAtlas)
            {
                yield break;
            }

            // Picks a per-language resource path; SA and any language not listed share the default
            // path.
            string resourcePath;
            switch (StringTable.languageType)
            {
                case LanguageType.ID:
                    resourcePath = global::Module.gwn<string>(3665320080u);
                    break;
                case LanguageType.JA:
                    resourcePath = global::Module.gwm<string>(4092300740u);
                    break;
                case LanguageType.US:
                    resourcePath = global::Module.gwn<string>(1860661234u);
                    break;
                case LanguageType.TW:
                    resourcePath = global::Module.gwl<string>(1200630943u);
                    break;
                case LanguageType.KO:
                    resourcePath = global::Module.gwm<string>(3619829227u);
                    break;
                case LanguageType.ES:
                    resourcePath = global::Module.gwm<string>(2143926849u);
                    break;
                case LanguageType.DE:
                    resourcePath = global::Module.gwl<string>(1109293976u);
                    break;
                case LanguageType.FR:
                    resourcePath = global::Module.gwm<string>(62813120u);
                    break;
                case LanguageType.IT:
                    resourcePath = global::Module.gwn<string>(644564602u);
                    break;
                case LanguageType.TH:
                    resourcePath = global::Module.gwn<string>(2407232307u);
                    break;
                case LanguageType.RU:
                    resourcePath = global::Module.gwp<string>(650662872u);
                    break;
                case LanguageType.SA:
                default:
                    resourcePath = global::Module.gwp<string>(3209524094u);
                    break;
            }

            yield return AssetBundleManager.LoadResourceStart((arg1, arg2) =>
            {
                // A non-empty first argument is treated as an error message, and the loaded object
                // is ignored.
                if (!String.IsNullOrEmpty(arg1))
                {
                    errorDest(arg1);
                    return;
                }
                atlas = ((GameObject)arg2).GetComponent<UIAtlas>();
            }, resourcePath);
        }
        AtlasResources.inst.SetRenewalButtonAtlas(atlas);
    }

    /// <summary>
    /// Builds the main UI of the given type and rewires every shared reference to it, so the
    /// name-panel properties and ChangeMainUITask act on the newest UI. It needs uiManager, inst
    /// and inst.guideLineManager to be set already.
    /// </summary>
    private void CreateMainUI(OptionGraphicSettingWindow.MenuType type)
    {
        var main_ui = MainUI.Create(type);
        uiManager.mainUi = main_ui;
        main_ui.transform.parent = transform;

        // base class へ引数なしのアクセサをくっつける
        GameSystemBase.anchorBottomLeft = main_ui.anchor_bottom_left;
        GameSystemBase.anchorParty = main_ui.anchor_party;
        GameSystemBase.anchorCenter = main_ui.anchor_center;
        GameSystemBase.npcNameAnchor = main_ui.anchor_npc_name;
        GameSystemBase.mobNameAnchor = main_ui.anchor_mob_name;

        // ロード画面の初期化処理
        UISprite loading_sprite = main_ui.loading_sprite;
        // The loading sprite starts hidden and becomes the fade target for both FadeView and
        // NetManager.
        loading_sprite.alpha = 0;
        FadeView.inst.SetSprite(loading_sprite);
        NetManager.inst.fadeBgSprite = loading_sprite;

        //メニューアイコンのON/OFF切り替え
        inst.guideLineManager.ChangeMissionDisplay(type);

        // 左下サイドボタンのコンポーネントを通知する
        UIManager.playerControlPad.directionJoystick = main_ui.direction_joystick;
        UIManager.playerControlPad.cameraControlPad = main_ui.camera_control_pad;
        UIManager.playerControlPad.shortcutChangeButton = main_ui.shortcut_change_button;
        UIManager.playerControlPad.shortcutButton1 = main_ui.shortcut_button1;
        UIManager.playerControlPad.shortcutButton2 = main_ui.shortcut_button2;
        UIManager.playerControlPad.shortcutButton3 = main_ui.shortcut_button3;
        UIManager.playerControlPad.shortcutButton4 = main_ui.shortcut_button4;
        UIManager.playerControlPad.shortcutButton5 = main_ui.shortcut_button5;
        UIManager.playerControlPad.shortcutButton6 = main_ui.shortcut_button6;

        // Falls back to finding the object by path when the static instance has not been set.
        ShortCutManager shortCutManager = ShortCutManager.m_inst;
        if (shortCutManager == null)
        {
            shortCutManager = GameObject.Find(Module.gwp<string>(527579742u)).GetComponent<ShortCutManager>();
        }
        // The array order maps shortcut slots 1 to 6 onto the new UI's buttons.
        shortCutManager.S_Buttons = new ShortCutTouchButtonController[] { main_ui.shortcut_button1, main_ui.shortcut_button2, main_ui.shortcut_button3, main_ui.shortcut_button4, main_ui.shortcut_button5, main_ui.shortcut_button6 };

        // チャンネル表示の更新
        ChannelDisp.inst.UpdateLabel();

        uiManager.SetFocus();
    }
}
