/*
 * Shows a paged official PvP total ranking together with a side window with team details. Create
 * instantiates the canvas and calls Init. Awake builds ten reusable bars and hooks up paging and
 * clicks. Start, which Unity runs after Create returns, then runs InfoUpdate: it fetches the
 * ranking into m_Ranking, fills page 1, shows the player's own row and selects the first bar.
 * After that it sets controller focus. Paging only rewrites the same ten bars from m_Ranking, and
 * m_SelectInfo keeps the highlight across pages. Both close paths report through m_Result and
 * destroy the team info window along with this panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OfficialPvRankingWindow : UiPanelControl
{
    [SerializeField]
    private UILabel TitleLabel;
    [SerializeField]
    private UILabel CloseLabel;
    [SerializeField]
    private GameObject myRankingBarObj;
    [SerializeField]
    private UILabel myRankLabel;
    [SerializeField]
    private UILabel myNameLabel;
    [SerializeField]
    private UILabel myPointLabel;
    [SerializeField]
    private BarPageControl m_BarPageCtrl;
    [SerializeField]
    private ScrollBarPanel_lambda m_ScrollBarPanel;
    protected OfficialPvElement m_PvInSessionEle;

    private readonly int MAX_BAR_COUNT = 10;			//１ページあたりの最大表示数

    private PvpTotalRanking[] m_Ranking;
    private List<GvgRankingBar> m_BarList;
    private GameObject m_BarPrefab;
    private GvgRankingBar m_SelectBar;
    /// <summary>
    /// Holds a copy of the selected entry, not the bar, because bars are reused across pages;
    /// UpdateBar compares its character_no to re-highlight the row.
    /// </summary>
    private PvpTotalRanking? m_SelectInfo;
    private OfficialPvRankingTeamInfoWindow m_TeamInfoWindow;
    private bool m_IsFinal;
    private bool m_IsMyRankVisible = true;
    private int m_MyTeamNo;
    /// <summary>
    /// True only for a final whose type is Tournament_315 or Tournament_630; in that case every
    /// point label is left empty.
    /// </summary>
    private bool m_IsTournament;
    private UIFocusableComponent m_FocusCom;
    private Action<bool> m_Result;

    /// <summary>
    /// Returns the initialized window; the caller's callback receives false from the close button
    /// and true from the back key.
    /// </summary>
    public static OfficialPvRankingWindow Create(
        Action<bool> res,
        OfficialPvElement ele,
        bool _isFinal,
        bool _isMyRankVisible,
        int in_myTeamNo)
    {
        var e = CommonApiBase.CreateUi (GameConstants.UI_ROOT_PATH, GameConstants.Prefab.OfficialPvRankingCanvas).GetComponent<OfficialPvRankingWindow>();
        e.Init(res, ele, _isFinal, _isMyRankVisible, in_myTeamNo);

        return e;
    }

    void Init(
        Action<bool> res,
        OfficialPvElement ele,
        bool _isFinal,
        bool _isMyRankVisible,
        int in_myTeamNo)
    {
        m_Result = res;
        m_PvInSessionEle = ele;
        m_IsFinal = _isFinal;
        m_IsMyRankVisible = _isMyRankVisible;

        if(m_IsFinal)
        {
            TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.OFFICIALPV_RANKING_FINAL);
        }
        else
        {
            TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.OFFICIALPV_RANKING);
        }

        if (!m_IsMyRankVisible)
        {
            // The own-rank bar is destroyed, not hidden, when not wanted; InfoUpdate writes to its
            // labels only while m_IsMyRankVisible is true.
            Destroy (myRankingBarObj);
        }

        m_MyTeamNo = in_myTeamNo;
		m_IsTournament = m_IsFinal && (
			(m_PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.Tournament_315
			|| m_PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.Tournament_630)
			);
        // This panel owns the team info window and destroys it in both close paths.
        m_TeamInfoWindow = OfficialPvRankingTeamInfoWindow.Create (this, ele.tournament_no);
    }

    protected override void Awake()
    {
        base.Awake();
        m_BarList = new List<GvgRankingBar>();
        m_BarPrefab = (GameObject)Resources.Load(GameConstants.Prefab.OfficialPvRankingBar);
        CloseLabel.text = StringTable.GetStringTable ( StringTable.TableData.COMMON_BACK );

        // Must run after m_BarList and m_BarPrefab are set above, since CreateBar fills the list
        // from that prefab.
        CreateBar();

		// The page number argument is ignored; UpdateBar reads NowPage itself.
		m_BarPageCtrl.UpdateFunc = (page) =>
		{
			UpdateBar();
		};

        m_ScrollBarPanel.BarClickFunc = (GameObject bar) =>
        {
            ClickBar(bar);
        };

    }

    IEnumerator Start()
    {
        // Focus is set only after loading finishes, so the focus list is built once the bars hold
        // data.
        yield return InfoUpdate();

        SetFocus ();
    }

    IEnumerator InfoUpdate()
    {
        // In this method the dialog is closed only in the empty-ranking branch at the end.
        CommonUtilBase.CreateConnectDialog();

        var corse = m_IsFinal ? PvpTotalRankingCorse.OfficialFinal : PvpTotalRankingCorse.Official;
        yield return CommonApi.PvpGetTotalRankingStart(
            (dst) =>
        {
            // Copies the API result into a new array, so later paging reads this window's own
            // array.
            m_Ranking = new PvpTotalRanking[dst.Length];
            dst.CopyTo(m_Ranking, 0);
        },
            corse,
            m_PvInSessionEle.tournament_no
        );

        m_BarPageCtrl.CalcMaxPage(m_Ranking.Length, MAX_BAR_COUNT);
        m_BarPageCtrl.NowPage = 1;
        UpdateBar();

        if (m_IsMyRankVisible)
        {
            var rank = -1;
            PvpTotalRanking? pvpMyRanking = null;

            // A team number of zero or less skips the search. Rank is the position plus one, so a
            // match at index 4 shows rank 5.
            if (m_MyTeamNo > 0)
            {
                for (var idx = 0; idx < m_Ranking.Length; idx++)
                {
                    if (m_Ranking[idx].character_no != m_MyTeamNo)
                    {
                        continue;
                    }

                    rank = idx + 1;
                    pvpMyRanking = m_Ranking[idx];
                    break;
                }
            }

            if (pvpMyRanking.HasValue)
            {
                myRankLabel.text = rank.ToString();
                myNameLabel.text = pvpMyRanking.Value.name;
                if (!m_IsTournament)
                {
                    myPointLabel.text = pvpMyRanking.Value.pvp_point.ToString() + "pt";
                }
                else
                {
                    myPointLabel.text = string.Empty;
                }
            }
            else
            {
                // With no matching entry, the rank label shows the not-ranked text and the name is
                // cleared.
                myRankLabel.text = StringTable.GetStringTable(StringTable.TableData.OFFICIALPV_NOT_RANKING);
                myNameLabel.text = string.Empty;

                // 自分のポイントを取得
                if (myNameLabel.text != string.Empty && !m_IsTournament)
                {
                    yield return CommonApi.GetGuildPvpScoreStart(
                        (score) =>
                        {
                            myPointLabel.text = score.ToString() + "P";
                        });
                }
            }
        }

        // Selects slot 0, which is rank 1 because page 1 was just drawn; this also loads its team
        // details.
        if (m_Ranking != null && m_Ranking.Length > 0)
        {
            ClickBar(m_BarList[0].gameObject);
        }
        else
        {
            CommonUtilBase.DeleteConnectDialog();
        }
    }

    void CreateBar()
    {
        for (var i = 0; i < MAX_BAR_COUNT; i++)
        {
            // Bars start inactive and are shown only when UpdateBar gives them an entry.
            var barObj = ChatWindowExec.CreatePreUI(m_BarPrefab, m_ScrollBarPanel.BarRoot.transform);
            var bar = barObj.GetComponent<GvgRankingBar>();
            // Each bar gets a drag component tied to the panel's draggable panel, so dragging on a
            // bar scrolls the list.
            var drag = barObj.AddComponent<UIDragPanelContents>();
            m_BarList.Add(bar);

            bar.gameObject.SetActive(false);

            m_ScrollBarPanel.AddBar(bar.gameObject);
            m_ScrollBarPanel.BarRoot.Reposition();

            drag.draggablePanel = m_ScrollBarPanel.draggablePanel;
        }

    }

    void UpdateBar()
    {
		// First ranking index of the current page. For example, page 3 gives 20, so the slots show
		// ranks 21 to 30; slots past the end of m_Ranking are hidden.
		var min = (m_BarPageCtrl.NowPage - 1) * MAX_BAR_COUNT;

        for(var i = 0; i < MAX_BAR_COUNT; i++)
        {
            var idx = min + i;
            if (idx >= m_Ranking.Length)
            {
				m_BarList[i].gameObject.SetActive(false);
                continue;
            }

			m_BarList[i].gameObject.SetActive(true);
            m_BarList[i].RankInfo = m_Ranking[idx];
            // Rank comes from the absolute index, not the slot, so it stays right on later pages.
            m_BarList[i].Rank = idx + 1;
            if (m_IsTournament)
            {
                m_BarList[i].Point = string.Empty;
            }
            else
            {
                m_BarList[i].Point = m_Ranking[idx].pvp_point + "pt";
            }

			// マイチームの色付け
			m_BarList[i].SetLabelColor(m_MyTeamNo == m_Ranking[idx].character_no);

			// Matching is by character_no, so the selected team stays highlighted when its page is
			// shown again.
			if (m_SelectInfo.HasValue
				&& m_SelectInfo.Value.character_no == m_Ranking[idx].character_no
				)
			{
				m_BarList[i].ChangeColor(true);
			}
            else
            {
                m_BarList[i].ChangeColor(false);
            }
        }

        // Scrolls back to the top after each redraw.
        m_ScrollBarPanel.ScrollReset();
    }

    void ClickBar(GameObject barObject)
    {
        if (barObject == null)
        {
            return;
        }

        var bar = barObject.GetComponent<GvgRankingBar>();

        if (bar == null)
        {
            return;
        }

        // Clears the previous highlight so only one bar is marked at a time.
        if (m_SelectBar != null)
        {
            m_SelectBar.ChangeColor(false);
        }

        bar.ChangeColor(true);
        m_SelectInfo = bar.RankInfo;
        m_SelectBar = bar;

        // Guild members are loaded only for the Guild type and Tournament_630; SetInfo below runs
        // for every other type.
        if (m_PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.Guild
            || m_PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.Tournament_630)
        {
            StartCoroutine(m_TeamInfoWindow.SetGuildMenbers(bar.RankInfo.character_no));
        }
        else
        {
            StartCoroutine(m_TeamInfoWindow.SetInfo(bar.RankInfo.character_no, bar.RankInfo.name));
        }
    }

    public override void OnChildClick ( GameObject component )
    {
        var name = component.name;

        // The close button reports false; the back key path reports true.
        if( name != null && name == GameConstants.Button.CLOSE_BUTTON )
        {
            m_Result(false);
            Destroy(m_TeamInfoWindow.gameObject);
            Destroy(gameObject);
        }
    }

    public override void OnBackKey()
    {
        // The back key is ignored while an overlay panel exists.
        if (OverlayUiPanelControl.isExist)
        {
            return;
        }

        m_Result(true);
        Destroy (m_TeamInfoWindow.gameObject);
        Destroy(gameObject);
    }

    void SetFocus()
    {
        // Builds the focus set from GetFocusObjList in PHYSICS_2D mode, rooted at this panel.
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(
            GetFocusObjList().ToArray(),
            UIFocusableComponent.OperationMode.PHYSICS_2D,
            gameObject
        );
    }

    public List<GameObject> GetFocusObjList()
    {
        var list = new List<GameObject>();

		// The focus order is: all ten bars, including hidden ones, then the page controls, then
		// the team info window's objects, then the close control.
		foreach (var bar in m_BarList)
		{
			list.Add(bar.gameObject);
		}

		list.AddRange(m_BarPageCtrl.GetFocusObjList());
        list.AddRange(m_TeamInfoWindow.GetFocusObjList());
        // The parent of CloseLabel is added as the focus target, not the label itself.
        list.Add(CloseLabel.transform.parent.gameObject);

        return list;
    }
}
