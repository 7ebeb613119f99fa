/*
 * Shows a paged list of team or guild members using a fixed pool of ten bars. Create instantiates
 * the window and stores the ranking window and tournament number. Awake builds the hidden bars
 * once and wires page changes and bar clicks to UpdateBar and ClickBar. SetInfo or SetGuildMenbers
 * fetches members into m_MemberInfos, resets to page 1 and fills the bars. Clicking another
 * player's bar hides this window and the ranking window, then opens a profile window whose
 * callback shows both again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary> ランキング情報詳細ウィンドウ
/// クリック可能な命令制御
/// 空欄行の無効化
/// </summary>
public class OfficialPvRankingTeamInfoWindow : UiPanelControl
{
    /// <summary>
    /// Size of the bar pool and also the number of members per page.
    /// </summary>
    private const int MAX_BAR_COUNT = 10;

    private readonly Color32 MY_RANK_COLOR = new Color32(0, 255, 0, 255);

    [SerializeField]
    private UILabel TitleLabel;

    [SerializeField]
    private BarPageControl m_BarPageCtrl;

    [SerializeField]
    private ScrollBarPanel_lambda m_ScrollBarPanel;

    List<TimeAttackJoinPlayerBar> m_BarList;
    GameObject m_BarPrefab;

    /// <summary>
    /// Sent with the team member request and passed on to the profile window.
    /// </summary>
    int m_Tornament_no;

    /// <summary>
    /// Members of the current list. Each bar's Index points into this array, and UpdateBar reads
    /// it, so a fetch must finish before any page change.
    /// </summary>
    OfficialPvPteamMemberData[] m_MemberInfos;

    /// <summary>
    /// リスト更新時現在のウィンドウを閉じる気持ち良さの問題らしいので非活性化をしておく 
    /// プロフバーの命令をもらうため取得しておく
    /// </summary>
    OfficialPvRankingWindow m_RankingWindow;

    /// <summary>
    /// The returned window holds no member data until SetInfo or SetGuildMenbers has run.
    /// </summary>
    public static OfficialPvRankingTeamInfoWindow Create(OfficialPvRankingWindow in_ranking, int tounNo)
    {
        var window = CommonApiBase.CreateUi(ProjectGResource.WINDOW_PREFAB_PATH, "official_pv/rankingteam/OfficialPvRankingTeamInfoWindow")
            .GetComponent<OfficialPvRankingTeamInfoWindow>();

        window.m_RankingWindow = in_ranking;
        window.m_Tornament_no = tounNo;

        return window;
    }

    protected override void Awake()
    {
        base.Awake();
        
        m_BarList = new List<TimeAttackJoinPlayerBar>();
        m_BarPrefab = (GameObject)Resources.Load(ProjectGResource.WINDOW_PREFAB_PATH + "common/TimeAttackJoinPlayerBar");

        // The bars are created only here. Page changes rewrite their contents and never add or
        // destroy bars.
        CreateBar();

        // The page argument is ignored because UpdateBar reads NowPage itself.
        m_BarPageCtrl.UpdateFunc = (int page)=> {
            UpdateBar();
        };

        // ScrollViewの各Barで使用するコールバックの設定
        // タッチされた時のアクションを登録する。
        m_ScrollBarPanel.BarClickFunc = (GameObject bar) => {
            ClickBar(bar);
        };
    }

    /// <summary>
    /// チームメンバー情報が設定されます。
    /// </summary>
    /// <param name="team_no">取得するチームの番号</param>
    public IEnumerator SetInfo(int team_no,string name)
    {
        CommonUtilBase.CreateConnectDialog();
        TitleLabel.text = name;
        // Cleared before the request so members from an earlier list are not kept.
        m_MemberInfos = null;

        // サーバからチームメンバー情報を取得します。
        yield return CommonApi.OPvPGetMemberinfo(
            (datas) =>
            {
                m_MemberInfos = datas;
            },
            m_Tornament_no,
            team_no
        );

        m_BarPageCtrl.CalcMaxPage( m_MemberInfos.Length,MAX_BAR_COUNT );
        m_BarPageCtrl.NowPage = 1; // 表示するページ
        UpdateBar();
        CommonUtilBase.DeleteConnectDialog();
    }

    /// <summary>
    /// 最大活性化数分バーを生成する
    /// </summary>
    private void CreateBar()
    {
        for (int i = 0; i < MAX_BAR_COUNT; i++)
        {
            var bar = ChatWindowExec.CreatePreUI(m_BarPrefab, m_ScrollBarPanel.BarRoot.transform).GetComponent<TimeAttackJoinPlayerBar>();
            var pageContents = bar.gameObject.AddComponent<UIDragPanelContents>();
            pageContents.draggablePanel = m_ScrollBarPanel.draggablePanel;

            m_BarList.Add(bar);
            m_ScrollBarPanel.AddBar( bar.gameObject );

            bar.gameObject.SetActive( false );
        }
        m_ScrollBarPanel.BarRoot.Reposition();
    }

    /// <summary>
    /// バーを再設定してページ更新を見せる
    /// </summary>
    private void UpdateBar()
    {
        // バーのアップデート
        int page = (m_BarPageCtrl.NowPage -1 ) * MAX_BAR_COUNT;

        for (int i = 0; i < MAX_BAR_COUNT; i++)
        {
            int memberIndex = page + i;

            if (memberIndex >= m_MemberInfos.Length)
            {
                m_BarList[i].gameObject.SetActive(false);
            }
            else
            {
                m_BarList[i].gameObject.SetActive(true);
                m_BarList[i].PlayerNo = m_MemberInfos[memberIndex].char_no;
                m_BarList[i].Name = m_MemberInfos[memberIndex].charName;
                m_BarList[i].Level = m_MemberInfos[memberIndex].level;
                // Stores the absolute array position, not the bar slot, so ClickBar finds the
                // right member on any page.
                m_BarList[i].Index = memberIndex;
                string job_name = GlobalResources.GLOBAL_RESOURCES.jobData.GetShortName(m_MemberInfos[memberIndex].featureNo);
                m_BarList[i].JobName = job_name;
                // The logged-in character's own row is drawn green and every other row white. Both
                // colours are set each time because bars are reused across pages.
                if (ShortCutManager.m_inst.loginCharaNo == m_MemberInfos[memberIndex].char_no)
                {
                    m_BarList[i].LabelColorSet( Color.green );
                }
                else
                {
                    m_BarList[i].LabelColorSet( Color.white );
                }
            }
        }
        // Returns the scroll view to the top after each refill.
        m_ScrollBarPanel.ScrollReset();
    }

    private void ClickBar(GameObject obj)
    {
        if (obj == null)
            return;

        var bar = obj.GetComponent<TimeAttackJoinPlayerBar>();
        if (bar == null)
            return;

        // Clicking the bar that matches the field player's number opens nothing.
        if( bar.PlayerNo == PlayerController.inst.fieldPlayer.playerNo )
        {
            return;
        }

        var member = m_MemberInfos[bar.Index];

        // The profile window's callback makes this window and the ranking window visible again.
        OfficialPvProfileWindow.Create((_) => {
            this.gameObject.SetActive(true);
            m_RankingWindow.gameObject.SetActive(true);
        }, member, string.Empty, false, m_Tornament_no);

        // Both windows are hidden only after the profile window has been created.
        m_RankingWindow.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// GetFocusObjListを使用するやつ全部につけておく
    /// </summary>
    public List<GameObject> GetFocusObjList()
    {
        // Includes all ten bars, hidden ones too, and then the page control's own focus objects.
        List<GameObject> result = new List<GameObject>();
        foreach (TimeAttackJoinPlayerBar bar in m_BarList)
            result.Add(bar.gameObject);

        result.AddRange(m_BarPageCtrl.GetFocusObjList());
        return result;
    }

    /// <summary>
    /// ギルド情報が設定されます。
    /// </summary>
    /// <param name="guild_no">取得するギルドの番号</param>
    public IEnumerator SetGuildMenbers(int guild_no)
    {
        CommonUtilBase.CreateConnectDialog();

        // サーバからギルド情報を取得します。
        yield return CommonApi.GetGuildInfoStart(
            (info, members) =>
            {
                TitleLabel.text = info.name;
                // Guild members are copied into the team member type so UpdateBar and ClickBar
                // handle both lists the same way. The job number fills featureNo, which gives the
                // job short name.
                m_MemberInfos = new OfficialPvPteamMemberData[members.Length];
                for (int i = 0; i < members.Length; ++i)
                {
                    m_MemberInfos[i].charName = members[i].name;
                    m_MemberInfos[i].level = members[i].lv;
                    m_MemberInfos[i].featureNo = members[i].job_no;
                    m_MemberInfos[i].char_no = members[i].charactor_no;
                }
            },
            guild_no,
            true
        );

        m_BarPageCtrl.CalcMaxPage(m_MemberInfos.Length, MAX_BAR_COUNT);
        m_BarPageCtrl.NowPage = 1; // 表示するページ
        UpdateBar();
        CommonUtilBase.DeleteConnectDialog();
    }
}
