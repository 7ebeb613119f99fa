/*
 * Shows a paged player-versus-player ranking panel that can also show league rankings. Awake
 * builds a fixed pool of ten row objects and fills the category, feature and league popups from
 * string tables and job data. Start can switch to a league-only layout, then runs InfoUpdate
 * before building key focus. InfoUpdate fetches a ranking chosen by m_NowCategory, m_NowFeature
 * and the league selection fields, sorts it into m_Ranking, shows page 1 and fills the player's
 * own row. Popup change handlers update those fields and rerun InfoUpdate, and AddFocusEle
 * rebuilds the focus links for the current layout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PvRanking : UiPanelControl {
  /// <summary>
  /// ALL and FEATURE come from the category popup; LEAGUE is set only in Start, when the panel was
  /// made by CreateForLeague and league mode is enabled.
  /// </summary>
  private enum SEARCH_CATEGORY : int {
    ALL     = 0,
    FEATURE = 1,
    LEAGUE  = 2,
  }

  [SerializeField]
  private UILabel TitleLabel;
  [SerializeField]
  private UILabel LeftTitleLabel;
  [SerializeField]
  private UILabel CloseLabel;
  [SerializeField]
  private UILabel myRankLabel;
  [SerializeField]
  private UILabel myNameLabel;
  [SerializeField]
  private UILabel myLevelLabel;
  [SerializeField]
  private UILabel myPointLabel;
  [SerializeField]
  private UISprite myLeagueRankSprite;
  [SerializeField]
  private BarPageControl m_BarPageCtrl;
  [SerializeField]
  private ScrollBarPanel_lambda m_ScrollBarPanel;
  [SerializeField]
  private PvPopUpList m_CategoryPopup;
  [SerializeField]
  private PvPopUpList m_FeaturePopup;
  [SerializeField]
  private GameObject m_FeatureListDisp;
  [SerializeField]
  private PvPopUpList m_LeagueRankingTypePopup;
  [SerializeField]
  private GameObject m_LeagueRankingTypeListDisp;
  [SerializeField]
  private PvPopUpList m_LeagueRankingPopup;
  [SerializeField]
  private GameObject m_LeagueRankingListDisp;
  [SerializeField]
  private UILabel m_LevelTitleLabel;

  /// <summary>
  /// Pool of MAX_BAR_COUNT rows made once in CreateBar; UpdateBar swaps their content for each page
  /// instead of creating new rows.
  /// </summary>
  private List<PlayerRankingBar> m_BarList;
  private GameObject m_BarPrefab;
  /// <summary>
  /// Sorted result of the latest fetch; on page p, row i shows element (p - 1) * MAX_BAR_COUNT + i.
  /// </summary>
  private PvpTotalRanking[] m_Ranking;
  /// <summary>
  /// Maps the text shown in the feature popup to a job id; when two jobs give the same text, the
  /// first id is kept.
  /// </summary>
  private CompactDictionary<string, int> m_FeatureList;
  private SEARCH_CATEGORY m_NowCategory;
  /// <summary>
  /// Set while InfoUpdate runs, so a call made during a fetch ends at once without fetching.
  /// </summary>
  private bool m_InfoUpdate;
  private UIFocusableComponent m_MenuFocusCom;
  private UIFocusableComponent m_RankFocusCom;
  /// <summary>
  /// Called with true when a friend profile opened from a row ends in success, and with false on
  /// close or back.
  /// </summary>
  private Action<bool> m_Result;
  private bool m_enableLeagueMode;
  /// <summary>
  /// Set only by CreateForLeague and read in Start together with m_enableLeagueMode.
  /// </summary>
  private bool m_leagueOnly;
  private LeagueUtil.RankingType m_nowLeagueRankingType;
  /// <summary>
  /// Holds the text of the selected season entry; InfoUpdate compares it with the string table
  /// entries to choose the current or last season.
  /// </summary>
  private string m_nowLeagueRanking;
  private readonly int MAX_BAR_COUNT = 10;
  private int m_NowFeature = GameConstants.FEATURE_ID_NOVICE;

  /// <summary>
  /// Start runs after this method returns, so callback and flags set here are in place before the
  /// first fetch.
  /// </summary>
  public static PvRanking Create(Action<bool> res) {
    PvRanking ranking = CommonApiBase.CreateUi("", "").GetComponent<PvRanking>();
    ranking.m_Result = res;
    return ranking;
  }

  /// <summary>
  /// Same as Create, but Start switches to the league layout when league mode is also enabled.
  /// </summary>
  public static PvRanking CreateForLeague(Action<bool> res) {
    PvRanking ranking = CommonApiBase.CreateUi("", "").GetComponent<PvRanking>();
    ranking.m_Result = res;
    ranking.m_leagueOnly = true;
    return ranking;
  }

  protected override void Awake() {
    base.Awake();
    m_enableLeagueMode = LeagueUtil.IsEnableLeagueMode();

    // The row pool must exist before the page and click hooks, which index into m_BarList.
    m_BarList = new List<PlayerRankingBar>();
    m_BarPrefab = (GameObject)Resources.Load("");
    CreateBar();
    // Changing page only redraws rows from m_Ranking; it sends no new request.
    m_BarPageCtrl.UpdateFunc = (int page) => {
      UpdateBar();
    };
    m_ScrollBarPanel.BarClickFunc = (GameObject bar) => {
      ClickBar(bar);
    };

    m_NowCategory = SEARCH_CATEGORY.ALL;
    m_NowFeature = GameConstants.FEATURE_ID_NOVICE;
    m_FeatureList = new CompactDictionary<string, int>();

    // The category popup offers only All and Feature; its selection is set to match m_NowCategory.
    m_CategoryPopup.items.Clear();
    m_CategoryPopup.items.Add(StringTable.GetStringTable(StringTable.TableData.RankingCategoryAll));
    m_CategoryPopup.items.Add(StringTable.GetStringTable(StringTable.TableData.RankingCategoryFeature));
    m_CategoryPopup.selection = StringTable.GetStringTable(StringTable.TableData.RankingCategoryAll);

    m_FeaturePopup.items.Clear();
    string firstFeature = string.Empty;
    // Only jobs with jobRank of 1 or less are listed; the novice job uses its plain name, the
    // others go through the feature format string.
    JobElement[] jobs = GlobalResources.GLOBAL_RESOURCES.jobData.GetFirstJobElements(true);
    for (int i = 0; i < jobs.Length; ++i) {
      JobElement job = jobs[i];
      if (job.jobRank > 1)
        continue;
      string featureName;
      if (job.id != GameConstants.FEATURE_ID_NOVICE)
        featureName = string.Format(StringTable.GetStringTable(StringTable.TableData.RankingFeatureFormat), job.name);
      else
        featureName = job.name;
      m_FeaturePopup.items.Add(featureName);
      if (!m_FeatureList.ContainsKey(featureName))
        m_FeatureList.Add(featureName, job.id);
      // The first listed job becomes the initial popup selection, while m_NowFeature starts as the
      // novice id.
      if (firstFeature == string.Empty)
        firstFeature = featureName;
    }
    m_FeaturePopup.selection = firstFeature;
    // The feature list stays hidden until the Feature category or the league Job type is chosen.
    m_FeatureListDisp.SetActive(false);

    // League state starts as Total and an empty season; the league popups stay empty when league
    // mode is disabled.
    m_nowLeagueRankingType = LeagueUtil.RankingType.Total;
    m_LeagueRankingTypePopup.items.Clear();
    m_LeagueRankingTypeListDisp.SetActive(false);
    m_nowLeagueRanking = string.Empty;
    m_LeagueRankingPopup.items.Clear();
    m_LeagueRankingListDisp.SetActive(false);

    myLeagueRankSprite.enabled = false;
    if (m_enableLeagueMode) {
      m_LeagueRankingTypePopup.items.Add(StringTable.GetStringTable(StringTable.TableData.RankingCategoryAll));
      m_LeagueRankingTypePopup.items.Add(StringTable.GetStringTable(StringTable.TableData.RankingCategoryFeature));
      m_LeagueRankingTypePopup.selection = StringTable.GetStringTable(StringTable.TableData.RankingCategoryAll);

      m_nowLeagueRanking = StringTable.GetStringTable(StringTable.TableData.RankingLeagueNow);
      m_LeagueRankingPopup.items.Add(StringTable.GetStringTable(StringTable.TableData.RankingLeagueNow));
      m_LeagueRankingPopup.items.Add(StringTable.GetStringTable(StringTable.TableData.RankingLeagueLast));
      m_LeagueRankingPopup.selection = StringTable.GetStringTable(StringTable.TableData.RankingLeagueNow);
    }

    // The title is computed after the selections are set, because GetTitleString reads them.
    TitleLabel.text = GetTitleString();
    LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.RankingLeftTitle);
    CloseLabel.text = StringTable.GetStringTable(StringTable.TableData.RankingClose);
  }

  /// <summary>
  /// The league-only layout hides the category popup, shows both league popups and moves the
  /// feature list below the league season list. SetFocus waits for the first InfoUpdate, so focus
  /// is built after the rows are filled.
  /// </summary>
  private IEnumerator Start() {
    if (m_leagueOnly && m_enableLeagueMode) {
      m_NowCategory = SEARCH_CATEGORY.LEAGUE;
      m_CategoryPopup.items.Clear();
      m_CategoryPopup.gameObject.SetActive(false);
      m_LeagueRankingTypeListDisp.SetActive(true);
      m_LeagueRankingListDisp.SetActive(true);
      // For example, a league list at (0, 200, 0) puts the feature list at (0, 100, 0).
      m_FeatureListDisp.transform.localPosition = m_LeagueRankingListDisp.transform.localPosition + new Vector3(0f, -100f, 0f);
      m_FeaturePopup.padding = new Vector2(m_FeaturePopup.padding.x, 5f);
    }
    yield return InfoUpdate();
    SetFocus();
  }

  private IEnumerator InfoUpdate() {
    if (m_InfoUpdate)
      yield break;
    // The connect dialog and the m_InfoUpdate flag are both cleared only at the end of this
    // method.
    CommonUtilBase.CreateConnectDialog();
    m_InfoUpdate = true;
    TitleLabel.text = GetTitleString();

    bool isLastSeason = false;
    if (m_NowCategory == SEARCH_CATEGORY.LEAGUE) {
      LeagueUtil.RankingType rankingType = m_nowLeagueRankingType;
      // If the season text matches neither entry, isLastSeason stays false and the current season
      // is requested.
      if (m_nowLeagueRanking == StringTable.GetStringTable(StringTable.TableData.RankingLeagueNow))
        isLastSeason = false;
      else if (m_nowLeagueRanking == StringTable.GetStringTable(StringTable.TableData.RankingLeagueLast))
        isLastSeason = true;
      // The feature id is sent for both league ranking types.
      int leagueFeature = m_NowFeature;
      if (isLastSeason) {
        yield return CommonApi.LeagueGetLastPvRankingStart((LeaguePvRankingResponse res) => {
          List<PvpTotalRanking> rankings = new List<PvpTotalRanking>(res.infoS);
          // Ascending sort_index through subtraction; indexes 3 and 7 give -4, so 3 comes first.
          rankings.Sort((PvpTotalRanking lhs, PvpTotalRanking rhs) => {
            return lhs.sort_index - rhs.sort_index;
          });
          m_Ranking = rankings.ToArray();
        }, rankingType, leagueFeature);
      } else {
        yield return CommonApi.LeagueGetPvRankingStart((LeaguePvRankingResponse res) => {
          List<PvpTotalRanking> rankings = new List<PvpTotalRanking>(res.infoS);
          rankings.Sort((PvpTotalRanking lhs, PvpTotalRanking rhs) => {
            return lhs.sort_index - rhs.sort_index;
          });
          m_Ranking = rankings.ToArray();
        }, rankingType, leagueFeature);
      }
    } else {
      myLeagueRankSprite.enabled = false;
      // All uses the TOTAL course with the novice id; Feature uses the FEATURE course with
      // m_NowFeature.
      PvpTotalRankingCorse corse = PvpTotalRankingCorse.TOTAL;
      int feature = GameConstants.FEATURE_ID_NOVICE;
      if (m_NowCategory != SEARCH_CATEGORY.ALL) {
        corse = PvpTotalRankingCorse.FEATURE;
        feature = m_NowFeature;
      }
      yield return CommonApi.PvpGetTotalRankingStart((PvpTotalRanking[] dst) => {
        List<PvpTotalRanking> rankings = new List<PvpTotalRanking>(dst);
        rankings.Sort((PvpTotalRanking lhs, PvpTotalRanking rhs) => {
          // Descending points; lhs 500 and rhs 800 give 300, which is positive, so the 800 entry
          // comes first.
          return rhs.pvp_point - lhs.pvp_point;
        });
        m_Ranking = rankings.ToArray();
      }, corse, 0, feature);
    }

    // Page count is recalculated for the new length, and the view returns to page 1.
    m_BarPageCtrl.CalcMaxPage(m_Ranking.Length, MAX_BAR_COUNT);
    m_BarPageCtrl.NowPage = 1;
    UpdateBar();

    // Finds the local player by character_no; myRank is the 1-based position, so index 4 gives
    // rank 5.
    int myRank = -1;
    PvpTotalRanking? myInfo = null;
    for (int i = 0; i < m_Ranking.Length; ++i) {
      if (m_Ranking[i].character_no == PlayerController.inst.fieldPlayer.playerNo) {
        myRank = i + 1;
        myInfo = m_Ranking[i];
        break;
      }
    }

    if (myInfo.HasValue) {
      PvpTotalRanking info = myInfo.Value;
      if (m_NowCategory == SEARCH_CATEGORY.LEAGUE) {
        // League rows use the rank sent by the server instead of the position in the list.
        myRankLabel.text = info.league_RankingRank.ToString();
        myNameLabel.text = info.name;
        myLevelLabel.text = string.Empty;
        myPointLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.LeaguePointFormat), info.pvp_point);
        m_LevelTitleLabel.enabled = false;
        myLeagueRankSprite.enabled = true;
        LeagueUtil.SetRankSprite(myLeagueRankSprite, info.league_rank);
      } else {
        myRankLabel.text = myRank.ToString();
        myNameLabel.text = info.name;
        myLevelLabel.text = info.level.ToString();
        myPointLabel.text = info.pvp_point.ToString() + "";
        m_LevelTitleLabel.enabled = true;
        myLeagueRankSprite.enabled = false;
      }
    } else if (isLastSeason) {
      // A last-season list without the player leaves the own row blank.
      myRankLabel.text = "";
      myNameLabel.text = "";
      myLevelLabel.text = string.Empty;
      myPointLabel.text = "";
      m_LevelTitleLabel.enabled = false;
    } else {
      // When the player is not in the list, the name comes from the local player and the points
      // from a separate request.
      myRankLabel.text = "";
      myNameLabel.text = PlayerController.inst.fieldPlayer.playerName;
      if (m_NowCategory == SEARCH_CATEGORY.LEAGUE) {
        myLevelLabel.text = string.Empty;
        m_LevelTitleLabel.enabled = false;
        myLeagueRankSprite.enabled = false;
        // Points and the rank sprite come from the league status response.
        yield return CommonApi.LeagueStatusGetStart((LeagueStatusGetResponse res) => {
          myPointLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.LeaguePointFormat), res.rank_point);
          myLeagueRankSprite.enabled = true;
          LeagueUtil.SetRankSprite(myLeagueRankSprite, res.rank);
        });
      } else {
        myLevelLabel.text = PlayerController.inst.playerStatus.level.ToString();
        myLeagueRankSprite.enabled = false;
        m_LevelTitleLabel.enabled = true;
        // Points come from the player's own PvP score request.
        yield return CommonApi.GetPvpScoreStart((int score) => {
          myPointLabel.text = score.ToString() + "";
        });
      }
    }

    CommonUtilBase.DeleteConnectDialog();
    m_InfoUpdate = false;
  }

  /// <summary>
  /// Each row gets a UIDragPanelContents tied to the scroll panel, so dragging on a row scrolls the
  /// list; rows stay inactive until UpdateBar fills them.
  /// </summary>
  private void CreateBar() {
    for (int i = 0; i < MAX_BAR_COUNT; ++i) {
      PlayerRankingBar bar = ChatWindowExec.CreatePreUI(m_BarPrefab, m_ScrollBarPanel.BarRoot.transform).GetComponent<PlayerRankingBar>();
      UIDragPanelContents dragContents = bar.gameObject.AddComponent<UIDragPanelContents>();
      dragContents.draggablePanel = m_ScrollBarPanel.draggablePanel;
      m_ScrollBarPanel.AddBar(bar.gameObject);
      bar.gameObject.SetActive(false);
      m_BarList.Add(bar);
    }
    m_ScrollBarPanel.BarRoot.Reposition();
  }

  /// <summary>
  /// Page 3 starts at index 20, so the rows show entries 20 to 29 as ranks 21 to 30. With 25
  /// entries, rows 5 to 9 are hidden.
  /// </summary>
  private void UpdateBar() {
    int start = (m_BarPageCtrl.NowPage - 1) * MAX_BAR_COUNT;
    for (int i = 0; i < MAX_BAR_COUNT; ++i) {
      int index = start + i;
      if (index < m_Ranking.Length) {
        m_BarList[i].gameObject.SetActive(true);
        m_BarList[i].RankInfo = m_Ranking[index];
        m_BarList[i].Rank = index + 1;
        // Highlights the row whose character_no matches the logged-in character.
        m_BarList[i].SetLabelColor(ShortCutManager.m_inst.loginCharaNo == m_Ranking[index].character_no);
        // In league mode the position-based rank is replaced by the server's ranking rank.
        if (m_NowCategory == SEARCH_CATEGORY.LEAGUE)
          m_BarList[i].Rank = m_Ranking[index].league_RankingRank;
      } else {
        m_BarList[i].gameObject.SetActive(false);
      }
    }
    m_ScrollBarPanel.ScrollReset();
  }

  /// <summary>
  /// Clicking the player's own row does nothing. For any other row, the panel is hidden while the
  /// friend profile is open; success reports true and destroys the panel, and any other result
  /// shows it again.
  /// </summary>
  private void ClickBar(GameObject obj) {
    if (obj == null)
      return;
    PlayerRankingBar bar = obj.GetComponent<PlayerRankingBar>();
    if (bar == null)
      return;
    if (bar.PlayerNo == ShortCutManager.m_inst.loginCharaNo)
      return;
    gameObject.SetActive(false);
    FriendProfileExec.Create((FriendManager.Result res) => {
      if (res == FriendManager.Result.Success) {
        m_Result.Invoke(true);
        Destroy(gameObject);
      } else {
        gameObject.SetActive(true);
      }
    }, bar.RankInfo.character_no);
  }

  /// <summary>
  /// A click on the child with the matching name reports false and destroys the panel; other names
  /// are ignored.
  /// </summary>
  public override void OnChildClick(GameObject component) {
    string componentName = component.name;
    if (componentName == null)
      return;
    if (componentName == "") {
      m_Result.Invoke(false);
      Destroy(gameObject);
    }
  }

  public override void OnBackKey() {
    m_Result.Invoke(false);
    Destroy(gameObject);
  }

  /// <summary>
  /// Each selection handler runs its change as a coroutine, because the refetch spans frames.
  /// </summary>
  private void OnSelectionCategoryChange() {
    StartCoroutine(ChangeCategory());
  }

  /// <summary>
  /// Unmatched popup text falls back to ALL; an unchanged category ends without a fetch. Focus
  /// links are rebuilt before the refetch because the feature popup's visibility changes.
  /// </summary>
  private IEnumerator ChangeCategory() {
    SEARCH_CATEGORY category = SEARCH_CATEGORY.ALL;
    if (m_CategoryPopup.selection == StringTable.GetStringTable(StringTable.TableData.RankingCategoryAll))
      category = SEARCH_CATEGORY.ALL;
    else if (m_CategoryPopup.selection == StringTable.GetStringTable(StringTable.TableData.RankingCategoryFeature))
      category = SEARCH_CATEGORY.FEATURE;
    if (m_NowCategory == category)
      yield break;
    m_NowCategory = category;
    m_FeatureListDisp.SetActive(m_NowCategory == SEARCH_CATEGORY.FEATURE);
    AddFocusEle();
    yield return InfoUpdate();
  }

  private void OnSelectionFeatureChange() {
    StartCoroutine(ChangeFeature());
  }

  /// <summary>
  /// Text missing from m_FeatureList, or a job id equal to the current one, ends without a fetch.
  /// </summary>
  private IEnumerator ChangeFeature() {
    int feature = GameConstants.FEATURE_ID_NOVICE;
    bool found = m_FeatureList.TryGetValue(m_FeaturePopup.selection, out feature);
    if (!found)
      yield break;
    if (m_NowFeature == feature)
      yield break;
    m_NowFeature = feature;
    yield return InfoUpdate();
  }

  private void OnSelectionLeagueRankingChange() {
    StartCoroutine(ChangeLeagueRanking());
  }

  /// <summary>
  /// Compares the raw popup text, so choosing the same season again sends no request.
  /// </summary>
  private IEnumerator ChangeLeagueRanking() {
    if (m_nowLeagueRanking == m_LeagueRankingPopup.selection)
      yield break;
    m_nowLeagueRanking = m_LeagueRankingPopup.selection;
    yield return InfoUpdate();
  }

  private void OnSelectionLeagueRankingTypeChange() {
    StartCoroutine(ChangeLeagueRankingType());
  }

  /// <summary>
  /// All maps to Total and Feature maps to Job; the feature list is shown only for Job.
  /// </summary>
  private IEnumerator ChangeLeagueRankingType() {
    LeagueUtil.RankingType rankingType = LeagueUtil.RankingType.Total;
    if (m_LeagueRankingTypePopup.selection == StringTable.GetStringTable(StringTable.TableData.RankingCategoryAll))
      rankingType = LeagueUtil.RankingType.Total;
    else if (m_LeagueRankingTypePopup.selection == StringTable.GetStringTable(StringTable.TableData.RankingCategoryFeature))
      rankingType = LeagueUtil.RankingType.Job;
    if (m_nowLeagueRankingType == rankingType)
      yield break;
    m_nowLeagueRankingType = rankingType;
    m_FeatureListDisp.SetActive(m_nowLeagueRankingType == LeagueUtil.RankingType.Job);
    AddFocusEle();
    yield return InfoUpdate();
  }

  /// <summary>
  /// Falls back to the All title when no category branch matches.
  /// </summary>
  private string GetTitleString() {
    if (m_NowCategory == SEARCH_CATEGORY.ALL)
      return string.Format(StringTable.GetStringTable(StringTable.TableData.RankingTitleFormat), StringTable.GetStringTable(StringTable.TableData.RankingCategoryAll));
    if (m_NowCategory == SEARCH_CATEGORY.FEATURE)
      return string.Format(StringTable.GetStringTable(StringTable.TableData.RankingTitleFormat), m_FeaturePopup.selection);
    if (m_NowCategory == SEARCH_CATEGORY.LEAGUE) {
      string leagueTitle;
      // The Job type titles with the selected feature text, and Total with the type text; both add
      // the season text.
      if (m_nowLeagueRankingType == LeagueUtil.RankingType.Job)
        leagueTitle = string.Format("", m_FeaturePopup.selection, m_LeagueRankingPopup.selection);
      else
        leagueTitle = string.Format("", m_LeagueRankingTypePopup.selection, m_LeagueRankingPopup.selection);
      return string.Format(StringTable.GetStringTable(StringTable.TableData.RankingLeagueTitleFormat), leagueTitle);
    }
    return string.Format(StringTable.GetStringTable(StringTable.TableData.RankingTitleFormat), StringTable.GetStringTable(StringTable.TableData.RankingCategoryAll));
  }

  /// <summary>
  /// Builds vertical focus over GetFocusObjList. Submitting on one of the named popup objects opens
  /// nested focus over that popup's child labels, and submitting a label sends a message back to
  /// the popup object.
  /// </summary>
  private void SetFocus() {
    m_MenuFocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Vertical, gameObject);
    m_MenuFocusCom.onSubmitKeyAction = (GameObject obj) => {
      if (obj == null)
        return;
      string objName = obj.name;
      if (objName == "" || objName == "" || objName == "" || objName == "") {
        PvPopUpList popup = obj.GetComponent<PvPopUpList>();
        UILabel[] labels = popup.mChild.GetComponentsInChildren<UILabel>();
        List<GameObject> labelObjects = new List<GameObject>();
        foreach (UILabel label in labels)
          labelObjects.Add(label.gameObject);
        UIFocusableComponent popupFocus = UIFocusableComponent.CreateAndSetFocus(labelObjects.ToArray(), UIFocusableComponent.OperationMode.Vertical, popup.mChild);
        popupFocus.onSubmitKeyAction = (GameObject selected) => {
          if (obj != null)
            obj.SendMessage("");
        };
      }
    };
    AddFocusEle();
  }

  /// <summary>
  /// Order: category popup, the two league popups when league mode is enabled, feature popup, the
  /// close button (parent of CloseLabel), the ten rows, then the page controls.
  /// </summary>
  public List<GameObject> GetFocusObjList() {
    List<GameObject> focusObjs = new List<GameObject>();
    focusObjs.Add(m_CategoryPopup.gameObject);
    if (m_enableLeagueMode) {
      focusObjs.Add(m_LeagueRankingTypePopup.gameObject);
      focusObjs.Add(m_LeagueRankingPopup.gameObject);
    }
    focusObjs.Add(m_FeaturePopup.gameObject);
    focusObjs.Add(CloseLabel.transform.parent.gameObject);
    foreach (PlayerRankingBar bar in m_BarList)
      focusObjs.Add(bar.gameObject);
    focusObjs.AddRange(m_BarPageCtrl.GetFocusObjList());
    return focusObjs;
  }

  /// <summary>
  /// Needs m_MenuFocusCom from SetFocus. Default left and right movement is turned off, and the
  /// links are cleared and rebuilt so they match the current category.
  /// </summary>
  public void AddFocusEle() {
    m_MenuFocusCom.disableDefaultLRMove = true;
    m_MenuFocusCom.ResetItemLinkElem();

    GameObject closeObj = CloseLabel.transform.parent.gameObject;
    GameObject firstBar = m_BarList[0].gameObject;
    GameObject lastBar = m_BarList[MAX_BAR_COUNT - 1].gameObject;

    if (m_NowCategory != SEARCH_CATEGORY.LEAGUE) {
      // Outside league mode the second and third arguments chain category, feature and close into
      // a loop, and every entry sends its other two links to the first row.
      m_MenuFocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_CategoryPopup.gameObject, closeObj, m_FeaturePopup.gameObject, firstBar, firstBar));
      m_MenuFocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_FeaturePopup.gameObject, m_CategoryPopup.gameObject, closeObj, firstBar, firstBar));
      m_MenuFocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(closeObj, m_FeaturePopup.gameObject, m_CategoryPopup.gameObject, firstBar, firstBar));
    } else {
      m_MenuFocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(closeObj, m_LeagueRankingPopup.gameObject, m_LeagueRankingTypePopup.gameObject, firstBar, firstBar));
      m_MenuFocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_LeagueRankingTypePopup.gameObject, closeObj, m_LeagueRankingPopup.gameObject, firstBar, firstBar));
      // For the Job type the feature popup joins the loop after the season popup; otherwise the
      // season popup links straight to close.
      if (m_nowLeagueRankingType == LeagueUtil.RankingType.Job) {
        m_MenuFocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_LeagueRankingPopup.gameObject, m_LeagueRankingTypePopup.gameObject, m_FeaturePopup.gameObject, firstBar, firstBar));
        m_MenuFocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_FeaturePopup.gameObject, m_LeagueRankingPopup.gameObject, closeObj, firstBar, firstBar));
        m_MenuFocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(closeObj, m_FeaturePopup.gameObject, m_LeagueRankingTypePopup.gameObject, firstBar, firstBar));
      } else {
        m_MenuFocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_LeagueRankingPopup.gameObject, m_LeagueRankingTypePopup.gameObject, closeObj, firstBar, firstBar));
      }
    }

    // The page input, right arrow and left arrow each link to the last and first rows; the arrows
    // also link to the top popup, which is the type popup in league mode.
    m_MenuFocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_BarPageCtrl.PageInputObject, lastBar, firstBar, m_BarPageCtrl.RightArrowObject, m_BarPageCtrl.LeftArrowObject));
    GameObject popupObj = m_CategoryPopup.gameObject;
    if (m_NowCategory == SEARCH_CATEGORY.LEAGUE)
      popupObj = m_LeagueRankingTypePopup.gameObject;
    m_MenuFocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_BarPageCtrl.RightArrowObject, lastBar, firstBar, popupObj, m_BarPageCtrl.PageInputObject));
    m_MenuFocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_BarPageCtrl.LeftArrowObject, lastBar, firstBar, m_BarPageCtrl.PageInputObject, popupObj));

    // Rows form a chain: the first row's previous item is the right arrow and the last row's next
    // item is the left arrow. Both side links of every row go to the top popup.
    for (int i = 0; i < m_BarList.Count; ++i) {
      GameObject prevObj = (i > 0) ? m_BarList[i - 1].gameObject : m_BarPageCtrl.RightArrowObject;
      GameObject nextObj = (i < m_BarList.Count - 1) ? m_BarList[i + 1].gameObject : m_BarPageCtrl.LeftArrowObject;
      m_MenuFocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_BarList[i].gameObject, prevObj, nextObj, popupObj, popupObj));
    }
  }
}
