/*
 * Shows the siege alliance applications as one selectable bar per applying guild, with a paged
 * list of the selected guild's members beside it, and lets the player approve or reject the
 * selected guild. Awake builds a fixed pool of member bars and wires up clicks and page changes.
 * Start then fetches the application list, builds the guild bars and selects the first entry.
 * Selecting a guild fetches its members once and caches them by guild number, and paging only
 * rebinds the pooled bars. Each close path reports a WindowResult through the callback given to
 * Create and then destroys the window.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class SiegeAllianceGuildApplyWindow : UiPanelControl
{
    [SerializeField] UILabel m_LeftTitleLabel;
    [SerializeField] UILabel m_RightTitleLabel;
    [SerializeField] UILabel m_EnterButtonLabel;
    [SerializeField] UILabel m_BackButtonLabel;
    [SerializeField] UILabel m_TextLabel;
    [SerializeField] ScrollBarPanel_lambda m_GuildScrollBarPanel;
    List<SiegeAllianceGuildBar> m_GuildBarList;
    GameObject m_GuildBarPrefab;
    SiegeAllianceGuildBar m_SelectBar;
    /// <summary>
    /// Serves as both the page size and the number of pooled member bars, so one page never needs
    /// more bars than exist.
    /// </summary>
    readonly int MAX_BAR_COUNT = 10;
    [SerializeField]
    ScrollBarPanel_lambda m_MemberScrollBarPanel;
    [SerializeField]
    BarPageControl m_BarPageCtrl;
    List<SiegeAllianceGuildMemberBar> m_MemberBarList;
    GameObject m_MemberBarPrefab;
    AllianceData[] m_AllianceData;
    /// <summary>
    /// Null until a guild is selected; the enter button and the answer request both depend on it
    /// having a value.
    /// </summary>
    AllianceData? m_SelectAllianceData;
    /// <summary>
    /// The member list currently paged through; it is one of the cached arrays in
    /// m_SelectedGuildMemInfos.
    /// </summary>
    GuildMemberInfo[] m_SelectGuildMemInfo;
    /// <summary>
    /// Member lists cached by guild number, so switching back to a guild reuses its list instead of
    /// asking the server again.
    /// </summary>
    CompactDictionary<int, GuildMemberInfo[]> m_SelectedGuildMemInfos;
    SpringPosition m_SpringPos;
    /// <summary>
    /// Set by Create; every close path invokes it just before the window destroys itself.
    /// </summary>
    System.Action<GameConstants.WindowResult> m_Result;
    UIFocusableComponent m_FocusCom;

    /*////////////////////////////////////////////////
		オーバーライド関数
	////////////////////////////////////////////////*/
    protected override void Awake()
    {
        base.Awake();

        m_GuildBarList = new List<SiegeAllianceGuildBar>();
        m_GuildBarPrefab = (GameObject)Resources.Load("SiegeAllianceGuildApply/AllianceBar");

        m_MemberBarList = new List<SiegeAllianceGuildMemberBar>();
        m_MemberBarPrefab = (GameObject)Resources.Load("SiegeAllianceGuildApply/MemberBar");
        m_SelectedGuildMemInfos = new CompactDictionary<int, GuildMemberInfo[]>();
        m_LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.ALLIANCE_APPLICATION);
        m_EnterButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.BUTTON_ENTER);
        m_BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_BACK);
        m_TextLabel.text = StringTable.GetStringTable(StringTable.TableData.SIEGE_ALLIANCE_GUILD_APPLY_TEXT);

        // Member bars are pooled once here; UpdateMemberBar only rebinds and shows or hides them.
        CreateMemberBar();

        m_GuildScrollBarPanel.BarClickFunc = (GameObject bar) =>
        {
            ClickGuildBar(bar);
        };

        m_BarPageCtrl.UpdateFunc = (int page) =>
        {
            UpdateMemberBar();
        };

        // At this point the guild bar list is still empty, so the focus parts are set again at the
        // end of InfoUpdate.
        SetFocus();
    }

    IEnumerator Start()
    {
        yield return InfoUpdate();
    }

    IEnumerator InfoUpdate()
    {
        CommonUtilBase.CreateConnectDialog();
        yield return CommonApi.SiegeGetAppList((AllianceData[] allianceData) => { m_AllianceData = allianceData; });
        // Clearing the selection makes the loop below auto-click the first bar whose guild number
        // matches an entry.
        m_SelectAllianceData = null;
        m_GuildScrollBarPanel.ScrollReset();
        for(int i = 0; i < m_AllianceData.Length; i++)
        {
            GameObject bar = CommonApiBase.CreateUi(m_GuildScrollBarPanel.BarRoot.gameObject, m_GuildBarPrefab, true);
            if(bar != null)
            {
                SiegeAllianceGuildBar component = bar.GetComponent<SiegeAllianceGuildBar>();
                bar.transform.SetLocalPosZ(0.0f);
                component.SetInfo(m_AllianceData[i]);
                component.MemberNum = string.Empty;
                m_GuildBarList.Add(component);
                m_GuildScrollBarPanel.AddBar(bar);

                // Lets a drag that starts on the bar scroll the panel behind it.
                var dragPanelConts = bar.transform.gameObject.AddComponent<UIDragPanelContents>();
                dragPanelConts.draggablePanel = m_GuildScrollBarPanel.draggablePanel;

                // SelectExecTask sets the selection before its first yield, so once a match is
                // found the later bars are not clicked.
                if(m_SelectAllianceData.HasValue == false)
                {
                    ClickGuildBar(bar);
                }
            }
        }
        CommonUtilBase.DeleteConnectDialog();

        // Rebuilds the focus order now that the guild bars exist.
        m_FocusCom.SetParts(GetFocusObjList(), true);
    }

    /*////////////////////////////////////////////////
		プライベート関数
	////////////////////////////////////////////////*/
    void CreateMemberBar()
    {
        SiegeAllianceGuildMemberBar bar = null;

        for(int i = 0; i < MAX_BAR_COUNT; i++)
        {
            bar = CommonApi.CreateUi(m_MemberScrollBarPanel.BarRoot.gameObject, m_MemberBarPrefab, true).GetComponent<SiegeAllianceGuildMemberBar>();
            m_MemberBarList.Add(bar);
            bar.transform.SetLocalPosZ(0.0f);
            bar.gameObject.SetActive(false);
            m_MemberScrollBarPanel.AddBar(bar.gameObject);

            var dragPanelConts = bar.transform.gameObject.AddComponent<UIDragPanelContents>();
            dragPanelConts.draggablePanel = m_MemberScrollBarPanel.draggablePanel;
        }

        m_MemberScrollBarPanel.BarRoot.Reposition();
    }

    void UpdateMemberBar()
    {
        // Pages start at 1. For example, with 23 members page 2 shows entries 10 to 19, and page 3
        // shows 20 to 22 and hides the other seven bars.
        var first = (m_BarPageCtrl.NowPage - 1) * MAX_BAR_COUNT;
        for(int i = 0; i < MAX_BAR_COUNT; i++)
        {
            m_MemberBarList[i].gameObject.SetActive(false);
            int index = first + i;
            if(index < m_SelectGuildMemInfo.Length)
            {
                m_MemberBarList[i].MemberInfo = m_SelectGuildMemInfo[index];
                m_MemberBarList[i].gameObject.SetActive(true);
            }
        }
        // Scrolls back to the top whenever the page content changes.
        m_MemberScrollBarPanel.ScrollReset();
    }

    void ClickGuildBar(GameObject barObject)
    {
        if(barObject == null)
        {
            return;
        }
        SiegeAllianceGuildBar bar = barObject.GetComponent<SiegeAllianceGuildBar>();
        if(bar == null)
        {
            return;
        }
        // Only one bar stays highlighted: the previous one is dimmed before the new one is marked.
        if(m_SelectBar != null)
        {
            m_SelectBar.ChangeColor(false);
        }
        bar.ChangeColor(true);
        m_SelectBar = bar;
        StartCoroutine(SelectExecTask(bar));
    }

    IEnumerator SelectExecTask(SiegeAllianceGuildBar bar)
    {
        // Finds the alliance entry for the clicked bar. If none matches, the previous selection is
        // kept.
        for(int i = 0; i < m_AllianceData.Length; i++)
        {
            if(m_AllianceData[i].guild_no == bar.GuildNo)
            {
                m_SelectAllianceData = m_AllianceData[i];
                break;
            }
        }
        if(m_SelectAllianceData.HasValue == false)
        {
            yield break;
        }
        m_RightTitleLabel.text = m_SelectAllianceData.Value.guild_name;
        int guildNo = m_SelectAllianceData.Value.guild_no;
        if(!m_SelectedGuildMemInfos.ContainsKey(guildNo))
        {
            CommonUtilBase.CreateConnectDialog();
            // The callback uses the guild number captured before the request, so the list is
            // always stored under the guild it was requested for.
            yield return CommonApi.GetGuildInfoStart((GuildInfo guildInfo, GuildMemberInfo[] members) => { if(!m_SelectedGuildMemInfos.ContainsKey(guildNo)) { m_SelectedGuildMemInfos.Add(guildNo, members); } }, guildNo, true, false, false);
            CommonUtilBase.DeleteConnectDialog();
            // The player may have picked another guild while the request was running. In that case
            // this stale task stops, so it does not overwrite the newer selection's member list.
            if(!m_SelectAllianceData.HasValue || m_SelectAllianceData.Value.guild_no != guildNo)
            {
                yield break;
            }
        }
        m_SelectGuildMemInfo = m_SelectedGuildMemInfos[guildNo];
        // Starts each newly selected guild on its first page of members.
        m_BarPageCtrl.CalcMaxPage((int)m_SelectGuildMemInfo.Length, MAX_BAR_COUNT);
        m_BarPageCtrl.NowPage = 1;
        UpdateMemberBar();
    }

    IEnumerator AllianceApplyAnswerTask(bool answer)
    {
        // Sends 1 for approval and -1 for rejection.
        int res = 0;
        if(answer == true)
        {
            res = 1;
        }
        else
        {
            res = -1;
        }
        // Starts as Error, so if the callback never sets it the answer is handled as a failure.
        ServerApiResult apiResult = ServerApiResult.Error;
        CommonUtilBase.CreateConnectDialog();
        yield return CommonApi.SiegeAnsAppRes((ServerApiResult result) => 
        {
            apiResult = result;
        }, res, m_SelectAllianceData.Value.guild_no);
        CommonUtilBase.DeleteConnectDialog();
        // The window is only hidden here; it is destroyed, and the caller told, when the player
        // closes the result dialog.
        gameObject.SetActive(false);

        // Only success reports Ok. A full alliance and any other error both report Back, each with
        // its own message.
        if(apiResult == ServerApiResult.Success)
        {
            string title = string.Empty;
            string message = string.Empty;
            if(answer == true)
            {
                title = StringTable.GetStringTable(StringTable.TableData.SIEGE_ALLIANCE_APPROVAL_COMPLETE);
                message = string.Format(StringTable.GetStringTable(StringTable.TableData.SIEGE_ALLIANCE_APPROVAL_COMPLETE_TEXT), m_SelectAllianceData.Value.guild_name);
            }
            else
            {
                title = StringTable.GetStringTable(StringTable.TableData.SIEGE_ALLIANCE_REJECT_COMPLETE);
                message = string.Format(StringTable.GetStringTable(StringTable.TableData.SIEGE_ALLIANCE_REJECT_COMPLETE_TEXT), m_SelectAllianceData.Value.guild_name);
            }
            OkWindowExec.Create((bool closed) =>
            {
                m_Result.Invoke(GameConstants.WindowResult.Ok);
                GameObject.DestroyImmediate(gameObject);
            }, title, message);
        }
        else if(apiResult == ServerApiResult.AllianceMemberMax)
        {
            OkWindowExec.Create((bool closed) =>
            {
                m_Result.Invoke(GameConstants.WindowResult.Back);
                GameObject.DestroyImmediate(gameObject);
            }, StringTable.GetStringTable(StringTable.TableData.SIEGE_ALLIANCE_APPROVAL_ERROR), string.Format(StringTable.GetStringTable(StringTable.TableData.SIEGE_ALLIANCE_APPROVAL_FULL_TEXT), m_SelectAllianceData.Value.guild_name));
        }
        else
        {
            OkWindowExec.Create((bool closed) =>
            {
                m_Result.Invoke(GameConstants.WindowResult.Back);
                GameObject.DestroyImmediate(gameObject);
            }, StringTable.GetStringTable(StringTable.TableData.SIEGE_ALLIANCE_APPROVAL_ERROR), StringTable.GetStringTable(StringTable.TableData.SIEGE_ALLIANCE_APPROVAL_ERROR_TEXT));
        }
    }

    /*////////////////////////////////////////////////
		パブリック関数
	////////////////////////////////////////////////*/
    public override void OnChildClick(GameObject component)
    {
        StartCoroutine(OnClickTask(component));
    }

    IEnumerator OnClickTask(GameObject component)
    {
        // Buttons are recognised by the name of the object that holds each label.
        if(component.name == m_EnterButtonLabel.transform.parent.name)
        {
            if(m_SelectAllianceData.HasValue == true)
            {
                // Both answers of the confirmation dialog go to the server, so choosing no sends a
                // rejection rather than cancelling.
                YesNoExec.Create((bool res) =>
                {
                    StartCoroutine(AllianceApplyAnswerTask(res));
                }, StringTable.GetStringTable(StringTable.TableData.SIEGE_ALLIANCE_APPROVAL), string.Format(StringTable.GetStringTable(StringTable.TableData.SIEGE_ALLIANCE_APPROVAL_TEXT_CONFIRM), m_SelectAllianceData.Value.guild_name));
            }
        }
        else if(component.name == m_BackButtonLabel.transform.parent.name)
        {
            m_Result.Invoke(GameConstants.WindowResult.Back);
            GameObject.DestroyImmediate(gameObject);
        }
        yield break;
    }

    public override void OnBackKey()
    {
        // Ignored while an overlay panel is open, so the back key does not close this window
        // beneath it.
        if(OverlayUiPanelControl.isExist == true)
        {
            return;
        }

        m_Result.Invoke(GameConstants.WindowResult.Back);
        GameObject.DestroyImmediate(gameObject);
    }

    // フォーカス実装
    void SetFocus()
    {
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Postback, gameObject);
        // The cancel key only moves focus to the back button; the window closes when that button
        // is pressed.
        m_FocusCom.onCancelKeyAction = () =>
        {
            m_FocusCom.SelectObject(m_BackButtonLabel.transform.parent.gameObject, false);
        };
    }

    List<GameObject> GetFocusObjList()
    {
        // Order sets focus navigation: guild bars, enter, back, member bars, then page controls.
        List<GameObject> ret = new List<GameObject>();
        foreach(var bar in m_GuildBarList)
        {
            ret.Add(bar.gameObject);
        }
        ret.Add(m_EnterButtonLabel.transform.parent.gameObject);
        ret.Add(m_BackButtonLabel.transform.parent.gameObject);
        foreach(var bar in m_MemberBarList)
        {
            ret.Add(bar.gameObject);
        }
        ret.AddRange(m_BarPageCtrl.GetFocusObjList());
        return ret;
    }

    /*////////////////////////////////////////////////
		スタティック
	////////////////////////////////////////////////*/
    public static SiegeAllianceGuildApplyWindow Create(System.Action<GameConstants.WindowResult> res)
    {
        SiegeAllianceGuildApplyWindow ins = CommonApi.CreateUi("SiegeAllianceGuildApply/SiegeAllianceGuildApply", "SiegeAllianceGuildApplyWindow").GetComponent<SiegeAllianceGuildApplyWindow>();
        // The callback is stored right after instantiation; every close path invokes it.
        ins.m_Result = res;
        return ins;
    }
}
