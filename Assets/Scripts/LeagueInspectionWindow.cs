/*
 * Shows a paged list of league PvP rooms that can be spectated, with ten reusable bars per page.
 * Create instantiates the panel and stores a result callback, and Start runs Init. Init builds the
 * bar pool, fetches the room list and fills the first page, then sets up focus navigation. Each
 * page fill hides every bar and fills the page's bars in parallel coroutines, which take turns on
 * each API call through shared flags and reuse a one-minute per-character status cache. Picking a
 * bar checks the room again and asks for confirmation; accepting records the entry and closes the
 * panel with true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// リーグ観戦一覧
/// </summary>
public class LeagueInspectionWindow : UiPanelControl
{
    [SerializeField]
    private UILabel m_titleLabel;

    [SerializeField]
    private UILabel m_descLabel;

    [SerializeField]
    private UILabel m_closeButtonLabel;

    [SerializeField]
    private UILabel m_updateButtonLabel;

    [SerializeField]
    private ScrollBarPanel m_scrollBarPanel;

    [SerializeField]
    private BarPageControl m_barPageCtrl;

    [SerializeField]
    GameObject m_closeButton;

    [SerializeField]
    GameObject m_updateButton;

    /// <summary>
    /// 部屋情報
    /// </summary>
    List<LeagueInspectionBar> m_roomBarList;

    /// <summary>
    /// 情報リスト
    /// </summary>
    List<LeagueUtil.LeagueInspectionInfo> m_roomInfoList;

    /// <summary>
    /// リーグの状態キャッシュ
    /// </summary>
    private class LeagueStatusCacheInfo
    {
        /// <summary>
        /// character_no identifies the entry, and getTime is compared with DateTime.Now to decide
        /// whether the stored status and result can be reused.
        /// </summary>
        public int character_no;
        public LeagueStatusGetResponse leagueStatus;
        public LeagueResultGetResponse leagueResult;
        public System.DateTime getTime;
    }
    /// <summary>
    /// Shared by all bar-fill coroutines; an existing entry for a character is overwritten in
    /// place, otherwise a new entry is appended.
    /// </summary>
    List<LeagueStatusCacheInfo> m_leagueStatusCacheList;

    /// <summary> バナー表示数 </summary>
    readonly int PAGE_MAX_BAR = 10;

    /// <summary> 戻るキーを有効にするか</summary>
    private bool m_isBackKey;

    /// <summary> 情報を更新中かどうか</summary>
    private bool m_isUpdateRoomInfo;

    /// <summary>
    /// Stays null until SetFocus runs after the first list load, so AddFocusEle does nothing during
    /// the initial page fill.
    /// </summary>
    UIFocusableComponent m_FocusCom;

    /// <summary>
    /// Receives true when the player chose to spectate and false for an ordinary close; see
    /// CloseWindow.
    /// </summary>
    private System.Action<bool> m_result;

    /// <summary>
    /// プレファブを生成してScriptを取得
    /// </summary>
    public static LeagueInspectionWindow Create(System.Action<bool> result)
    {
        // The result callback is stored and called when the window closes.
        var ui = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.gwl<string>(2856055533u)).GetComponent<LeagueInspectionWindow>();
        // Set right after instantiation, before Start runs Init, so a close can always reach the
        // caller.
        ui.m_result = result;
        return ui;
    }

    protected override void Awake()
    {
        base.Awake();

        //閉じるボタンの子はアイコン
        m_closeButton.AddComponent<UiComponentControl>().panelControll = this;

        m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData.LEAGUE_INSPECTION_TITLE);
        m_descLabel.text = StringTable.GetStringTable(StringTable.TableData.LEAGUE_INSPECTION_DETAIL);
        m_closeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CLOSE);
        m_updateButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.LEAGUE_INSPECTION_UPDATE);

        // Created in Awake so they exist before Start runs Init and before any page or focus code
        // reads them.
        m_roomBarList = new List<LeagueInspectionBar>();
        m_roomInfoList = new List<LeagueUtil.LeagueInspectionInfo>();
        m_leagueStatusCacheList = new List<LeagueStatusCacheInfo>();

        m_isBackKey = true;

        // The page control calls back here when the player changes page, which refills the bars
        // for that page.
        m_barPageCtrl.UpdateFunc = UpdatePage;
    }

    void Start()
    {
        StartCoroutine(Init());
    }

    void Update()
    {

    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <returns></returns>
    public IEnumerator Init()
    {
        // Must run before the room fetch, because UpdatePageTask indexes m_roomBarList from 0 to
        // PAGE_MAX_BAR - 1.
        CreateBar();

        yield return CommonUtilBase.StartCoroutine(UpdateLeagueRoomInfo());

        // Runs after the first page is filled, so AddFocusEle can see which bars are active.
        SetFocus();
    }

    /// <summary>
    /// リーグのルーム一覧を受信
    /// </summary>
    public IEnumerator UpdateLeagueRoomInfo()
    {
        // Stops re-entry, so pressing update again while a fetch is running returns at once.
        if (m_isUpdateRoomInfo)
            yield break;

        m_isUpdateRoomInfo = true;

        CommonUtilBase.CreateConnectDialog();

        m_isBackKey = false; //即閉じられないように

        //全バーを非表示にしておく
        foreach(var bar in m_roomBarList)
        {
            bar.gameObject.SetActive(false);
        }

        m_roomInfoList.Clear();

        // The callback keeps rooms with current_join of 2 or more; a room with one joined player
        // is not listed.
        yield return CommonApi.LeagueListRoomForInspectStart((reserve_map_uid, infoS) =>
        {
            foreach(var info in infoS)
            {
                //二人対戦がまだ開始されていない且つ 一人以上いる リーグ部屋は一覧に表示しない
                if( info.current_join >= 2 ) {
                    var roomInfo = new LeagueUtil.LeagueInspectionInfo();

                    roomInfo.roomInfo = info;

                    m_roomInfoList.Add(roomInfo);
                }
            }
        });

        CommonUtilBase.DeleteConnectDialog();

        //ページ制御の再計算
        m_barPageCtrl.CalcMaxPage(m_roomInfoList.Count, PAGE_MAX_BAR);
        // Every refresh goes back to the first page, whatever page was shown before.
        m_barPageCtrl.NowPage = 1;

        // Waits until the page is filled before the back key works again and another refresh is
        // allowed.
        yield return UpdatePageTask(1);

        m_isBackKey = true;
        m_isUpdateRoomInfo = false;
    }

    /// <summary>
    /// ボタンやスレートがクリックされた時
    /// component = クリック時のGameObject
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        StartCoroutine(ClickTask(component));
    }

    IEnumerator ClickTask(GameObject component)
    {
        string componentName = component.name;

        // Matches the clicked child's name against the close and update button names. Any other
        // name falls through to the bar case.
        if (componentName == Module.gwp<string>(1957040224u))
        {
            //閉じる
            CloseWindow(false);
        }
        else if (componentName == Module.gwn<string>(497320334u))
        {
            //一覧を更新
            yield return CommonUtilBase.StartCoroutine(UpdateLeagueRoomInfo());
        }
        else
        {
            //観戦情報を取得して確認ウィンドウを表示する
            LeagueInspectionBar bar = component.GetComponent<LeagueInspectionBar>();
            // Clicked children that have no LeagueInspectionBar are ignored.
            if (bar != null)
            {
                yield return CommonUtilBase.StartCoroutine(InspectBarTask(bar));
            }
        }
    }

    /// <summary>
    /// UIバックキーのアクションを定義
    /// </summary>
    public override void OnBackKey()
    {
        if (m_isBackKey)
        {
            CloseWindow(false);
        }
    }


    /// <summary>
    /// 閉じる
    /// </summary>
    /// <param name="isBattle">バトル呼び出しかどうか</param>
    private void CloseWindow(bool isBattle)
    {
        // The callback runs before the GameObject is destroyed; a null callback is skipped.
        m_result?.Invoke(isBattle);
        Destroy(this.gameObject);
    }

    private void CreateBar()
    {
        m_scrollBarPanel.AllBarDestroy();

        m_roomBarList.Clear();

        // バー生成
        m_scrollBarPanel.CreateAndSetBar<LeagueInspectionBar>(
            (bar, idx) =>
            {
                // Each bar's name is prefixed with its index and a separator string, so the bars'
                // names differ from one another.
                bar.gameObject.name = idx.ToString() + Module.gwp<string>(377303431u) + bar.gameObject.name;
            },
            (bars) =>
            {
                // The created bars replace the list; UpdatePageTask and AddFocusEle assume it
                // holds PAGE_MAX_BAR entries.
                m_roomBarList = bars;
            },
            PAGE_MAX_BAR,
            LeagueInspectionBar.ResPath,
            this
            );
    }


    /// <summary>
    /// ページ更新
    /// </summary>
    /// <param name="page"></param>
    private void UpdatePage(int page)
    {
        StartCoroutine(UpdatePageTask(page));
    }

    IEnumerator UpdatePageTask(int page)
    {
        CommonUtilBase.CreateConnectDialog();

        int createdBarCount = 0;
        int createBarCount = 0;

        for (int i = 0; i < PAGE_MAX_BAR; i++)
        {
            // Maps a slot to its room; for example, page 2, slot 3 gives (2 - 1) * 10 + 3 = 13.
            int index = (page - 1) * PAGE_MAX_BAR + i;

            //バーについては毎回設定しなおし
            m_roomBarList[i].gameObject.SetActive(false);
            m_scrollBarPanel.ScrollReset(false);

            if (index < m_roomInfoList.Count)
            {
                createBarCount++;

                // The slots are filled at the same time, and each callback counts one completed
                // fill. With 4 rooms on a page, the wait below ends after 4 callbacks; with none,
                // it ends at once.
                StartCoroutine(UpdatePageTask(m_roomInfoList[index], m_roomBarList[i], (res) =>
                {
                    createdBarCount++;
                }));
            }
        }

        // バー生成待ち
        yield return new WaitUntil(() => createdBarCount >= createBarCount);

        CommonUtilBase.DeleteConnectDialog();

        // Links focus again because the number of active bars may have changed.
        AddFocusEle();
    }

    /// <summary>
    /// These flags act as locks between the parallel fill coroutines: each coroutine waits a frame
    /// at a time until a flag is clear, so only one call of each API kind runs at once.
    /// </summary>
    private bool isPvpGetRoomDetailStart { get; set; } = false;
    private bool isLeagueStatusGetStart { get; set; } = false;
    private bool isLeagueResultGetStart { get; set; } = false;

    IEnumerator UpdatePageTask(LeagueUtil.LeagueInspectionInfo info, LeagueInspectionBar bar, System.Action<bool> finishDest)
    {
        bool finishedFlag = false;

        //詳細情報取得
        while (isPvpGetRoomDetailStart)
            yield return null;

        isPvpGetRoomDetailStart = true;
        yield return CommonApi.PvpGetRoomDetailStart((roomDetail) =>
        {
            info.roomDetailInfo = roomDetail;
            // A room counts as finished when it has no detail, is marked finished, or has 30
            // seconds or less in total; for example, duration 20 plus wait 5 gives 25, so the room
            // counts as finished.
            if (!roomDetail.HasValue || roomDetail.Value.finished || 30 >= roomDetail.Value.duration_sec + roomDetail.Value.waitTime_sec)
            {
                finishedFlag = true;
            }
        }, info.roomInfo.room_uid);
        isPvpGetRoomDetailStart = false;

        // Finished rooms leave their bar hidden but still signal completion below, so the page
        // wait still ends.
        if (!finishedFlag)
        {
            // One status slot and one result slot per player in the room detail.
            info.leagueStatusS = new LeagueStatusGetResponse[info.roomDetailInfo.Value.playerInfoS.Length];
            info.leagueResultS = new LeagueResultGetResponse[info.roomDetailInfo.Value.playerInfoS.Length];

            // リーグ状態取得
            for (int stateIndex = 0; stateIndex < info.leagueStatusS.Length; stateIndex++)
            {
                info.leagueStatusS[stateIndex] = null;
                info.leagueResultS[stateIndex] = null;

                int character_no = info.roomDetailInfo.Value.playerInfoS[stateIndex].character_no;

                //キャッシュリストから情報を探す
                int cacheIndex = m_leagueStatusCacheList.FindIndex(item => character_no == item.character_no);
                bool existCacheInfo = ( cacheIndex >= 0 );
                LeagueStatusCacheInfo cacheInfo = existCacheInfo ? ( m_leagueStatusCacheList[cacheIndex] ) : new LeagueStatusCacheInfo();

                //1分以内にとってきたキャッシュは再利用
                bool enableReUseCache = existCacheInfo && ( System.DateTime.Now - cacheInfo.getTime ) < System.TimeSpan.FromSeconds(60);

                // Reuses data fetched less than 60 seconds ago; for example, data 45 seconds old
                // is reused and data 61 seconds old is fetched again.
                if (enableReUseCache)
                {
                    info.leagueStatusS[stateIndex] = cacheInfo.leagueStatus;
                    info.leagueResultS[stateIndex] = cacheInfo.leagueResult;
                }
                else
                {
                    while (isLeagueStatusGetStart)
                        yield return null;

                    // Status and result are fetched one after the other, each behind its own lock.
                    isLeagueStatusGetStart = true;
                    yield return CommonApi.LeagueStatusGetStart(
                        (res) =>
                        {
                            info.leagueStatusS[stateIndex] = res;
                        },
                        character_no
                        );
                    isLeagueStatusGetStart = false;

                    while (isLeagueResultGetStart)
                        yield return null;

                    isLeagueResultGetStart = true;
                    yield return CommonApi.LeagueResultGetStart(
                        (res) =>
                        {
                            info.leagueResultS[stateIndex] = res;
                        },
                        character_no
                        );
                    isLeagueResultGetStart = false;

                    // The cache takes whatever the two callbacks stored and is stamped with the
                    // current time.
                    cacheInfo.leagueStatus = info.leagueStatusS[stateIndex];
                    cacheInfo.leagueResult = info.leagueResultS[stateIndex];
                    cacheInfo.getTime = System.DateTime.Now;
                    cacheInfo.character_no = character_no;

                    if (!existCacheInfo)
                    {
                        m_leagueStatusCacheList.Add(cacheInfo);
                    }
                }
            }

            bar.SetInfo( info );
            bar.gameObject.SetActive(true);
            // The scroll is reset after the bar becomes active, so the panel takes the new bar
            // into account.
            m_scrollBarPanel.ScrollReset(false);
        }

        // Yields one frame before reporting completion.
        yield return null;

        // Always reports true, for finished rooms as well as filled bars.
        finishDest(true);
    }

    /// <summary>
    /// 観戦
    /// </summary>
    IEnumerator InspectBarTask(LeagueInspectionBar inspectBar)
    {
        // Disabled so the back key cannot close the panel while a dialog from this task is open.
        m_isBackKey = false;

        var info = inspectBar.InspectionInfo;

        //情報を更新しておく
        System.Nullable<PvpRoomDetailInfo> latestDetail = null;
        bool finishedFlag = false;
        yield return CommonApi.PvpGetRoomDetailStart(
            (roomDetail) =>
            {
                latestDetail = roomDetail;
                // This check is stricter than the one used for page fills: a room with fewer than
                // 2 players also cannot be spectated.
                if (!roomDetail.HasValue || roomDetail.Value.finished
                    || 30 >= roomDetail.Value.duration_sec + roomDetail.Value.waitTime_sec
                    || roomDetail.Value.playerInfoS.Length < 2)
                {
                    finishedFlag = true;
                }
            },
            info.roomInfo.room_uid);

        GameObject dialogObject = null;
        bool inspect = false;

        if (finishedFlag)
        {
            //観戦できない
            var dialog = OkWindowExec.Create((ret) => { },
                StringTable.GetStringTable(StringTable.TableData.LEAGUE_INSPECTION_TITLE),
                StringTable.GetStringTable(StringTable.TableData.LEAGUE_INSPECTION_FINISHED));
            dialog.SetButtonLabelText(StringTable.GetStringTable(StringTable.TableData.CLOSE));
            // The OK dialog is waited on the same way as the confirmation dialog.
            dialogObject = dialog.gameObject;
        }
        else
        {
            //観戦確認ウィンドウ
            dialogObject = YesNoWindowWithLeagueInspectBar.Create((ret) =>
            {
                // Stores the answer and shows this panel again, whichever button was pressed.
                inspect = ret;
                gameObject.SetActive( true ); // 戻る

            }, StringTable.GetStringTable(StringTable.TableData.LEAGUE_INSPECTION_TITLE),
               StringTable.GetStringTable(StringTable.TableData.PVP_INSPEXTION_INFO),
               StringTable.GetStringTable(StringTable.TableData.CANCEL),
               StringTable.GetStringTable(StringTable.TableData.ENTER),
               inspectBar.InspectionInfo).gameObject;

            //UI非表示
            gameObject.SetActive(false);
        }

        // Unity's null check becomes false once the dialog object is destroyed, so this loop waits
        // a frame at a time until the dialog closes.
        while (dialogObject)
            yield return null;

        m_isBackKey = true;

        if (inspect)
        {
            // Records the current channel field as the last entered field before the room is
            // entered.
            NetManager.inst.LastEnteredFieldNo = NetManager.inst.channelFieldNo;

            //入室情報を入れておく
            CommonApi.PvpEnterMap(info.roomInfo.room_uid);

            // Closing with true tells the caller that a spectate session was chosen.
            CloseWindow(true);
        }
    }

    /// <summary>
    /// リストにフォーカスをつける
    /// </summary>
    void SetFocus()
    {
        // The focus objects are the bars, then the page controls, then the update and close
        // buttons, in the order built by GetFocusObjList.
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Simple, this.gameObject);

        AddFocusEle();
    }

    /// <summary>
    /// フォーカス生成対象のものをリストで取得
    /// </summary>
    /// <returns></returns>
    private List<GameObject> GetFocusObjList()
    {
        List<GameObject> ret = new List<GameObject>();

        foreach (var bar in m_roomBarList)
        {
            ret.Add(bar.gameObject);
        }

        ret.AddRange(m_barPageCtrl.GetFocusObjList());

        ret.Add(m_updateButton);
        ret.Add(m_closeButton);

        return ret;
    }

    /// <summary>
    /// フォーカスの方向処理を追加
    /// </summary>
    private void AddFocusEle()
    {
        if (m_FocusCom == null)
            return;

        m_FocusCom.ResetItemLinkElem();

        // 現在実際に表示されているバーの一番上、一番下のオブジェクトを取得
        GameObject firstObject;
        GameObject lastObject;

        // firstObject is always slot 0, even when that bar is hidden.
        firstObject = m_roomBarList[0].gameObject;

        int lastObjIndex = -1;

        foreach (var bar in m_roomBarList)
        {
            // Counts the active bars to find the last slot. For example, 3 active bars give index
            // 2, and none gives -1, which is raised to 0.
            if (bar.gameObject.activeInHierarchy)
                lastObjIndex++;
        }

        lastObjIndex = Mathf.Max(lastObjIndex, 0);

        lastObject = m_roomBarList[lastObjIndex].gameObject;


        // フォーカス情報の追加
        var roomBarLeftObj = m_barPageCtrl.LeftArrowObject;
        var roomBarPageObj = m_barPageCtrl.PageInputObject;
        var roomBarRightObj = m_barPageCtrl.RightArrowObject;

        // Links the page arrows, the page input and both buttons to one another and to the first
        // and last bars, so focus can move between the list and the controls.
        m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(roomBarLeftObj, lastObject, m_updateButton, roomBarPageObj, roomBarRightObj));
        m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(roomBarPageObj, lastObject, m_updateButton, roomBarRightObj, roomBarLeftObj));
        m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(roomBarRightObj, lastObject, m_closeButton, roomBarLeftObj, roomBarPageObj));
        m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_updateButton, roomBarLeftObj, firstObject, m_closeButton, m_closeButton));
        m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_closeButton, roomBarRightObj, firstObject, m_updateButton, m_updateButton));
    }
}
