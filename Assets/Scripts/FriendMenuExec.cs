/*
 * Shows the friend management panel: it fetches the friend list from the server, shows it in pages
 * of twenty reusable bars, and lets the player re-sort it, open a friend's profile, search, change
 * push settings or read a help book. Awake sets the label texts and looks up the help book, and
 * the Start coroutine waits for the friend list before it builds bars, sort menu, callbacks and
 * focus links. The fetched array m_FriendInfos is never reordered: m_SortIndex maps each display
 * position to an index in it, and UpdateBar reads the current page through that map. Sub-windows
 * are opened with this panel hidden, and their callbacks either show it again or close the whole
 * friend UI through FriendManager.AllDelete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// フレンド管理画面
/// </summary>
public class FriendMenuExec : UiPanelControl

{
    /// <summary>
    /// Set from the length of the array the last InfoUpdate fetch returned; it stays 0 until that
    /// callback runs.
    /// </summary>
    public int FriendNum { get { return m_FriendNum; } }

    /// <summary>
    /// タイトルのLabel
    /// </summary>
    [SerializeField]
    private UILabel m_TitleLabel;

    /// <summary>
    /// 検索ボタンのLabel
    /// </summary>
    [SerializeField]
    private UILabel m_SearchButtonLabel;

    /// <summary>
    /// 通知設定ボタンのLabel
    /// </summary>
    [SerializeField]
    private UILabel m_NotificationsButtonLabel;

    /// <summary>
    /// 閉じるボタンのLabel
    /// </summary>
    [SerializeField]
    private UILabel m_CloseButtonLabel;

    /// <summary>
    /// フレンド人数のLabel
    /// </summary>
    [SerializeField]
    private UILabel m_FriendCountLabel;

    /// <summary>
    /// キャラ名ソートボタンのLabel
    /// </summary>
    [SerializeField]
    private UILabel m_CharacterLabel;

    /// <summary>
    /// ログイン日ソートボタンのLabel
    /// </summary>
    [SerializeField]
    private UILabel m_LastLoginLabel;

    /// <summary>
    /// ページ数管理コントロール
    /// </summary>
    [SerializeField]
    private BarPageControl m_BarPageCtrl;

    /// <summary>
    /// バーをスクロールさせて出すコントロール
    /// </summary>
    [SerializeField]
    private ScrollBarPanel_lambda m_ScrollBarPanel;

    /// <summary>
    /// バー格納用リスト
    /// </summary>
    private List<FriendBar> m_BarList;

    /// <summary>
    /// バーのPrefab
    /// </summary>
    private GameObject m_BarPrefab;

    /// <summary>
    /// 選択しているバー
    /// </summary>
    private FriendBar m_SelectBar;

    /// <summary>
    /// 選択しているバーの情報
    /// </summary>
    private FriendInfo? m_SelectInfo;

    /// <summary>
    /// フレンドの情報
    /// </summary>
    private FriendInfo[] m_FriendInfos;

    /// <summary>
    /// フレンドの表示順
    /// </summary>
    private int[] m_SortIndex;

    /// <summary>
    /// 選んでいるフレンドのプレイヤーnoを格納する
    /// </summary>
    private int m_SelectPlayerNo;

    /// <summary>
    /// フレンドの人数
    /// </summary>
    private int m_FriendNum;

    /// <summary>
    /// 現在のソートid
    /// </summary>
    private int m_CurrentSortId;

    /// <summary>
    /// ソート項目
    /// </summary>
    private const int SORT_ENTRY = 0;    
    /// <summary>
    /// Each sort id equals the index of its label in the list built by CreatePullDownSortBar, which
    /// hands that index straight to SortFriendList, so the order of these values and of those
    /// labels must stay the same.
    /// </summary>
    private const int SORT_LAST_LOGIN = 1;
    private const int SORT_NAME = 2;
    private const int SORT_LV_ASCENDING = 3;
    private const int SORT_LV_DESCENDING = 4;
    private const int SORT_JOB = 5;

    // フォーカスのコンポーネント
    UIFocusableComponent m_FocusCom;

    /// <summary>
    /// ソート用のボタン
    /// </summary>
    [SerializeField]
    PullDownListButton m_SortPullDownButton;
    /// <summary>
    /// ヘルプブックボタン
    /// </summary>
    [SerializeField]
    private GameObject m_helpBookButton;

    /// <summary>
    /// ヘルプブックのデータエレメント
    /// </summary>
    HelpBookElement helpBookElement;

    /// <summary>
    /// 1ページに表示するバーの数
    /// </summary>
    readonly int MAX_BAR_COUNT = 20;

    /// <summary>
    /// 初期化関数
    /// </summary>
    protected override void Awake()
    {
        // The base Awake runs first, before any label or prefab set up here.
        base.Awake();

        m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_PLAYER_MANAGEMENT_TITLE);
        m_SearchButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_RETRIEVAL);
        m_FriendCountLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_NUMBER_OF_FRIENDS);
        m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_CLOSE);
        m_NotificationsButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_PUSH_NOTIFICATIONS_BUTTON);
        m_CharacterLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_FRIEND_MENU_CHARACTER_TITLE);
        m_LastLoginLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_FRIEND_MENU_LAST_LOGIN_TITLE);
        // When push notifications are off, the notifications button is hidden and the close
        // button's parent is moved to local x 0.
        if (!GameSystemBase.IsEnablePushNotifications)
        {
            m_NotificationsButtonLabel.transform.parent.gameObject.SetActive(false);
            TransformExtend.SetLocalPosX(m_CloseButtonLabel.transform.parent, 0f);
        }
        // Only the prefab is loaded here; CreateBar makes the bar instances from it after the
        // friend list has arrived.
        m_BarPrefab = Resources.Load<GameObject>("GUI/_RESOURCES/prefab/PanelItem/FriendBar_RESOURCE");
        m_BarList = new List<FriendBar>();

        // ContentInvite
        ContentInviteElement? inviteElem = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.FriendWindow);
        // The help book is looked up only if an invite element exists for this window and is
        // enabled; in every other case helpBookElement stays null and the help button is hidden.
        if (inviteElem != null)
        {
            ContentInviteElement elem = inviteElem.Value;
            if (elem.isEnable)
            {
                helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(elem.help_book_id);
            }
        }
        if (helpBookElement == null)
        {
            m_helpBookButton.SetActive(false);
        }
    }


    private IEnumerator Start()

    {
        // The overlay flag is cleared before the fetch so this panel starts out as the active
        // window.
        GameSystemBase.isOverlayed = false;
        // Waits for the fetch to finish, because UpdateBar below reads m_FriendInfos, m_SortIndex
        // and m_FriendNum, which the fetch callback fills.
        yield return StartCoroutine(InfoUpdate());
        // The bars must exist before UpdateBar and SetFocus, which both index m_BarList.
        CreateBar();
        CreatePullDownSortBar();
        // The page control only reports a page change; UpdateBar reads the new page back from
        // NowPage.
        m_BarPageCtrl.UpdateFunc = (int page) => UpdateBar();
        m_ScrollBarPanel.BarClickFunc = (GameObject bar) => ClickBar(bar);
        // Calls SetupState once for each search mode from NONE up to but not including NUM.
        for (FriendSearchExec.Mode i = FriendSearchExec.Mode.NONE; i < FriendSearchExec.Mode.NUM; i++)
        {
            FriendSearchExec.SetupState(i);
        }
        UpdateBar();
        SetFocus();
        yield break;

    }

    public static FriendMenuExec Create()

    {

        // Builds the panel from its prefab under the "PanelRoot" parent and returns its
        // FriendMenuExec component; Awake and Start then run through Unity's normal lifecycle.
        FriendMenuExec instance = CommonApiBase.CreateUi("GUI/FriendMenu/FriendMenuPanel", "PanelRoot").GetComponent<FriendMenuExec>();

        return instance;

    }



    /// <summary>
    /// フレンドの情報を更新
    /// </summary>
    private IEnumerator InfoUpdate()

    {

        // The loop body always ends in break, so the fetch runs once.
        while (true)

        {

            CommonUtilBase.CreateConnectDialog();
            // Both arrays are cleared before the request, so until the callback runs nothing
            // refers to an older list.
            m_FriendInfos = null;
            m_SortIndex = null;
            yield return CommonApi.ListingFriend(
                (FriendInfo[] info) =>
                {
                    // The callback sets the count and resets the display order to identity (0, 1,
                    // 2, ...), the same order SORT_ENTRY gives.
                    m_FriendInfos = info;
                    m_FriendNum = m_FriendInfos.Length;
                    m_SortIndex = new int[m_FriendNum];
                    for (int i = 0; i < m_SortIndex.Length; i++) m_SortIndex[i] = i;

                    // The count is padded to width 3, so 7 friends give the localized label, then
                    // "：  7/" and the maximum from FriendManager.
                    m_FriendCountLabel.text =
                        StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_NUMBER_OF_FRIENDS) +
                        "：" + (m_FriendNum).ToString().PadLeft(3, ' ') + "/" + FriendManager.FRIEND_MEMBER_MAX
                    ;

                    return;
                },
                true
            );          

            // The page count comes from the friend count and twenty bars per page, and the view
            // returns to page 1.
            m_BarPageCtrl.CalcMaxPage(m_FriendNum, MAX_BAR_COUNT);
            m_BarPageCtrl.NowPage = 1;
            // Records when the list was fetched on the shared FriendManager instance.
            FriendManager.m_inst.infoGetTime = System.DateTime.Now;
            CommonUtilBase.DeleteConnectDialog();

            break;

        }
        yield break;
    }

    /// <summary>
    /// フレンドバーを生成する
    /// </summary>
    private void CreateBar()
    {
        FriendBar bar;
        UIDragPanelContents drag;
        // Exactly MAX_BAR_COUNT bars are made once and reused for every page; AddFocusEle relies
        // on that count when it reads the last bar.
        for (int i = 0; i < MAX_BAR_COUNT; i++)
        {
            bar = ChatWindowExec.CreatePreUI(m_BarPrefab, m_ScrollBarPanel.BarRoot.transform).GetComponent<FriendBar>();
            // Each bar gets a drag component pointing at the scroll panel, so dragging on a bar
            // scrolls the list.
            drag = bar.gameObject.AddComponent<UIDragPanelContents>();
            drag.draggablePanel = m_ScrollBarPanel.draggablePanel;
            m_ScrollBarPanel.AddBar(bar.gameObject);
            m_BarList.Add(bar);

        }
        // Lays the new bars out inside their grid after all of them are added.
        m_ScrollBarPanel.BarRoot.Reposition();
    }
    /// <summary>
    /// ソート用のPullDownListButtonを作る
    /// </summary>
    public void CreatePullDownSortBar()
    {
        List<string> catNameList = new List<string>();
        // Labels are added in the same order as the SORT_ ids, so a label's index is its sort id.
        catNameList.Add(StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_SORT_DEFAULT));
        catNameList.Add(StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_FRIEND_MENU_LAST_LOGIN_TITLE));
        catNameList.Add(StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_SORT_CHAR_NAME));
        catNameList.Add(StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_FRIEND_BAR_LV_ASCENDING));
        catNameList.Add(StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_FRIEND_BAR_LV_DESCENDING));
        catNameList.Add(StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_SORT_JOB));

        m_SortPullDownButton.Init(catNameList, (string labelName) =>
        {
            // The chosen label is mapped back to its index by text; if two labels had the same
            // text the first match would win, and -1 is ignored below.
            int sortIdx = catNameList.FindIndex(str => str == labelName);


            if (sortIdx >= 0)
            {

                SortFriendList(sortIdx);
            }
        });
    }

    /// <summary>
    /// フレンドバーの内容を更新する
    /// </summary>
    private void UpdateBar()

    {
        // i is the sorted position of the page's first friend: page 2 gives 20, and with 25
        // friends bars 0 to 4 show sorted positions 20 to 24 while bars 5 to 19 are hidden by the
        // second loop.
        int i = (m_BarPageCtrl.NowPage-1) * MAX_BAR_COUNT;
        int j;
        // The scroll position is reset to the top on every refresh.
        m_ScrollBarPanel.ScrollReset();
        for (j = 0; j < MAX_BAR_COUNT; j++)

        {

            if (i + j >= m_FriendNum) break;
           
            // Goes through m_SortIndex, so the bar shows the friend at that sorted position, not
            // at that fetch index.
            m_BarList[j]._FriendInfo = m_FriendInfos[m_SortIndex[i + j]];
           
            if (m_SelectInfo.HasValue)

            {

                FriendInfo info = m_SelectInfo.Value;

                // The selection is matched by inCharaNo rather than by bar, because a bar shows
                // other friends after a page change or sort.
                if (info.inCharaNo == m_FriendInfos[m_SortIndex[i + j]].inCharaNo)

                {

                    m_BarList[j].ChangeColor(true);

                }

                else

                {

                    m_BarList[j].ChangeColor(false);

                }

            }

            m_BarList[j].gameObject.SetActive(true);

        }
        // j carries on from where the first loop stopped, so every bar past the last friend is
        // hidden.
        for (; j < MAX_BAR_COUNT; j++)

        {

            m_BarList[j].gameObject.SetActive(false);

        }
    }

    /// <summary>
    /// バーをクリックしたときの処理
    /// </summary>
    /// <param name="barObject">クリックされたバーのオブジェクト</param>
    private void ClickBar(GameObject barObject)

    {
        FriendBar bar = null;
        if (barObject != null)
        {
            bar = barObject.GetComponent<FriendBar>();
        }
        // Clicks that carry no FriendBar component are ignored.
        if (bar == null)
        {
            return;
        }

        if (m_SelectBar != null)
        {
            m_SelectBar.ChangeColor(false);
        }

        // The selection is stored as the friend's data so UpdateBar can highlight it again on
        // later pages.
        m_SelectInfo = bar._FriendInfo;
        m_SelectBar = bar;
        bar.ChangeColor(true);
        // Opens the profile for the clicked friend; a Back result shows this panel again, and any
        // other result closes the whole friend UI.
        FriendProfileExec friendProfileExec = FriendProfileExec.Create(
            (FriendManager.Result res) =>
            {
                if (res == FriendManager.Result.Back)
                {
                    gameObject.SetActive(true);
                }
                else
                {
                    FriendManager.m_inst.AllDelete();
                }
            },
            bar._FriendInfo
        );
        // The panel is hidden right after the sub-window opens and stays hidden until a callback
        // shows it again.
        gameObject.SetActive(false);
    }

	/// <summary>
	/// Raises the child click event.
	/// </summary>
	/// <param name="component">Component.</param>
	public override void OnChildClick(GameObject component)

	{
        // Buttons are told apart only by their GameObject name, so renaming one in the prefab
        // breaks its handler.
        string objName = component.name;
        if (objName == "SearchButton")
        {
            // The current friend list is passed to the search window; only FriendRequestCompleted
            // brings this panel back, and any other result closes the friend UI.
            FriendSearchExec.Create((GameConstants.WindowResult res) =>
            {
                if (res == GameConstants.WindowResult.FriendRequestCompleted)
                {
                    gameObject.SetActive(true);
                }
                else
                {
                    FriendManager.m_inst.AllDelete();
                }
            }, m_FriendInfos);
            gameObject.SetActive(false);
        }
        else if (objName == "NotificationsButton")
        {
            FriendPushNotifications.WindowController friendPushNotificationsSetting
                = new FriendPushNotifications.WindowController();
            // This callback is the reverse of the search one: Completed closes the friend UI, and
            // any other result shows this panel again.
            friendPushNotificationsSetting.Initialize((GameConstants.WindowResult result) =>
            {
                if (result == GameConstants.WindowResult.Completed)
                {
                    FriendManager.m_inst.AllDelete();
                }
                else
                {
                    gameObject.SetActive(true);
                }
            });
            friendPushNotificationsSetting.CreateMainWindow();
            gameObject.SetActive(false);
        }
        else if (objName == "Close")
        {
            FriendManager.m_inst.AllDelete();
        }
        else if (objName == "HelpBookButton" )
        {
            OnClickHelpBook();
        }
    }

    /// <summary>
    /// ヘルプブックボタンの操作
    /// </summary>
    private void OnClickHelpBook()
    {
        // helpBookElement is null when Awake hid the button, so this guard covers any call that
        // still arrives.
        if (helpBookElement != null)
        {
            // The help window shows this panel again whatever result it returns.
            HelpContentExec helpBook = HelpContentExec.Create((bool res) =>
            {
                gameObject.SetActive(true);
            }, this.helpBookElement);
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// ソートアイコンが押されたときの処理
    /// </summary>
    /// <param name="_sortId">ソートのid</param>
    private void SortFriendList(int _sortId)
    {
        // Choosing the order already in use does nothing; m_CurrentSortId starts at 0, so picking
        // the default first has no effect.
        if (m_CurrentSortId == _sortId)
        {
            return;
        }
        m_CurrentSortId = _sortId;
        // Sorting goes back to page 1 and clears the selection, so no bar stays highlighted as
        // selected.
        m_BarPageCtrl.NowPage = 1;
        m_SelectPlayerNo = 0;
        m_SelectBar = null;
        m_SelectInfo = null;

        // A copy is sorted so that m_FriendInfos keeps its fetched order, which the index map
        // points into.
        List<FriendInfo> friendInfoList = new List<FriendInfo>(m_FriendInfos);
        switch (m_CurrentSortId)
        {
            case SORT_LAST_LOGIN:
                {
                    friendInfoList.Sort
                    (
                        (a, b) =>
                        {
                            // Sorts by inLogined descending, then breaks ties by login_date, also
                            // descending.
                            int result = b.inLogined.CompareTo(a.inLogined);
                            if (result == 0)
                            {
                                result = b.login_date.CompareTo(a.login_date);
                            }
                            return result;
                        }

                    );
                }
                break;
            // For the default order the copy is left as fetched, so the loop below rebuilds the
            // identity map.
            case SORT_ENTRY:
                break;

            case SORT_JOB:
                {
                    friendInfoList.Sort
                    (
                        (a, b) =>
                        {
                            return a.inJobNo - b.inJobNo;

                        }
                    );
                    break;

                }
            case SORT_LV_ASCENDING:

                friendInfoList.Sort
                    (
                        (a, b) =>
                        {
                            return a.inLevel - b.inLevel;

                        }
                    );
                break;
            case SORT_LV_DESCENDING:
                friendInfoList.Sort
                    (
                        (a, b) =>
                        {
                            return b.inLevel - a.inLevel;

                        }
                    );
                break;

            case SORT_NAME:
                friendInfoList.Sort
                (
                    (a, b) =>
                    {
                        // Names are compared ordinally by character code, with no culture rules.
                        return string.CompareOrdinal(a.inCharaName, b.inCharaName);
                    }
                );
                break;
        }
        // For each fetched friend this finds its position in the sorted copy and stores its index
        // there: levels 5, 2, 9 sorted ascending give m_SortIndex = [1, 0, 2].
        for (int i = 0; i < m_FriendNum; i++)
        {
            m_SortIndex[friendInfoList.IndexOf(m_FriendInfos[i])] = i;
        }
        UpdateBar();
    }

    /// <summary>
    /// OnBackKey
    /// </summary>
    public override void OnBackKey()

    {
        // The back key closes the friend UI only when no overlay panel is open.
        if (!OverlayUiPanelControl.isExist)
        {
            FriendManager.m_inst.AllDelete();
        }
    }
    /// <summary>
    /// フォーカスを設定
    /// </summary>
    private void SetFocus()
    {
        
        // The focus order is search button, sort menu, bars, page controls and close button,
        // cycling left and right.
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(this.GetFocusObjList().ToArray(),
            UIFocusableComponent.OperationMode.LEFT_RIGHT_CYCLE, gameObject);
        AddFocusEle();
        // The cancel key moves focus to the close button rather than closing the panel.
        m_FocusCom.onCancelKeyAction = () => m_FocusCom.SelectObject(m_CloseButtonLabel.transform.parent.gameObject, false);
    }
    /// <summary>
    /// フォーカス対象リストを取得する
    /// </summary>
    /// <returns>GameObjectのList</returns>
	public List<GameObject> GetFocusObjList()
    {
        var focusObjList = new List<GameObject>();
        // 検索ボタン
        focusObjList.Add(m_SearchButtonLabel.transform.parent.gameObject);
        // ソートドロップダウンボタン
        focusObjList.AddRange(m_SortPullDownButton.GetFocusObjList());

        // All pooled bars are added, including ones hidden on the current page.
        foreach (var bar in m_BarList)
        {
            focusObjList.Add(bar.gameObject);
        }
        // ページ番号
        focusObjList.AddRange(m_BarPageCtrl.GetFocusObjList());
        // 戻るボタン
        focusObjList.Add(m_CloseButtonLabel.transform.parent.gameObject);
        return focusObjList;
    }
    /// <summary>
    /// フォーカスに合わせて左右移動のオブジェクトを追加する
    /// </summary>
    public void AddFocusEle()
    {
        // Default left and right movement is turned off so the links set below decide the moves.
        m_FocusCom.disableDefaultLRMove = true;
        GameObject leftSidObj, rightSidObj;
        for (int j = 0; j < m_BarList.Count; j++)
        {
            // The first bar links left to the sort menu button and the last bar links right to the
            // page control's left arrow; the rest link to their neighbour bars.
            if (j <= 0)
            {
                leftSidObj = m_SortPullDownButton.ButtonObj;
            }
            else
            {
                leftSidObj = m_BarList[j - 1].gameObject;
            }
            if (j >= m_BarList.Count - 1)
            {
                rightSidObj = m_BarPageCtrl.LeftArrowObject;
            }
            else
            {
                rightSidObj = m_BarList[j + 1].gameObject;
            }
            m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_BarList[j].gameObject, leftSidObj, rightSidObj, null, null));
        }
        // Each of the three page controls links left to the last bar and right to the close
        // button, and its other two links cycle among the three page controls.
        m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_BarPageCtrl.LeftArrowObject, m_BarList[MAX_BAR_COUNT - 1].gameObject, m_CloseButtonLabel.transform.parent.gameObject,
            m_BarPageCtrl.PageInputObject, m_BarPageCtrl.RightArrowObject));
        m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_BarPageCtrl.PageInputObject, m_BarList[MAX_BAR_COUNT - 1].gameObject, m_CloseButtonLabel.transform.parent.gameObject,
            m_BarPageCtrl.RightArrowObject, m_BarPageCtrl.LeftArrowObject));
        m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_BarPageCtrl.RightArrowObject, m_BarList[MAX_BAR_COUNT - 1].gameObject, m_CloseButtonLabel.transform.parent.gameObject,
            m_BarPageCtrl.LeftArrowObject, m_BarPageCtrl.PageInputObject));
    }
}
