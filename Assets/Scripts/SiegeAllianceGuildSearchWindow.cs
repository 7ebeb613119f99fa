/*
 * Shows a two-pane window: the left list holds entries fetched from the server, optionally
 * filtered by a stored keyword, and selecting one loads that entry's alliance guilds into the
 * right list. InfoUpdate rebuilds the left list and selects the first entry; ClickGuildBar records
 * the selection and starts MemberBarCreateExec. Confirming sends an application for the selected
 * alli_no. Click handling goes through OnChildClick, which runs OnClickTask as a coroutine. The
 * focus list is rebuilt after each load so that keyboard focus follows the bars currently shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SiegeAllianceGuildSearchWindow : UiPanelControl
{
    [SerializeField]private UILabel m_LeftTitleLabel;
    [SerializeField]private UILabel m_RightTitleLabel;
    [SerializeField]private UILabel m_SearchButtonLabel;
    [SerializeField]private UILabel m_UpdateButtonLabel;
    [SerializeField]private UILabel m_EnterButtonLabel;
    [SerializeField]private UILabel m_BackButtonLabel;

    /// <summary>
    /// Clicks on bars in this panel reach ClickGuildBar through the BarClickFunc set in Awake.
    /// </summary>
    [SerializeField]private ScrollBarPanel_lambda m_GuildScrollBarPanel;
    /// <summary>
    /// Bars shown in the left list. InfoUpdate destroys and recreates all of them. They also sit in
    /// the focus order between the update and enter buttons.
    /// </summary>
    private List<SiegeAllianceGuildBar> m_GuildBarList;
    /// <summary>
    /// A single prefab, loaded in Awake, is used for the bars in both lists.
    /// </summary>
    private GameObject m_GuildBarPrefab;
    /// <summary>
    /// The bar currently highlighted; its colour is switched off when another bar is selected.
    /// </summary>
    private SiegeAllianceGuildBar m_SelectBar;

    [SerializeField]private ScrollBarPanel_lambda m_MemberScrollBarPanel;
    /// <summary>
    /// Right-list bars, destroyed and recreated each time a left-list bar is selected.
    /// </summary>
    private List<SiegeAllianceGuildBar> m_MemberBarList;

    /// <summary>
    /// Result of the last fetch. ClickGuildBar looks entries up here by guild_no, so it has to be
    /// filled before any bar is clicked.
    /// </summary>
    private AllianceData[] m_AllianceData;
    /// <summary>
    /// Nullable so that "nothing selected" can be told apart. InfoUpdate clears it, and the confirm
    /// branch does nothing while it has no value.
    /// </summary>
    private AllianceData? m_SelectAllianceData;
    
    /// <summary>
    /// Invoked with BackKey when the window is closed and with Ok after a successful application.
    /// </summary>
    private System.Action< GameConstants.WindowResult> m_Result;

    private UIFocusableComponent m_FocusCom = null;

    /// <summary>
    /// Kept across searches. A non-empty value makes InfoUpdate use the name-filtered fetch; null
    /// or empty uses the full list.
    /// </summary>
    private string searchKeyword;

    /// <summary>
    /// While the dialog exists, OnBackKey ignores the back key.
    /// </summary>
    private SiegeAllianceGuildSearchDialog searchDialog;

    #region Public functions

    /// <summary>
    /// Opens the window
    /// </summary>
    public static SiegeAllianceGuildSearchWindow Create( System.Action< GameConstants.WindowResult > res )
    {
        GameObject windowObject = CommonApiBase.CreateUi("UI/Siege/SiegeAllianceGuildSearchWindow", "SiegeAllianceGuildSearchWindow" );
        SiegeAllianceGuildSearchWindow window = windowObject.GetComponent<SiegeAllianceGuildSearchWindow>();
        // The callback is stored once the object exists; it is only read from the close and
        // application paths.
        window.m_Result = res;
        return window;
    }

    #endregion

    protected override void Awake()
    {
        base.Awake();

        // Both lists are created before SetFocus, because GetFocusObjList iterates them.
        m_GuildBarList = new List<SiegeAllianceGuildBar>();
        m_GuildBarPrefab = (GameObject)Resources.Load("UI/Siege/SiegeAllianceGuildBar");
        m_MemberBarList = new List<SiegeAllianceGuildBar>();

        m_LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.SiegeAllianceGuildSearchWindowTitle);
        m_SearchButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.SellTypeButton2);
        m_UpdateButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CommonButtonText);
        m_EnterButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.BallotViewOk);
        m_BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.ButtonCancel);

        m_GuildScrollBarPanel.BarClickFunc = (GameObject bar) =>
        {
            ClickGuildBar(bar);
        };

        // At this point both lists are empty, so only the four buttons are focusable until
        // InfoUpdate rebuilds the list.
        SetFocus();
    }

    private IEnumerator Start()
    {
        // Unity runs Start as a coroutine, so the first data load happens here.
        yield return InfoUpdate();
    }
    
    private IEnumerator SearchAllianceTask()
    {
        // Captured by the dialog callback and read only after the dialog is gone.
        bool needUpdate = false;

        searchDialog = CommonApi.CreateUi("UI/Siege/SiegeAllianceGuildSearchDialog", "SiegeAllianceGuildSearchDialog").GetComponentInChildren<SiegeAllianceGuildSearchDialog>();
        // Search stores the keyword and asks for a reload. Reset clears the keyword but asks for a
        // reload only if a keyword was active; a Reset with no keyword therefore skips the
        // refetch.
        searchDialog.Init((SiegeAllianceGuildSearchDialog.ButtonAction act, string keyword) =>
        {
            if (act == SiegeAllianceGuildSearchDialog.ButtonAction.Search)
            {
                searchKeyword = keyword;
                needUpdate = true;
            }
            else if (act == SiegeAllianceGuildSearchDialog.ButtonAction.Reset)
            {
                if (!string.IsNullOrEmpty(searchKeyword))
                {
                    needUpdate = true;
                }
                searchKeyword = null;
            }
        }, searchKeyword, -100f);
        
        // A destroyed Unity object compares as false, so this waits frame by frame until the
        // dialog has been destroyed.
        while (searchDialog)
        {
            yield return null;
        }

        if (needUpdate)
        {
            yield return InfoUpdate();
        }
    }

    private IEnumerator InfoUpdate()
    {
        // The connect dialog covers the fetch and the rebuild, and is removed near the end of this
        // method.
        CommonUtil.CreateConnectDialog();

        GuildBarDelete();
        MemberBarDelete();

        // Reset the display
        m_RightTitleLabel.text = string.Empty;
        // Clearing the selection before the loop lets the first entry that gets a bar be selected
        // automatically.
        m_SelectAllianceData = null;

        // Fetch the guild list
        if (!string.IsNullOrEmpty(searchKeyword))
        {
            yield return CommonApi.SiegeGetCallForJobListFromName((allianceData) => m_AllianceData = allianceData, searchKeyword);
        }
        else
        {
            yield return CommonApi.SiegeGetCallForJobList((allianceData) => m_AllianceData = allianceData);
        }

        // For example, with delete_flg values [1, 0, 0] the first entry is skipped, the second
        // gets a bar and is selected, and the third is only added to the list.
        for (int cnt = 0; cnt < m_AllianceData.Length; cnt++)
        {
            // Flagged alliances are not added
            if (m_AllianceData[cnt].delete_flg > 0)
            {
                continue;
            }

            // A null result skips the entry, which then gets no bar and is never auto-selected.
            GameObject bar = CommonApiBase.CreateUi(m_GuildScrollBarPanel.BarRoot.gameObject, m_GuildBarPrefab, true);
            if (bar == null)
            {
                continue;
            }

            bar.transform.SetLocalPosZ(0.0f);

            SiegeAllianceGuildBar guildBar = bar.GetComponent<SiegeAllianceGuildBar>();
            guildBar.SetInfo( m_AllianceData[cnt]);

            // Lets a drag that starts on the bar scroll the panel that owns it.
            UIDragPanelContents content = bar.gameObject.AddComponent<UIDragPanelContents>();
            content.draggablePanel = m_GuildScrollBarPanel.draggablePanel;

            m_GuildBarList.Add(guildBar);

            m_GuildScrollBarPanel.AddBar(bar);

            // Select the first bar when nothing is selected yet
            if (!m_SelectAllianceData.HasValue)
            {
                // This fires at most once per load, because ClickGuildBar sets
                // m_SelectAllianceData. It also starts loading the right list.
                ClickGuildBar(bar);
            }
        }

        m_GuildScrollBarPanel.ScrollReset();

        CommonUtil.DeleteConnectDialog();
        
        // Called again because the set of guild bars has changed since SetFocus ran.
        m_FocusCom.SetParts(GetFocusObjList(), true);
    }

    private void GuildBarDelete()
    {
        if (m_GuildBarList != null)
        {
            for (int cnt = 0; cnt < m_GuildBarList.Count; cnt++)
            {
                // DestroyImmediate removes the bars within the same frame, before the replacement
                // bars are created.
                DestroyImmediate(m_GuildBarList[cnt].gameObject);
            }
            m_GuildBarList.Clear();
        }
    }

    private void MemberBarDelete()
    {
        if (m_MemberBarList != null)
        {
            for (int cnt = 0; cnt < m_MemberBarList.Count; cnt++)
            {
                DestroyImmediate(m_MemberBarList[cnt].gameObject);
            }
            m_MemberBarList.Clear();
        }
    }

    /// <summary>
    /// Called when a bar is clicked
    /// </summary>
    /// <param name="barObject"></param>
    private void ClickGuildBar(GameObject barObject)
    {
        // Guards both calls: the panel click callback and the auto-select in InfoUpdate.
        if (barObject == null)
        {
            return;
        }

        // Get the bar of the clicked object
        SiegeAllianceGuildBar guildBar = barObject.GetComponent<SiegeAllianceGuildBar>();
        if (guildBar == null)
        {
            return;
        }

        // Search for the matching alliance
        for (int cnt = 0; cnt < m_AllianceData.Length; cnt++)
        {
            // Matching alliance
            if (m_AllianceData[cnt].guild_no == guildBar.GuildNo)
            {
                // Bars are matched to data by guild_no. The old highlight is turned off before the
                // new one is turned on.
                if (m_SelectBar != null)
                {
                    m_SelectBar.ChangeColor(false);
                }

                // Change the color
                guildBar.ChangeColor(true);

                m_SelectBar = guildBar;

                // Keep the selected alliance data
                m_SelectAllianceData = m_AllianceData[cnt];

                break;
            }
        }

        // Returns when no entry is selected, so the right-hand title and list are left as they
        // are.
        if (!m_SelectAllianceData.HasValue)
        {
            return;
        }

        m_RightTitleLabel.text = m_SelectAllianceData.Value.guild_name;

        // Every left bar is given the selected GuildNo so that each can set its own background.
        foreach (var bar in m_GuildBarList)
        {
            bar.BackColorCheck(guildBar.GuildNo);
        }

        // Started as its own coroutine so that ClickGuildBar returns straight away, including when
        // it is called from inside InfoUpdate's loop.
        StartCoroutine(MemberBarCreateExec());
    }

    private IEnumerator MemberBarCreateExec() 
    {
        // Clear the previous data
        MemberBarDelete();

        CommonUtil.CreateConnectDialog();

        // The empty default means the loop creates nothing if the callback never assigns the
        // array.
        AllianceData[] datas = new AllianceData[0];

        // The request is keyed by the alli_no of the entry selected on the left.
        yield return CommonApi.SiegeGetAllianceGuild((guilds) => datas = guilds, m_SelectAllianceData.Value.alli_no);

        for (int cnt = 0; cnt < datas.Length; cnt++)
        {
            GameObject bar = CommonApiBase.CreateUi(m_MemberScrollBarPanel.BarRoot.gameObject, m_GuildBarPrefab, true);
            if (bar == null)
            {
                continue;
            }

            bar.transform.SetLocalPosZ(0.0f);

            SiegeAllianceGuildBar guildBar = bar.GetComponent<SiegeAllianceGuildBar>();
            guildBar.SetInfo(datas[cnt]);
            // The member-count text is blanked on right-list bars.
            guildBar.MemberNum = string.Empty;

            UIDragPanelContents content = bar.gameObject.AddComponent<UIDragPanelContents>();
            content.draggablePanel = m_MemberScrollBarPanel.draggablePanel;

            m_MemberBarList.Add(guildBar);
        }

        m_MemberScrollBarPanel.ScrollReset();

        CommonUtil.DeleteConnectDialog();
        
        // The second argument is false here, whereas InfoUpdate passes true.
        m_FocusCom.SetParts(GetFocusObjList(), false);
    }

    IEnumerator AllianceApplySendTask()
    {
        // Defaults to Error, so the failure branch runs if the callback never reports a result.
        ServerApiResult result = ServerApiResult.Error;

        CommonUtil.CreateConnectDialog();
        
        yield return CommonApi.SiegeSendApp((ServerApiResult res) => result = res, m_SelectAllianceData.Value.alli_no);

        CommonUtil.DeleteConnectDialog();

        // The window is hidden while the result dialog shows. On success the window reports Ok and
        // destroys itself; on failure it is shown again so the user can choose again.
        gameObject.SetActive(false);

        if (result == ServerApiResult.Success)
        {
            string title = StringTable.GetStringTable(StringTable.TableData.SiegeMessageApplyCallForJobTitle);
            string msg = string.Format(StringTable.GetStringTable(StringTable.TableData.SiegeMessageApplyCallForJob), m_SelectAllianceData.Value.guild_name);

            OkWindowExec.Create((bool res) =>
            {
                m_Result.Invoke(GameConstants.WindowResult.Ok);
                GameObject.DestroyImmediate(gameObject);
            }, title, msg);
        }
        else
        {
            string title = StringTable.GetStringTable(StringTable.TableData.SiegeMessageApplyCallForJobFailedTitle);
            string msg = StringTable.GetStringTable(StringTable.TableData.SiegeMessageApplyCallForJobFailed);

            OkWindowExec.Create((bool res) =>
            {
                gameObject.SetActive(true);
            }, title, msg);
        }
    }

    public override void OnChildClick(GameObject component)
    {
        // Runs as a coroutine because the search and refresh branches wait for other coroutines to
        // finish.
        StartCoroutine(OnClickTask(component));
    }

    private IEnumerator OnClickTask(GameObject component)
    {
        // The clicked object's name is compared against strings returned by Module. This branch
        // closes the window the same way OnBackKey does.
        if (component.name == Module.gwo<string>(2058745831u))
        {
            m_Result.Invoke(GameConstants.WindowResult.BackKey);
            GameObject.DestroyImmediate(gameObject);
        }
        else if (component.name == Module.gwl<string>(2059427239u))
        {
            yield return SearchAllianceTask();
        }
        else if (component.name == Module.gwp<string>(2310441089u))
        {
            yield return InfoUpdate();
        }
        else if (component.name == Module.gwo<string>(4276916450u))
        {
            // This branch needs a selection; only a Yes answer in the confirmation starts the
            // send.
            if (m_SelectAllianceData != null)
            {
                string title = StringTable.GetStringTable(StringTable.TableData.SiegeMessageCallForJobConfirmTitle);
                string msg = StringTable.GetStringTable(StringTable.TableData.SiegeMessageCallForJobConfirm);

                YesNoExec.Create((bool res) =>
                {
                    if (res)
                    {
                        StartCoroutine(AllianceApplySendTask());
                    }
                }, title, string.Format(msg, m_SelectAllianceData.Value.guild_name));
            }
        }
    }
    public override void OnBackKey()
    {
        // The back key is ignored while an overlay panel exists or the search dialog is open.
        if (!OverlayUiPanelControl.isExist)// Do not close while another window is being created
        {
            if (searchDialog != null)
            {
                return;
            }
            m_Result.Invoke(GameConstants.WindowResult.BackKey);
            GameObject.DestroyImmediate(gameObject);
        }
    }
    
    private void SetFocus()
    {
        // The cancel key moves focus to the back button rather than closing the window.
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Once, this.gameObject);

        m_FocusCom.onCancelKeyAction = () =>
        {
            m_FocusCom.SelectObject(m_BackButtonLabel.transform.parent.gameObject, false);
        };
    }

    /// <summary>
    /// Gets the list of objects to put into focus
    /// </summary>
    private List<GameObject> GetFocusObjList()
    {
        // Focus order is search, update, the guild bars, enter, back, then the member bars. Each
        // button entry is its label's parent object.
        List<GameObject> objList = new List<GameObject>();

        objList.Add(m_SearchButtonLabel.transform.parent.gameObject);
        objList.Add(m_UpdateButtonLabel.transform.parent.gameObject);

        foreach (var bar in m_GuildBarList)
        {
            objList.Add(bar.gameObject);
        }

        objList.Add(m_EnterButtonLabel.transform.parent.gameObject);
        objList.Add(m_BackButtonLabel.transform.parent.gameObject);

        foreach (var bar in m_MemberBarList)
        {
            objList.Add(bar.gameObject);
        }

        return objList;
    }

}
