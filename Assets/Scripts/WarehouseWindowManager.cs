/*
 * Runs the item storage screen: it builds a deposit list window, a drawer list window, a
 * count-entry window for each side and a count-only window, all of which get this manager as their
 * Manager. Start hides the main UI, restores the saved sort kinds and waits until both list
 * windows finish their Init coroutines. Moving items goes through a fixed cycle: ChangeToDeposit
 * or ChangeToDrawer swaps a list for its count window, DepositTask or DrawerTask sends the server
 * request and shows the result, and ChangeToMain restores and reloads the lists. CloseAll fires
 * OnClose, destroys everything, saves the sort kinds and refreshes the shortcut items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;


/// <summary>
/// 倉庫ウインドウのマネージャ
/// </summary>
public class WarehouseWindowManager : MonoBehaviour
{
    /// <summary>
    /// Count-entry window for putting items in. ChangeToDeposit shows it and ChangeToMain hides it,
    /// and its activeSelf is how ChangeToMain decides which side was open.
    /// </summary>
    private GameObject m_DepositCountObj;
    private WarehouseDepositCountWindow m_DepositCountCom;

    /// <summary>
    /// Count-entry window for taking items out. ChangeToMain hides it whenever the deposit count
    /// window is not active.
    /// </summary>
    private GameObject m_DrawerCountObj;
    private WarehouseDrawerCountWindow m_DrawerCountCom;

    /// <summary>
    /// The two list windows. They are hidden and shown together, and both must finish Init before
    /// the screen counts as loaded.
    /// </summary>
    private WarehouseDepositWindow m_Deposit;
    private WarehouseDrawerWindow m_Drawer;

    /// <summary>倉庫入れるときに表示するSEQウィンドウのポジション保存用</summary>
    private float m_DespoitCountPosX;

    /// <summary>倉庫出すときに表示するSEQウィンドウのポジション保存用</summary>
    private float m_DrawerCountPosX;

    /// <summary>メインのフォーカス管理</summary>
    private UIFocusableComponent m_MainFocusCom;

    /// <summary>新ソートフィルタ使用フラグ</summary>
    private bool m_useNewFilterSort;

    /// <summary>ソート保存キー</summary>
    private const string SORT_SETTING_DEPOSIT_KEY = "WareHouseDepositSortSetting";
    /// <summary>
    /// Each key holds the side's SortKind as an int in PlayerPrefs. LoadSortSetting reads it with a
    /// default of 0 and SaveSortSetting writes it on close.
    /// </summary>
    private const string SORT_SETTING_DRAWER_KEY = "WareHouseDrawerSortSetting";

    /// <summary>アイテム種別</summary>
    public enum ItemKind
    {
        /// <summary>
        /// CreateFilterList reads only the ALL entry of the item dictionary. SORT_FILTER gets a
        /// category name only when the new sort filter is enabled.
        /// </summary>
        ALL = 0,
        USE = 1,
        WEAPON = 2,
        CLOTH = 3,
        COLLECT = 4,
        AVA_WEAPON = 5,
        AVA_CLOTH = 6,
        SORT_FILTER = 7,
        MAX = 8,
    }

    /// <summary>テキスト一覧</summary>
    public CompactDictionary<int, string> m_TextDict;
    /// <summary>テキスト番号</summary>
    public enum TEXT_KEY
    {
        /// <summary>
        /// Each member's ordinal is its int key in m_TextDict. LoadText seeds one entry per member,
        /// so a new member keeps the seed value until it gets its own assignment there.
        /// </summary>
        DPM_TITLE,
        DPM_CAT,
        DPM_ALL,
        DPM_USE,
        DPM_EQ,
        DPM_WEAPON,
        DPM_ARMOR,
        DPM_COLLECT,
        DPM_AVATAR_WEAPON,
        DPM_AVATAR_ARMOR,
        DPM_WEIGHT,
        DPM_FRAME,
        DPMD_TITLE,
        DPMD_NO_DEP,
        DRM_TITLE,
        DRM_CAT,
        DRM_ALL,
        DRM_USE,
        DRM_EQ,
        DRM_WEAPON,
        DRM_ARMOR,
        DRM_COLLECT,
        DRM_AVATAR_WEAPON,
        DRM_AVATAR_ARMOR,
        DRM_FRAME,
        DPC_TITLE,
        DPC_COUNT,
        DPC_OK,
        DPCD_TITLE,
        DPCD_SUCCESS_MSG,
        DPCD_FULL_MSG,
        DPCD_FAIL_MSG,
        DRC_TITLE,
        DRC_COUNT,
        DRC_OK,
        DRCD_TITLE,
        DRCD_SUCCESS_MSG,
        DRCD_STACKOVER_MSG,
        DRCD_FULL_MSG,
        BAR_ITEM_NONE,
        OK,
        CANCEL,
        CLOSE,
        /// <summary>性別制限</summary>
        ITD_EQ_CAN_SEX,
        /// <summary>レベル制限</summary>
        ITD_EQ_CAN_LV,
        /// <summary>職業制限</summary>
        ITD_EQ_CAN_JOB,
        /// <summary>種別</summary>
        ITD_KIND,
        /// <summary>種別</summary>
        ITD_WEAPON,
        /// <summary>種別</summary>
        ITD_ARMOR,
        /// <summary>種別</summary>
        ITD_HEAD,
        /// <summary>種別</summary>
        ITD_TOPS,
        /// <summary>種別</summary>
        ITD_BOTTOMS,
        /// <summary>種別</summary>
        ITD_ACCESSARY,
        /// <summary>種別</summary>
        ITD_USE,
        /// <summary>種別</summary>
        ITD_COLLECT,
        /// <summary>種別</summary>
        ITD_QUEST,
        /// <summary>種別</summary>
        ITD_AVATAR_WEAPON,
        /// <summary>種別</summary>
        ITD_AVATAR_ARMOR,
        /// <summary>性別</summary>
        ITD_MAN,
        /// <summary>性別</summary>
        ITD_WOMAN,
        /// <summary>最大スタック</summary>
        ITD_MAX_STACK,
        /// <summary>装備重量</summary>
        ITD_WEIGHT,
        /// <summary>経験値</summary>
        ITD_EXP,
        /// <summary>最大レベル</summary>
        ITD_MAX_LV,
    }

    /// <summary>カテゴリ用名称辞書</summary>
    private CompactDictionary<ItemKind, string> m_CatNameDic;

    /// <summary>ソート用名称辞書</summary>
    private CompactDictionary<SortFilterUtil.SortKind, string> m_SortNameDic;

    /// <summary>個数表示のウインドウ</summary>
    private WarehouseCountOnlyWindow m_countOnly;
    /// <summary>個数表示のウインドウを返します</summary>
    public WarehouseCountOnlyWindow CountOnlyWindow { get { return m_countOnly; } }

    /// <summary>詳細表示中プロパティ</summary>
    public bool IsOpenDetail { get { return m_Drawer.IsOpenDetail; } }
    /// <summary>数量入力状態プロパティ</summary>
    public bool IsSelectCount { get { return m_Drawer.IsSelectCount; } }

    /// <summary>タスク実行中か</summary>
    public bool isClickBarTask { get; set; }
    /// <summary>ウィンドウが閉じられたフラグ</summary>
    public bool IsClose { get; set; }
    /// <summary>新ソートフィルタを使用しているか取得</summary>
    public bool IsUseNewFilterSort { get { return m_useNewFilterSort; } }

    /// <summary>通信エラー.リトライ二回超えた時に行う処理</summary>
    public Action ConnectCancelAction
    {
        // Each read returns a new delegate. It removes the connect dialog and then calls CloseAll,
        // which destroys this manager and all its windows.
        get
        {
            Action action = () =>
            {
                CommonUtilBase.DeleteConnectDialog();
                CloseAll();
            };

            return action;
        }
    }

    /// <summary>
    /// 閉じる時に登録したアクション呼び出し
    /// </summary>
    public event Action OnClose = () => { };

    /// <summary>
    /// 倉庫ウインドウマネージャを作成
    /// </summary>
    public static WarehouseWindowManager Create()
    {
        // The prefab is loaded from Resources and instantiated. Awake runs during Instantiate and
        // Start runs on a later frame, so the windows do not exist yet when this returns.
        var objLoad = Resources.Load("ItemDepoMenu/ItemDepoMenu");
        var obj = GameObject.Instantiate(objLoad) as GameObject;

        return obj.GetComponent<WarehouseWindowManager>();
    }

    /// <summary>
    /// 作成時に呼び出し
    /// </summary>
    private void Awake()
    {
        // IsClose is reset here and set only by CloseAll.
        IsClose = false;
        CreateSortDic();

        // This flag has to be set before CreateCategoryDic, which reads it to decide whether to
        // add the SORT_FILTER entry.
        m_useNewFilterSort = SortFilterUtil.IsEnableUseNewFilterSort(
            GameConstants.USE_NEW_SORT_FILTER_GARAGE);

        CreateCategoryDic();
        LoadText();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    private IEnumerator Start()
    {
        // CreateWindow has to run before LoadSortSetting, which writes into m_Deposit and m_Drawer
        // and skips any window that is still null.
        CreateWindow();

        // メインUIを非表示にする
        UIManager.MainUIVisible = false;

        LoadSortSetting();

        // Both Init coroutines run side by side, and the connect dialog stays up until both report
        // IsInit.
        this.StartCoroutine(m_Deposit.Init());
        this.StartCoroutine(m_Drawer.Init());
        CommonUtilBase.CreateConnectDialog();

        // Polls once per frame. If either window never sets IsInit, the dialog stays on screen.
        while (!m_Deposit.IsInit || !m_Drawer.IsInit)
        {
            yield return null;
        }
        CommonUtilBase.DeleteConnectDialog();
    }

    /// <summary>
    /// テキストのロード
    /// </summary>
    private void LoadText()
    {
        // The dictionary is keyed by the int value of TEXT_KEY, not by the enum itself.
        m_TextDict = new CompactDictionary<int, string>();
        
        int count = 0;
        // Seeds every key from 0 to the member count minus one with the same value. The indexer
        // assignments below then overwrite keys that already exist.
        foreach (var name in Enum.GetNames(typeof(TEXT_KEY)))
        {
            if(count >= Enum.GetNames(typeof(TEXT_KEY)).Length) { break; }

            m_TextDict.Add(count, Module.gwp<string>(4023305492u));
            count++;
        }

        // 倉庫テキスト
        m_TextDict[(int)TEXT_KEY.DPM_TITLE] = StringTable.GetStringTable(StringTable.TableData.STRING_1896);
        m_TextDict[(int)TEXT_KEY.DPM_CAT] = StringTable.GetStringTable(StringTable.TableData.STRING_1897);
        m_TextDict[(int)TEXT_KEY.DPM_ALL] = StringTable.GetStringTable(StringTable.TableData.STRING_1898);
        m_TextDict[(int)TEXT_KEY.DPM_USE] = StringTable.GetStringTable(StringTable.TableData.STRING_1899);
        m_TextDict[(int)TEXT_KEY.DPM_EQ] = StringTable.GetStringTable(StringTable.TableData.STRING_1900);
        // The weapon, armor and avatar labels use the same table entries on the deposit and drawer
        // sides, and CreateCategoryDic reuses several of them as well.
        m_TextDict[(int)TEXT_KEY.DPM_WEAPON] = StringTable.GetStringTable(StringTable.TableData.STRING_1917);
        m_TextDict[(int)TEXT_KEY.DPM_ARMOR] = StringTable.GetStringTable(StringTable.TableData.STRING_1918);
        m_TextDict[(int)TEXT_KEY.DPM_COLLECT] = StringTable.GetStringTable(StringTable.TableData.STRING_1901);
        m_TextDict[(int)TEXT_KEY.DPM_AVATAR_WEAPON] = StringTable.GetStringTable(StringTable.TableData.STRING_1915);
        m_TextDict[(int)TEXT_KEY.DPM_AVATAR_ARMOR] = StringTable.GetStringTable(StringTable.TableData.STRING_1916);
        m_TextDict[(int)TEXT_KEY.DPM_WEIGHT] = StringTable.GetStringTable(StringTable.TableData.STRING_1902);
        m_TextDict[(int)TEXT_KEY.DPM_FRAME] = StringTable.GetStringTable(StringTable.TableData.STRING_1903);

        // The DPMD_NO_DEP text comes from the same entry that DepositTask shows on Failure when
        // the item's isDeposit is 0.
        m_TextDict[(int)TEXT_KEY.DPMD_TITLE] = StringTable.GetStringTable(StringTable.TableData.STRING_1905);
        m_TextDict[(int)TEXT_KEY.DPMD_NO_DEP] = StringTable.GetStringTable(StringTable.TableData.STRING_1906);


        // 倉庫から出す側のテキスト
        m_TextDict[(int)TEXT_KEY.DRM_TITLE] = StringTable.GetStringTable(StringTable.TableData.STRING_1908);
        m_TextDict[(int)TEXT_KEY.DRM_CAT] = StringTable.GetStringTable(StringTable.TableData.STRING_1909);
        m_TextDict[(int)TEXT_KEY.DRM_ALL] = StringTable.GetStringTable(StringTable.TableData.STRING_1910);
        m_TextDict[(int)TEXT_KEY.DRM_USE] = StringTable.GetStringTable(StringTable.TableData.STRING_1911);
        m_TextDict[(int)TEXT_KEY.DRM_EQ] = StringTable.GetStringTable(StringTable.TableData.STRING_1912);
        m_TextDict[(int)TEXT_KEY.DRM_WEAPON] = StringTable.GetStringTable(StringTable.TableData.STRING_1917);
        m_TextDict[(int)TEXT_KEY.DRM_ARMOR] = StringTable.GetStringTable(StringTable.TableData.STRING_1918);
        m_TextDict[(int)TEXT_KEY.DRM_COLLECT] = StringTable.GetStringTable(StringTable.TableData.STRING_1913);
        m_TextDict[(int)TEXT_KEY.DRM_AVATAR_WEAPON] = StringTable.GetStringTable(StringTable.TableData.STRING_1915);
        m_TextDict[(int)TEXT_KEY.DRM_AVATAR_ARMOR] = StringTable.GetStringTable(StringTable.TableData.STRING_1916);
        m_TextDict[(int)TEXT_KEY.DRM_FRAME] = StringTable.GetStringTable(StringTable.TableData.STRING_1914);


        // 倉庫に入れるテキスト
        m_TextDict[(int)TEXT_KEY.DPC_TITLE] = StringTable.GetStringTable(StringTable.TableData.STRING_1924);
        m_TextDict[(int)TEXT_KEY.DPC_COUNT] = StringTable.GetStringTable(StringTable.TableData.STRING_1925);
        m_TextDict[(int)TEXT_KEY.DPC_OK] = StringTable.GetStringTable(StringTable.TableData.STRING_1926);

        // DPCD texts title and fill the result dialog in DepositTask. The success text is a format
        // string that takes the item name as {0} and the count as {1}.
        m_TextDict[(int)TEXT_KEY.DPCD_TITLE] = StringTable.GetStringTable(StringTable.TableData.STRING_1928);
        m_TextDict[(int)TEXT_KEY.DPCD_SUCCESS_MSG] = StringTable.GetStringTable(StringTable.TableData.STRING_1929);
        m_TextDict[(int)TEXT_KEY.DPCD_FULL_MSG] = StringTable.GetStringTable(StringTable.TableData.STRING_1930);
        m_TextDict[(int)TEXT_KEY.DPCD_FAIL_MSG] = StringTable.GetStringTable(StringTable.TableData.STRING_1931);

        // 倉庫から出すテキスト
        m_TextDict[(int)TEXT_KEY.DRC_TITLE] = StringTable.GetStringTable(StringTable.TableData.STRING_1932);
        m_TextDict[(int)TEXT_KEY.DRC_COUNT] = StringTable.GetStringTable(StringTable.TableData.STRING_1933);
        m_TextDict[(int)TEXT_KEY.DRC_OK] = StringTable.GetStringTable(StringTable.TableData.STRING_1934);

        // DRCD texts are used by DrawerTask. The success text is formatted with the same {0} name
        // and {1} count arguments.
        m_TextDict[(int)TEXT_KEY.DRCD_TITLE] = StringTable.GetStringTable(StringTable.TableData.STRING_1936);
        m_TextDict[(int)TEXT_KEY.DRCD_SUCCESS_MSG] = StringTable.GetStringTable(StringTable.TableData.STRING_1937);
        m_TextDict[(int)TEXT_KEY.DRCD_STACKOVER_MSG] = StringTable.GetStringTable(StringTable.TableData.STRING_1938);
        m_TextDict[(int)TEXT_KEY.DRCD_FULL_MSG] = StringTable.GetStringTable(StringTable.TableData.STRING_1939);

        // ツールチップ
        m_TextDict[(int)TEXT_KEY.ITD_EQ_CAN_SEX] = StringTable.GetStringTable(StringTable.TableData.STRING_233);
        m_TextDict[(int)TEXT_KEY.ITD_EQ_CAN_LV] = StringTable.GetStringTable(StringTable.TableData.STRING_232);
        m_TextDict[(int)TEXT_KEY.ITD_EQ_CAN_JOB] = StringTable.GetStringTable(StringTable.TableData.STRING_231);
        m_TextDict[(int)TEXT_KEY.ITD_KIND] = StringTable.GetStringTable(StringTable.TableData.STRING_219);
        m_TextDict[(int)TEXT_KEY.ITD_WEAPON] = StringTable.GetStringTable(StringTable.TableData.STRING_220);
        m_TextDict[(int)TEXT_KEY.ITD_ARMOR] = StringTable.GetStringTable(StringTable.TableData.STRING_221);
        m_TextDict[(int)TEXT_KEY.ITD_HEAD] = StringTable.GetStringTable(StringTable.TableData.STRING_227);
        m_TextDict[(int)TEXT_KEY.ITD_TOPS] = StringTable.GetStringTable(StringTable.TableData.STRING_229);
        m_TextDict[(int)TEXT_KEY.ITD_BOTTOMS] = StringTable.GetStringTable(StringTable.TableData.STRING_228);
        m_TextDict[(int)TEXT_KEY.ITD_ACCESSARY] = StringTable.GetStringTable(StringTable.TableData.STRING_230);
        m_TextDict[(int)TEXT_KEY.ITD_USE] = StringTable.GetStringTable(StringTable.TableData.STRING_224);
        m_TextDict[(int)TEXT_KEY.ITD_COLLECT] = StringTable.GetStringTable(StringTable.TableData.STRING_225);
        m_TextDict[(int)TEXT_KEY.ITD_QUEST] = StringTable.GetStringTable(StringTable.TableData.STRING_226);
        m_TextDict[(int)TEXT_KEY.ITD_AVATAR_WEAPON] = StringTable.GetStringTable(StringTable.TableData.STRING_222);
        m_TextDict[(int)TEXT_KEY.ITD_AVATAR_ARMOR] = StringTable.GetStringTable(StringTable.TableData.STRING_223);
        m_TextDict[(int)TEXT_KEY.ITD_MAN] = StringTable.GetStringTable(StringTable.TableData.STRING_234);
        m_TextDict[(int)TEXT_KEY.ITD_WOMAN] = StringTable.GetStringTable(StringTable.TableData.STRING_235);
        m_TextDict[(int)TEXT_KEY.ITD_MAX_STACK] = StringTable.GetStringTable(StringTable.TableData.STRING_237);
        m_TextDict[(int)TEXT_KEY.ITD_WEIGHT] = StringTable.GetStringTable(StringTable.TableData.STRING_236);
        m_TextDict[(int)TEXT_KEY.ITD_EXP] = StringTable.GetStringTable(StringTable.TableData.STRING_1612);
        m_TextDict[(int)TEXT_KEY.ITD_MAX_LV] = StringTable.GetStringTable(StringTable.TableData.STRING_1613);

        // 共通
        m_TextDict[(int)TEXT_KEY.BAR_ITEM_NONE] = StringTable.GetStringTable(StringTable.TableData.STRING_1907);

        // Shared button labels for the dialogs.
        m_TextDict[(int)TEXT_KEY.OK] = StringTable.GetStringTable(StringTable.TableData.STRING_10);
        m_TextDict[(int)TEXT_KEY.CANCEL] = StringTable.GetStringTable(StringTable.TableData.STRING_1927);
        m_TextDict[(int)TEXT_KEY.CLOSE] = StringTable.GetStringTable(StringTable.TableData.STRING_1904);
    }

    /// <summary>
    /// カテゴリ切り替え用の辞書を作成(コード短縮用)
    /// </summary>
    private void CreateCategoryDic()
    {
        // GetCategoryNameList builds the category choices from this dictionary's values, and
        // GetCategoryKind turns a chosen text back into its kind. Each kind here has a distinct
        // table entry, so that reverse lookup is unambiguous.
        m_CatNameDic = new CompactDictionary<ItemKind, string>();
        if (m_useNewFilterSort)
        {
            m_CatNameDic.Add(ItemKind.SORT_FILTER, StringTable.GetStringTable(StringTable.TableData.STRING_4589));
        }
        m_CatNameDic.Add(ItemKind.ALL, StringTable.GetStringTable(StringTable.TableData.STRING_1910));
        m_CatNameDic.Add(ItemKind.USE, StringTable.GetStringTable(StringTable.TableData.STRING_224));
        m_CatNameDic.Add(ItemKind.WEAPON, StringTable.GetStringTable(StringTable.TableData.STRING_220));
        m_CatNameDic.Add(ItemKind.CLOTH, StringTable.GetStringTable(StringTable.TableData.STRING_221));
        m_CatNameDic.Add(ItemKind.COLLECT, StringTable.GetStringTable(StringTable.TableData.STRING_225));
        m_CatNameDic.Add(ItemKind.AVA_WEAPON, StringTable.GetStringTable(StringTable.TableData.STRING_222));
        m_CatNameDic.Add(ItemKind.AVA_CLOTH, StringTable.GetStringTable(StringTable.TableData.STRING_223));
    }

    /// <summary>
    /// ソート切り替え用の辞書を作成(コード短縮用)
    /// </summary>
    private void CreateSortDic()
    {
        // Three sort kinds get names here. GetSortName falls back to the first stored value, and
        // GetSortKind falls back to OLDER.
        m_SortNameDic = new CompactDictionary<SortFilterUtil.SortKind, string>();
        m_SortNameDic.Add(SortFilterUtil.SortKind.OLDER, StringTable.GetStringTable(StringTable.TableData.STRING_4595)); //取得日
        m_SortNameDic.Add(SortFilterUtil.SortKind.CATEGORY, StringTable.GetStringTable(StringTable.TableData.STRING_4596));//カテゴリ
        m_SortNameDic.Add(SortFilterUtil.SortKind.ALPHABET_ASC, StringTable.GetStringTable(StringTable.TableData.STRING_4597));//名前順
    }
    /// <summary>
    /// ウィンドウ作成
    /// </summary>
    private void CreateWindow()
    {
        // Each list window is created through its own factory. The count windows are built as UI
        // objects from names stored in Module.
        m_Deposit = WarehouseDepositWindow.Create();
        m_Drawer = WarehouseDrawerWindow.Create();

        m_DepositCountObj = CommonApiBase.CreateUi(Module.gwn<string>(3801310531u), Module.gwp<string>(249979866u), true);
        m_DepositCountCom = m_DepositCountObj.GetComponent<WarehouseDepositCountWindow>();

        m_DrawerCountObj = CommonApiBase.CreateUi(Module.gwo<string>(1190965769u), Module.gwo<string>(199467399u), true);
        m_DrawerCountCom = m_DrawerCountObj.GetComponent<WarehouseDrawerCountWindow>();

        // The back-references let the child windows call this manager's tasks, texts and lookup
        // methods.
        m_DepositCountCom.Manager = this;
        m_DrawerCountCom.Manager = this;

        m_Deposit.Manager = this;
        m_Drawer.Manager = this;

        // 数量表示ウインドウは閉じている状態で待機
        CommonUtilBase.SetActiveRecursively(m_DepositCountObj, false);
        CommonUtilBase.SetActiveRecursively(m_DrawerCountObj, false);
        // The deposit count window sits to the right of the deposit list by half the x scale of a
        // named child, and the drawer one sits to the left. Example: a list at x -300 with a child
        // scale of 200 puts the deposit count window at -200. These values are recomputed in
        // ChangeToDeposit and ChangeToDrawer.
        m_DespoitCountPosX = m_Deposit.transform.localPosition.x +
            m_DepositCountObj.transform.Find(Module.gwm<string>(3833900909u)).localScale.x / 2;
        m_DrawerCountPosX = m_Drawer.transform.localPosition.x -
            m_DrawerCountObj.transform.Find(Module.gwm<string>(3833900909u)).localScale.x / 2;

        // The count-only window starts inactive and is exposed to other code through
        // CountOnlyWindow.
        m_countOnly = WarehouseCountOnlyWindow.Create();
        m_countOnly.gameObject.SetActive(false);
        m_countOnly.Manager = this;

        // Must come last, because the focus list is collected from both list windows created
        // above.
        SetFocus();
    }

    /// <summary>
    /// 全ウインドウを閉じる
    /// </summary>
    public void CloseAll()
    {
        // メインUIを表示に戻す
        UIManager.MainUIVisible = true;

        // IsClose and OnClose happen before any Destroy call, so subscribers still see live
        // windows. OnClose starts with an empty handler, so calling it with no subscribers does
        // not throw.
        IsClose = true;
        OnClose();

        //生成したウインドウ削除
        Destroy(m_Deposit.gameObject);
        Destroy(m_Drawer.gameObject);
        Destroy(m_countOnly.gameObject);

        Destroy(m_DepositCountObj);
        Destroy(m_DrawerCountObj);

        // Saves the sort kind each list window currently has selected, so the next screen restores
        // it in LoadSortSetting.
        SaveSortSetting();

        //担ぎなおし再取得

        ShortCutManager.m_inst.AllItemUpdate(m_Deposit.BagItemList, m_Deposit.EquipInfo);

        // The manager's own object is destroyed last, after every window it created.
        Destroy(gameObject);
    }

    /// <summary>
    /// 倉庫に入れるタスク
    /// </summary>
    public IEnumerator DepositTask(InventoryListResponsePacket.Bag item, ItemElement ele, int itemCount)
    {
        // Flow: show the connect dialog, wait for the move request, show a modal OK dialog with
        // the result, wait until it closes, then return to the lists with a reload.
        GameObject okWindowObj;
        OKWindow okScript;

        // Starts as ConnectionError, so if the callback never assigns a result, that case is the
        // one handled.
        ServerApiResult result = ServerApiResult.ConnectionError;

        CommonUtilBase.CreateConnectDialog();
        // The callback only records the server result, and the switch below interprets it once the
        // request has finished.
        yield return CommonApi.MoveToGarageStart(
            (ServerApiResult obj) =>
            {
                result = obj;
            },
            item.itemUniqueNo, itemCount);
        CommonUtilBase.DeleteConnectDialog();

        // The modal dialog is created for every result. On success it may be hidden right away,
        // which ends the wait loop below.
        okWindowObj = CommonApiBase.CreateUi(Module.gwl<string>(2852783885u), Module.gwo<string>(2068003013u));
        okScript = okWindowObj.AddComponent<OKWindow>();
        okScript.SetModal();

        switch (result)
        {
            // Example: moving 3 of an item formats the name and 3 into the message, and the quest
            // panel gets -3 for that item number because the items leave the bag. Without the
            // detail view open, a gain-item popup is shown and the OK dialog is deactivated.
            case ServerApiResult.Success:
                string successMsg = string.Format(m_TextDict[(int)TEXT_KEY.DPCD_SUCCESS_MSG], ele.jpName, itemCount);
                okScript.SetText(m_TextDict[(int)TEXT_KEY.DPCD_TITLE], successMsg);
                QuestInfoPanelManager.Instance.SetTargetItemInfo(ele.itemNo, -itemCount);
                QuestInfoPanelManager.Instance.UpdateLabelText();
                if (!IsOpenDetail)
                {
                    GainItemWindow.ShowGainItemWindow(successMsg, false);
                    okScript.gameObject.SetActive(false);
                }
                break;
            case ServerApiResult.Failure:
                // On Failure the text depends on ele.isDeposit: a value of 0 picks the no-deposit
                // text, and anything else picks the general failure text.
                okScript.SetText(m_TextDict[(int)TEXT_KEY.DPCD_TITLE], ele.isDeposit == 0
                    ? StringTable.GetStringTable(StringTable.TableData.STRING_1906)
                    : StringTable.GetStringTable(StringTable.TableData.STRING_1931));
                break;
            case ServerApiResult.StorageFull:
                okScript.SetText(m_TextDict[(int)TEXT_KEY.DPCD_TITLE], m_TextDict[(int)TEXT_KEY.DPCD_FULL_MSG]);
                break;
            case ServerApiResult.NotExistReqCountItem:
                okScript.SetText(m_TextDict[(int)TEXT_KEY.DPCD_TITLE], m_TextDict[(int)TEXT_KEY.DPCD_FAIL_MSG]);
                break;
            case ServerApiResult.ConnectionError:
                okScript.SetText(m_TextDict[(int)TEXT_KEY.DPCD_TITLE], m_TextDict[(int)TEXT_KEY.DRCD_STACKOVER_MSG]);
                break;
            default:
                okScript.SetText(m_TextDict[(int)TEXT_KEY.DPCD_TITLE], m_TextDict[(int)TEXT_KEY.DPCD_FAIL_MSG]);
                break;
        }

        // OKウィンドウが閉じられるまで待機
        while (okWindowObj.activeSelf)
        {
            yield return null;
        }

        // メインウィンドウに戻す
        DestroyImmediate(okWindowObj);
        GameSystem.inst.StartCoroutine(ChangeToMain(true));
    }

    /// <summary>
    /// 倉庫から出すタスク
    /// </summary>
    public IEnumerator DrawerTask(InventoryListResponsePacket.Bag item, ItemElement ele, int itemCount)
    {
        GameObject okWindowObj;
        OKWindow okScript;

        // Same flow as DepositTask. Here the quest panel gets +itemCount, and on success the OK
        // dialog is shown only while the detail view is open.
        ServerApiResult result = ServerApiResult.ConnectionError;

        CommonUtilBase.CreateConnectDialog();
        yield return CommonApi.MoveFromGarageStart(
            (ServerApiResult obj) =>
            {
                result = obj;
            },
            item.itemUniqueNo, itemCount);
        CommonUtilBase.DeleteConnectDialog();

        okWindowObj = CommonApiBase.CreateUi(Module.gwo<string>(1190965769u), Module.gwn<string>(423081103u));
        okScript = okWindowObj.AddComponent<OKWindow>();
        okScript.SetModal();

        switch (result)
        {
            case ServerApiResult.Success:
                string successMsg = string.Format(m_TextDict[(int)TEXT_KEY.DRCD_SUCCESS_MSG], ele.jpName, itemCount);
                QuestInfoPanelManager.Instance.SetTargetItemInfo(ele.itemNo, itemCount);
                QuestInfoPanelManager.Instance.UpdateLabelText();
                if (IsOpenDetail)
                {
                    okScript.SetText(m_TextDict[(int)TEXT_KEY.DRCD_TITLE], successMsg);
                }
                else
                {
                    GainItemWindow.ShowGainItemWindow(successMsg, false);
                    okScript.gameObject.SetActive(false);
                }
                // 全数取り出した場合のみ取り出したアイテムの番号を保持
                m_Drawer.drawerUniqueID = item.itemCount == itemCount ? item.itemUniqueNo : -1;
                break;
            case ServerApiResult.ItemStackOver:
                okScript.SetText(m_TextDict[(int)TEXT_KEY.DRCD_TITLE], m_TextDict[(int)TEXT_KEY.DRCD_STACKOVER_MSG]);  // スタックオーバーメッセージ
                break;
            // A full storage and a full inventory both show the same full message.
            case ServerApiResult.StorageFull:
            case ServerApiResult.InventoryFull:
                okScript.SetText(m_TextDict[(int)TEXT_KEY.DRCD_TITLE], m_TextDict[(int)TEXT_KEY.DRCD_FULL_MSG]);
                break;
            case ServerApiResult.ConnectionError:
                okScript.SetText(m_TextDict[(int)TEXT_KEY.DRCD_TITLE], m_TextDict[(int)TEXT_KEY.DRCD_STACKOVER_MSG]);
                break;
        }

        // OKウィンドウが閉じられるまで待機
        while (okWindowObj.activeSelf)
        {
            yield return null;
        }

        // メインウィンドウに戻す
        DestroyImmediate(okWindowObj);
        GameSystem.inst.StartCoroutine(ChangeToMain(true));
    }

    /// <summary>
    /// 数量入力.倉庫入れる.ウィンドウに切り替え
    /// </summary>
    public void ChangeToDeposit(InventoryListResponsePacket.Bag in_Item)
    {
        // Hides both list windows and then places the deposit count window from the deposit list's
        // x. Init runs before SetPos, and the window is activated last.
        Vector3 pos = default(Vector3);

        this.m_Deposit.gameObject.SetActive(false);
        this.m_Drawer.gameObject.SetActive(false);

        this.m_DespoitCountPosX = m_Deposit.transform.localPosition.x +
            m_DepositCountObj.transform.Find(Module.gwn<string>(1987868851u)).localScale.x / 2;

        pos = new Vector3(m_DespoitCountPosX, this.m_DepositCountObj.transform.localPosition.y);

        m_DepositCountCom.Init(in_Item);

        m_DepositCountCom.SetPos(pos);
        this.m_DepositCountObj.SetActive(true);
    }

    /// <summary>
    /// 数量入力.倉庫出す.ウィンドウに切り替え
    /// </summary>
    public void ChangeToDrawer(InventoryListResponsePacket.Bag in_Item, ref InventoryListResponsePacket.Bag[] bag)
    {
        // Here the window is activated and positioned before Init. The bag array is passed by ref,
        // so Init can replace the caller's array.
        Vector3 pos = default(Vector3);
        
        this.m_Drawer.gameObject.SetActive(false);
        this.m_Deposit.gameObject.SetActive(false);
        
        this.m_DrawerCountPosX = this.m_Drawer.gameObject.transform.localPosition.x -
            m_DrawerCountObj.transform.Find(Module.gwo<string>(2246534553u)).localScale.x / 2;
        
        pos = new Vector3(m_DrawerCountPosX, this.m_DrawerCountObj.transform.localPosition.y);
        
        this.m_DrawerCountObj.SetActive(true);
        m_DrawerCountCom.SetPos(pos);

        this.m_DrawerCountCom.Init(in_Item, ref bag);
    }

    /// <summary>
    /// 数量入力.倉庫(入れる、出す).ウィンドウからメインに切り替え
    /// </summary>
    public IEnumerator ChangeToMain(bool isInit)
    {
        // If the deposit count window is not active, the drawer count window is assumed to be the
        // open one. Both list windows are shown again in either branch.
        if (this.m_DepositCountObj.activeSelf)
        {
            this.m_DepositCountObj.SetActive(false);
            this.m_Deposit.gameObject.SetActive(true);
            this.m_Drawer.gameObject.SetActive(true);
        }
        else
        {
            this.m_DrawerCountObj.SetActive(false);
            this.m_Drawer.gameObject.SetActive(true);
            this.m_Deposit.gameObject.SetActive(true);
        }

        // With isInit true, both lists reload behind the connect dialog. Both result tasks always
        // pass true.
        if (isInit)
        {
            CommonUtilBase.CreateConnectDialog();
            this.StartCoroutine(m_Drawer.Init());
            this.StartCoroutine(m_Deposit.Init());
            
            while (!m_Deposit.IsInit || !m_Drawer.IsInit)
            {
                yield return null;
            }
            CommonUtilBase.DeleteConnectDialog();
        }

        // Cleared only after the lists are visible again and, when reloading, after both report
        // IsInit.
        this.isClickBarTask = false;
    }

    /// <summary>
    /// メインウィンドウのアクティブ状態を切り替える
    /// </summary>
    /// <param name="active">アクティブの値</param>
    public void SetMainActive(bool active)
    {
        // Shows or hides both list windows together, leaving the count windows as they are.
        this.m_Deposit.gameObject.SetActive(active);
        this.m_Drawer.gameObject.SetActive(active);
    }

    /// <summary>
    /// フィルタリストの作成
    /// </summary>
    /// <param name="itemDic">選択情報の辞書</param>
    /// <param name="sortFilterSettings">ソートフィルタ設定</param>
    /// <returns>フィルタされたアイテムのリスト</returns>
    public List<InventoryListResponsePacket.Bag> CreateFilterList(
        CompactDictionary<ItemKind, List<InventoryListResponsePacket.Bag>> itemDic, ItemSortFilterWindow.SortFilterSettings sortFilterSettings)
    {
        // Only itemDic[ItemKind.ALL] is read. Each bag is wrapped in a SortItemInfo with its
        // index, element and the bag itself as metaData, and ExecFilterSort then filters and
        // orders that list in place through ref.
        List<InventoryListResponsePacket.Bag> ans;
        List<SortFilterUtil.SortItemInfo> result = new List<SortFilterUtil.SortItemInfo>();

        foreach (var item in itemDic[ItemKind.ALL])
        {
            result.Add(new SortFilterUtil.SortItemInfo(item.index, item.itemElement, item));
        }

        // 種別にかかわらずフィルター付きソートを実行
        // ソート
        SortFilterUtil.ExecFilterSort(ref result, sortFilterSettings);

        // 元のノードに戻す
        ans = new List<InventoryListResponsePacket.Bag>();
        foreach (var info in result)
        {
            // The as-cast to a nullable Bag gives null when metaData is not a boxed Bag, and such
            // entries are left out of the result.
            InventoryListResponsePacket.Bag? bag = info.metaData as InventoryListResponsePacket.Bag?;
            if(bag != null)
            {
                ans.Add((InventoryListResponsePacket.Bag)bag);
            }
        }

        return ans;
    }

    /// <summary>
    /// 倉庫ウインドウ.カテゴリ切り替えに必要なカテゴリ名一覧を返します
    /// </summary>
    /// <returns>カテゴリ名一覧</returns>
    public List<string> GetCategoryNameList()
    {
        // Returns a new list of the category texts, so callers can change it without touching the
        // dictionary.
        List<string> ans = new List<string>();

        foreach (string value in m_CatNameDic.Values)
        {
            ans.Add(value);
        }

        return ans;
    }

    /// <summary>
    /// 倉庫ウインドウ.カテゴリ切り替えより、
    /// 対応する種別名を返します
    /// </summary>
    /// <returns>種別名</returns>
    public ItemKind GetCategoryKind(string categoryName)
    {
        // Linear search by displayed text. A text that matches no category gives ALL.
        foreach (var info in m_CatNameDic)
        {
            if (info.Value == categoryName)
            {
                return info.Key;
            }
        }
        // なにもないので全を返しておく
        return ItemKind.ALL;
    }

    /// <summary>
    /// 倉庫ウインドウ.ソート切り替えに必要なカテゴリ名一覧を返します
    /// </summary>
    /// <returns>カテゴリ名一覧</returns>
    public List<string> GetSortNameList()
    {
        // Returns a new list of the three sort names taken from the dictionary's values.
        List<string> ans = new List<string>();

        foreach (var value in m_SortNameDic.Values)
        {
            ans.Add(value);
        }

        return ans;
    }

    /// <summary>
    /// 倉庫ウインドウ.ソート切り替えより、
    /// 対応する種別名を返します
    /// </summary>
    /// <returns>種別名</returns>
    public SortFilterUtil.SortKind GetSortKind(string sortName)
    {
        // A name that matches no entry gives OLDER.
        foreach (var info in m_SortNameDic)
        {
            if (info.Value == sortName)
            {
                return info.Key;
            }
        }
        // なにもないので取得日をかえす
        return SortFilterUtil.SortKind.OLDER;
    }

    /// <summary>
    /// 倉庫ウインドウ.ソート種別名を返します
    /// </summary>
    /// <param name="kind">種別</param>
    /// <returns>種別名</returns>
    public string GetSortName(SortFilterUtil.SortKind kind)
    {
        // The dictionary always holds three entries, so the First fallback always has a value to
        // return.
        foreach (var info in m_SortNameDic)
        {
            if (info.Key == kind)
            {
                return info.Value;
            }
        }
        // なにもないので1つ目をかえす
        return m_SortNameDic.Values.First();
    }

    /// <summary>
    /// ソート種別の設定読み込み
    /// </summary>
    private void LoadSortSetting()
    {
        // The stored int is cast straight to SortKind. When no key has been saved yet, the default
        // of 0 is used.
        if(m_Deposit != null)
        {
            m_Deposit.SelectSortKind = (SortFilterUtil.SortKind)PlayerPrefs.GetInt(SORT_SETTING_DEPOSIT_KEY, 0);
        }
        if(m_Drawer != null)
        {
            m_Drawer.SelectSortKind = (SortFilterUtil.SortKind)PlayerPrefs.GetInt(SORT_SETTING_DRAWER_KEY, 0);
        }
    }

    /// <summary>
    /// ソート種別の設定保存
    /// </summary>
    private void SaveSortSetting()
    {
        // Runs from CloseAll. The null checks skip any window that was never created.
        if (m_Deposit != null)
        {
            PlayerPrefs.SetInt(SORT_SETTING_DEPOSIT_KEY, (int)m_Deposit.SelectSortKind);
        }
        if (m_Drawer != null)
        {
            PlayerPrefs.SetInt(SORT_SETTING_DRAWER_KEY, (int)m_Drawer.SelectSortKind);
        }
    }

    /// <summary>
    /// ウインドウのフォーカス設定
    /// </summary>
    private void SetFocus()
    {
        // Focus runs in click mode over the deposit objects followed by the drawer objects, and
        // starts on the deposit window.
        m_MainFocusCom = UIFocusableComponent.CreateAndSetFocus(
            GetMainFocusObjList().ToArray(), UIFocusableComponent.OperationMode.CLICK, m_Deposit.gameObject);

        // Each list window is linked to the other through the shared focus component, so focus can
        // move between the two lists.
        m_Deposit.AddLinkEle(m_MainFocusCom, m_Drawer);
        m_Drawer.AddLinkEle(m_MainFocusCom, m_Deposit);
    }

    /// <summary>
    /// メインのフォーカス対象となるオブジェクトリストを取得
    /// </summary>
    /// <returns></returns>
    private List<GameObject> GetMainFocusObjList()
    {
        // Deposit objects come first, which sets the order the focus component receives them in.
        List<GameObject> ans = new List<GameObject>();

        ans.AddRange(m_Deposit.GetFocusObjList());
        ans.AddRange(m_Drawer.GetFocusObjList());
        return ans;
    }
    /// <summary>
    /// ウインドウのフォーカス再登録
    /// </summary>
    public void UpdateFocusList()
    {
        // Re-collects both windows' focus objects and hands them to the existing focus component,
        // which is needed whenever their contents change.
        m_MainFocusCom.SetParts(GetMainFocusObjList(), true);
    }
}
