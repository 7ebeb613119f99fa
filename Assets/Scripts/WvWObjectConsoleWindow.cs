/*
 * Runs a console window for one WvW object. It loads the player's crystal count, the object's menu
 * state, the force scores and the server time, then filters the menu list set up for the window's
 * id and shows one selectable bar for each entry that remains. Create instantiates the prefab and
 * stores the id, and Start sets the labels and then runs UpdateInfomation, which chains
 * LoadPacket, the two menu filters and the bar rebuild. Selecting a bar fills the detail side and
 * sets the crystal input limits. OK runs the selected menu's server request in OnClickTask and
 * then either closes the window or reloads everything, while m_IsClickDisable blocks other clicks
 * and the back key until that task ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

[SuppressMessage("ReSharper", "SuggestVarOrType_SimpleTypes")]
public class WvWObjectConsoleWindow : UiPanelControl
{
    /// <summary>
    /// Scene references wired in the inspector; every method below dereferences them without null
    /// checks, so the prefab must assign all of them.
    /// </summary>
    [SerializeField] private UILabel m_LeftTitleLabel;
    [SerializeField] private UILabel m_RightTitleLabel;
    [SerializeField] private UILabel m_OKButtonLabel;
    [SerializeField] private UILabel m_BackButtonLabel;
    [SerializeField] private UILabel m_HaveCristalNameLabel;
    [SerializeField] private UILabel m_HaveCristalNumLabel;
    [SerializeField] private ScrollBarPanel m_SkillBarScrollPanel;
    [SerializeField] private ItemDescPanel m_DescPanel;
    [SerializeField] private CountInput m_CristalCountInput;
    [SerializeField] private UISprite m_BarIconSprite;
    [SerializeField] private UISprite m_BarIconWaku;
    [SerializeField] private UILabel m_BarNameLabel;
    [SerializeField] private UILabel m_BarPriceLabel;
    [SerializeField] private UISprite m_OKButtonSprite;
    [SerializeField] private BoxCollider m_OKButtonCol;
    [SerializeField] private GameObject m_helpBookButton;

    /// <summary>
    /// Bars currently shown in the scroll panel, replaced by the list the panel hands back after
    /// each rebuild; SetFocusObjList reads it to build keyboard focus order.
    /// </summary>
    private List<WvWObjectConsoleBar> m_SkillBarList;
    /// <summary>
    /// Currently highlighted bar; null until the first bar is built, and the OK branch in
    /// OnClickTask does nothing while it stays null.
    /// </summary>
    private WvWObjectConsoleBar m_SelectSkillBar;

    /// <summary>
    /// Menu set id used to look up m_MenuList; Create or the Id setter must assign it before Start
    /// runs UpdateInfomation.
    /// </summary>
    private int m_Id;
    /// <summary>
    /// Menu entries for m_Id after the special-summon and def/mdef filters have removed entries;
    /// index order matches the bar index passed to the CreateAndSetBar callback.
    /// </summary>
    private List<WvWControlObjectMenuElement> m_MenuList;
    /// <summary>
    /// Latest object state from the server (hp, charge and occupation times, stocks, force scores);
    /// refreshed by every LoadPacket call.
    /// </summary>
    private WvWObjectMenuInfoGetResponsePacket m_ObjectMenuInfo;
    /// <summary>
    /// Crystals the player holds as of the last LoadPacket; caps every crystal input and the
    /// transport cost check.
    /// </summary>
    private int m_MyCristal;
    /// <summary>
    /// Server time from the last LoadPacket, used instead of the local clock for every elapsed-time
    /// comparison against charge_time and occupy_start_time.
    /// </summary>
    private DateTime m_NowTime;
    /// <summary>
    /// True while OnClickTask is running; OnChildClick and OnBackKey ignore input until it is
    /// cleared, so two server requests can't overlap.
    /// </summary>
    private bool m_IsClickDisable = false;
    private UIFocusableComponent m_FocusCom;

    /// <summary>
    /// Pairs a force's score record with its computed rank; rank 1 is the highest score and tied
    /// forces share a rank.
    /// </summary>
    private class ScoreInfo
    {
        public WvWForceInfo score;
        public int rank;

        public ScoreInfo(WvWForceInfo score, int rank)
        {
            this.score = score;
            this.rank = rank;
        }
    }

    /// <summary>
    /// Rebuilt by LoadPacket and read by SpecialSummonMenuEnableCheck to find the player's own rank
    /// and the top score.
    /// </summary>
    private List<ScoreInfo> m_ScoreInfoList;

    /// <summary>
    /// Help entry for this window; stays null when no enabled entry exists, which hides the help
    /// button and makes OnClickHelpBook do nothing.
    /// </summary>
    private HelpBookElement m_helpBookElement;

    /// <summary>
    /// Name given to every bar GameObject; clicks on bars are recognised by their
    /// WvWObjectConsoleBar component, not by this name.
    /// </summary>
    private readonly string SKILL_BAR_NAME = "SkillBar";

    /// <summary>
    /// Lets subclasses read the selected menu entry; needs a bar to have been selected first.
    /// </summary>
    protected WvWControlObjectMenuElement GetSelectSkillBarData()
    {
        return m_SelectSkillBar.Data;
    }
    /// <summary>
    /// Current crystal amount chosen in the count input, the same value sent with each request.
    /// </summary>
    protected int GetInputCrystalCount()
    {
        return m_CristalCountInput.NowCnt;
    }

    /// <summary>
    /// Write-only access to m_Id for subclasses that don't go through Create.
    /// </summary>
    protected int Id
    {
        set { m_Id = value; }
    }

    /// <summary>
    /// Instantiates the window prefab under the UI root and stores the id; Awake has already run
    /// during instantiation, and Start runs later, so the id is set in time for UpdateInfomation.
    /// </summary>
    public static WvWObjectConsoleWindow Create(int id)
    {
        WvWObjectConsoleWindow window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH,
            "WvW/WvWObjectConsoleWindow/WvWObjectConsoleWindow").GetComponent<WvWObjectConsoleWindow>();
        window.m_Id = id;
        return window;
    }

    protected override void Awake()
    {
        // Lists are created here rather than in Start because UpdateInfomation and SetFocusObjList
        // use them, and Start is the path that reaches those methods.
        base.Awake();
        m_SkillBarList = new List<WvWObjectConsoleBar>();
        m_ScoreInfoList = new List<ScoreInfo>();
        SetHelpBookElement();
    }

    /// <summary>
    /// Looks up this window's content-invite entry; the help book is fetched only when that entry
    /// exists and is enabled, otherwise the help button is hidden.
    /// </summary>
    void SetHelpBookElement()
    {
        // The lookup returns a nullable struct, so the null check comes before reading Value.
        ContentInviteElement? content_element =
            GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.WvWObjectConsoleWindow);
        if (content_element != null)
        {
            if (content_element.Value.isEnable)
                m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(content_element.Value.help_book_id);
        }

        if (m_helpBookElement == null)
            m_helpBookButton.SetActive(false);
    }

    /// <summary>
    /// Closes the window: clears SceneManager.invalidGamePlay, destroys this object and shows the
    /// main UI again.
    /// </summary>
    void Delete()
    {
        SceneManager.invalidGamePlay = false;
        Destroy(gameObject);
        UIManager.MainUIVisible = true;
    }

    /// <summary>
    /// Coroutine Start: labels are filled first, then data is loaded; click routing is added to the
    /// back button before the load and to the OK button only after it.
    /// </summary>
    IEnumerator Start()
    {
        // UiComponentControl forwards clicks on the object to this panel's OnChildClick.
        m_helpBookButton.AddComponent<UiComponentControl>().panelControll = this;

        m_LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.WvWCenterTitle);
        m_RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.WvWSettingTitle);
        m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OKButton);
        m_BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.BackButton);

        // The back button object is the label's parent, so clicks are routed from there.
        m_BackButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

        m_HaveCristalNameLabel.text = StringTable.GetStringTable(StringTable.TableData.WvWConsoleHaveCristalName) + "：";

        // Waits for the full server load and bar build before continuing.
        yield return UpdateInfomation();

        // Adding the OK button's click routing only after the load means OK can't fire before
        // m_ObjectMenuInfo, m_MyCristal and the bars exist.
        m_OKButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
    }

    /// <summary>
    /// Full refresh, used at startup and after each OK action that doesn't close the window. It
    /// re-fetches the configured menu list, loads server data, filters the list, destroys the old
    /// bars, builds one bar per remaining entry, selects the first bar and resets focus.
    /// </summary>
    IEnumerator UpdateInfomation()
    {
        // Re-fetched on each refresh because the two filters below remove entries from m_MenuList,
        // and the score and occupation data they test may have changed.
        m_MenuList = GlobalResources.GLOBAL_RESOURCES.wvwControlObjectMenuData.findMenuList(m_Id);

        // Must complete before the filters, which read m_ScoreInfoList, m_ObjectMenuInfo and
        // m_NowTime.
        yield return LoadPacket();

        SpecialSummonMenuEnableCheck();
        DefMdefMenuEnableCheck();

        // Old bars are destroyed before rebuilding, so SelectBar_Set below sees a new bar object
        // and always refreshes the detail side.
        m_SkillBarScrollPanel.AllBarDestroy();
        m_SkillBarList.Clear();

        if (m_MenuList.Count != 0)
        {
            // The callback runs once per index with the new bar; the third SetParameter argument
            // depends on the entry kind, as handled below.
            m_SkillBarScrollPanel.CreateAndSetBar<WvWObjectConsoleBar>(
                (bar, idx) =>
                {
                    bar.name = SKILL_BAR_NAME;

                    int send_cristal_num = 0;
                    if (m_MenuList[idx].isChargeMenu)
                    {
                        // Charge entries get the whole minutes since the last charge, taken from
                        // server time; for example 01:00 charge and 01:45 now gives 45.
                        var span = m_NowTime - m_ObjectMenuInfo.info.charge_time;
                        bar.SetParameter(m_MenuList[idx], m_ObjectMenuInfo, (int)span.TotalMinutes);
                    }else if (m_MenuList[idx].isAddMHPMenu)
                    {
                        // Add-MHP entries get the cap of the occupation tier reached, from
                        // GetSendCristalCount_AddMHP.
                        send_cristal_num = GetSendCristalCount_AddMHP(m_MenuList[idx]);
                        bar.SetParameter(m_MenuList[idx], m_ObjectMenuInfo, send_cristal_num);
                    }
                    else
                    {
                        // All other entries get the player's crystal count.
                        bar.SetParameter(m_MenuList[idx], m_ObjectMenuInfo, m_MyCristal);
                    }

                    // Auto-selects the first bar so the detail side and OK button always reflect a
                    // real entry after a rebuild.
                    if (idx == 0)
                        SelectBar_Set(bar);
                }
                , 
                list =>{m_SkillBarList = list;}
                ,
                m_MenuList.Count,
                WvWObjectConsoleBar.ResPath,this);
            
            // Resets the scroll position of the rebuilt list.
            m_SkillBarScrollPanel.ScrollReset(false);
        }

        // Called even when no bars were built, so focus still covers the back button, description,
        // input and OK button.
        SetFocusObjList();
    }

    /// <summary>
    /// Loads the player's crystals, the object menu info and the server time in that order behind a
    /// connect dialog, then ranks the forces. Virtual so a subclass can replace the data source.
    /// </summary>
    protected virtual IEnumerator LoadPacket()
    {
        CommonUtilBase.CreateConnectDialog();

        ChrStatResponsePacket _chrResPacket = null;
        yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>((chrStat) => { _chrResPacket = chrStat; },
            new ChrStatRequestPacket());

        // Crystal count is read from the character status response and shown with a G suffix.
        m_MyCristal = _chrResPacket.inHaveMoney;
        m_HaveCristalNumLabel.text = m_MyCristal + "（G）";

        // Each request is awaited before the next starts, so m_ObjectMenuInfo is set before the
        // server time is read and before the ranking loop.
        yield return CommonApi.WvWObjectMenuInfoGetStart((menuInfo) => { m_ObjectMenuInfo = menuInfo; });
        yield return CommonApi.GetServerTime((serverTime) => { m_NowTime = serverTime; });

        // Cleared because each refresh rebuilds the ranking from scratch.
        m_ScoreInfoList.Clear();

        // Rank of force i is 1 plus the number of forces with a different force_no and a strictly
        // higher total_score, so tied forces share a rank. Example: scores 300, 500, 500 give
        // ranks 3, 1, 1.
        for (int i = 0, rank = 1; i < m_ObjectMenuInfo.info.force_infoS.Length; i++)
        {
            for (int j = 0; j < m_ObjectMenuInfo.info.force_infoS.Length; j++)
            {
                if (m_ObjectMenuInfo.info.force_infoS[i].force_no != m_ObjectMenuInfo.info.force_infoS[j].force_no)
                {
                    if (m_ObjectMenuInfo.info.force_infoS[i].total_score <
                        m_ObjectMenuInfo.info.force_infoS[j].total_score)
                        rank++;
                }
            }

            m_ScoreInfoList.Add(new ScoreInfo(m_ObjectMenuInfo.info.force_infoS[i], rank));
            // Reset for the next force; the declaration sets the value only for the first pass.
            rank = 1;
        }

        // Closes the dialog opened at the start of this method.
        CommonUtilBase.DeleteConnectDialog();
    }

    /// <summary>
    /// Removes special-summon menu entries the player's force may not use, based on its rank and on
    /// top_score / my_score. Entries that are not special-summon entries are never removed here.
    /// </summary>
    void SpecialSummonMenuEnableCheck()
    {
        int my_rank = 0;
        int my_score = 0;
        int top_score = 0;
        foreach (ScoreInfo info in m_ScoreInfoList)
        {
            // The player's force is found by casting the field player's team type to a force
            // number; if no force matches, my_rank stays 0 and my_score stays 0.
            if ((int)PlayerController.inst.fieldPlayer.teamType == info.score.force_no)
            {
                my_score = info.score.total_score;
                my_rank = info.rank;
            }
            // Any rank-1 force gives the top score; tied rank-1 forces have equal scores, so it
            // doesn't matter which one is used.
            if (info.rank == 1)
                top_score = info.score.total_score;
        }

        // Clamped to at least 1 so the ratio below never divides by zero; a zero or negative own
        // score is treated as 1.
        if (my_score <= 0)
            my_score = 1;

        // Removals are collected and applied after the loop because removing from m_MenuList while
        // iterating it with foreach would throw.
        List<WvWControlObjectMenuElement> remove_list = new List<WvWControlObjectMenuElement>();
        foreach (WvWControlObjectMenuElement data in m_MenuList)
        {
            if (!data.isSpSummonLv1Menu && !data.isSpSummonLv2Menu && !data.isSpSummonLv3Menu)
                continue;

            bool isDestroy = false;

            // Ratio of top score to own score; for example top 900 and own 300 gives 3.0.
            float tug_of_war = (float)top_score / (float)my_score;

            // Rank 1, or rank 0 when the player's force wasn't found, removes every special-summon
            // entry.
            if (my_rank <= 1)
            {
                isDestroy = true;
            }
            else if (data.summon_rule == 1)
            {
                if (tug_of_war < 2f)
                    isDestroy = true;
            }
            else if (data.summon_rule == 2)
            {
                if (my_rank != data.summon_rule_option)
                    isDestroy = true;
            }
            else if (data.summon_rule == 3)
            {
                if (data.summon_rule_option > 0 && tug_of_war < data.summon_rule_option)
                    isDestroy = true;
            }

            if (isDestroy)
            {
                remove_list.Add(data);
            }
        }

        foreach (WvWControlObjectMenuElement data in remove_list)
        {
            m_MenuList.Remove(data);
        }
    }

    /// <summary>
    /// Removes def/mdef menu entries while the object has been held for fewer minutes than each
    /// entry's add_defmdef_occupy_time; nothing is removed when no menu info was loaded.
    /// </summary>
    void DefMdefMenuEnableCheck()
    {
        if (m_ObjectMenuInfo != null)
        {
            // Occupation length measured from occupy_start_time to server time.
            TimeSpan haveOccupySpan = m_NowTime - m_ObjectMenuInfo.info.occupy_start_time;

            // Walks backward so RemoveAt shifts only entries that have already been checked.
            int idx = m_MenuList.Count-1;
            while (idx >= 0)
            {
                if (m_MenuList[idx].isAddDefMdefLv1Menu || m_MenuList[idx].isAddDefMdefLv2Menu ||
                    m_MenuList[idx].isAddDefMdefLv3Menu)
                {
                    //陣地保持時間をクリアしていない場合
                    if (haveOccupySpan.TotalMinutes < m_MenuList[idx].add_defmdef_occupy_time)
                        m_MenuList.RemoveAt(idx);
                }
                idx--;
            }
        }
    }

    /// <summary>
    /// Returns add_max from the highest-index add_info tier whose occupy_time has been reached and
    /// whose add_max is positive, or 0 if none qualifies or the inputs are null. Example:
    /// occupy_time 0/30/60 with add_max 100/200/300 and 45 minutes held gives 200.
    /// </summary>
    int GetSendCristalCount_AddMHP(WvWControlObjectMenuElement data)
    {
        if (m_ObjectMenuInfo != null && data != null)
        {
            TimeSpan haveOccupySpan = m_NowTime - m_ObjectMenuInfo.info.occupy_start_time;

            int idx = data.add_info.Length - 1;
            while (idx >= 0)
            {
                if (haveOccupySpan.TotalMinutes >= data.add_info[idx].occupy_time)
                {
                    if (data.add_info[idx].add_max > 0)
                    {
                        return data.add_info[idx].add_max;
                    }
                }

                idx--;
            }
        }

        return 0;
    }

    /// <summary>
    /// Entry point for clicks routed by UiComponentControl; ignored while a previous click task is
    /// still running.
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        if(!m_IsClickDisable)
            StartCoroutine(OnClickTask(component));
    }

    /// <summary>
    /// Handles one click. A bar click selects that bar; the named buttons close the window, open
    /// help, move focus, or run the selected menu's action. Each action ends by closing the window
    /// or reloading all data, and the click lock is cleared at the end.
    /// </summary>
    IEnumerator OnClickTask(GameObject component)
    {
        m_IsClickDisable = true;

        bool isDestroy = false;
        // The object's name decides which button was pressed.
        string click_obj_name = component.name;

        WvWObjectConsoleBar bar = component.GetComponent<WvWObjectConsoleBar>();
        if (bar != null)
        {
            // Bar clicks only change the selection; no server call and no refresh.
            SelectBar_Set(bar);
        }
        else if (click_obj_name != null)
        {
            if (click_obj_name == "EditorAllChange1/J_FRAME_W40001")
            {
                Delete();
            }
            else if (click_obj_name == "EditorAllChange1/J_FRAME_W40004")
            {
                OnClickHelpBook();
            }
            else if (click_obj_name == "EditorAllChange1/J_FRAME_W40005")
            {
                CheckFocusMove();
            }
            else if (click_obj_name == "EditorAllChange1/J_FRAME_W40002" && m_SelectSkillBar != null)
            {
                WvWControlObjectMenuElement.CONTROL_MENU_TYPE type = (WvWControlObjectMenuElement.CONTROL_MENU_TYPE)m_SelectSkillBar.Data.type;
                if (type == WvWControlObjectMenuElement.CONTROL_MENU_TYPE.HealMenu)
                {
                    // Shifts the window 5000 units along x while the confirm dialog is open and
                    // restores the same position afterwards; the same pattern repeats in the
                    // branches below.
                    Vector3 default_pos = gameObject.transform.localPosition;
                    Vector3 hide_pos = default_pos;
                    hide_pos.x += 5000f;
                    gameObject.transform.localPosition = hide_pos;

                    bool isUse = false;
                    // Only the heal branch goes through the virtual factory, so a subclass
                    // override affects this path only.
                    WvWObjectConsoleConfirmWindow confirm_window = CreateWvWObjectConsoleConfirmWindow(result => { isUse = result; });
                    // The confirm window destroys itself when answered; Unity's overloaded null
                    // check turns true for a destroyed object, which ends the wait.
                    while (confirm_window != null)
                        yield return null;

                    if (isUse)
                    {
                        // Starts as Unknown, so a callback that never sets it falls into the
                        // generic error message.
                        ServerApiResult res = ServerApiResult.Unknown;
                        // Sends the object control id and the crystal amount from the count input.
                        yield return CommonApi.WvWObjectHealStart((apiResult) => { res = apiResult; },
                            m_SelectSkillBar.Data.object_control_id, m_CristalCountInput.NowCnt);

                        if (res == ServerApiResult.OK)
                        {
                            //成功した
                            yield return CommonApiBase.MessageBoxStart(() => { }, m_SelectSkillBar.NameLabel.text,
                                string.Format(StringTable.GetStringTable(StringTable.TableData.WvWObjectRequestSended), m_SelectSkillBar.NameLabel.text),
                                true);
                        }
                        else if (res == ServerApiResult.WvWObjectHpFull)
                        {
                            // Dedicated message when the server reports the object's hp is already
                            // full.
                            yield return CommonApiBase.MessageBoxStart(StringTable.GetStringTable(StringTable.TableData.WvWObjectHpFullText), true);
                        }
                        else
                        {
                            // Any other result shows the shared system error message.
                            yield return CommonApiBase.MessageBoxStart(StringTable.SystemUI1, true);
                        }
                    }

                    // Restored on every path, answered or cancelled, before the refresh below.
                    gameObject.transform.localPosition = default_pos;
                }
                else if (type == WvWControlObjectMenuElement.CONTROL_MENU_TYPE.AddMhpMenu)
                {
                    Vector3 default_pos = gameObject.transform.localPosition;
                    Vector3 hide_pos = default_pos;
                    hide_pos.x += 5000f;
                    gameObject.transform.localPosition = hide_pos;

                    bool isUse = false;
                    WvWObjectConsoleConfirmWindow confirm_window = WvWObjectConsoleConfirmWindow.Create(result => { isUse = result; },
                        m_SelectSkillBar.Data, m_CristalCountInput.NowCnt);
                    while (confirm_window != null)
                        yield return null;

                    if (isUse)
                    {
                        ServerApiResult res = ServerApiResult.Unknown;
                        // Sends the chosen crystal amount toward the object's max hp; the
                        // NotAvailable and SameActionContinue results get their own messages.
                        yield return CommonApi.WvWObjectAddMhpStart((apiResult) => { res = apiResult; },
                            m_SelectSkillBar.Data.object_control_id, m_CristalCountInput.NowCnt);

                        if (res == ServerApiResult.OK)
                        {
                            //成功した
                            yield return CommonApiBase.MessageBoxStart(() => { }, m_SelectSkillBar.NameLabel.text,
                                string.Format(StringTable.GetStringTable(StringTable.TableData.WvWObjectRequestSended), m_SelectSkillBar.NameLabel.text),
                                true);
                        }
                        else if (res == ServerApiResult.WvWObjectNotAvailable)
                        {
                            //利用できないよ
                            yield return CommonApiBase.MessageBoxStart(() => { }, m_SelectSkillBar.NameLabel.text,
                                StringTable.GetStringTable(StringTable.TableData.WvWObjectNotAvailableText), true);
                        }
                        else if (res == ServerApiResult.WvWObjectSameActionContinue)
                        {
                            //同じ行為は連続でできません
                            yield return CommonApiBase.MessageBoxStart(() => { }, m_SelectSkillBar.NameLabel.text,
                                StringTable.GetStringTable(StringTable.TableData.WvWObjectSameActionText), true);
                        }
                        else
                        {
                            yield return CommonApiBase.MessageBoxStart(StringTable.SystemUI1, true);
                        }
                    }

                    gameObject.transform.localPosition = default_pos;
                }
                else if (type == WvWControlObjectMenuElement.CONTROL_MENU_TYPE.ChargeMenu)
                {
                    Vector3 default_pos = gameObject.transform.localPosition;
                    Vector3 hide_pos = default_pos;
                    hide_pos.x += 5000f;
                    gameObject.transform.localPosition = hide_pos;

                    WvWChargeResponsePacket res = null;
                    // Charge has no confirm dialog or crystal input; it sends only the object
                    // control id.
                    yield return CommonApi.WvWChargeStart((apiResult) => { res = apiResult; },
                        m_SelectSkillBar.Data.object_control_id);
                    if (res.result != ServerApiResult.OK)
                    {
                        yield return CommonApiBase.MessageBoxStart(StringTable.SystemUI1, true);
                    }
                    else
                    {
                        // On success the message shows the crystals returned in the response.
                        yield return CommonApiBase.MessageBoxStart(() => { }, m_SelectSkillBar.NameLabel.text,
                            string.Format(StringTable.GetStringTable(StringTable.TableData.WvWObjectChargeSended),
                                m_SelectSkillBar.NameLabel.text, res.get_crystal.ToString() + "（G）"),
                            true);
                    }

                    gameObject.transform.localPosition = default_pos;
                }
                else if (type == WvWControlObjectMenuElement.CONTROL_MENU_TYPE.PassFieldMenu)
                {
                    ServerApiResult res = ServerApiResult.Unknown;
                    yield return CommonApi.WvWPassFieldStart((apiResult) => { res = apiResult; });

                    if (res == ServerApiResult.OK)
                    {
                        isDestroy = true;
                    }
                    else
                    {
                        yield return CommonApiBase.MessageBoxStart(StringTable.SystemUI1, true);
                    }
                }
                else if (type == WvWControlObjectMenuElement.CONTROL_MENU_TYPE.TransportMenu)
                {
                    Vector3 default_pos = gameObject.transform.localPosition;
                    Vector3 hide_pos = default_pos;
                    hide_pos.x += 5000f;
                    gameObject.transform.localPosition = hide_pos;

                    WvWTransportElement transElem = null;
                    // The transport window reports the chosen destination, or leaves transElem
                    // null if nothing was chosen, in which case nothing is sent.
                    WvWObjectConsoleTransportWindow trans_window = WvWObjectConsoleTransportWindow.Create(
                        elem => { transElem = elem; }
                    );
                    while (trans_window != null)
                        yield return null;

                    if (transElem != null)
                    {
                        // Destination field record, used only for its name in the confirmation
                        // text.
                        FieldElement existField = GlobalResources.GLOBAL_RESOURCES.fieldData.find(transElem.trans_field);

                        string costMessage = StringTable.GetStringTable(StringTable.TableData.WvWObjectTransCostText1) +
                                      transElem.cost + "（G）";
                        // Checked against the crystal count from the last load; when the cost is
                        // higher, only the system error message is shown and no request is made.
                        if (transElem.cost > m_MyCristal)
                        {
                            yield return CommonApiBase.MessageBoxStart(
                                StringTable.SystemUI1,
                                true);
                        }
                        else
                        {
                            bool isYes = false;
                            YesNoWindowWithFrame yesNoWindow = YesNoWindowWithFrame.Create((bool yes) => { isYes = yes; });
                            // Modal so input can't reach the windows underneath while the question
                            // is open.
                            yesNoWindow.SetModal();

                            yesNoWindow.SetMsgLabel(
                                StringTable.GetStringTable(StringTable.TableData.WvWObjectTransCostMessage),
                                string.Format(StringTable.GetStringTable(StringTable.TableData.WvWObjectTransObjName),
                                    existField.field_jname),
                                costMessage,
                                string.Empty);

                            //はい、いいえの文字列を変更
                            yesNoWindow.SetButtonLabel(StringTable.GetStringTable(StringTable.TableData.WvWObjectTransYes),
                                StringTable.GetStringTable(StringTable.TableData.UI1_Button_Close));

                            // Waits until the yes/no window is destroyed; the callback has set
                            // isYes by then.
                            while (yesNoWindow)
                                yield return null;

                            if (isYes)
                            {
                                ServerApiResult res = ServerApiResult.Unknown;
                                // Sends the destination field id; the success message is shown but
                                // the window is kept and refreshed afterwards.
                                yield return CommonApi.WvWTransportFieldStart((apiResult) => { res = apiResult; },
                                    transElem.trans_field);

                                if (res != ServerApiResult.OK)
                                {
                                    yield return CommonApiBase.MessageBoxStart(StringTable.SystemUI1, true);
                                }
                                else
                                {
                                    yield return CommonApiBase.MessageBoxStart(
                                        StringTable.GetStringTable(StringTable.TableData.WvWObjectTransSended), true);
                                }
                            }
                        }
                    }

                    gameObject.transform.localPosition = default_pos;
                }
                else if (type == WvWControlObjectMenuElement.CONTROL_MENU_TYPE.SpSummonLv3 || type == WvWControlObjectMenuElement.CONTROL_MENU_TYPE.SpSummonLv2 || type == WvWControlObjectMenuElement.CONTROL_MENU_TYPE.SpSummonLv1)
                {
                    Vector3 default_pos = gameObject.transform.localPosition;
                    Vector3 hide_pos = default_pos;
                    hide_pos.x += 5000f;
                    gameObject.transform.localPosition = hide_pos;

                    bool isUse = false;
                    WvWObjectConsoleConfirmWindow confirm_window = WvWObjectConsoleConfirmWindow.Create(result => { isUse = result; },
                        m_SelectSkillBar.Data, m_CristalCountInput.NowCnt);
                    while (confirm_window != null)
                        yield return null;

                    if (isUse)
                    {
                        ServerApiResult res = ServerApiResult.Unknown;
                        // The menu type already matched SpSummon Lv1 to Lv3 above; these flags
                        // pick which of the three requests is sent.
                        if (m_SelectSkillBar.Data.isSpSummonLv1Menu)
                        {
                            yield return CommonApi.WvWSpecialSummonLv1Start(
                                apiResult => { res = apiResult; }, m_SelectSkillBar.Data.object_control_id, m_CristalCountInput.NowCnt);
                        }
                        else if (m_SelectSkillBar.Data.isSpSummonLv2Menu)
                        {
                            yield return CommonApi.WvWSpecialSummonLv2Start(
                                apiResult => { res = apiResult; }, m_SelectSkillBar.Data.object_control_id, m_CristalCountInput.NowCnt);
                        }
                        else if (m_SelectSkillBar.Data.isSpSummonLv3Menu)
                        {
                            yield return CommonApi.WvWSpecialSummonLv3Start(
                                apiResult => { res = apiResult; }, m_SelectSkillBar.Data.object_control_id, m_CristalCountInput.NowCnt);
                        }

                        // SameActionContinue gets its own message; any other failure shows the
                        // system error.
                        if (res != ServerApiResult.OK)
                        {
                            if (res == ServerApiResult.WvWObjectSameActionContinue)
                            {
                                //同じ行為は連続でできません
                                yield return CommonApiBase.MessageBoxStart(() => { }, m_SelectSkillBar.NameLabel.text,
                                    StringTable.GetStringTable(StringTable.TableData.WvWObjectSameActionText), true);
                            }
                            else
                            {
                                yield return CommonApiBase.MessageBoxStart(StringTable.SystemUI1, true);
                            }
                        }
                        else
                        {
                            //成功した
                            yield return CommonApiBase.MessageBoxStart(() => { }, m_SelectSkillBar.NameLabel.text,
                                string.Format(StringTable.GetStringTable(StringTable.TableData.WvWObjectRequestSended), m_SelectSkillBar.NameLabel.text),
                                true);
                        }
                    }

                    gameObject.transform.localPosition = default_pos;
                }
                else if (type == WvWControlObjectMenuElement.CONTROL_MENU_TYPE.AddDefMdefLv1 || type == WvWControlObjectMenuElement.CONTROL_MENU_TYPE.AddDefMdefLv2 || type == WvWControlObjectMenuElement.CONTROL_MENU_TYPE.AddDefMdefLv3)
                {
                    Vector3 default_pos = gameObject.transform.localPosition;
                    Vector3 hide_pos = default_pos;
                    hide_pos.x += 5000f;
                    gameObject.transform.localPosition = hide_pos;

                    bool isUse = false;
                    WvWObjectConsoleConfirmWindow confirm_window = WvWObjectConsoleConfirmWindow.Create(result => { isUse = result; },
                        m_SelectSkillBar.Data, m_CristalCountInput.NowCnt);
                    while (confirm_window != null)
                        yield return null;

                    if (isUse)
                    {
                        ServerApiResult res = ServerApiResult.Unknown;

                        // The flags pick which level of def/mdef request is sent; NotAvailable and
                        // SameActionContinue results get their own messages.
                        if (m_SelectSkillBar.Data.isAddDefMdefLv1Menu)
                        {
                            yield return CommonApi.WvWObjectAddDefMdefLv1Start(
                                apiResult => { res = apiResult; }, m_SelectSkillBar.Data.object_control_id, m_CristalCountInput.NowCnt);
                        }
                        else if (m_SelectSkillBar.Data.isAddDefMdefLv2Menu)
                        {
                            yield return CommonApi.WvWObjectAddDefMdefLv2Start(
                                apiResult => { res = apiResult; }, m_SelectSkillBar.Data.object_control_id, m_CristalCountInput.NowCnt);
                        }
                        else if (m_SelectSkillBar.Data.isAddDefMdefLv3Menu)
                        {
                            yield return CommonApi.WvWObjectAddDefMdefLv3Start(
                                apiResult => { res = apiResult; }, m_SelectSkillBar.Data.object_control_id, m_CristalCountInput.NowCnt);
                        }

                        if (res != ServerApiResult.OK)
                        {
                            if (res == ServerApiResult.WvWObjectNotAvailable)
                            {
                                //利用できないよ
                                yield return CommonApiBase.MessageBoxStart(() => { }, m_SelectSkillBar.NameLabel.text,
                                    StringTable.GetStringTable(StringTable.TableData.WvWObjectNotAvailableText), true);
                            }
                            else if (res == ServerApiResult.WvWObjectSameActionContinue)
                            {
                                //同じ行為は連続でできません
                                yield return CommonApiBase.MessageBoxStart(() => { }, m_SelectSkillBar.NameLabel.text,
                                    StringTable.GetStringTable(StringTable.TableData.WvWObjectSameActionText), true);
                            }
                            else
                            {
                                yield return CommonApiBase.MessageBoxStart(StringTable.SystemUI1, true);
                            }
                        }
                        else
                        {
                            //成功した
                            yield return CommonApiBase.MessageBoxStart(() => { }, m_SelectSkillBar.NameLabel.text,
                                string.Format(StringTable.GetStringTable(StringTable.TableData.WvWObjectRequestSended), m_SelectSkillBar.NameLabel.text),
                                true);
                        }
                    }

                    gameObject.transform.localPosition = default_pos;
                }
                else if (type == WvWControlObjectMenuElement.CONTROL_MENU_TYPE.MoveMenu)
                {
                    WvWMoveResponsePacket wvw_move_response = null;
                    // Requests a move to the target given by WvWMoveId; no confirm dialog is
                    // shown.
                    yield return CommonApi.WvWMoveStart((response) => { wvw_move_response = response; },
                        m_SelectSkillBar.Data.WvWMoveId);

                    if (wvw_move_response.Result != ServerApiResult.OK)
                    {
                        yield return CommonApiBase.MessageBoxStart(StringTable.SystemUI1, true);
                    }
                    else
                    {
                        // On success the player is placed at the returned position and turned to
                        // the returned y rotation, then the window closes.
                        PlayerController.inst.transform.position = wvw_move_response.Position;
                        PlayerController.inst.transform.eulerAngles = new Vector3(0f, wvw_move_response.RotY, 0f);
                        isDestroy = true;
                    }
                }

                // Closing actions end here; every other OK action reloads so crystals, stocks and
                // menu filters reflect the change.
                if (isDestroy)
                    Delete();
                else
                    yield return UpdateInfomation();
            }
        }

        // Unlocks input; reached after every branch, including the ones that don't go through the
        // OK path.
        m_IsClickDisable = false;
    }

    /// <summary>
    /// Back key closes the window only when no click task is running.
    /// </summary>
    public override void OnBackKey()
    {
        if (!m_IsClickDisable)
            Delete();
    }

    /// <summary>
    /// Hides this window while the help content is shown and reactivates it from the help callback.
    /// </summary>
    void OnClickHelpBook()
    {
        if (m_helpBookElement != null)
        {
            gameObject.SetActive(false);
            HelpContentExec.Create((bool res) => { gameObject.SetActive(true); }, m_helpBookElement);
        }
    }

    /// <summary>
    /// Selects a bar and refreshes the detail side: colours, name, price, description, icon, OK
    /// label and the crystal input limits. Reselecting the current bar does nothing, so the chosen
    /// amount is kept.
    /// </summary>
    void SelectBar_Set(WvWObjectConsoleBar bar)
    {
        if (m_SelectSkillBar != bar)
        {
            if (m_SelectSkillBar != null)
            {
                // Restores the previous bar's normal colour before highlighting the new one.
                m_SelectSkillBar.ChangeNormalColor();
            }

            m_SelectSkillBar = bar;
            m_SelectSkillBar.ChangeSelectColor();
            m_BarNameLabel.text = m_SelectSkillBar.NameLabel.text;
            m_BarPriceLabel.text = m_SelectSkillBar.PriceLabel.text;
            m_DescPanel.DescText = m_SelectSkillBar.Data.skill_explain;
            AtlasResources.inst.SetSkillSpriteAtlas(m_BarIconSprite, m_SelectSkillBar.Data.icon_name);
            // Each new selection resets the amount to 1 and re-enables OK; the cases below may
            // disable it again.
            m_CristalCountInput.NowCnt = 1;
            OKButton_SetEnable(true);

            WvWControlObjectMenuElement.CONTROL_MENU_TYPE type = (WvWControlObjectMenuElement.CONTROL_MENU_TYPE)m_SelectSkillBar.Data.type;
            // OK label depends on the menu kind; move and pass-field share one text, and the three
            // special-summon levels share another.
            switch (type)
            {
                case WvWControlObjectMenuElement.CONTROL_MENU_TYPE.PassFieldMenu:
                case WvWControlObjectMenuElement.CONTROL_MENU_TYPE.MoveMenu:
                    m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.WvWObjectTransCommitText);
                    break;
                case WvWControlObjectMenuElement.CONTROL_MENU_TYPE.SpSummonLv1:
                case WvWControlObjectMenuElement.CONTROL_MENU_TYPE.SpSummonLv2:
                case WvWControlObjectMenuElement.CONTROL_MENU_TYPE.SpSummonLv3:
                    m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.WvWObjectAttentionText2);
                    break;
                default:
                    m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OKButton);
                    break;
            }

            int heal_cristal;
            int send_cristal_num;
            int sp_lv1_need_cost;
            int sp_lv2_need_cost;
            int sp_lv3_need_cost;

            int add_defmdef_lv1_need_cost;
            int add_defmdef_lv2_need_cost;
            int add_defmdef_lv3_need_cost;

            // Sets input visibility and limits per menu kind. Each cost-based case sets Max to the
            // smaller of owned crystals and the remaining need (never below 0) and disables OK
            // when Max is 0 or less.
            switch (m_SelectSkillBar.Data.type)
            {
                case ((int)WvWControlObjectMenuElement.CONTROL_MENU_TYPE.HealMenu):
                    // Remaining need is missing hp; for example mhp 1000 and hp 850 with 100
                    // crystals owned gives Max 100.
                    heal_cristal = m_ObjectMenuInfo.info.mhp - m_ObjectMenuInfo.info.hp;
                    if (heal_cristal < 0)
                        heal_cristal = 0;
                    m_CristalCountInput.gameObject.SetActive(true);
                    m_CristalCountInput.MinCnt = 1;
                    m_CristalCountInput.MaxCnt = Mathf.Min(m_MyCristal, heal_cristal);

                    if (m_CristalCountInput.MaxCnt <= 0)
                        OKButton_SetEnable(false);
                    break;

                case ((int)WvWControlObjectMenuElement.CONTROL_MENU_TYPE.AddMhpMenu):
                    m_CristalCountInput.gameObject.SetActive(true);
                    // Remaining need is the reached tier cap minus what has already been added;
                    // for example a cap of 200 with add_mhp 150 gives 50.
                    send_cristal_num = GetSendCristalCount_AddMHP(m_SelectSkillBar.Data) - m_ObjectMenuInfo.info.add_mhp;
                    if (send_cristal_num < 0)
                        send_cristal_num = 0;
                    m_CristalCountInput.MinCnt = 1;
                    m_CristalCountInput.MaxCnt = Mathf.Min(m_MyCristal, send_cristal_num);
                    
                    if (m_CristalCountInput.MaxCnt <= 0)
                        OKButton_SetEnable(false);
                    break;

                case ((int)WvWControlObjectMenuElement.CONTROL_MENU_TYPE.ChargeMenu):
                    // Charge takes no amount, so the input is hidden.
                    m_CristalCountInput.gameObject.SetActive(false);

                    TimeSpan chargeSpan = (m_NowTime - m_ObjectMenuInfo.info.charge_time);
                    // Minutes left before charging is allowed again; for example an interval of 60
                    // with 45 minutes elapsed leaves 15, so OK is disabled until it reaches 0 or
                    // less.
                    int nokori = m_SelectSkillBar.Data.charge_interval - (int)chargeSpan.TotalMinutes;

                    if (nokori > 0)
                        OKButton_SetEnable(false);
                    break;

                case ((int)WvWControlObjectMenuElement.CONTROL_MENU_TYPE.AddDefMdefLv1):
                    // Remaining need is the entry's cost minus the level-1 stock already paid in;
                    // the level 2 and 3 cases below use their own stocks.
                    add_defmdef_lv1_need_cost = m_SelectSkillBar.Data.add_defmdef_need_cost - m_ObjectMenuInfo.info.lv1_add_defmdef_stock;
                    if (add_defmdef_lv1_need_cost < 0)
                        add_defmdef_lv1_need_cost = 0;
                    m_CristalCountInput.gameObject.SetActive(true);
                    m_CristalCountInput.MinCnt = 1;
                    m_CristalCountInput.MaxCnt = Mathf.Min(m_MyCristal, add_defmdef_lv1_need_cost);

                    if (m_CristalCountInput.MaxCnt <= 0)
                        OKButton_SetEnable(false);
                    break;

                case ((int)WvWControlObjectMenuElement.CONTROL_MENU_TYPE.PassFieldMenu):
                case ((int)WvWControlObjectMenuElement.CONTROL_MENU_TYPE.TransportMenu):
                    // These menus take no crystal amount, so the input is hidden; the OK button
                    // stays enabled.
                    m_CristalCountInput.gameObject.SetActive(false);
                    break;

                case ((int)WvWControlObjectMenuElement.CONTROL_MENU_TYPE.SpSummonLv1):
                    // Remaining need is the summon cost minus the level-1 crystal stock already
                    // paid in; levels 2 and 3 below follow the same pattern with their own stock
                    // fields.
                    sp_lv1_need_cost = m_SelectSkillBar.Data.summon_need_cost - m_ObjectMenuInfo.info.lv1_summon_crystal_stock;
                    if (sp_lv1_need_cost < 0)
                        sp_lv1_need_cost = 0;
                    m_CristalCountInput.gameObject.SetActive(true);
                    m_CristalCountInput.MinCnt = 1;
                    m_CristalCountInput.MaxCnt = Mathf.Min(m_MyCristal, sp_lv1_need_cost);

                    if (m_CristalCountInput.MaxCnt <= 0)
                        OKButton_SetEnable(false);
                    break;

                case ((int)WvWControlObjectMenuElement.CONTROL_MENU_TYPE.SpSummonLv2):
                    sp_lv2_need_cost = m_SelectSkillBar.Data.summon_need_cost - m_ObjectMenuInfo.info.lv2_summon_crystal_stock;
                    if (sp_lv2_need_cost < 0)
                        sp_lv2_need_cost = 0;
                    m_CristalCountInput.gameObject.SetActive(true);
                    m_CristalCountInput.MinCnt = 1;
                    m_CristalCountInput.MaxCnt = Mathf.Min(m_MyCristal, sp_lv2_need_cost);

                    if (m_CristalCountInput.MaxCnt <= 0)
                        OKButton_SetEnable(false);
                    break;

                case ((int)WvWControlObjectMenuElement.CONTROL_MENU_TYPE.SpSummonLv3):
                    sp_lv3_need_cost = m_SelectSkillBar.Data.summon_need_cost - m_ObjectMenuInfo.info.lv3_summon_crystal_stock;
                    if (sp_lv3_need_cost < 0)
                        sp_lv3_need_cost = 0;
                    m_CristalCountInput.gameObject.SetActive(true);
                    m_CristalCountInput.MinCnt = 1;
                    m_CristalCountInput.MaxCnt = Mathf.Min(m_MyCristal, sp_lv3_need_cost);

                    if (m_CristalCountInput.MaxCnt <= 0)
                        OKButton_SetEnable(false);
                    break;

                case ((int)WvWControlObjectMenuElement.CONTROL_MENU_TYPE.AddDefMdefLv2):
                    add_defmdef_lv2_need_cost = m_SelectSkillBar.Data.add_defmdef_need_cost - m_ObjectMenuInfo.info.lv2_add_defmdef_stock;
                    if (add_defmdef_lv2_need_cost < 0)
                        add_defmdef_lv2_need_cost = 0;
                    m_CristalCountInput.gameObject.SetActive(true);
                    m_CristalCountInput.MinCnt = 1;
                    m_CristalCountInput.MaxCnt = Mathf.Min(m_MyCristal, add_defmdef_lv2_need_cost);

                    if (m_CristalCountInput.MaxCnt <= 0)
                        OKButton_SetEnable(false);
                    break;

                case ((int)WvWControlObjectMenuElement.CONTROL_MENU_TYPE.AddDefMdefLv3):
                    add_defmdef_lv3_need_cost = m_SelectSkillBar.Data.add_defmdef_need_cost - m_ObjectMenuInfo.info.lv3_add_defmdef_stock;
                    if (add_defmdef_lv3_need_cost < 0)
                        add_defmdef_lv3_need_cost = 0;
                    m_CristalCountInput.gameObject.SetActive(true);
                    m_CristalCountInput.MinCnt = 1;
                    m_CristalCountInput.MaxCnt = Mathf.Min(m_MyCristal, add_defmdef_lv3_need_cost);

                    if (m_CristalCountInput.MaxCnt <= 0)
                        OKButton_SetEnable(false);
                    break;

                // Kinds not listed leave the input's visibility and limits as they were.
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Enabling or disabling the collider controls whether the OK button receives clicks; the
    /// disabled state also tints the sprite and label grey.
    /// </summary>
    void OKButton_SetEnable(bool enable)
    {
        if (enable)
        {
            m_OKButtonCol.enabled = true;
            m_OKButtonSprite.color = Color.white;
            m_OKButtonLabel.color = Color.white;
        }
        else
        {
            m_OKButtonCol.enabled = false;
            m_OKButtonSprite.color = new Color32(121, 121, 121, 255);
            m_OKButtonLabel.color = new Color32(121, 121, 121, 255);
        }
    }
    /// <summary>
    /// Builds the up/down focus order: bars in list order, then the back button, description
    /// controls, count input controls and the OK button. It is rebuilt after every refresh because
    /// the bar objects are new.
    /// </summary>
    void SetFocusObjList()
    {
        var focus_list = new List<GameObject>();

        foreach (var bar in m_SkillBarList)
            focus_list.Add(bar.gameObject);

        focus_list.Add(m_BackButtonLabel.transform.parent.gameObject);
        focus_list.AddRange(m_DescPanel.GetFocusObjList());
        focus_list.AddRange(m_CristalCountInput.GetFocusObjList());
        focus_list.Add(m_OKButtonLabel.transform.parent.gameObject);

        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(focus_list.ToArray(), UIFocusableComponent.OperationMode.Up_Down, gameObject);
    }

    /// <summary>
    /// Moves keyboard focus from the description area: to the input's up arrow when the input is
    /// shown and that arrow is enabled, otherwise to OK. When the input is hidden, focus moves to
    /// OK only if OK is enabled.
    /// </summary>
    void CheckFocusMove()
    {
        if (m_CristalCountInput.gameObject.activeSelf)
        {
            if (!m_CristalCountInput.isEnableUpArrow)
                m_FocusCom.selectedObject = m_OKButtonCol.gameObject;
            else
                m_FocusCom.selectedObject = m_CristalCountInput.UpArrowObj;
        }
        else if (m_OKButtonCol.enabled)
        {
            m_FocusCom.selectedObject = m_OKButtonCol.gameObject;
        }
    }

    /// <summary>
    /// Factory for the heal confirm dialog, passing the selected entry and the chosen amount;
    /// virtual so a subclass can replace the dialog.
    /// </summary>
    protected virtual WvWObjectConsoleConfirmWindow CreateWvWObjectConsoleConfirmWindow(Action<bool> result)
    {
        return WvWObjectConsoleConfirmWindow.Create(result, m_SelectSkillBar.Data, m_CristalCountInput.NowCnt);
    }
}
