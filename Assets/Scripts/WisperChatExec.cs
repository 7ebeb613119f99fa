/*
 * Presents a paged list of the player's friends for choosing a whisper target, then sends the
 * typed message to that friend through the IChatMessageSender passed to Create. Start records the
 * scroll panel's default position, runs InfoUpdate to fetch and order the friends and restore the
 * page and scroll offset of the last whisper target, and only after that builds the sort
 * pull-down. Each page is rebuilt from friendInfo by CreateExec, which destroys the old bars,
 * spawns up to maxBarCount new ones and refreshes keyboard focus. Selecting a bar or submitting
 * the message field sets m_sendOkFlag and the speech button's collider, which together decide
 * whether a message may be sent; sending stores the target in shared chat data and destroys the
 * panel.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using sts = StringTable;

public class WisperChatExec : UiPanelControl
{

    // チャットメッセージ送信先取得

    [SerializeField]
    private PullDownListButton m_SortPullDownButton;

    /// <summary>
    /// These values are the positions of the labels that CreatePullDownSortBar adds, so the label
    /// order there must stay in step with these numbers.
    /// </summary>
    private const int SORT_LAST_LOGIN = 0;
    private const int SORT_NAME = 1;
    private const int SORT_LV_ASCENDING = 2;
    private const int SORT_LV_DESCENDING = 3;
    private const int SORT_JOB = 4;

    private readonly string SELECT_METHOD_NAME = "SelectFriend";

    /// <summary>
    /// BAR_SIZE is the vertical scroll offset for one bar, and DISP_BAR_MAX is the bar count used
    /// to decide when the restored selection needs scrolling; both are used only by InfoUpdate.
    /// </summary>
    private readonly int BAR_SIZE = 80;
    private readonly int DISP_BAR_MAX = 3;

    [SerializeField]
    private GameObject m_barPrefab;

    [SerializeField]
    private UILabel TitleLabel;
    [SerializeField]
    private UILabel PlayerNameTextLabel;
    [SerializeField]
    private UILabel PlayerJobTextLabel;
    [SerializeField]
    private UILabel PlayerLoginTextLabel;
    [SerializeField]
    private UILabel SpeechTextLabel;
    [SerializeField]
    private UILabel SpeechLabel;
    [SerializeField]
    private UILabel CloseLabel;

    /// <summary>
    /// Holds the message captured when sending was last enabled, and this is what MessageSpeech
    /// sends, not the live field text.
    /// </summary>
    private string m_text = string.Empty;

    [SerializeField]
    private InputCheck m_Input;
    [SerializeField]
    private UISlicedSprite m_SpeechButonBack;

    [SerializeField]
    private InputCheck m_pageInput;
    [SerializeField]
    private UILabel m_pageLabel;
    [SerializeField]
    private GameObject m_leftPageObj;
    [SerializeField]
    private GameObject m_rightPageObj;

    [SerializeField]
    private UIGrid m_Grid;
    [SerializeField]
    private UIDraggablePanel parentDraggablePanel;

    private FriendInfo[] friendInfo;
    private List<WisperFriendBar> m_barList;
    /// <summary>
    /// Holds the field text set in Awake, so a field still showing this text counts as empty and
    /// cannot enable sending.
    /// </summary>
    private string m_defaultMessage;
    private bool m_sendOkFlag;
    private Collider m_speechButtonCollider;
    /// <summary>
    /// Starts at 0, which is SORT_LAST_LOGIN and the same order InfoUpdate applies, so picking that
    /// entry first is ignored by SortFriendList.
    /// </summary>
    private int m_CurrentSortId;
    private FriendInfo selectFriend;
    private IChatMessageSender m_message_sender;
    private UIFocusableComponent m_FocusCom;
    /// <summary>
    /// Number of bars on one page; pageMax, numPage and the bar range in CreateExec are all derived
    /// from it.
    /// </summary>
    private int maxBarCount = 10;

    private int pageMax = 1;
    private int numPage = 1;
    private string m_receiverName = string.Empty;

    protected override void Awake()
    {
        // The steps below must run in this order, because SetFocus calls GetFocusObjList, which
        // reads m_barList and m_speechButtonCollider and needs both assigned first.
        base.Awake();

        m_instance = this;
        if (m_barPrefab == null)
            m_barPrefab = (GameObject)Resources.Load("Prefabs/Common/ChatWindow/PreChatWisperSelectBar");

        PlayerNameTextLabel.text = sts.GetStringTable(sts.TableData.FriendInfo_NAME);
        PlayerJobTextLabel.text = sts.GetStringTable(sts.TableData.FriendInfo_JOB);
        PlayerLoginTextLabel.text = sts.GetStringTable(sts.TableData.FriendInfo_STATUS);
        SpeechTextLabel.text = sts.GetStringTable(sts.TableData.CHAT_SPEECH) + ">";
        SpeechLabel.text = sts.GetStringTable(sts.TableData.CHAT_SPEECH);
        CloseLabel.text = sts.GetStringTable(sts.TableData.COMMON_CLOSE);

        m_Input.m_placeholderText = sts.GetStringTable(sts.TableData.CHAT_MESSAGE);
        m_Input.label.text = sts.GetStringTable(sts.TableData.CHAT_MESSAGE);

        m_Input.text = sts.GetStringTable(sts.TableData.CHAT_MESSAGE);
        m_defaultMessage = m_Input.text;

        // Sending starts disabled: the button is greyed out and its collider is switched off until
        // a receiver and a non-default message are both present.
        m_SpeechButonBack.color = Color.gray;
        m_speechButtonCollider = m_SpeechButonBack.transform.parent.GetComponent<Collider>();
        m_speechButtonCollider.enabled = false;

        m_barList = new List<WisperFriendBar>();

        TitleLabel.text = sts.GetStringTable(sts.TableData.FRIEND_TITLE);

        SetFocus();
    }

    public static WisperChatExec m_instance;

    private Vector3 DefaultPanelPosition;
    private Vector4 DefaultPanelCliprange;

    /// <summary>
    /// 生成
    /// </summary>
    public static WisperChatExec Create(IChatMessageSender message_sender)
    {
        WisperChatExec tNowObj = CommonApi.CreateUi("CommonUI", "PrefChatWisperSelect").GetComponent<WisperChatExec>();
        // The sender is assigned after instantiation, so Awake runs without it; it is first needed
        // in MessageSpeech.
        tNowObj.m_message_sender = message_sender;

        return tNowObj;
    }

    // Wisperを送信した相手を保存する。
    private int LastSendMessagePlayerNo
    {
        // Kept in GameSystem chat data instead of a field, so the last target outlives this panel
        // and the next panel opened can preselect it; 0 means no target.
        get { return GameSystem.inst.chatDatas.lastSentWhisperCharaNo; }
        set { GameSystem.inst.chatDatas.lastSentWhisperCharaNo = value; }
    }

    private IEnumerator Start()
    {
        // The default position and clip range are recorded before InfoUpdate may scroll to the
        // saved target, and PageUpdate later restores these values.
        DefaultPanelPosition = parentDraggablePanel.transform.localPosition;
        DefaultPanelCliprange = parentDraggablePanel.GetComponent<UIPanel>().clipRange;

        yield return InfoUpdate();

        CreatePullDownSortBar();
    }

    /// <summary>
    /// プルダウンバーの作製
    /// </summary>
    public void CreatePullDownSortBar()
    {
        List<string> catNameList = new List<string>();
        catNameList.Add(StringTable.GetStringTable(StringTable.TableData.SORT_LOGGED_IN));
        catNameList.Add(StringTable.GetStringTable(StringTable.TableData.SORT_NAME));
        catNameList.Add(StringTable.GetStringTable(StringTable.TableData.SORT_ASCENDING));
        catNameList.Add(StringTable.GetStringTable(StringTable.TableData.SORT_DESCENDING));
        catNameList.Add(StringTable.GetStringTable(StringTable.TableData.SORT_JOB));
        // The callback turns the chosen label back into its index with FindIndex; if no label
        // matches, the index is -1 and the choice is ignored.
        m_SortPullDownButton.Init(catNameList, (string labelName) =>
        {
            var tIndex = catNameList.FindIndex(str => str == labelName);
            if (tIndex >= 0)
                SortFriendList(tIndex);
        });
    }

    public void Delete()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// プレイヤーリストの情報を読み込み・棒グラフを作製
    /// </summary>
    private IEnumerator InfoUpdate()
    {
        // The connect dialog stays on screen while the friend list is fetched and is removed at
        // the end of this coroutine.
        CommonUtilBase.CreateConnectDialog();

        yield return CommonApi.ListingFriend((in_info) =>
        {
            var tNewFriendList = new List<FriendInfo>(in_info);
            // Friends who are logged in come first, and within each group the most recent
            // login_date comes first.
            tNewFriendList.Sort((a, b) =>
            {
                var tCompare = b.inLogined.CompareTo(a.inLogined);
                if (tCompare == 0)
                    tCompare = b.login_date.CompareTo(a.login_date);
                return tCompare;
            });

            friendInfo = tNewFriendList.ToArray();
        }, true);

        friendNum = friendInfo.GetLength(0);

        if (LastSendMessagePlayerNo > 0)
        {
            int selectIndex = -1;
            // The loop does not stop at the first match, so if a character number occurs more than
            // once, the last occurrence is selected.
            for (int i = 0; i < friendNum; ++i)
                if (friendInfo[i].inCharaNo == LastSendMessagePlayerNo)
                {
                    selectFriend = friendInfo[i];
                    selectIndex = i;
                }

            if (selectIndex >= 0)
            {
                // Example: selectIndex 23 with 10 bars per page gives page 3, and within that page
                // the bar sits at offset 23 - 20 = 3.
                numPage = selectIndex / maxBarCount + 1;

                int tScrollCount = selectIndex - (numPage - 1) * maxBarCount;
                // Offsets 0 to 2 need no scrolling. Offset 3 exceeds 2, so the panel moves up by 1
                // × 80 and the clip area moves down by the same amount, which brings the selected
                // bar into view.
                if (tScrollCount > DISP_BAR_MAX - 1)
                {
                    tScrollCount -= DISP_BAR_MAX - 1;
                    parentDraggablePanel.transform.localPosition = new Vector3(DefaultPanelPosition.x, DefaultPanelPosition.y + tScrollCount * BAR_SIZE, 0.0f);
                    parentDraggablePanel.panel.clipRange = new Vector4(DefaultPanelCliprange.x, DefaultPanelCliprange.y - tScrollCount * BAR_SIZE, DefaultPanelCliprange.z, DefaultPanelCliprange.w);
                }
            }
            else
            {
                // The saved target is no longer a friend, so it is cleared and no selection is
                // applied below.
                LastSendMessagePlayerNo = 0;
            }
        }

        // pageMax is a rounded-up division with a minimum of 1. For example, 23 friends give 2 + 1
        // = 3 pages, and 0 friends give 1 page.
        pageMax = friendNum / maxBarCount;
        if (friendNum % (maxBarCount) > 0)
        {
            pageMax++;
        }

        if (pageMax == 0)
        {
            pageMax++;
        }

        LabelUpdate();
        CreateExec();

        if (LastSendMessagePlayerNo > 0)
        {
            SelectFriend(selectFriend);
        }

        CommonUtilBase.DeleteConnectDialog();
    }

    /// <summary>
    /// Viewの生成
    /// </summary>
    private void CreateExec()
    {
        int iNow;
        int exLimit;

        DeleteBar();


        // exLimit is worked out here, but the loop below applies its own bounds: page 2 with 23
        // friends creates bars for indices 10 to 19, and page 3 creates bars for indices 20 to 22.
        iNow = (numPage - 1) * maxBarCount;
        exLimit = friendNum - iNow;

        if (exLimit > maxBarCount)
        {
            exLimit = maxBarCount;
        }

        for (iNow = (numPage - 1) * maxBarCount; iNow < maxBarCount * numPage && iNow < friendNum; iNow++)
        {
            CreateBar(friendInfo[iNow]);
        }

        // 座標をリポジショニング。
        m_Grid.Reposition();

        // UIFocusable作製。
        m_FocusCom.SetParts(GetFocusObjList(), true);
    }


    /// <summary>
    /// 棒グラフの生成
    /// </summary>
    private void CreateBar(FriendInfo in_info)
    {
        if (m_barPrefab != null)
        {
            GameObject tNowObj = ChatWindowExec.CreatePreUI(m_barPrefab, m_Grid.transform);

            if (tNowObj != null)
            {
                // Adding drag contents makes a drag that starts on a bar scroll the shared
                // draggable panel.
                UIDragPanelContents tContents = tNowObj.AddComponent<UIDragPanelContents>();
                tContents.draggablePanel = parentDraggablePanel;

                WisperFriendBar tBarCom = tNowObj.GetComponent<WisperFriendBar>();
                // The bar receives this panel's GameObject and the name of the SelectFriend method
                // together with the friend data.
                tBarCom.SetInfo(gameObject, SELECT_METHOD_NAME, in_info);
                m_barList.Add(tBarCom);

                // A bar whose character number matches the current selection is highlighted as it
                // is created, so the highlight survives page changes and re-sorts.
                if (selectFriend.inCharaNo == in_info.inCharaNo)
                    tBarCom.BackColorCheck(in_info.inCharaNo);
            }
        }
    }

    /// <summary>
    /// 棒グラフの更新
    /// </summary>
    private void UpdateBar()
    {
        // Re-applies the current selection so that the newly built bars show the correct
        // highlight.
        SelectFriend(selectFriend);

        parentDraggablePanel.Scroll(0.0f);
    }

    /// <summary>
    /// 棒グラフの削除
    /// 入っていた情報やボタンに登録されている情報がある為
    /// 新たに取得した情報に下手に上書きしてしまったら不具合の原因になる
    /// </summary>
    private void DeleteBar()
    {
        if (m_barList != null)
        {
            for (int i = 0; i < m_barList.Count; i++)
            {
                // DestroyImmediate removes the bars from the grid at once; CreateExec rebuilds and
                // calls Reposition in the same frame, and a deferred Destroy would leave the old
                // children in place until the frame ends.
                DestroyImmediate(m_barList[i].gameObject);
            }
            m_barList.Clear();
        }
    }

    public void SelectFriend(FriendInfo in_info)
    {
        selectFriend = in_info;

        m_receiverName = selectFriend.inCharaName;
        // This method can only enable sending, never disable it, so a selection made while the
        // field is empty or still shows the default text leaves the button in whatever state it
        // already had.
        if (m_Input.text != string.Empty)
        {
            if (m_Input.text != m_defaultMessage)
            {
                if (m_receiverName != string.Empty)
                {
                    m_text = m_Input.text;
                    m_SpeechButonBack.color = Color.white;

                    m_sendOkFlag = true;
                    m_speechButtonCollider.enabled = true;
                }
            }
        }

        // Every bar on the page is told the selected character number so it can update its own
        // highlight.
        foreach (var i in m_barList)
        {
            i.BackColorCheck(selectFriend.inCharaNo);
        }
    }

    private void SortFriendList(int _sortId)
    {
        if (m_CurrentSortId == _sortId)
            return;
        m_CurrentSortId = _sortId;

        // A new sort order always returns to page 1, because the old page number no longer refers
        // to the same friends.
        numPage = 1;

        var tNewFriendList = new List<FriendInfo>(friendInfo);
        switch (m_CurrentSortId)
        {
            // These comparers subtract integers and List.Sort is not stable, so friends with equal
            // keys may come out in any order.
            case SORT_JOB: tNewFriendList.Sort((a, b) => a.inJobNo - b.inJobNo); break;
            case SORT_NAME: tNewFriendList.Sort((a, b) => string.CompareOrdinal(a.inCharaName, b.inCharaName)); break;
            case SORT_LAST_LOGIN:
                {
                    tNewFriendList.Sort((a, b) =>
                    {
                        var tCompare = b.inLogined.CompareTo(a.inLogined);
                        if (tCompare == 0)
                            tCompare = b.login_date.CompareTo(a.login_date);
                        return tCompare;
                    });
                }
                break;
            case SORT_LV_DESCENDING: tNewFriendList.Sort((a, b) => b.inLevel - a.inLevel); break;
            case SORT_LV_ASCENDING: tNewFriendList.Sort((a, b) => a.inLevel - b.inLevel); break;
        }

        friendInfo = tNewFriendList.ToArray();
        LabelUpdate();
        CreateExec();
        UpdateBar();
    }

    private void MessageInputTask()
    {
        // Sending is allowed only when three things hold: the field is not empty, the field
        // differs from the default text, and a receiver has been chosen. Otherwise the button is
        // greyed out again and its collider is switched off.
        if (m_Input.text != string.Empty && m_receiverName != string.Empty && m_Input.text != m_defaultMessage)
        {
            m_text = m_Input.text;

            m_SpeechButonBack.color = Color.white;
            m_speechButtonCollider.enabled = true;

            m_sendOkFlag = true;
        }
        else
        {
            m_SpeechButonBack.color = Color.gray;
            m_speechButtonCollider.enabled = false;

            m_sendOkFlag = false;
        }

    }

    /// <summary>
    /// 送信したタイミングで発言.
    /// </summary>
    /// <returns></returns>
    public IEnumerator MessageSpeech()
    {
        // This flag is the only gate; the button collider only decides whether the click reaches
        // this method.
        if (!m_sendOkFlag) yield break;

        if (m_receiverName != string.Empty)
        {
            // Only the child objects are hidden, not this object, so this coroutine keeps running
            // while the warning is shown.
            WindowOnOff(false);
            if (selectFriend.inLogined == false)
            {
                // 送信相手がログインしていなかった場合は警告。
                friendNoExistDialog = GuildManager.CreateOkWindow(
                                    StringTable.GetStringTable(StringTable.TableData.FRIEND_TITLE),
                                    string.Format(StringTable.GetStringTable(StringTable.TableData.FRIEND_WARNING), selectFriend.inCharaName));

                // A destroyed Unity object compares as false, so the loop ends once the OK window
                // closes itself or OnBackKey destroys it; after that the message is still sent.
                while (friendNoExistDialog)
                {
                    yield return null;
                }
            }
            WindowOnOff(true);

            // The recipient is stored before the panel is destroyed, so the next whisper panel
            // reopens on this friend's page.
            LastSendMessagePlayerNo = selectFriend.inCharaNo;
            m_message_sender.ChatMessageSend(LastSendMessagePlayerNo, m_text);
            Delete();
        }
    }

    public void PageUpdate(int in_page)
    {
        // With a single page nothing happens, so the arrows cannot rebuild the list.
        if (pageMax > 1)
        {
            // The page controls stay disabled while the list is rebuilt, so repeated clicks cannot
            // start overlapping rebuilds.
            m_leftPageObj.GetComponent<Collider>().enabled = false;
            m_rightPageObj.GetComponent<Collider>().enabled = false;
            m_pageInput.GetComponent<Collider>().enabled = false;

            var tPage = in_page;
            // The page number wraps around at both ends. For example, with pageMax 3, a request
            // for page 0 gives page 3 and a request for page 4 gives page 1.
            if (tPage < 1)
            {
                tPage = pageMax;
            }
            else if (tPage > pageMax)
            {
                tPage = 1;
            }
            numPage = tPage;

            LabelUpdate();

            // Each new page starts unscrolled, because the panel returns to the position and clip
            // range recorded in Start.
            parentDraggablePanel.transform.localPosition = DefaultPanelPosition;
            parentDraggablePanel.panel.clipRange = DefaultPanelCliprange;

            if (m_springPos == null)
            {
                m_springPos = parentDraggablePanel.GetComponent<SpringPosition>();
            }

            if (m_springPos != null)
            {
                // The spring component, if one is present, is disabled so it cannot move the panel
                // away from the position that was just restored.
                m_springPos.enabled = false;
            }

            CreateExec();

            m_leftPageObj.GetComponent<Collider>().enabled = true;
            m_rightPageObj.GetComponent<Collider>().enabled = true;
            m_pageInput.GetComponent<Collider>().enabled = true;
        }
    }

    private SpringPosition m_springPos;

    public void SubmitTask()
    {
        int page;
        if (int.TryParse(m_pageInput.text, out page))
        {
            numPage = page;
            // Out-of-range input wraps the same way it does in PageUpdate. For example, with
            // pageMax 3, an input of 5 gives page 1 and an input of 0 gives page 3. PageUpdate
            // then receives the raw value and reaches the same page.
            if (numPage > pageMax)
            {
                numPage = 1;
            }
            else if (numPage < 1)
            {
                numPage = pageMax;
            }

            m_pageInput.text = numPage.ToString();

            PageUpdate(page);
        }
        else
        {
            // When the text is not a number, only numPage and the field are reset to 1; no bars
            // are rebuilt here.
            numPage = 1;
        }

        m_pageInput.text = numPage.ToString();
    }

    /// <summary>
    /// ウインドウの表示非表示管理.
    /// </summary>
    public void WindowOnOff(bool in_switchFlag)
    {
        int iNow;
        GameObject connectDialoObj;

        // Only direct children are switched, recursively, so this panel object and its running
        // coroutines stay active.
        for (iNow = 0; iNow < transform.childCount; iNow++)
        {
            connectDialoObj = transform.GetChild(iNow).gameObject;
            CommonUtilBase.SetActiveRecursively(connectDialoObj, in_switchFlag);
        }
    }

    private void LabelUpdate()
    {
        // Produces the localized page word followed by the position, for example "<page> 2/3".
        m_pageLabel.text = string.Format("{0} {1}/{2}", sts.GetStringTable(sts.TableData.COMMON_PAGE), numPage, pageMax);
        m_pageInput.text = numPage.ToString();
    }

    private GameObject friendNoExistDialog { get; set; }
    private int friendNum;

    public override void OnChildClick(GameObject component)
    {
        // Clicks run as a coroutine because a send may have to wait until the offline warning is
        // closed.
        StartCoroutine(OnClickTask(component));
    }

    /// <summary>
    /// ボタンがクリックされた時.
    /// </summary>
    /// <returns></returns>
    private IEnumerator OnClickTask(GameObject component)
    {
        string btnName;

        btnName = component.name;

        // The button checks are separate ifs; each one compares a fixed object name, so at most
        // one of them matches a given click.
        if (btnName == "Btn_Left")
        {
            //戻る
            PageUpdate(numPage - 1);
        }
        if (btnName == "Btn_Right")
        {
            //進む
            PageUpdate(numPage + 1);
        }
        if (btnName == "Btn_Close")
        {
            Delete();
        }

        if (btnName == "Btn_Speech")
        {
            //送信
            yield return MessageSpeech();

        }
    }

    public override void OnChildSubmit(GameObject component)
    {
        if (component.name == "InputField_Massage")
        {
            MessageInputTask();
        }
        if (component.name == "InputField_Page")
        {
            SubmitTask();
        }
    }

    public override void OnBackKey()
    {
        // The first back press only closes the offline warning, which lets a pending MessageSpeech
        // go ahead and send; a later press closes the whole panel.
        if (friendNoExistDialog)
        {
            Destroy(friendNoExistDialog);
            return;
        }

        Delete();
    }

    private void SetFocus()
    {
        // At Awake no bars exist yet, so the first focus set holds only the fixed controls;
        // CreateExec replaces the set after each rebuild.
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.TwoAxes, gameObject);
    }

    /// <summary>
    /// デフォルトのフォーカスオブジェクトを取得
    /// </summary>
    /// <returns></returns>
    private List<GameObject> GetFocusObjList()
    {
        // The focus order is: sort pull-down entries, friend bars, left arrow, page field, right
        // arrow, message field, speech button, and then the close button, which is the parent of
        // CloseLabel.
        var tFocusObj = new List<GameObject>();

        tFocusObj.AddRange(m_SortPullDownButton.GetFocusObjList());

        foreach (var bar in m_barList)
        {
            tFocusObj.Add(bar.gameObject);
        }

        tFocusObj.Add(m_leftPageObj);
        tFocusObj.Add(m_pageInput.gameObject);
        tFocusObj.Add(m_rightPageObj);
        tFocusObj.Add(m_Input.gameObject);
        tFocusObj.Add(m_speechButtonCollider.gameObject);
        tFocusObj.Add(CloseLabel.transform.parent.gameObject);

        return tFocusObj;
    }
}
