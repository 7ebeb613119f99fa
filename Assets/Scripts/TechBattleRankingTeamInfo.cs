/*
 * Shows one team's members for the technical battle ranking as a paged list of ten reusable name
 * bars, opened from a TechBattleRanking menu that gets focus back on cancel. Create instantiates
 * the panel and records that menu, and Awake builds the bars and wires page changes to UpdateBar
 * and bar clicks to ClickBar. SetMemberInfo supplies the member array and title and draws page
 * one. After that, each page change refills the bars, records which ones are visible and rebuilds
 * the focus navigation links over them in UpdateLinks. Clicking another player's bar hides this
 * panel and the menu and opens a friend profile whose callback restores both.
 */
using System.Collections.Generic;
using UnityEngine;

public class TechBattleRankingTeamInfo : UiPanelControl
{
    /// <summary>
    /// Bars per page; the same ten bar objects are reused for every page, so page n shows entries
    /// (n-1)*10 to (n-1)*10+9.
    /// </summary>
    private const int BAR_MAX = 10;

    [SerializeField] private UILabel m_TitleLabel;
    [SerializeField] private ScrollBarPanel_lambda m_ScrollBarPanel;
    [SerializeField] private BarPageControl m_BarPageCtrl;

    // キャラクターの情報を表示するバーのリスト
    private List<NameBar> m_BarList;
    // バーのプレハブ
    private GameObject m_BarPrefab;
    // 記録ランキングメニュー
    private TechBattleRanking m_RankingMenu;
    // 表示するキャラクターの情報
    private TechnicalBattleRankingMulti.Info[] m_MemberInfos;
    // フォーカス
    private UIFocusableComponent m_FocusCom;

    // 自分のキャラが存在するリストのインデックス番号
    private List<int> m_ActiveBarIndexList;
    // 初期化完了したかどうかのフラグ
    private bool m_IsInfoReset = true;

    /// <summary>
    /// リストの初期化が完了しているかどうか
    /// </summary>
    public bool IsInfoReset
    {
        get { return m_IsInfoReset; }
        // Starts true and is set to false by SetMemberInfo; the public setter lets outside code
        // set it back to true.
        set { m_IsInfoReset = value; }
    }

    /// <summary>
    /// メニューの設定
    /// </summary>
    /// <param name="rankMenu"></param>
    /// <returns></returns>
    public static TechBattleRankingTeamInfo Create( TechBattleRanking rankMenu )
    {
        // Use Create so that m_RankingMenu is set, because ClickBar and the cancel action in
        // SetFocus both dereference it.
        TechBattleRankingTeamInfo component = CommonApiBase.CreateUi( "CommonUIPrefab", "GameMenu/TechBattleRanking/Prefab/PanelTechBattleRankingMemberInfo" ).GetComponent<TechBattleRankingTeamInfo>();
        component.m_RankingMenu = rankMenu;
        return component;
    }

    /// <summary>
    /// 開始前
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        m_BarList = new List<NameBar>();
        // Loaded once and used by CreateBar, so it must be loaded before that call.
        m_BarPrefab = ( GameObject )Resources.Load( "Common/Prefab/Ui/DebugMenu/BattleRanking/Common/ListObject/PlayerInfoBar" );

        CreateBar();

        m_BarPageCtrl.UpdateFunc = ( page ) => { UpdateBar( page ); };
        m_ScrollBarPanel.BarClickFunc = ( bar ) => { ClickBar( bar ); };

        // SetFocus needs m_BarList filled by CreateBar, and m_ActiveBarIndexList is only created
        // afterwards, so UpdateBar, which clears it, cannot run until Awake has finished.
        SetFocus();
        m_ActiveBarIndexList = new List<int>();
    }

    /// <summary>
    /// メンバーの一覧と画面の更新
    /// </summary>
    /// <param name="infos"></param>
    /// <param name="titleName"></param>
    public void SetMemberInfo( TechnicalBattleRankingMulti.Info[] infos, string titleName )
    {
        // Keeps a reference to the caller's array, not a copy, so later UpdateBar and ClickBar
        // calls read whatever that array holds.
        m_IsInfoReset = false;
        // 表示するキャラクター
        {
            m_MemberInfos = infos;
        }
        m_TitleLabel.text = titleName;

        // とりあえず、無理やり更新
        m_BarPageCtrl.CalcMaxPage( m_MemberInfos.Length, BAR_MAX );
        // Always jumps back to page 1 and redraws directly instead of waiting for the page
        // control's UpdateFunc.
        m_BarPageCtrl.NowPage = 1;
        UpdateBar( m_BarPageCtrl.NowPage );

    }

    /// <summary>
    /// バーの作成
    /// </summary>
    private void CreateBar()
    {
        NameBar bar = null;
        for( int i = 0; i < BAR_MAX; i++ )
        {
            // Bars are parented under the scroll panel's bar root and start hidden; UpdateBar
            // shows only the ones that have data.
            bar = ChatWindowExec.CreatePreUI( m_BarPrefab, m_ScrollBarPanel.BarRoot.transform ).GetComponent<NameBar>();
            m_BarList.Add( bar );

            m_ScrollBarPanel.AddBar( bar.gameObject );
            bar.gameObject.SetActive( false );
        }
        // Lays out the bar root once all ten children exist.
        m_ScrollBarPanel.BarRoot.Reposition();
    }

    /// <summary>
    /// バーの更新
    /// </summary>
    /// <param name="nowPage"></param>
    private void UpdateBar( int nowPage )
    {
        // Example: with 23 members, page 3 gives startNo 20, so bars 0-2 show entries 20-22 and
        // bars 3-9 are hidden.
        int startNo = ( nowPage - 1 ) * BAR_MAX;
        int arrayNo = 0;
        int no = 0;
        string jobStr = string.Empty;

        // Cleared for each page so that UpdateLinks only links the bars shown on this page.
        m_ActiveBarIndexList.Clear();
        //  リストの表示
        for( no = 0; no < BAR_MAX; no++ )
        {
            arrayNo = startNo + no;

            // Entries with character_no 0 or below are hidden like past-the-end slots and left out
            // of m_ActiveBarIndexList, so the visible bars can have gaps, e.g. an active list of
            // {0, 2} when entry 1 is empty.
            if( arrayNo >= m_MemberInfos.Length || m_MemberInfos[arrayNo].character_no <= 0 )
            {
                m_BarList[no].gameObject.SetActive( false );
                continue;
            }

            m_BarList[no].gameObject.SetActive( true );
            // Stores the absolute array index, not the bar slot, so ClickBar can look the member
            // up whatever page is shown.
            m_BarList[no].BarIdx = arrayNo;
            jobStr = GlobalResources.GLOBAL_RESOURCES.jobData.GetShortName( m_MemberInfos[arrayNo].job_no );
            // Name, level and short job name are joined with full-width spaces.
            m_BarList[no].NameText = m_MemberInfos[arrayNo].name + "　Lv:" + m_MemberInfos[arrayNo].level + "　" + jobStr;

            // 有効にしている添え字を記録する
            m_ActiveBarIndexList.Add( no );
        }
        //--------------------------------------

        //===========================
        //  スクロールの初期化
        //---------------------------
        m_ScrollBarPanel.ScrollReset();
        //------------------------------

        UpdateLinks();
    }

    /// <summary>
    /// 情報を表示したいキャラクター
    /// </summary>
    /// <param name="barObject"></param>
    private void ClickBar( GameObject barObject )
    {
        int charaNo = 0;
        NameBar bar = barObject.GetComponent<NameBar>();

        //======================================
        //  表示したいキャラクターのデータ
        //--------------------------------------
        charaNo = m_MemberInfos[bar.BarIdx].character_no;
        //-----------------------------------
        if( charaNo == PlayerController.inst.fieldPlayer.playerNo )
        {
            // Clicking the local player's own entry does nothing.
            return;
        }

        // The callback given to the profile turns this panel and the ranking menu back on and
        // returns focus to this list.
        FriendProfileExec.Create( ( res ) =>
        {
            // 自身を有効にする
            this.gameObject.SetActive( true );
            //===========================
            //  リスト上の親を有効にする
            //----------------------------
            {
                m_RankingMenu.gameObject.SetActive( true );
            }
            //--------------------

            //=====================================
            //  フォーカスをリストのボタンへ再設定
            //-------------------------------------
            UIFocusManager.RequestFocus( m_FocusCom );
            //-----------------------------------
        }, charaNo );
        // Both panels are hidden right after the profile is requested, and only that callback
        // makes them visible again.
        this.gameObject.SetActive( false );
        m_RankingMenu.gameObject.SetActive( false );
    }


    /// <summary>
    /// フォーカスの設定
    /// </summary>
    private void SetFocus()
    {
        // The focus component covers every bar, visible or not, plus the page control's objects;
        // which bars are reachable is decided by the links built in UpdateLinks.
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus( GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.ITEM_SELECT, gameObject );
        m_FocusCom.onCancelKeyAction = () =>
        {
            // 親にフォーカスをあてがう
            UIFocusManager.RequestFocus( m_RankingMenu.m_FocusCom );
        };
        // Default left/right movement is off, so the sideways links between the page arrows and
        // page input set in UpdateLinks decide left/right moves.
        m_FocusCom.disableDefaultLRMove = true;
    }

    /// <summary>
    /// リンクを再設定する
    /// </summary>
    private void UpdateLinks()
    {
        GameObject backParts = null;
        GameObject nextParts = null;
        int no = 0;


        // Refreshes the focusable parts and drops the old links before new ones are added, so
        // links from the previous page never survive.
        m_FocusCom.SetParts( GetFocusObjList(), false );

        m_FocusCom.ResetItemLinkElem();

        //=============================
        //  リンクで使う変数
        //------------------------------
        // バーのページのオブジェクト
        GameObject pageLeftObj = m_BarPageCtrl.LeftArrowObject;
        GameObject pageInputObj = m_BarPageCtrl.PageInputObject;
        GameObject pageRightObj = m_BarPageCtrl.RightArrowObject;
        // 有効なバーの数
        int lastElemIdx = m_ActiveBarIndexList.Count;
        // 先頭と最後の有効なバー
        GameObject firstBarObj = ( lastElemIdx > 0 ) ? m_BarList[m_ActiveBarIndexList[0]].gameObject : null;
        // With no visible bar, both ends are null, so the page row's back/next links are null and
        // the bar loop adds nothing.
        GameObject lastBarObj = ( lastElemIdx > 0 ) ? m_BarList[m_ActiveBarIndexList[lastElemIdx - 1]].gameObject : null;
        // リンク情報
        List<UIFocusableItemLinkElem> link = new List<UIFocusableItemLinkElem>();
        //-------------------------

        //================================
        //  ページ部分のリンクの設定
        //---------------------------------
        link.Add( new UIFocusableItemLinkElem( pageLeftObj, lastBarObj, firstBarObj, pageInputObj, null ) );
        // Each page-row entry goes back (up) to the last visible bar and next (down) to the first,
        // then to its right and left neighbours; the row does not wrap sideways.
        link.Add( new UIFocusableItemLinkElem( pageInputObj, lastBarObj, firstBarObj, pageRightObj, pageLeftObj ) );
        link.Add( new UIFocusableItemLinkElem( pageRightObj, lastBarObj, firstBarObj, null, pageInputObj ) );

        //================================
        //  各要素にリンクの設定
        //---------------------------------
        for( no = 0; no < lastElemIdx; no++ )
        {
            // 先頭の要素の場合、上はページの矢印
            if( no == 0 )
            {
                // The first visible bar goes back to the left page arrow, so moving up from the
                // list enters the page row.
                backParts = pageLeftObj;
            }
            else
            {
                // Neighbours are looked up through m_ActiveBarIndexList, so hidden bars are
                // skipped: with an active list of {0, 2}, bar 0's next is bar 2 and bar 2's back
                // is bar 0.
                backParts = m_BarList[m_ActiveBarIndexList[no - 1]].gameObject;
            }

            // 最後の要素の場合、下はページの矢印
            if( no == lastElemIdx - 1 )
            {
                // The last visible bar also leads on to the left page arrow, so the list wraps
                // round through the page row; with a single visible bar, both its links point
                // there.
                nextParts = pageLeftObj;
            }
            else
            {
                nextParts = m_BarList[m_ActiveBarIndexList[no + 1]].gameObject;
            }

            // Visible bars get no sideways links.
            link.Add( new UIFocusableItemLinkElem( m_BarList[m_ActiveBarIndexList[no]].gameObject, backParts, nextParts, null, null ) );
        }
        // フォーカスの入力設定
        for( no = 0; no < link.Count; no++ )
        {
            m_FocusCom.AddItemLinkElem( link[no] );
        }
        //--------------------------------------
    }

    /// <summary>
    /// フォーカスが可能なオブジェクトすべて
    /// </summary>
    /// <returns></returns>
    private List<GameObject> GetFocusObjList()
    {
        List<GameObject> objList = new List<GameObject>();

        //==============================
        //  バーに設定されたオブジェクト
        //------------------------
        {
            foreach( var bar in m_BarList )
            {
                objList.Add( bar.gameObject );
            }
        }
        // All ten bars are included even when hidden, so the part list is the same on every page.
        objList.AddRange( m_BarPageCtrl.GetFocusObjList() );
        //---------------------------

        return objList;
    }

    /// <summary>
    /// フォーカスの要求
    /// </summary>
    public void FocusReq()
    {
        UIFocusManager.RequestFocus( m_FocusCom );
        //===============================
        //  表示しているのがこのメニュー
        //--------------------------
        {
            // Passes true here, where UpdateLinks passes false; the focus request is made before
            // this call.
            m_FocusCom.SetParts( GetFocusObjList(), true );
        }
        //-------------------------------
    }

}
