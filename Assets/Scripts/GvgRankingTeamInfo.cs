/*
 * Shows one guild's members in a paged list window opened from the GvG ranking window. Create
 * chooses one of two prefab path pairs by league mode and keeps a reference to the ranking window.
 * Awake builds a fixed pool of ten bars once and wires the page-change and bar-click callbacks.
 * The SetInfo coroutine fetches the members, and UpdateBar then refills the same pool on every
 * page change. Clicking a bar hides this window and the ranking window to show a profile; in
 * league mode the close button, back key and directional focus links are also active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// チームの詳細のウィンドウ
/// </summary>
public class GvgRankingTeamInfo : UiPanelControl
{
    /// <summary>
    /// Bar pool size and members per page; AddFocusEle also takes index 9 as the last bar.
    /// </summary>
    private const int MAX_BAR_COUNT = 10;

    /** チーム名ラベル */
    [SerializeField]
    private UILabel TitleLabel;

    /** 閉じるボタンのラベル */
    [SerializeField]
    private UILabel CloseLabel;

    /** バーページコントロール */
    [SerializeField]
    private BarPageControl m_BarPageCtrl;

    /** バーパネル */
    [SerializeField]
    private ScrollBarPanel_lambda m_ScrollBarPanel;

    /** 作成したバーのリスト */
    private List<TimeAttackJoinPlayerBar> m_BarList;

    /** 生成するバーのプレファブ */
    private GameObject m_BarPrefab;

    /** ギルドメンバー情報 */
    private GuildMemberInfo[] m_GuildMemberInfo;

    /** ランキングウィンドウ */
    private GvgRanking m_RankingWindow;

    /** リーグモード フラグ(true:GvGリーグモード 有効) */
    private bool m_enableGvLeagueMode;

    /// <summary>
    /// デフォルトフォーカスオブジェクトを取得
    /// </summary>
    public GameObject DefaultFocusObj
    {
        get
        {
            // Returns the first pooled bar whenever the pool has one, even if that bar is hidden
            // for lack of members, and null before Awake has built the list.
            if (m_BarList != null)
            {
                if (m_BarList.Count > 0)
                {
                    return m_BarList[0].gameObject;
                }
            }
            return null;
        }
    }

    /** UIフォーカスコンポーネント */
    private UIFocusableComponent m_FocusCom = null;

    /** 結果通知デリゲート */
    private System.Action m_Result = null;

    /** 自分の色 */
    private readonly Color32 MY_RANK_COLOR = new Color32(0, 255, 0, 255);

    /// <summary>
    /// 結果通知デリゲート
    /// </summary>
    public System.Action Result
    {
        // Result is invoked only from CloseWindow, which acts only in league mode.
        get { return m_Result; }
        set { m_Result = value; }
    }

    /// <summary>
    /// 生成
    /// </summary>
    /// <param name="in_ranking">ランキングウィンドウオブジェクト</param>
    /// <returns></returns>
    public static GvgRankingTeamInfo Create(GvgRanking in_ranking)
    {
        GvgRankingTeamInfo result;

        // League mode decides which background and window resource paths are loaded.
        bool isEnableGvGLeagueMode = LeagueUtil.IsEnableGvGLeagueMode();

        if (isEnableGvGLeagueMode)
        {
            result = CommonApiBase.CreateUi("GvG/GvgRankingTeamInfo_BG", "GvG/GvgRankingTeamInfo").GetComponent<GvgRankingTeamInfo>();
        }
        else
        {
            result = CommonApiBase.CreateUi("UI/GvG/GvgRankingTeamInfo_BG", "UI/GvG/GvgRankingTeamInfo").GetComponent<GvgRankingTeamInfo>();
        }

        // ClickBar hides and restores the ranking window through this reference, and AddFocusEle
        // links into its focus component.
        result.m_RankingWindow = in_ranking;
        
        return result;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // Cached once; every later league-mode check reads this field, so a mode change after
        // creation is not picked up.
        m_enableGvLeagueMode = LeagueUtil.IsEnableGvGLeagueMode();

        // Must be loaded before CreateBar, which instantiates it once per pooled bar.
        m_BarPrefab = (GameObject)Resources.Load("UI/Prefab/BaseList/BarObjTATeamInfo");

        m_BarList = new List<TimeAttackJoinPlayerBar>();

        // Bars are made only here and refilled afterward; UpdateBar indexes m_BarList[0..9] and
        // relies on this pool.
        CreateBar();

        // Any page change redraws the ten bars; UpdateBar reads the page from NowPage rather than
        // from this argument.
        m_BarPageCtrl.UpdateFunc = (page) =>
        {
            UpdateBar();
        };

        m_ScrollBarPanel.BarClickFunc = (bar) =>
        {
            ClickBar(bar);
        };
        if (m_enableGvLeagueMode)
        {
            // Only the league-mode close label is set from the string table.
            CloseLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_CLOSE);
        }
    }

    /// <summary>
    /// ギルド情報の取得
    /// </summary>
    /// <param name="guildNo">ギルド番号</param>
    /// <returns></returns>
    public IEnumerator SetInfo(int guildNo)
    {
        // The connect dialog stays up across the request and is removed only after the first page
        // is drawn.
        CommonUtilBase.CreateConnectDialog();

        // The callback fills the title and member array; the code after the yield reads
        // m_GuildMemberInfo and so depends on the callback having run.
        yield return CommonApi.GetGuildInfoStart(
            (info, member) =>
            {
                TitleLabel.text = info.name;
                m_GuildMemberInfo = member;
            }, guildNo, true
        );

        // Pages are counted at ten members each before page 1 is drawn; with 23 members the pages
        // hold 10, 10 and 3.
        m_BarPageCtrl.CalcMaxPage(m_GuildMemberInfo.Length, MAX_BAR_COUNT);
        m_BarPageCtrl.NowPage = 1;
        UpdateBar();
       
        CommonUtilBase.DeleteConnectDialog();

        // Focus is set after the bars are filled; in league mode the focus component is built only
        // on the first call.
        SetFocus();
    }

    /// <summary>
    /// バーの作成
    /// </summary>
    private void CreateBar()
    {
        // 最大値分作成する
        for (int i = 0; i < MAX_BAR_COUNT; i++)
        {
            TimeAttackJoinPlayerBar bar =
                ChatWindowExec.CreatePreUI(m_BarPrefab, m_ScrollBarPanel.BarRoot.transform).GetComponent<TimeAttackJoinPlayerBar>();

            // The added drag component lets a drag that starts on a bar scroll the shared
            // draggable panel.
            UIDragPanelContents drag = bar.gameObject.AddComponent(typeof(UIDragPanelContents)) as UIDragPanelContents;
            drag.draggablePanel = m_ScrollBarPanel.draggablePanel;

            m_ScrollBarPanel.AddBar(bar.gameObject);

            // 非表示にする
            bar.gameObject.SetActive(false);

            m_BarList.Add(bar);
        }
        
        // Lays out all pooled bars once, while they are still hidden.
        m_ScrollBarPanel.BarRoot.Reposition();
    }

    /// <summary>
    /// 表示更新
    /// </summary>
    private void UpdateBar()
    {
        // Member index shown by bar 0; page 3 gives (3 - 1) * 10 = 20, so bars 0..9 cover members
        // 20..29.
        int firstIndex = (m_BarPageCtrl.NowPage - 1) * MAX_BAR_COUNT;

        for (int i = 0; i < MAX_BAR_COUNT; i++)
        {
            int barNum = firstIndex + i;

            // Slots past the end are hidden; with 23 members on page 3, bars 0..2 show members
            // 20..22 and bars 3..9 are hidden.
            if (barNum >= m_GuildMemberInfo.Length)
            {
                // 非表示にする
                m_BarList[i].gameObject.SetActive(false);

                continue;
            }

            GuildMemberInfo info = m_GuildMemberInfo[barNum];

            m_BarList[i].PlayerNo = info.charactor_no;
            m_BarList[i].Name = info.name;
            m_BarList[i].Level = info.lv;

            string jobName = GlobalResources.GLOBAL_RESOURCES.jobData.GetShortName(info.job_no);

            m_BarList[i].JobName = jobName;

            // 表示
            m_BarList[i].gameObject.SetActive(true);

            // クリア更新
            m_BarList[i].LabelColorSet(Color.white);

            // Pooled bars keep their color from the previous page, so each shown bar is reset to
            // white first and only the logged-in character's row turns green.
            if (ShortCutManager.m_inst.loginCharaNo == info.charactor_no)
            {
                // 自分の事は緑色にする
                m_BarList[i].LabelColorSet(Color.green);
            }
        }

        // Scroll returns to the top after every refill.
        m_ScrollBarPanel.ScrollReset();
    }

    /// <summary>
    /// バークリック
    /// </summary>
    /// <param name="barObject">バーオブジェクト</param>
    private void ClickBar(GameObject barObject)
    {
        if (barObject == null)
        {
            return;
        }

        // バー
        TimeAttackJoinPlayerBar comp = barObject.GetComponent<TimeAttackJoinPlayerBar>();

        if (comp == null)
        {
            return;
        }

        // 操作プレイヤー自身は表示しない
        if (comp.PlayerNo == PlayerController.inst.fieldPlayer.playerNo)
        {
            // A click on the player's own bar opens nothing.
            return;
        }

        // プロフィールを表示
        FriendProfileExec.Create(
            (res) =>
            {
                // When the profile closes, league mode brings back only this window and leaves the
                // ranking window hidden; otherwise both windows return.
                if (m_enableGvLeagueMode)
                {
                    gameObject.SetActive(true);
                }
                else
                {
                    gameObject.SetActive(true);

                    m_RankingWindow.gameObject.SetActive(true);
                }
            }, comp.PlayerNo
        );

        // Both windows are hidden right after the profile is requested and stay hidden while it is
        // open.
        m_RankingWindow.gameObject.SetActive(false);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// 子ボタンが押されたとき
    /// </summary>
    /// <param name="component">GameObject</param>
    public override void OnChildClick(GameObject component)
    {
        string name = component.name;

        // Outside league mode this handler and OnBackKey do nothing, so the window has no close
        // path here.
        if (m_enableGvLeagueMode)
        {
            // 戻るボタン
            if (name == "Back")
            {
                CloseWindow();
            }
        }
    }

    /// <summary>
    /// バックキー押下時
    /// </summary>
    public override void OnBackKey()
    {
        // 戻る処理
        if (m_enableGvLeagueMode)
        {
            CloseWindow();
        }
    }

    /// <summary>
    /// ウィンドウを閉じる
    /// </summary>
    private void CloseWindow()
    {
        // Hides the window, then calls Result if it is set; outside league mode the call has no
        // effect.
        if (m_enableGvLeagueMode)
        {
            gameObject.SetActive(false);

            if (m_Result != null)
            {
                m_Result();
            }
        }
    }

    /// <summary>
    /// UIフォーカスを設定
    /// </summary>
    private void SetFocus()
    {
        if (m_enableGvLeagueMode)
        {
            if (m_FocusCom == null)
            {
                // Focus list is the ten bars, then the page control's objects, then the close
                // button's parent in league mode.
                m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.PARENT, gameObject);

                // 周期要素を追加する
                AddFocusEle();
            }
        }
    }

    /// <summary>
    /// フォーカス用オブジェクトリストを取得
    /// </summary>
    /// <returns>フォーカス用オブジェクトリスト</returns>
    public List<GameObject> GetFocusObjList()
    {
        List<GameObject> objs = new List<GameObject>();

        foreach (TimeAttackJoinPlayerBar bar in m_BarList)
        {
            objs.Add(bar.gameObject);
        }

        objs.AddRange(m_BarPageCtrl.GetFocusObjList());

        if (m_enableGvLeagueMode)
        {
            // The close button is the label's parent object, the same object used as the return
            // target in AddFocusEle.
            objs.Add(CloseLabel.transform.parent.gameObject);
        }
        
        return objs;
    }

    /// <summary>
    /// フォーカス可能な要素を追加する
    /// </summary>
    public void AddFocusEle()
    {
        if (m_enableGvLeagueMode)
        {
            // First and last bars are pool indexes 0 and 9; both are null only if the pool is
            // empty.
            GameObject firstBarObj = (m_BarList.Count > 0) ? m_BarList[0].gameObject : null;
            GameObject lastBarObj = (m_BarList.Count > 0) ? m_BarList[9].gameObject : null;
            GameObject leftArrowObj = m_BarPageCtrl.LeftArrowObject;
            GameObject pageInputObj = m_BarPageCtrl.PageInputObject;
            GameObject rightArrowObj = m_BarPageCtrl.RightArrowObject;
            GameObject returnObj = CloseLabel.transform.parent.gameObject;

            // ランキングウィンドウ側のリンク設定
            if (m_RankingWindow != null && m_RankingWindow.FocusCom != null)
            {
                // When the ranking window has its own focus component, the bars and page controls
                // are also registered there, with each bar's side links pointing to the ranking
                // window's default focus object.
                UIFocusableComponent focusCom = m_RankingWindow.FocusCom;
                GameObject defaultFocusObj = m_RankingWindow.DefaultFocusObj;

                for (int barIndex = 0; barIndex < m_BarList.Count; ++barIndex)
                {
                    GameObject upperItem;
                    GameObject downItem;

                    // 先頭のバーは上方向に右矢印
                    if (barIndex > 0)
                        upperItem = m_BarList[barIndex - 1].gameObject;
                    else
                        upperItem = m_BarPageCtrl.RightArrowObject;

                    // 最後尾のバーは下方向に左矢印
                    if (barIndex < m_BarList.Count - 1)
                        downItem = m_BarList[barIndex + 1].gameObject;
                    else
                        downItem = m_BarPageCtrl.LeftArrowObject;

                    // Bars chain up and down in pool order; the first bar wraps up to the right
                    // arrow and the last wraps down to the left arrow.
                    focusCom.AddItemLinkElem(
                        new UIFocusableItemLinkElem(m_BarList[barIndex].gameObject, upperItem, downItem, defaultFocusObj, defaultFocusObj)
                    );
                }

                // 右矢印
                focusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_BarPageCtrl.RightArrowObject, m_BarList[9].gameObject, m_BarList[0].gameObject, defaultFocusObj, m_BarPageCtrl.PageInputObject));

                // 左矢印
                focusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_BarPageCtrl.LeftArrowObject, m_BarList[9].gameObject, m_BarList[0].gameObject, m_BarPageCtrl.PageInputObject, defaultFocusObj));

                // ページ表示
                focusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_BarPageCtrl.PageInputObject, m_BarList[9].gameObject, m_BarList[0].gameObject, m_BarPageCtrl.RightArrowObject, m_BarPageCtrl.LeftArrowObject));
            }

            // バーのリンク設定
            for (int barIndex = 0; barIndex < m_BarList.Count; ++barIndex)
            {
                GameObject upperItem;
                GameObject downItem;

                // 先頭のバーは上方向に戻るボタン
                if (barIndex > 0)
                    upperItem = m_BarList[barIndex - 1].gameObject;
                else
                    upperItem = returnObj;

                // 最後尾のバーは下方向に左矢印
                if (barIndex < m_BarList.Count - 1)
                    downItem = m_BarList[barIndex + 1].gameObject;
                else
                    downItem = leftArrowObj;

                // In this window's own component the first bar goes up to the close button and the
                // last goes down to the left arrow. The entries that follow send up from the page
                // controls to the last bar and down to the close button, link the left arrow, page
                // input and right arrow to each other in a ring through their last two arguments,
                // and give the close button links up to the page input and down to the first bar.
                m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_BarList[barIndex].gameObject, upperItem, downItem, null, null));
            }

            // 右矢印
            m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(rightArrowObj, lastBarObj, returnObj, leftArrowObj, pageInputObj));

            // 戻るボタン
            m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(returnObj, pageInputObj, firstBarObj, null, null));

            // ページ表示
            m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(pageInputObj, lastBarObj, returnObj, rightArrowObj, leftArrowObj));

            // 左矢印
            m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(leftArrowObj, lastBarObj, returnObj, pageInputObj, rightArrowObj));
        }
    }
}
