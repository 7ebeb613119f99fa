/*
 * Shows one category's achievements as pages, reusing a pool of ten bar objects rather than
 * creating a bar per entry. Awake loads the bar prefab, builds the pool, routes page changes from
 * m_BarPageCtrl into UpdateBar and creates the focus component. Init, called from Create, relies
 * on that pool and focus component, because InfoUpdate fills bars and rebuilds links straight
 * away. Each page refill hides unused bars, resets the scroll and relinks focus between the back
 * button, three pager buttons and the bars. The back button and the back key both report UI_CANCEL
 * through the stored callback and destroy the window.
 */
using System.Collections.Generic;
using UnityEngine;
using static GameConstants;

// 実績一覧
public class AchievementOpcResult : UiPanelControl
{
    /// <summary>
    /// Also the stride between pages, used both for the page count and for the first entry index of
    /// each page.
    /// </summary>
    const int MAX_BAR_COUNT = 10;                  // 1スクロール内で最大Bar表示数

    [SerializeField]
    UILabel m_TitleLabel = null;                    // タイトル
    [SerializeField]
    UILabel m_BackButtonLabel = null;               // 戻る
    [SerializeField]
    ScrollBarPanel_lambda m_ScrollBarPanel = null;  // スクロールパネル
    [SerializeField]
    BarPageControl m_BarPageCtrl = null;            // バーの表示ページ管理クラス

    List<AchievementBar> m_BarList;                 // バーリスト
    GameObject m_BarPrefab;                         // Barのプレファブ
    /// <summary>
    /// Index inside the pool, not inside the achievement array: 23 entries on page 3 fill bars 0 to
    /// 2, so this becomes 2.
    /// </summary>
    int m_ActiveMax = -1;                           // 現在のページ内の最後のアクティブなバーの番号.マイナスの時は0個

    UIFocusableComponent m_FocusCom;                // フォーカス制御用クラス
    AchievementElement[] m_AchieveArray;            // 実績情報の配列

    int[] m_ClearAchives;                   // 達成済み実績配列

    string m_CategoryName;                  // カテゴリ名
    System.Action<WindowResult> m_Result;        // コールバック関数

    // インスタンスを生成します.
    public static AchievementOpcResult Create(System.Action<WindowResult> res, string in_category_name, AchievementElement[] in_achieveArray)
    {
        AchievementOpcResult instance = CommonApiBase.CreateUi("AchievementOpcResult", "AchievementWindow/AchievementOpcResult").GetComponent<AchievementOpcResult>();
        instance.Init(res, in_category_name, in_achieveArray);

        return instance;
    }

    // 初期化
    void Init(System.Action<WindowResult> res, string in_category_name, AchievementElement[] in_achieveArray)
    {
        m_Result = res;
        m_CategoryName = in_category_name;
        m_TitleLabel.text = m_CategoryName;
        m_AchieveArray = in_achieveArray;

        InfoUpdate();
    }

    // 項目を修正
    public void SetCategoryName(string in_name)
    {
        // Only the title changes; the bars keep showing the current array.
        m_CategoryName = in_name;
        m_TitleLabel.text = in_name;
    }

    protected override void Awake()
    {
        base.Awake();

        // Barのプレファブをリソースからロード
        m_BarPrefab = Resources.Load("ui/Prefab/AchievementBar") as GameObject;

        // キャンセルラベル初期化
        m_BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CommonCancel_I);

        // バークラスリスト初期化
        m_BarList = new List<AchievementBar>();

        // 生成
        CreateBar();

        // ページ更新を登録
        m_BarPageCtrl.UpdateFunc = (int page) =>
        {
            UpdateBar(page);
        };

        // フォーカスを有効
        SetFocus();
    }

    void InfoUpdate()
    {
        // The controller derives the page count from the entry count and this page size.
        m_BarPageCtrl.CalcMaxPage(m_AchieveArray.Length, MAX_BAR_COUNT);
        // Resetting to page 1 keeps a new array from opening on a page left from earlier.
        m_BarPageCtrl.NowPage = 1;
        UpdateBar(m_BarPageCtrl.NowPage);
    }

    /// <summary>
    /// Barを生成
    /// </summary>
    void CreateBar()
    {
        AchievementBar bar;

        for (int i = 0; i < MAX_BAR_COUNT; i++)
        {
            // プレファブから生成、親オブジェクトセット
            bar = ChatWindowExec.CreatePreUI(m_BarPrefab, m_ScrollBarPanel.BarRoot.transform).GetComponent<AchievementBar>();

            // ス－パークラスのバー配列に追加
            m_ScrollBarPanel.AddBar(bar.gameObject);

            // 非アクティブにしてリストに格納
            bar.gameObject.SetActive(false);
            m_BarList.Add(bar);
        }

        // ステータスBarを整列
        m_ScrollBarPanel.BarRoot.Reposition();
    }

    /// <summary>
    /// バーの表示を更新
    /// </summary>
    /// <param name="nowPage">現在のページ</param>
    void UpdateBar(int nowPage)
    {
        // Array index of the page's first bar: page 3 gives (3 - 1) * 10 = 20.
        int categoryIndex = (nowPage - 1) * MAX_BAR_COUNT;
        // Starting at -1 lets a page with no entries leave no active bar, so UpdateLinks falls
        // back to the back button.
        m_ActiveMax = -1;

        for (int i = 0; i < MAX_BAR_COUNT; i++)
        {
            // インデックスが実績の数より多い場合は非アクティブをセット
            if ((categoryIndex + i) >= m_AchieveArray.Length)
            {
                m_BarList[i].gameObject.SetActive(false);
                continue;
            }

            m_BarList[i].gameObject.SetActive(true);
            m_BarList[i].SetInfo(m_AchieveArray[categoryIndex + i]);

            //アクティブ数を記憶
            m_ActiveMax = i;
        }

        // スクロールバーのデフォルト位置
        m_ScrollBarPanel.ScrollReset();

        // フォーカスの更新
        UpdateLinks();
    }

    public override void OnChildClick(GameObject component)
    {
        // 戻るボタン
        if (component.name == "BackButton")
        {
            // The callback runs before the window object is destroyed.
            m_Result(WindowResult.UI_CANCEL);
            Object.DestroyImmediate(gameObject);
            return;
        }
    }

    /// <summary>
    /// 戻るボタンが押された時
    /// </summary>
    public override void OnBackKey()
    {
        m_Result(WindowResult.UI_CANCEL);
        Object.DestroyImmediate(gameObject);
    }

    /// <summary>
    /// フォーカスをセット
    /// </summary>
    void SetFocus()
    {
        // The focus list includes all ten bars, hidden ones too, plus pager buttons and the back
        // button.
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.TOUCH_AND_BUTTON, gameObject);

        // 自動的なボタン移動無効
        m_FocusCom.disableDefaultLRMove = true;

        //Action時のバック処理を追加
        m_FocusCom.SetCancelButtonChange(m_BackButtonLabel.transform.parent.gameObject);
    }

    void UpdateLinks()
    {
        // Parts are reset on every page change, since the set of visible bars changes.
        m_FocusCom.SetParts(GetFocusObjList(), false);

        //リンク情報をリセット
        m_FocusCom.ResetItemLinkElem();

        // ページャーのボタン
        List<GameObject> pagerList = m_BarPageCtrl.GetFocusObjList();
        // Reads the first three pager focus objects by index, so the pager list needs at least
        // three entries.
        GameObject pagerFirst = pagerList[0];
        GameObject pagerSecond = pagerList[1];
        GameObject pagerThird = pagerList[2];

        // 戻るボタンと先頭バー
        GameObject backButton = m_BackButtonLabel.transform.parent.gameObject;
        GameObject firstBar = m_BarList[0].gameObject;

        // 最後のアクティブなバー、無ければ戻るボタン
        GameObject lastBar = m_ActiveMax != -1 ? m_BarList[m_ActiveMax].gameObject : null;
        // Pager buttons lead to the last visible bar, or to the back button when the page shows
        // nothing.
        GameObject pagerLink = (lastBar != null) ? lastBar : backButton;

        List<UIFocusableItemLinkElem> LinkList = new List<UIFocusableItemLinkElem>();

        //戻る
        LinkList.Add(new UIFocusableItemLinkElem(backButton, pagerFirst, firstBar, null, null));

        //ページャー
        LinkList.Add(new UIFocusableItemLinkElem(pagerFirst, pagerLink, backButton, pagerSecond, null));
        LinkList.Add(new UIFocusableItemLinkElem(pagerSecond, pagerLink, backButton, pagerThird, pagerFirst));
        LinkList.Add(new UIFocusableItemLinkElem(pagerThird, pagerLink, backButton, null, pagerSecond));

        //リンク情報の変更
        foreach (var link in LinkList)
            m_FocusCom.AddItemLinkElem(link);
    }

    /// <summary>
    /// フォーカスレス可能な物を返す
    /// </summary>
    List<GameObject> GetFocusObjList()
    {
        // Order is bars, then pager buttons, then the back button.
        List<GameObject> ret = new List<GameObject>();

        // Barを取得
        foreach (AchievementBar bar in m_BarList)
            ret.Add(bar.gameObject);

        // ページャー取得
        ret.AddRange(m_BarPageCtrl.GetFocusObjList());

        // 戻るボタンを取得
        ret.Add(m_BackButtonLabel.transform.parent.gameObject);

        return ret;
    }
}
