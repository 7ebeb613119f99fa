/*
 * Runs the menu panel for one official PvP tournament. Create instantiates the prefab, and Init
 * stores the tournament, the player's optional team entry and the caller's callback, then picks
 * the title and entry-button text from the tournament type and from whether a team exists. For
 * GUILD and WORLD tournaments where the player has a guild name, Start then loads guild info to
 * learn whether the player is leader or sub-leader and to refresh the team data. OnChildClick
 * sends clicks to the schedule, watching, entry or cancel flows. Child windows hide this panel,
 * then either show it again or report OK through the callback and destroy it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OfficialPvMenu : UiPanelControl
{
    [SerializeField]
    private UILabel TitleLabel;

    [SerializeField]
    private UILabel RuleButtonLabel;

    [SerializeField]
    private UILabel WatchingButtonLabel;

    [SerializeField]
    private UILabel EntryButtonLabel;

    [SerializeField]
    private UILabel CloseButtonLabel;

    /// <summary>
    /// A value here means the player already has an entry for this tournament; null means not yet
    /// entered. The entry button and the Button_Entry branch both depend on this.
    /// </summary>
    private OfficialPvpTeamdata? myTeamData = null;

    private OfficialPvElement PvInSessionEle;

    /// <summary>
    /// Rule record looked up by the tournament's qualifying rule number. It supplies the daily
    /// start and end times shown when watching is not yet open.
    /// </summary>
    private OfficialPvRulesElement PvInSessionRule;

    /// <summary>
    /// These two flags stay false unless Start's guild lookup sets them. Entry to GUILD or WORLD
    /// tournaments is refused while both are false, including while that lookup is still running.
    /// </summary>
    private bool isGuildMaster = false;

    private bool isGuildSubMaster = false;

    private bool isBattleStart = false;

    private int guildMemberNum;

    private UIFocusableComponent m_FocusCom;

    /// <summary>
    /// Caller's callback. Every path that destroys this panel calls it first, with OK or Cancel.
    /// </summary>
    private Action<GameConstants.WindowResult> result;

    /// <summary>
    /// Builds the panel and sets it up in one step. Init runs right after creation, so Start, which
    /// Unity runs later, already sees the tournament and the team data.
    /// </summary>
    public static OfficialPvMenu Create(OfficialPvpTeamdata? teamData, OfficialPvElement ele, Action<GameConstants.WindowResult> res)
    {
        OfficialPvMenu menu = CommonApiBase.CreateUi("Prefab/UiPanel/PvP/OfficialPv/OfficialPvMenu", "panel").GetComponent<OfficialPvMenu>();
        menu.Init(teamData, ele, res);
        return menu;
    }

    /// <summary>
    /// Entry-button text depends on both the team data and the type. With no team it is the entry
    /// text in yellow. With a team it is cancel-entry for CLAN or TEAM, or the travel-staff entry
    /// text for other types, in white. These values replace the defaults that Awake writes.
    /// </summary>
    private void Init(OfficialPvpTeamdata? teamData, OfficialPvElement ele, Action<GameConstants.WindowResult> res)
    {
        myTeamData = teamData;
        PvInSessionEle = ele;
        result = res;
        if (!myTeamData.HasValue)
        {
            if (PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.CLAN || PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.TEAM)
            {
                TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.OfficialPvMenuTitle);
            }
            else
            {
                TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.TravelStaffPvMenuTitle);
            }
            EntryButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OfficialPvEntry);
            EntryButtonLabel.color = Color.yellow;
        }
        else
        {
            if (PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.CLAN || PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.TEAM)
            {
                TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.OfficialPvMenuTitle);
                EntryButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OfficialPvCancelEntry);
            }
            else
            {
                TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.TravelStaffPvMenuTitle);
                EntryButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TravelStaffPvEntry);
            }
            EntryButtonLabel.color = Color.white;
        }
        // The rule may be needed by the watching flow at any later point, so it is fetched once
        // here.
        PvInSessionRule = GlobalResources.GLOBAL_RESOURCES.officialPvRuleData.find(PvInSessionEle.qualifying_rule_no);
    }

    /// <summary>
    /// Writes default label text and registers the focusable buttons. Init later overwrites the
    /// title and entry label for the actual tournament.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        RuleButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OfficialPvMenuRuleLabel);
        WatchingButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TravelStaffPvMenuWatchLabel);
        EntryButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OfficialPvEntry);
        CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CommonCancel);
        SetFocus();
    }

    private IEnumerator Start()
    {
        // Only guild-based tournaments need the player's guild role. An empty guild name means the
        // player has no guild, so no request is made.
        if ((PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.GUILD || PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.WORLD) && PlayerController.inst.guildName != string.Empty)
        {
            CommonUtilBase.CreateConnectDialog();
            // The connect dialog covers the whole request and is removed after the yield, once the
            // callback has run.
            yield return CommonApi.GetGuildInfoStart(delegate (GuildInfo info, GuildMemberInfo[] mem)
            {
                // Leader status comes from the guild's leader number. Sub-leader status comes from
                // the player's own member row, where a flag value of 1 means sub-leader.
                isGuildMaster = info.leader_no == PlayerController.inst.fieldPlayer.playerNo;
                guildMemberNum = mem.Length;
                if (mem.Length > 0)
                {
                    GuildMemberInfo self = Array.Find(mem, (GuildMemberInfo member) => PlayerController.inst.fieldPlayer.playerNo == member.charactor_no);
                    isGuildSubMaster = self.sub_leader_flg == 1;
                    // OfficialPvpTeamdata is used through Nullable, so it is a struct and Value
                    // returns a copy. The copy is edited and then written back on the reassignment
                    // below; without that write-back the guild's name, leader and member count
                    // would be lost.
                    if (myTeamData.HasValue)
                    {
                        OfficialPvpTeamdata teamData = myTeamData.Value;
                        teamData.team_name = info.name;
                        teamData.leader_no = info.leader_no;
                        teamData.member_num = mem.Length;
                        // The leader name is looked up only when a leader number above zero is
                        // set.
                        if (info.leader_no > 0)
                        {
                            GuildMemberInfo leader = Array.Find(mem, (GuildMemberInfo item) => item.charactor_no == info.leader_no);
                            teamData.leader_name = leader.name;
                        }
                        myTeamData = teamData;
                    }
                }
            }, 0, true);
            CommonUtilBase.DeleteConnectDialog();
        }
        else
        {
            // Non-guild tournaments, and players without a guild, never count as leader or
            // sub-leader.
            isGuildMaster = false;
            isGuildSubMaster = false;
        }
    }

    /// <summary>
    /// Sends the entry request for the current tournament. CLAN and TEAM types create a team named
    /// after the player; every other type uses the guild request. The panel is hidden as soon as
    /// any result arrives.
    /// </summary>
    private IEnumerator OfficialPvEntryExec()
    {
        CommonUtilBase.CreateConnectDialog();
        if (PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.CLAN || PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.TEAM)
        {
            yield return CommonApi.MakeOfficialPvPTeam(delegate (ServerApiResult res)
            {
                CommonUtilBase.DeleteConnectDialog();
                base.gameObject.SetActive(false);
                switch (res)
                {
                    // A team made closes the menu as below, with no error to tell.
                    case ServerApiResult.Success:
                        result(GameConstants.WindowResult.OK);
                        UnityEngine.Object.Destroy(base.gameObject);
                        break;
                    // A duplicate-name result is still treated as entered. After the message the
                    // caller gets OK and the panel closes.
                    case ServerApiResult.Arrooady:
                        OkWindowExec.Create(delegate
                        {
                            result(GameConstants.WindowResult.OK);
                            UnityEngine.Object.Destroy(base.gameObject);
                        }, StringTable.GetStringTable(StringTable.TableData.CommonError), StringTable.GetStringTable(StringTable.TableData.OfficialPvErrorDuplicateName) + Environment.NewLine + Environment.NewLine + StringTable.GetStringTable(StringTable.TableData.OfficialPvErrorDuplicateNameSubTitle));
                        break;
                    // A level outside the tournament's range shows that range and then shows the
                    // menu again so the player can stay on it.
                    case ServerApiResult.NotEnoughLv:
                    case ServerApiResult.OverLv:
                        OkWindowExec.Create(delegate
                        {
                            base.gameObject.SetActive(true);
                        }, StringTable.GetStringTable(StringTable.TableData.CommonErrorTitle), string.Format(StringTable.GetStringTable(StringTable.TableData.OfficialPvErrorMismatchLimitLevel), PvInSessionEle.limit_level_lower, PvInSessionEle.limit_level_upper));
                        break;
                    // Any other result reports that entry is closed and then shows the menu again.
                    default:
                        OkWindowExec.Create(delegate
                        {
                            base.gameObject.SetActive(true);
                        }, StringTable.GetStringTable(StringTable.TableData.CommonErrorTitle), StringTable.GetStringTable(StringTable.TableData.OfficialPvErrorClosing));
                        break;
                }
            }, PlayerController.inst.fieldPlayer.playerName, PvInSessionEle.tournament_no);
        }
        else
        {
            yield return CommonApi.OGvGMake(delegate (ServerApiResult res)
            {
                CommonUtilBase.DeleteConnectDialog();
                base.gameObject.SetActive(false);
                switch (res)
                {
                    // For guild entry, a duplicate result also closes with OK. Its message adds a
                    // guild-specific line under the duplicate-name text.
                    case ServerApiResult.Arrooady:
                        OkWindowExec.Create(delegate
                        {
                            result(GameConstants.WindowResult.OK);
                            UnityEngine.Object.Destroy(base.gameObject);
                        }, StringTable.GetStringTable(StringTable.TableData.CommonError), StringTable.GetStringTable(StringTable.TableData.OfficialPvErrorDuplicateName) + Environment.NewLine + Environment.NewLine + StringTable.GetStringTable(StringTable.TableData.OgvgOfficialPvMenuCheckError));
                        break;
                    case ServerApiResult.NotEnoughLv:
                    case ServerApiResult.OverLv:
                        OkWindowExec.Create(delegate
                        {
                            base.gameObject.SetActive(true);
                        }, StringTable.GetStringTable(StringTable.TableData.CommonErrorTitle), string.Format(StringTable.GetStringTable(StringTable.TableData.OfficialPvErrorMismatchLimitLevel), PvInSessionEle.limit_level_lower, PvInSessionEle.limit_level_upper));
                        break;
                    // Every result not listed above, on the guild side, shows the closing message
                    // and shows the menu again.
                    default:
                        OkWindowExec.Create(delegate
                        {
                            base.gameObject.SetActive(true);
                        }, StringTable.GetStringTable(StringTable.TableData.CommonErrorTitle), StringTable.GetStringTable(StringTable.TableData.OfficialPvErrorClosing));
                        break;
                }
            }, PvInSessionEle.tournament_no);
        }
    }

    /// <summary>
    /// Buttons are told apart by their GameObject name, so renaming a button in the prefab breaks
    /// its branch here.
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        string buttonName = component.name;
        if (buttonName == null)
        {
            return;
        }
        // The schedule window gets the tournament state worked out from whether the player has an
        // entry. The menu is shown again whatever the schedule window returns.
        if (buttonName == "Button_Schedule")
        {
            base.gameObject.SetActive(false);
            OfficialPvScheduleWindow.Create(delegate (GameConstants.WindowResult res)
            {
                base.gameObject.SetActive(true);
            }, PvInSessionEle, OfficialPvMenuManager.GetOfficialPvState(PvInSessionEle, myTeamData.HasValue));
            return;
        }
        if (buttonName == "Button_Watching")
        {
            // The state is always worked out as if the player had an entry, so watching does not
            // depend on entering. Watching is open only during the FinalSelection or Qualifying
            // states.
            OfficialPvMenuManager.OfficialPvState officialPvState = OfficialPvMenuManager.GetOfficialPvState(PvInSessionEle, true);
            isBattleStart = ((officialPvState == OfficialPvMenuManager.OfficialPvState.FinalSelection) | (officialPvState == OfficialPvMenuManager.OfficialPvState.Qualifying));
            base.gameObject.SetActive(false);
            if (isBattleStart)
            {
                OfficialPvWatchingMenuWindow.Create(delegate (GameConstants.WindowResult res)
                {
                    if (res == GameConstants.WindowResult.OK)
                    {
                        this.result(GameConstants.WindowResult.OK);
                        UnityEngine.Object.Destroy(this.gameObject);
                    }
                    else
                    {
                        this.gameObject.SetActive(true);
                    }
                }, PvInSessionEle, PvInSessionRule, myTeamData);
            }
            else
            {
                // Each text is the qualifying date in year/month/day form followed directly, with
                // no separator, by the rule's time text.
                string startDateText = PvInSessionEle.qualifying_start_date.ToString("yyyy/MM/dd") + PvInSessionRule.game_start_time;
                string endDateText = PvInSessionEle.qualifying_end_date.ToString("yyyy/MM/dd") + PvInSessionRule.game_end_time;
                OkWindowExec.Create(delegate (bool res)
                {
                    this.gameObject.SetActive(true);
                }, StringTable.GetStringTable(StringTable.TableData.TravelStaffPvMenuWatchLabel), string.Format(StringTable.GetStringTable(StringTable.TableData.OfficialPvWatchingConfirmMessage), startDateText, endDateText));
            }
            return;
        }
        if (buttonName == "Button_Entry")
        {
            // Unentered players go through checks before confirming. Entered players open a window
            // about their existing entry instead.
            if (!myTeamData.HasValue)
            {
                int level = PlayerController.inst.playerStatus.level;
                // Level must fall within the range from lower to upper, inclusive, and is checked
                // only when the tournament sets a limit. With lower 30 and upper 50, level 25
                // fails the first test, level 51 fails the second, and level 50 passes.
                if (PvInSessionEle.IsLimitSetting() && (!(PvInSessionEle.limit_level_lower <= level) || PvInSessionEle.limit_level_upper < level))
                {
                    OkWindowExec.Create(delegate (bool o_res)
                    {
                    }, StringTable.GetStringTable(StringTable.TableData.CommonErrorTitle), string.Format(StringTable.GetStringTable(StringTable.TableData.OfficialPvErrorMismatchLimitLevel), PvInSessionEle.limit_level_lower, PvInSessionEle.limit_level_upper));
                    return;
                }
                // Only a guild leader or sub-leader may enter a guild-based tournament.
                if ((PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.GUILD || PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.WORLD) && !isGuildMaster && !isGuildSubMaster)
                {
                    OkWindowExec.Create(delegate (bool o_res)
                    {
                    }, StringTable.GetStringTable(StringTable.TableData.CommonErrorTitle), StringTable.GetStringTable(StringTable.TableData.OfficialPvEntryTitleMessage));
                    return;
                }
                // The request starts only after the player confirms. It runs as a coroutine on
                // this panel, so the panel must stay active until the request is sent.
                YesNoExec.Create(delegate (bool res)
                {
                    if (res)
                    {
                        this.StartCoroutine(OfficialPvEntryExec());
                    }
                }, StringTable.GetStringTable(StringTable.TableData.CommonEntryConfirmTitle), StringTable.GetStringTable(StringTable.TableData.OfficialPvEntryConfirmMessage));
            }
            else
            {
                base.gameObject.SetActive(false);
                // For CLAN and TEAM, the team info window can end the menu with OK. The
                // join-formalities window for the other types always returns to the menu.
                if (PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.CLAN || PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.TEAM)
                {
                    OfficialPvTeamInfoWindow.Create(delegate (GameConstants.WindowResult res)
                    {
                        if (res == GameConstants.WindowResult.OK)
                        {
                            this.result(GameConstants.WindowResult.OK);
                            UnityEngine.Object.Destroy(this.gameObject);
                        }
                        else
                        {
                            this.gameObject.SetActive(true);
                        }
                    }, myTeamData.Value, PvInSessionEle);
                }
                else
                {
                    OfficialPvJoinFormalitiesWindow.Create(delegate (GameConstants.WindowResult res)
                    {
                        this.gameObject.SetActive(true);
                    }, myTeamData.Value, PvInSessionEle);
                }
            }
            return;
        }
        if (buttonName == "Button_Cancel")
        {
            result(GameConstants.WindowResult.Cancel);
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }

    /// <summary>
    /// The back key closes the menu as Cancel, except while an overlay panel exists; in that case
    /// the key is left for the overlay.
    /// </summary>
    public override void OnBackKey()
    {
        if (!OverlayUiPanelControl.isExist)
        {
            result(GameConstants.WindowResult.Cancel);
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }

    private void SetFocus()
    {
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.BOTH, base.gameObject);
    }

    /// <summary>
    /// The focus targets are the button objects, taken as the parents of their labels: rule, entry
    /// and close, in that order. Changing the prefab so a label is no longer directly under its
    /// button would move focus onto a different object.
    /// </summary>
    public List<GameObject> GetFocusObjList()
    {
        List<GameObject> focusObjs = new List<GameObject>();
        focusObjs.Add(RuleButtonLabel.transform.parent.gameObject);
        focusObjs.Add(EntryButtonLabel.transform.parent.gameObject);
        focusObjs.Add(CloseButtonLabel.transform.parent.gameObject);
        return focusObjs;
    }
}
