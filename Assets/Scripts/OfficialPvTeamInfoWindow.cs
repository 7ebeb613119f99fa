/*
 * Shows a team-information window for an official tournament, with three tabs: team status, member
 * list and incoming join applications. Create instantiates the prefab and Init stores the
 * callback, team data and tournament element, which Start and the tab coroutines read later. Each
 * tab goes through SetMode, which highlights its button, shows its panel and runs a coroutine that
 * refreshes data from the server. While it refreshes it rebuilds the shared PlayerInfoBar list,
 * the footer button's label and selectSearchMode. Clicks reach OnClickTask by object name, bar
 * clicks reach SelectExec, and server actions end by reloading the current tab.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OfficialPvTeamInfoWindow : UiPanelControl
{
    [SerializeField] private UILabel LeftTitleLabel;
    [SerializeField] private UILabel RightTitleLabel;
    [SerializeField] private UILabel StatusButtonLabel;
    [SerializeField] private UILabel MemberButtonLabel;
    [SerializeField] private UILabel RecruitButtonLabel;
    [SerializeField] private UILabel TeamSearchButtonLabel;
    [SerializeField] private UILabel CloseButtonLabel;
    [SerializeField] private UISlicedSprite StatusButtonBack;
    [SerializeField] private UISlicedSprite MemberButtonBack;
    [SerializeField] private UISlicedSprite RecruitButtonBack;
    [SerializeField] private GameObject TeamSearchButtonObj;
    [SerializeField] private GameObject StatusWindowObj;
    [SerializeField] private UILabel LeaderLabel;
    [SerializeField] private UILabel LeaderTextLabel;
    [SerializeField] private UILabel PointLabel;
    [SerializeField] private UILabel PointTextLabel;
    [SerializeField] private UILabel RankLabel;
    [SerializeField] private UILabel RankTextLabel;
    [SerializeField] private UILabel MemberLabel;
    [SerializeField] private UILabel MemberTextLabel;
    [SerializeField] private GameObject MemberWindowObj;
    [SerializeField] private UIGrid MemberGrid;
    [SerializeField] private GameObject RecruitWindowObj;
    [SerializeField] private UILabel ApplyTextLabel;
    [SerializeField] private UIGrid ReqruitGrid;
    [SerializeField] private UIDraggablePanel ReqruitDraggablePanel;

    /// <summary>
    /// Set from the team's rec_flg each time the Recruit tab loads; it picks the footer button's
    /// wording there.
    /// </summary>
    bool isRecruiting = false;
    /// <summary>
    /// Holds every info bar that is alive in the member or recruit grid. DeleteBar empties it, and
    /// GetFocusObjList appends its entries after the fixed buttons.
    /// </summary>
    List<PlayerInfoBar> barList = null;
    /// <summary>
    /// Row prefab loaded once in Awake and cloned into whichever grid the active tab uses.
    /// </summary>
    GameObject barPrefab = null;

    bool isLeader = false;                     // リーダーか
    OfficialPvpTeamdata myTeamData;  // 自分チームのデータ
    OfficialPvElement PvInSessionEle = null;        // 公式PV開催中のツトナメ
    OfficialPvRulesElement PvInSessionRuleEle = null;
    OfficialPvMenuManager.OfficialPvState PvState = OfficialPvMenuManager.OfficialPvState.Non;

    /// <summary>
    /// Handed to each PlayerInfoBar.SetInfo together with this window's gameObject; it matches the
    /// name of the SelectExec method below.
    /// </summary>
    private readonly string SELECT_METHOD_NAME = "SelectExec";
    /// <summary>
    /// Recruit scroll panel's starting position, restored after each rebuild so the list is shown
    /// from the top.
    /// </summary>
    private readonly Vector3 DEFAULT_PANEL_POS = new Vector3(445.0f, -15.0f, -1.0f);
    private readonly Vector4 DEFAULT_PANEL_CLIPRANGE = new Vector4(0.0f, 0.0f, 480.0f, 350.0f);
    /// <summary>
    /// Fill colour for the selected tab button; the other two tab buttons are set back to white.
    /// </summary>
    private readonly Color32 BUTTON_SELECT_COLOR = new Color32(153, 255, 51, 255);

    UIFocusableComponent m_FocusCom = null;

    /// <summary>
    /// Caller's callback; CloseButton, the back key and a finished team search invoke it just
    /// before the window destroys itself.
    /// </summary>
    System.Action<GameConstants.WindowResult> result = null;

    enum Mode
    {
        Status,
        Member,
        Recruit
    }

    /// <summary>
    /// Tab currently shown. Reply, withdrawal and profile callbacks pass it back to SetMode to
    /// reload the same tab.
    /// </summary>
    Mode selectMode = Mode.Status;

    enum SearchButtonMode
    {
        Search,
        Withdrawal,
        Recruit,
        WantedStop,
    }
    /// <summary>
    /// What the shared footer button does on its next click. Each tab's refresh coroutine sets it
    /// together with the button label, so the two stay in step.
    /// </summary>
    SearchButtonMode selectSearchMode = SearchButtonMode.Search;

    /// <summary>
    /// インスタンスを作成し、初期化して返す
    /// </summary>
    /// <param name="res"></param>
    /// <param name="teamData"></param>
    public static OfficialPvTeamInfoWindow Create(System.Action<GameConstants.WindowResult> res, OfficialPvpTeamdata teamData, OfficialPvElement ele)
    {
        // Init runs right after the component is fetched, which is before Start, and Start reads
        // myTeamData and PvInSessionEle.
        OfficialPvTeamInfoWindow i = CommonApiBase.CreateUi("Prefabs/DirectorRoot/TeamInfoWindow", "TeamInfoWindow")
                .GetComponent<OfficialPvTeamInfoWindow>();
        i.Init(res, teamData, ele);
        return i;
    }

    void Init(System.Action<GameConstants.WindowResult> res, OfficialPvpTeamdata teamData, OfficialPvElement ele)
    {
        int rule_no = 0;
        result = res;
        PvInSessionEle = ele;
        // The state is worked out once here and kept for the window's whole lifetime; every
        // FinalSelection check below relies on it.
        PvState = OfficialPvMenuManager.GetOfficialPvState(PvInSessionEle, true);
        // In the final selection the rules come from finalselection_rule_no, and in any other
        // state from qualifying_rule_no.
        if (PvState == OfficialPvMenuManager.OfficialPvState.FinalSelection)
            rule_no = PvInSessionEle.finalselection_rule_no;
        else
            rule_no = PvInSessionEle.qualifying_rule_no;

        // The rule element supplies team_max_num for the member count and is passed on to the team
        // search window.
        PvInSessionRuleEle = GlobalResources.GLOBAL_RESOURCES.officialPvRuleData.find(rule_no);
        myTeamData = teamData;
    }

    protected override void Awake()
    {
        base.Awake();

        // Created here rather than in Start so that GetFocusObjList, called from SetFocus below,
        // can iterate it.
        barList = new List<PlayerInfoBar>();
        barPrefab = (GameObject)Resources.Load("Prefabs/DirectorRoot/YourInfoBaseParts");

        LeftTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)3268);
        RightTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)3269);
        StatusButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)3271);
        MemberButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)3272);
        MemberTextLabel.text = StringTable.GetStringTable((StringTable.TableData)3272);
        LeaderTextLabel.text = StringTable.GetStringTable((StringTable.TableData)3276);
        PointTextLabel.text = StringTable.GetStringTable((StringTable.TableData)3277);
        RankTextLabel.text = StringTable.GetStringTable((StringTable.TableData)3278);
        RecruitButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)3273);
        ApplyTextLabel.text = StringTable.GetStringTable((StringTable.TableData)3279);
        TeamSearchButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)3274);
        CloseButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)0);
        // At this point no bars exist, so the focus set holds only the five fixed buttons.
        SetFocus();
    }

    /// <summary>
    /// 開始処理
    /// </summary>
    /// <returns></returns>
    IEnumerator Start()
    {
        // A connect dialog stays up while the first tab loads and the application result is
        // fetched.
        CommonUtilBase.CreateConnectDialog();

        // Compares the team's leader number with the local player's number.
        isLeader = myTeamData.leader_no == PlayerController.inst.fieldPlayer.playerNo;

        // Only a leader outside the final selection sees the Recruit tab. UpdateTeamStatus applies
        // the same rule again after fresh team data arrives.
        if (!isLeader || PvState == OfficialPvMenuManager.OfficialPvState.FinalSelection)
        {
            RecruitButtonBack.transform.parent.gameObject.SetActive(false);
        }

        yield return StartCoroutine(SetMode(Mode.Status));

        // The application-result popup is requested only for Team and TeamRanking tournaments.
        if (PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.Team
            || PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.TeamRanking)
        {
            yield return CommonApi.OPvPRecAppAns((OfficialPvPAppRecData dst) =>
            {
                CommonUtilBase.DeleteConnectDialog();

                // A popup appears only when a character name is present and rec is non-zero. rec
                // 1, -1 and 2 each pick a different message, and any other non-zero value shows
                // the title with an empty message.
                if (dst.charName != string.Empty && dst.rec != 0)
                {
                    string title = StringTable.GetStringTable((StringTable.TableData)3288);
                    string message = string.Empty;

                    if (dst.rec == 1)
                    {
                        message = string.Format(StringTable.GetStringTable((StringTable.TableData)3291), dst.charName);
                    }
                    else if (dst.rec == -1)
                    {
                        message = string.Format(StringTable.GetStringTable((StringTable.TableData)3292), dst.charName);
                    }
                    else if (dst.rec == 2)
                    {
                        message = string.Format(StringTable.GetStringTable((StringTable.TableData)3293), dst.charName);
                    }

                    OkWindowExec.Create((bool res) => { }, title, message);
                }
            }
            , PvInSessionEle.tournament_no);
        }

        // Also runs for tournament types that skip the request, so the dialog opened above is
        // closed in every case.
        CommonUtilBase.DeleteConnectDialog();
    }

    /// <summary>
    /// 指定の画面モードに変更する
    /// </summary>
    /// <param name="mode"></param>
    /// <returns></returns>
    IEnumerator SetMode(Mode mode)
    {
      // SetMode is also started from OK-window callbacks and click handlers, so it opens and
      // closes its own connect dialog around the refresh.
      CommonUtilBase.CreateConnectDialog();
      selectMode = mode;

      // Each case sets all three tab colours and all three panels explicitly, so the result does
      // not depend on which tab was shown before.
      switch (selectMode)
      {
        case Mode.Status:
          StatusButtonBack.color = BUTTON_SELECT_COLOR;
          MemberButtonBack.color = Color.white;
          RecruitButtonBack.color = Color.white;
          StatusWindowObj.SetActive(true);
          MemberWindowObj.SetActive(false);
          RecruitWindowObj.SetActive(false);
          RightTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)3269);
          yield return StartCoroutine(UpdateTeamStatus());
          break;
        case Mode.Member:
          StatusButtonBack.color = Color.white;
          MemberButtonBack.color = BUTTON_SELECT_COLOR;
          RecruitButtonBack.color = Color.white;
          StatusWindowObj.SetActive(false);
          MemberWindowObj.SetActive(true);
          RecruitWindowObj.SetActive(false);
          RightTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)3270);
          yield return StartCoroutine(UpdateTeamMemberInfos());
          break;
        case Mode.Recruit:
          StatusButtonBack.color = Color.white;
          MemberButtonBack.color = Color.white;
          RecruitButtonBack.color = BUTTON_SELECT_COLOR;
          StatusWindowObj.SetActive(false);
          MemberWindowObj.SetActive(false);
          RecruitWindowObj.SetActive(true);
          RightTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)3273);
          yield return StartCoroutine(UpdateRecruitApplyInfos());
          break;
      }
      CommonUtilBase.DeleteConnectDialog();
    }

    /// <summary>
    /// チーム状態表示を更新する
    /// </summary>
    /// <returns></returns>
    IEnumerator TeamInfoUpdate()
    {
      // GetMyTeamData reports a nullable value. myTeamData is replaced only when a team is
      // returned, and otherwise the previous data is kept.
      yield return OfficialPvMenuManager.GetMyTeamData((OfficialPvpTeamdata? team) =>
      {
        if (team.HasValue)
        {
          myTeamData = team.Value;
        }
      }
      , PvInSessionEle);
    }

    /// <summary>
    /// チームステータス更新
    /// </summary>
    /// <returns></returns>
    IEnumerator UpdateTeamStatus()
    {
      // Fresh team data is needed first because the leader check, score, member count and footer
      // button all read myTeamData.
      yield return StartCoroutine(TeamInfoUpdate());

      // The leader is checked again because the refreshed data may name a different leader.
      isLeader = myTeamData.leader_no == PlayerController.inst.fieldPlayer.playerNo;

      if (isLeader && PvState != OfficialPvMenuManager.OfficialPvState.FinalSelection)
      {
        RecruitButtonBack.transform.parent.gameObject.SetActive(true);
      }
      else
      {
        RecruitButtonBack.transform.parent.gameObject.SetActive(false);
      }

      int myRank = 0;
      // The rank lookup is told whether to use final-selection ranking. myRank stays 0 if the
      // callback never sets it.
      yield return StartCoroutine(OfficialPvMenuManager.GetMyTeamRank((int rank) => { myRank = rank; }, myTeamData, PvState == OfficialPvMenuManager.OfficialPvState.FinalSelection, PvInSessionEle));

      LeaderLabel.text = myTeamData.leader_name;

      if (PvState == OfficialPvMenuManager.OfficialPvState.FinalSelection)
      {
        // C# evaluates left to right, so if both scores are numeric they are summed before "pt" is
        // appended: 120 and 30 give "150pt".
        PointLabel.text = myTeamData.score + myTeamData.final_score + "pt";
      }
      else
      {
        PointLabel.text = myTeamData.score + "pt";
      }

      // A rank of 0 or below shows a placeholder rather than a number.
      RankLabel.text = myRank > 0 ? myRank.ToString() : "- 位";

      // For example, 3 members under a rule with team_max_num 6 shows "3 / 6".
      MemberLabel.text = myTeamData.member_num + " / " + PvInSessionRuleEle.team_max_num;

      // Status mode resets the footer to Search, but the button is shown only to a leader who is
      // alone in the team outside the final selection. For example, member_num 1 shows it and
      // member_num 2 hides it.
      selectSearchMode = SearchButtonMode.Search;

      if (isLeader && myTeamData.member_num <= 1 && PvState != OfficialPvMenuManager.OfficialPvState.FinalSelection)
      {
        TeamSearchButtonObj.SetActive(true);
        TeamSearchButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)3274);
      }
      else
      {
        TeamSearchButtonObj.SetActive(false);
      }

      yield return null;
    }

    /// <summary>
    /// チームメンバー情報表示更新
    /// </summary>
    /// <returns></returns>
    IEnumerator UpdateTeamMemberInfos()
    {
      // Starts as an empty array, so the code below builds no rows if the callback does not supply
      // a list.
      OfficialPvPteamMemberData[] datas = new OfficialPvPteamMemberData[0];

      yield return CommonApi.OPvPGetMemberinfo((OfficialPvPteamMemberData[] dst) => { datas = dst; }, PvInSessionEle.tournament_no);

      // The footer here depends on the fetched member count: a leader alone gets Search, a
      // non-leader outside the final selection gets Withdrawal, and everyone else gets no button.
      if (isLeader && datas.Length <= 1 && PvState != OfficialPvMenuManager.OfficialPvState.FinalSelection)
      {
        if (!TeamSearchButtonObj.activeInHierarchy)
        {
          TeamSearchButtonObj.SetActive(true);
        }
        TeamSearchButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)3274);
        selectSearchMode = SearchButtonMode.Search;
      }
      else if (!isLeader && PvState != OfficialPvMenuManager.OfficialPvState.FinalSelection)
      {
        if (!TeamSearchButtonObj.activeInHierarchy)
        {
          TeamSearchButtonObj.SetActive(true);
        }
        TeamSearchButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)3294);
        selectSearchMode = SearchButtonMode.Withdrawal;
      }
      else
      {
        TeamSearchButtonObj.SetActive(false);
      }

      // Rows left from the previous tab are removed before new ones are added to this grid.
      DeleteBar();

      GameObject bar = null;
      PlayerInfoBar infoBar = null;

      // One row per member. The local player's row is recoloured so it stands out.
      for (int i = 0; i < datas.Length; i++)
      {
        bar = ChatWindowExec.CreatePreUI(barPrefab, MemberGrid.transform);
        infoBar = bar.GetComponent<PlayerInfoBar>();
        infoBar.SetInfo(gameObject, SELECT_METHOD_NAME, datas[i], 420f);
        if (datas[i].char_no == PlayerController.inst.fieldPlayer.playerNo)
        {
          infoBar.SetMyInfoColor();
        }
        barList.Add(infoBar);
      }

      // bar still refers to the last row created, so only that row receives the drag component.
      if (bar != null)
      {
        var draggableContents = bar.AddComponent<UIDragPanelContents>();
        draggableContents.draggablePanel = ReqruitDraggablePanel;
      }

      MemberGrid.Reposition();
      // Rebuilds the focus set so the new member rows can be reached with directional input.
      ResetFocud();
    }

    /// <summary>
    /// 加入申請情報更新
    /// </summary>
    /// <returns></returns>
    IEnumerator UpdateRecruitApplyInfos()
    {
        // rec_flg and member_num must be current before the recruit state and footer button are
        // chosen.
        yield return StartCoroutine(TeamInfoUpdate());

        // The Recruit tab always shows the footer button, as either the stop-recruiting or the
        // start-recruiting action.
        if (!TeamSearchButtonObj.activeInHierarchy)
        {
          TeamSearchButtonObj.SetActive(true);
        }

        isRecruiting = myTeamData.rec_flg == 1;

        if (isRecruiting)
        {
          TeamSearchButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)3280);
          selectSearchMode = SearchButtonMode.WantedStop;

          // While recruiting is on and the team already has 6 or more members, the recruit flag is
          // toggled on the server. On success the label and selectSearchMode are switched to the
          // not-recruiting state.
          if (myTeamData.member_num >= 6)
          {
            yield return CommonApi.OPvPRecruitFlgOnOff((ServerApiResult res) =>
            {
              if (res == ServerApiResult.SUCCESS)
              {
                TeamSearchButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)3275);
                selectSearchMode = SearchButtonMode.Recruit;
              }
            }, PvInSessionEle.tournament_no);
          }
        }
        else
        {
          TeamSearchButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)3275);
          selectSearchMode = SearchButtonMode.Recruit;
        }

        // Starts empty, so no rows are built if the callback does not supply applicants.
        OfficialPvpAppData[] appDatas = new OfficialPvpAppData[0];
        yield return CommonApi.OPvPRecApplist((OfficialPvpAppData[] datas) => { appDatas = datas; }, PvInSessionEle.tournament_no);

        DeleteBar();

        GameObject bar = null;
        PlayerInfoBar infoBar = null;
        int cnt = 0;
        for (int i = 0; i < appDatas.Length; i++)
        {
          // Each applicant row is created empty here and filled later, when that applicant's
          // profile arrives.
          bar = ChatWindowExec.CreatePreUI(barPrefab, ReqruitGrid.transform);
          infoBar = bar.GetComponent<PlayerInfoBar>();

          // All profile requests run at the same time. Each completion increments cnt, which the
          // wait loop at the end of this method checks.
          GetMemberProfile((bool prof) => { cnt++; }, appDatas[i].char_no, infoBar);

          barList.Add(infoBar);
        }

        // As in the member tab, only the last row created gets the drag component, linked to the
        // recruit scroll panel.
        if (bar != null)
        {
          var draggableContents = bar.AddComponent<UIDragPanelContents>();
          draggableContents.draggablePanel = ReqruitDraggablePanel;
        }

        ReqruitGrid.Reposition();
        // The clip range is reset only when the draggable panel has a UIPanel; the position is
        // reset in every case.
        if (ReqruitDraggablePanel.panel != null)
        {
          ReqruitDraggablePanel.panel.clipRange = DEFAULT_PANEL_CLIPRANGE;
        }
        ReqruitDraggablePanel.transform.localPosition = DEFAULT_PANEL_POS;

        // Waits until every profile request has completed. For example, 3 applicants make 3 rows,
        // and the loop exits once cnt reaches 3.
        while (barList.Count > cnt)
        {
          yield return null;
        }
        // Runs after every row is filled, so the focus set includes the finished applicant rows.
        ResetFocud();
    }

    /// <summary>
    /// 全てのバーを破棄
    /// </summary>

    private void DeleteBar()
    {
      // DestroyImmediate removes the rows at once, not at the end of the frame. Because of this,
      // the grid's Reposition later in the same frame does not count them.
      if (barList != null)
      {
        for (int i = 0; i < barList.Count; i++)
        {
          DestroyImmediate(barList[i].gameObject);
        }
        barList.Clear();
      }
    }

    /// <summary>
    /// 募集申請返事
    /// </summary>
    /// <param name="charNo"></param>
    /// <param name="res"></param>
    /// <returns></returns>
    IEnumerator ReqruitApplyReplyExec(int charNo, int res)
    {
      // The dialog is closed inside the callback, before the result window is shown.
      CommonUtilBase.CreateConnectDialog();

      // res is the reply sent for the applicant: 1 for accept and -1 for reject, as chosen in
      // SelectExec.
      yield return CommonApi.OPvPAppResSend((ServerApiResult s_res) =>
      {
        CommonUtilBase.DeleteConnectDialog();

        if (s_res == ServerApiResult.SUCCESS)
        {
          // Success and failure use different messages, and both reload the current tab once the
          // OK window closes.
          OkWindowExec.Create((bool o_res) =>
            {
              StartCoroutine(SetMode(selectMode));

            }, StringTable.GetStringTable((StringTable.TableData)3288), StringTable.GetStringTable((StringTable.TableData)3289));
        }
        else
        {
          OkWindowExec.Create((bool o_res) =>
            {
              StartCoroutine(SetMode(selectMode));

            }, StringTable.GetStringTable((StringTable.TableData)3288), StringTable.GetStringTable((StringTable.TableData)3290));
        }

      }
      , charNo, res, PvInSessionEle.tournament_no);
    }

    /// <summary>
    /// 選手プロフィールを取得
    /// </summary>
    /// <param name="dst"></param>
    /// <param name="player_no"></param>
    /// <param name="bar"> この情報を埋め込みたいバーのインスタンス</param>
    /// <returns></returns>
    private Coroutine GetMemberProfile(System.Action<bool> dst, int player_no, PlayerInfoBar bar)
    {
      // The Coroutine is returned, but UpdateRecruitApplyInfos does not yield on it and learns of
      // completion through the dst callback.
      return StartCoroutine(getMemberProfile(dst, player_no, bar));
    }

    /// <summary>
    /// 選手プロフィールを取得
    /// </summary>
    /// <param name="dst"></param>
    /// <param name="player_no"></param>
    /// <param name="bar"> この情報を埋め込みたいバーのインスタンス</param>
    /// <returns></returns>
    IEnumerator getMemberProfile(System.Action<bool> dst, int player_no, PlayerInfoBar bar)
    {
      PacketRecieveHandler handler = null;
      GetCharacterProfileRespons resPacket = null;

      // Accepts only a profile response for this player_no, so requests running at the same time
      // for several applicants each pick up their own packet.
      handler = (type, packet) =>
      {
        if (packet is GetCharacterProfileRespons
          && ((GetCharacterProfileRespons)packet).info.character_no == player_no)
        {
          resPacket = (GetCharacterProfileRespons)packet;
        }
      };

      // The handler is subscribed before the request is sent, so a fast reply is still seen.
      NetManager.inst.packetRecieveEvent += handler;
      resPacket = null;
      NetManager.inst.SendPacket(new GetCharacterProfileRequest(player_no), true);
      // Checks once per frame until the handler has stored a matching response.
      while (resPacket == null)
      {
        yield return null;
      }
      // The handler is removed as soon as the response arrives, so later profile packets do not
      // reach this coroutine.
      NetManager.inst.packetRecieveEvent -= handler;
      bar.SetInfo(gameObject, SELECT_METHOD_NAME, resPacket.info, 420f);
      if (resPacket.info.character_no == PlayerController.inst.fieldPlayer.playerNo)
      {
        bar.SetMyInfoColor();
      }

      // Reports completion to the caller, which counts finished rows.
      dst(true);
    }

    /// <summary>
    /// プレイヤー脱退実行
    /// </summary>
    /// <returns></returns>
    IEnumerator WithdrawalExec()
    {
      // Withdrawal is always sent for myTeamData's team in the current tournament.
      CommonUtilBase.CreateConnectDialog();

      yield return CommonApi.OPvPSecession((ServerApiResult res) =>
      {
        CommonUtilBase.DeleteConnectDialog();

        // On success, closing the OK window returns to the Status tab. On failure only an error
        // message is shown and the tab stays as it is.
        if (res == ServerApiResult.SUCCESS)
        {
          OkWindowExec.Create((bool o_res) =>
          {
            StartCoroutine(SetMode(Mode.Status));

          }
          ,
            StringTable.GetStringTable((StringTable.TableData)3299),
            string.Format(StringTable.GetStringTable((StringTable.TableData)3300), myTeamData.leader_name) + "\n" + StringTable.GetStringTable((StringTable.TableData)3301)
            );
        }
        else
        {
          OkWindowExec.Create((bool o_res) => { }
          ,
          StringTable.GetStringTable((StringTable.TableData)3302),
          StringTable.GetStringTable((StringTable.TableData)3303));
        }

      }
      , myTeamData.team_name, PvInSessionEle.tournament_no);
    }

    /// <summary>
    /// 各自が持つ選手情報バーをクリックしたときの処理
    /// </summary>
    /// <param name="bar"></param>
    private void SelectExec(PlayerInfoBar bar)
    {
      // In Member mode a row carries MemberData. In any other mode it is handled through its
      // Profile, which the recruit tab's rows receive.
      if (selectMode == Mode.Member)
      {
        var data = bar.MemberData;
        if (data == null)
        {
          return;
        }

        var member = data.Value;
        // Clicking your own row does nothing.
        if (member.char_no == PlayerController.inst.fieldPlayer.playerNo)
        {
          return;
        }

        // Only a leader outside the final selection may act on another member from the profile
        // window. A BUTTON1 result (a removal or a friend request done) then triggers a refresh.
        bool playerTeamBelongsTo = isLeader && PvState != OfficialPvMenuManager.OfficialPvState.FinalSelection;

        // This window is hidden while the profile window is open and shown again in that window's
        // callback.
        gameObject.SetActive(false);
        OfficialPvProfileWindow.Create((GameConstants.WindowResult res) =>
        {
          gameObject.SetActive(true);
          if (res == GameConstants.WindowResult.BUTTON1)
          {
            StartCoroutine(SetMode(selectMode));
          }
        }, member, myTeamData.team_name, playerTeamBelongsTo, PvInSessionEle.tournament_no);
        return;
      }

      // Outside Member mode, clicking another player's profile row asks whether to accept the
      // application. Yes sends 1 and No sends -1.
      var prof = bar.Profile;
      if (prof != null && PlayerController.inst.fieldPlayer.playerNo != prof.character_no)
      {
        YesNoExec.Create((bool res) =>
        {
          int ans = res ? 1 : -1;

          StartCoroutine(ReqruitApplyReplyExec(prof.character_no, ans));
        }
        ,
          StringTable.GetStringTable((StringTable.TableData)3286),
          string.Format(StringTable.GetStringTable((StringTable.TableData)3287), prof.character_name)
          );
      }
    }

    /// <summary>
    /// 子要素をクリックしたときの処理
    /// </summary>
    /// <param name="component"></param>
    public override void OnChildClick(GameObject component)
    {
      // Clicks are handled in a coroutine because several branches wait for server calls or other
      // coroutines.
      StartCoroutine(OnClickTask(component));
    }

    /// <summary>
    /// エントリークリック処理
    /// </summary>
    /// <returns></returns>
    protected virtual IEnumerator OnClickTask(GameObject component)
    {
      string name = component.name;
      // The footer action is read once, when the click is handled, so a refresh that runs later
      // does not change which branch this click takes.
      SearchButtonMode mode = selectSearchMode;

      // Branches on the clicked object's name, so these strings must match the names of the button
      // objects in the prefab.
      switch (name)
      {
        case "StatusButton":
          yield return StartCoroutine(SetMode(Mode.Status));
          break;
        case "MemberButton":
          yield return StartCoroutine(SetMode(Mode.Member));
          break;
        case "RecruitButton":
          yield return StartCoroutine(SetMode(Mode.Recruit));
          break;
        case "CloseButton":
          result(GameConstants.WindowResult.CANCEL);
          Destroy(gameObject);
          break;
        case "TeamSearchButton":
          switch (mode)
          {
            case SearchButtonMode.Search:
              {
                // Hidden while the search window is open. A non-OK result shows this window again,
                // and OK reports OK to this window's caller and closes it.
                gameObject.SetActive(false);
                OfficialPvTeamSearchWindow.Create((GameConstants.WindowResult res) =>
                {
                  if (res != GameConstants.WindowResult.OK)
                  {
                    gameObject.SetActive(true);
                    return;
                  }
                  result(GameConstants.WindowResult.OK);
                  Destroy(gameObject);
                }, PvInSessionEle.tournament_no, PvInSessionRuleEle);
                break;
              }

            case SearchButtonMode.Withdrawal:
              // Withdrawal first asks for confirmation, and only Yes starts WithdrawalExec.
              YesNoExec.Create((bool res) =>
              {
                if (res)
                {
                  StartCoroutine(WithdrawalExec());
                }
              }
              ,
                StringTable.GetStringTable((StringTable.TableData)3295),
                string.Format(StringTable.GetStringTable((StringTable.TableData)3296), myTeamData.leader_name) + "\n" + StringTable.GetStringTable((StringTable.TableData)3297)
                );
              break;
            case SearchButtonMode.Recruit:
              // Recruit and WantedStop send the same server call and differ only in their
              // messages. On success the current tab reloads, which redraws the footer from the
              // new rec_flg.
              yield return CommonApi.OPvPRecruitFlgOnOff((ServerApiResult res) =>
              {
                if (res == ServerApiResult.SUCCESS)
                {
                  OkWindowExec.Create((bool o_res) =>
                  {
                    StartCoroutine(SetMode(selectMode));

                  }
                , StringTable.GetStringTable((StringTable.TableData)3281),
                  StringTable.GetStringTable((StringTable.TableData)3282));
                }
                else
                {
                  OkWindowExec.Create((bool o_res) => { }
                , StringTable.GetStringTable((StringTable.TableData)3281),
                  StringTable.GetStringTable((StringTable.TableData)3283));
                }
              }
              , PvInSessionEle.tournament_no);
              break;
            case SearchButtonMode.WantedStop:
              yield return CommonApi.OPvPRecruitFlgOnOff((ServerApiResult res) =>
              {
                if (res == ServerApiResult.SUCCESS)
                {
                  OkWindowExec.Create((bool o_res) =>
                  {
                    StartCoroutine(SetMode(selectMode));

                  }
                , StringTable.GetStringTable((StringTable.TableData)3280),
                  StringTable.GetStringTable((StringTable.TableData)3284));
                }
                else
                {
                  OkWindowExec.Create((bool o_res) => { }
                , StringTable.GetStringTable((StringTable.TableData)3280),
                  StringTable.GetStringTable((StringTable.TableData)3285));
                }
              }
              , PvInSessionEle.tournament_no);
              break;
          }
          break;
      }
    }

    #region UI操作

    /// <summary>
    /// バックキー押下処理
    /// </summary>
    public override void OnBackKey()
    {
      // The back key is ignored while an overlay panel exists, so it cannot close this window from
      // underneath another window.
      if (OverlayUiPanelControl.isExist)
      {
        return;
      }
      result(GameConstants.WindowResult.CANCEL);
      Destroy(gameObject);
    }

    private void SetFocus()
    {
      // Creates the focus handler once, from Awake. ResetFocud uses this instance and so expects
      // SetFocus to have run first.
      m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.LEFT_RIGHT, gameObject);
    }

    private void ResetFocud()
    {
      // Replaces the focusable parts with the current list, including any rows built since the
      // last call.
      m_FocusCom.SetParts(GetFocusObjList(), false);
    }

    public List<GameObject> GetFocusObjList()
    {
      List<GameObject> focus_obj = new List<GameObject>();
      // The order is the three tab buttons, then Close, then the footer button, then the rows in
      // the order they were created.
      focus_obj.Add(StatusButtonLabel.transform.parent.gameObject);
      focus_obj.Add(MemberButtonLabel.transform.parent.gameObject);
      focus_obj.Add(RecruitButtonLabel.transform.parent.gameObject);
      focus_obj.Add(CloseButtonLabel.transform.parent.gameObject);
      focus_obj.Add(TeamSearchButtonLabel.transform.parent.gameObject);

      foreach (var elem in barList)
      {
        focus_obj.Add(elem.gameObject);
      }
      return focus_obj;
    }

    #endregion
  }
