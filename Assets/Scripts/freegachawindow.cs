/*
 * Runs a gacha window with two modes. Create instantiates the prefab and passes in a result
 * callback and a GachaInfo. Awake sets fixed labels and focus, and Start runs InfoUpdate, which
 * fetches detail info and coin and ticket counts through GachaWindowManager, sets up the draw
 * buttons, and switches to GachaTop. GachaTop shows one bar describing the gacha; LineUp builds
 * one bar per prize and shows the selected item. Clicks go through OnClickTask, guarded by
 * m_IsClick. A successful purchase opens a result window and then reruns InfoUpdate; closing
 * reports to m_Result and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// @file   GachaWindows/FreeGachaWindow.cs
/// <summary>
/// ウィンドウ処理
/// </summary>
public class FreeGachaWindow : UiPanelControl
{
    /// <summary>
    /// Default is used only as the starting value, so the first SetMode(GachaTop) is not skipped by
    /// SetMode's same-mode check.
    /// </summary>
    private enum WindowMode
    {
        GachaTop,       // ガチャトップ画面
        LineUp,         // ラインナップ画面
        Default         // デフォルト値
    }

    [SerializeField] private UILabel TitleLabel;    // タイトルラベル
    [SerializeField] private UILabel CoinBuyButtonLabel; // 缶バッジ購入ボタンラベル
    [SerializeField] private UILabel CoinLabel;     // 缶バッジラベル
    [SerializeField] private UILabel CoinTextLabel; // 缶バッジテキストラベル
    [SerializeField] private UISlicedSprite DetailFrameSprite;  // 詳細フレームスプライト
    /// <summary>
    /// GachaTarnButtonLabels, GachaTarnButtonObjs and GachaTarnButtonBacks are parallel arrays
    /// indexed by the same i, and InfoUpdate loops up to the label count. Index 0 is the first draw
    /// set and index 1 the second, which is also mirrored onto the ticket button.
    /// </summary>
    [SerializeField] private UILabel[] GachaTarnButtonLabels;   // 回数ボタンラベル
    [SerializeField] private GameObject[] GachaTarnButtonObjs;  // 回数ボタン
    [SerializeField] private UISlicedSprite[] GachaTarnButtonBacks; // 回数ボタン背景
    [SerializeField] private GameObject CoinBuyButtonObj;       // 缶バッジ購入ボタン
    [SerializeField] private UISlicedSprite CoinBuyButtonBack;  // 缶バッジ購入ボタン背景
    /// <summary>
    /// Sized to the whole UI root in Awake and enabled only while a purchase result window is open,
    /// so taps cannot reach the buttons behind it. OnBackKey also ignores the back key while it is
    /// enabled.
    /// </summary>
    [SerializeField] private BoxCollider NoButtonCollision; // ボタン反応しない用コリジョン
    [SerializeField] private UIDraggablePanel DetailDraggablePanel; // ドラッグするやつ
    [SerializeField] private UILabel GachaNameLabel;        // ガチャ名
    [SerializeField] private UISprite GachaIconTexture;     // ガチャ画像
    [SerializeField] private UISprite GachaFrameTexture;    // ガチャ枠
    [SerializeField] private UILabel GachaDetailLabel;      // 詳細
    [SerializeField] private GameObject DetailScrollBarObj; // 詳細スクロールバー
    /// <summary>
    /// Holds the item bars; its BarClickFunc is wired to SelectExec in Awake.
    /// </summary>
    [SerializeField] private ScrollBarPanel_lambda m_ScrollBarPanel;   // スクロールバーパネル
    [SerializeField] private GameObject m_LineUpButtonObj;  // ラインナップボタン
    [SerializeField] private UILabel m_LineUpButtonLabel;   // ラインナップボタンラベル
    [SerializeField] private UILabel m_UseTicketButtonLabel;    // チケット使用ボタンラベル
    [SerializeField] private GameObject m_UseTicketButtonObj;   // チケット使用ボタン
    [SerializeField] private UISprite m_UseTicketButtonBack;    // チケット使用ボタン背景
    [SerializeField] private UILabel TicketLabel;   // チケットラベル
    [SerializeField] private UILabel TicketTextLabel;   // チケットテキストラベル

    /// <summary>
    /// Bars currently under the scroll panel. DeleteBar destroys them all, and index 0 is the bar
    /// chosen for automatic selection.
    /// </summary>
    private List<GachaItemBar> m_BarList;   // アイテムバーリスト
    private GameObject m_BarPrefab;         // アイテムバープレハブ
    private GachaDetailInfo m_GachaDetailInfo;  // ガチャ詳細情報
    /// <summary>
    /// Item shown in LineUp mode. Null means nothing is chosen yet, which lets the first loaded bar
    /// select itself. It is set back to null when returning to GachaTop.
    /// </summary>
    private ItemElement m_SelectElement;    // 選択アイテム
    private GachaInfo m_FreeGachaInfo;      // ガチャ情報
    /// <summary>
    /// Both counts are written only by GetCoinTask's callback and are compared against set prices
    /// before a purchase request is sent.
    /// </summary>
    private int m_NowCoinNum;               // 現在の缶バッジ数
    private int m_NowGachaPointNum;         // 現在のガチャチケット数
    /// <summary>
    /// Saved when entering LineUp and restored when returning to GachaTop, so the top screen's
    /// scroll position survives a visit to the lineup.
    /// </summary>
    private Vector3 m_TempScrollPanelPos;   // スクロールパネルの元の位置
    private Vector4 m_TempScrollPanelRange; // スクロールパネルの元の範囲
    private GachaItemBar m_SelectGachaBar;  // 選択しているガチャバー
    /// <summary>
    /// Set at the start of OnClickTask and cleared on each branch's completion path, often inside a
    /// dialog or purchase callback. A second click while one is pending is therefore dropped.
    /// </summary>
    private bool m_IsClick = false;         // クリック連打防止用
    /// <summary>
    /// Called with OK when loading fails and with CANCEL when the user closes the window.
    /// </summary>
    private System.Action<GameConstants.WindowResult> m_Result; // ウィンドウ結果
    private UIFocusableComponent m_FocusCom;    // フォーカス設定コンポーネント
    /// <summary>
    /// Coin purchase is offered only when NetManager.inst.banLv is below this value, so levels 0
    /// and 1 can buy and 2 or more cannot.
    /// </summary>
    private readonly int NON_BUY_BANLV = 2; // BANで購入を許可しないレベル
    private readonly Vector3 DEFAULT_PANEL_POS = new Vector3(197.0f, -5.0f, -1.0f);
    /// <summary>
    /// NGUI clipRange values are center x, center y, width and height. DetailUpdate uses the height
    /// 280 as its fit limit, and LineUp uses the taller 350 area.
    /// </summary>
    private readonly Vector4 DEFAULT_DETAIL_PANEL_CLIPRANGE = new Vector4(0.0f, 35.0f, 660.0f, 280.0f);   // ガチャパネルの初期値
    private readonly Vector4 DEFAULT_LINEUP_PANEL_CLIPRANGE = new Vector4(0.0f, 0.0f, 660.0f, 350.0f);     // ラインアッププネルの初期値
    private readonly Color32 OFF_BUTTON_COLOR = new Color32(121, 121, 121, 255);    // ボタンが押せない時の色
    private readonly Color32 GRADATION_COLOR = new Color32(255, 255, 0, 255);       // グラデーションの色
    /// <summary>
    /// The scroll bar appears only for more than this many bars: 6 bars hide it, 7 show it.
    /// </summary>
    private readonly int WINDOW_BAR_MAX = 6;      // バーの最大数
    /// <summary>
    /// The detail label is 620 wide when the scroll bar shows and 620 + 20 = 640 when it is hidden,
    /// so text uses the freed space.
    /// </summary>
    private readonly int DETAIL_LINE_WIDTH = 620;   // 詳細ラベルの最大行幅
    private readonly int SCROLL_BAR_SIZE = 20;      // スクロールバーのサイズ
    /// <summary>
    /// Compared with prize.product_type in LineUpDetailUpdate; a match shows the prize's own name
    /// and explanation instead of the item's.
    /// </summary>
    private readonly string PACK_ITEM_TYPE_CODE = "\u000fé";    // パック景品コード
    private WindowMode m_NowWindowMode = WindowMode.Default;     // 現在のウィンドウの状態

    /// <summary>
    /// ガチャ作成
    /// </summary>
    /// <param name="res"></param>
    /// <param name="info"></param>
    /// <returns></returns>
    public static FreeGachaWindow Create(System.Action<GameConstants.WindowResult> res, GachaInfo info)
    {
        // Init must run before Start, because Start's InfoUpdate reads m_FreeGachaInfo. Start runs
        // no earlier than the frame after activation, so setting it right after creation is in
        // time.
        FreeGachaWindow windowObj = CommonApiBase.CreateUi("Prefabs/GachaWindows/GachaWindow", "FreeGachaWindow").GetComponent<FreeGachaWindow>();
        windowObj.Init(res, info);

        return windowObj;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="res"></param>
    /// <param name="info"></param>
    void Init(System.Action<GameConstants.WindowResult> res, GachaInfo info)
    {
        m_Result = res;
        m_FreeGachaInfo = info;
    }

    /// <summary>
    /// スタート
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        m_BarList = new List<GachaItemBar>();

        // Loaded once and instantiated for every bar in both modes.
        m_BarPrefab = (GameObject)Resources.Load("Prefabs/GachaWindows/ItemBar");
        TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.GachaUI01);  // ガチャ
        // Only the label text depends on the ban level here; the button itself is hidden at the
        // end of Awake either way.
        if (NON_BUY_BANLV > NetManager.inst.banLv)
        {
            CoinBuyButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.GachaUI04); // 缶バッジ購入ボタンラベル
        }

        CoinTextLabel.text = StringTable.GetStringTable(StringTable.TableData.GachaUI03);   // 缶バッジ(テキスト)
        CoinLabel.text = string.Empty;  // 所持缶バッジ数
        // Clicks on any bar object are routed here; objects without a GachaItemBar are ignored.
        m_ScrollBarPanel.BarClickFunc = (GameObject bar) =>
        {
            GachaItemBar g_Bar = bar.GetComponent<GachaItemBar>();
            if (g_Bar != null)
            {
                SelectExec(g_Bar); // 選択アイテムを変更
            }
        };

        m_LineUpButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.GachaUI14); // ラインナップボタンラベル
        // Covers the full UI root so it can absorb every tap while enabled, and starts disabled.
        NoButtonCollision.size = new Vector3(GameSystemBase.UIRootWidth, GameSystemBase.UIRootHeight, 0.0f);
        NoButtonCollision.enabled = false;
        // Called while m_BarList is still empty, so the first focus list holds only buttons and
        // MessageWindow. SetMode refreshes it once bars exist.
        SetFocus();
        TicketTextLabel.text = StringTable.GetStringTable(StringTable.TableData.GachaUI31);  // ガチャチケット(テキスト)
        TicketLabel.text = string.Empty;
        CoinBuyButtonObj.SetActive(false);  // 缶バッジ購入ボタンを消しておく
    }

    /// <summary>
    /// 初回処理
    /// </summary>
    /// <returns></returns>
    IEnumerator Start()
    {
        // Unity runs an IEnumerator Start as a coroutine, so the window waits for all of
        // InfoUpdate's network steps.
        transform.localPosition = Vector3.zero;

        yield return InfoUpdate(WindowMode.GachaTop);   // ガチャトップをセットする
    }

    /// <summary>
    /// ガチャウィンドウ情報更新
    /// </summary>
    /// <param name="mode"></param>
    /// <returns></returns>
    IEnumerator InfoUpdate(WindowMode mode)
    {
        // Receives the success flag from the detail request's callback.
        bool free_result = false;

        // Without gacha info nothing is requested, and the labels keep their Awake values.
        if (m_FreeGachaInfo == null)
        {
            yield break;
        }

        // The connecting dialog stays up through both requests and mode setup; the failure path
        // below removes it before closing.
        CommonUtilBase.CreateConnectDialog();  // 接続中ダイアログ

        // ガチャ詳細情報取得
        yield return GachaWindowManager.GetGachaDetailInfo(
            (GachaDetailInfo info, bool res) =>
            {
                // Both values come from the callback; a null info or a false flag sends the window
                // down the close path.
                m_GachaDetailInfo = info;
                free_result = res;
            }
            , m_FreeGachaInfo.gacha_id, this);

        // 取得できなければウィンドウを閉じる
        if (m_GachaDetailInfo == null || !free_result)
        {
            // If loading fails, the window reports OK to its caller and destroys itself.
            CommonUtilBase.DeleteConnectDialog();
            m_Result(GameConstants.WindowResult.OK);
            Destroy(gameObject);
            yield break;
        }

        // 缶バッジ数を取得
        yield return GetCoinTask();

        #region ボタンの設定
        // While free draws remain, only the first count button is shown, labeled as a free draw
        // and always enabled. The second count button and the ticket button are hidden.
        if (m_GachaDetailInfo.free_remaining > 0)
        {
            // 無料ガチャが残っていれば無料ボタンのみ表示
            if (!GachaTarnButtonObjs[0].activeInHierarchy)
            {
                GachaTarnButtonObjs[0].SetActive(true);
            }

            GachaTarnButtonLabels[0].text = StringTable.GetStringTable(StringTable.TableData.GachaUI11);    // 無料ガチャ
            GachaTarnButtonObjs[0].GetComponent<Collider>().enabled = true;
            GachaTarnButtonBacks[0].color = Color.white;
            GachaTarnButtonObjs[1].SetActive(false);
            m_UseTicketButtonObj.SetActive(false);
        }
        else
        {
            // Each count button i shows gacha_set[i], and buttons past the number of sets are
            // hidden. With two buttons and one set, button 0 shows set 0 while button 1 and the
            // ticket button are hidden.
            int i = 0;
            while (i < GachaTarnButtonLabels.Length)
            {
                if (m_GachaDetailInfo.gacha_set.Length <= i)
                {
                    GachaTarnButtonObjs[i].SetActive(false);
                    // The ticket button uses set 1, so it is hidden whenever a button index has no
                    // set.
                    m_UseTicketButtonObj.SetActive(false);
                    i++;
                    continue;
                }

                if (!GachaTarnButtonObjs[i].activeInHierarchy)
                {
                    GachaTarnButtonObjs[i].SetActive(true);
                }

                // Formats the label from the set's draw count (stack) and price.
                GachaTarnButtonLabels[i].text = string.Format(StringTable.GetStringTable(StringTable.TableData.GachaUI05), m_GachaDetailInfo.gacha_set[i].stack, m_GachaDetailInfo.gacha_set[i].price);  // 缶バッジ

                // Sets the server reports as unavailable are greyed out with OFF_BUTTON_COLOR and
                // their collider turned off, so clicks never reach OnClickTask.
                if (!m_GachaDetailInfo.gacha_set[i].is_purchase_available)
                {
                    GachaTarnButtonObjs[i].GetComponent<Collider>().enabled = false;    // ボタンを押させない
                    GachaTarnButtonBacks[i].color = OFF_BUTTON_COLOR;
                    GachaTarnButtonLabels[i].color = OFF_BUTTON_COLOR;
                }
                else
                {
                    GachaTarnButtonObjs[i].GetComponent<Collider>().enabled = true;
                    GachaTarnButtonBacks[i].color = Color.white;

                    // An available first button gets the yellow GRADATION_COLOR label; the others
                    // stay white.
                    if (i == 0)
                    {
                        GachaTarnButtonLabels[i].color = GRADATION_COLOR;
                    }
                    else
                    {
                        GachaTarnButtonLabels[i].color = Color.white;
                    }
                }

                // The ticket button copies set 1's stack and price into its own format. It also
                // copies count button 1's collider state and colors, which must be set just above,
                // so this block has to stay after them.
                if (i == 1)
                {
                    // ボタンの状態をチケット使用ボタンに
                    m_UseTicketButtonObj.SetActive(true);
                    m_UseTicketButtonLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.GachaUI06), m_GachaDetailInfo.gacha_set[i].stack, m_GachaDetailInfo.gacha_set[i].price);
                    m_UseTicketButtonObj.GetComponent<Collider>().enabled = GachaTarnButtonObjs[i].GetComponent<Collider>().enabled;
                    m_UseTicketButtonBack.color = GachaTarnButtonBacks[i].color;
                    m_UseTicketButtonLabel.color = GachaTarnButtonLabels[i].color;
                }

                i++;
            }
        }
        #endregion

        // After a purchase, InfoUpdate is called with the current mode, so SetMode returns at
        // once. Buttons and counts refresh, but the bars are not rebuilt.
        yield return SetMode(mode);

        CommonUtilBase.DeleteConnectDialog();
    }

    /// <summary>
    /// ガチャトップ情報更新
    /// </summary>
    void GachaTopInfoUpdate()
    {
        // Rebuilds the list as a single bar standing for the gacha itself.
        DeleteBar();

        // A null result skips the bar; the scroll reset and scroll bar update below still run.
        GameObject gachaBarObj = CommonApiBase.CreateUi(m_ScrollBarPanel.BarRoot.gameObject, m_BarPrefab, true);
        if (gachaBarObj != null)
        {
            // UIDragPanelContents lets a drag that starts on the bar scroll the shared draggable
            // panel.
            UIDragPanelContents mPanelContents = gachaBarObj.AddComponent<UIDragPanelContents>();
            mPanelContents.draggablePanel = m_ScrollBarPanel.draggablePanel;

            TransformExtend.SetLocalPosZ(gachaBarObj.transform, 0.0f);

            string iconName = "free_gacha_icon";   // ガチャアイコン名
            GachaItemBar gachaBar = gachaBarObj.GetComponent<GachaItemBar>();
            gachaBar._GachaInfo = m_FreeGachaInfo;
            gachaBar.IconName = iconName;
            m_BarList.Add(gachaBar);
            m_ScrollBarPanel.AddBar(gachaBarObj);

            // In GachaTop mode SelectExec fills the detail area from m_GachaDetailInfo and
            // highlights this bar. SetMode has already switched the mode, so that branch is taken.
            SelectExec(gachaBar);
        }

        m_ScrollBarPanel.ScrollReset();
        // One bar never exceeds WINDOW_BAR_MAX, so the scroll bar is hidden here.
        SetScrollBar(m_BarList.Count);
    }

    /// <summary>
    /// ラインナップ情報更新
    /// </summary>
    IEnumerator LineUpInfoUpdate()
    {
        // Counts prizes that are finished: bar creation failed, item found locally, or shop lookup
        // callback returned. The wait loop below needs it to reach gacha_prize.Count.
        int end_count = 0;

        DeleteBar();
        m_ScrollBarPanel.ScrollReset();

        foreach (GachaPrize prize in m_GachaDetailInfo.gacha_prize)
        {
            GameObject gachaBarObj = CommonApiBase.CreateUi(m_ScrollBarPanel.BarRoot.gameObject, m_BarPrefab, true);
            // A failed bar still counts as done so the wait below can end.
            if (gachaBarObj == null)
            {
                end_count = end_count + 1;
                continue;
            }

            UIDragPanelContents mPanelContents = gachaBarObj.AddComponent<UIDragPanelContents>();
            mPanelContents.draggablePanel = m_ScrollBarPanel.draggablePanel;

            TransformExtend.SetLocalPosZ(gachaBarObj.transform, 0.0f);

            GachaItemBar gachaBar = gachaBarObj.GetComponent<GachaItemBar>();
            m_BarList.Add(gachaBar);
            m_ScrollBarPanel.AddBar(gachaBarObj);
            gachaBar.ProductID = prize.product_id;

            // Prizes are matched to local item data by game_id; a miss falls back to the shop
            // lookup in the else branch.
            ItemElement ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(prize.game_id);
            if (ele != null)
            {
                gachaBar.Element = ele;
                gachaBar.Name = prize.product_name;
                gachaBar.PrizeData = prize;
                end_count = end_count + 1;

                // 先頭のバーを選択しておく
                if (gachaBar == m_BarList[0] && m_SelectElement == null)
                {
                    SelectExec(gachaBar);
                }
            }
            else
            {
                // アイテムデータがない時はショップ情報から取得
                GetShopItemDetailInfo((ShopItemDetail obj) =>
                {
                    end_count = end_count + 1;
                }, gachaBar, prize.product_id);
            }
        }

        // Lays out the bars that were just created.
        m_ScrollBarPanel.BarRoot.Reposition();

        // 全てのアイテム情報の取得を待つ
        while (end_count < m_GachaDetailInfo.gacha_prize.Count)
        {
            // Waits one frame at a time until every prize's bar is accounted for.
            yield return null;
        }

        // Uses the prize count, not the bar count. For example, 8 prizes exceed 6, so the scroll
        // bar shows and every bar switches to ScrollBarMode.
        SetScrollBar(m_GachaDetailInfo.gacha_prize.Count);
        CommonUtilBase.DeleteConnectDialog();
    }


    /// <summary>
    /// アイテムバーを削除する
    /// </summary>
    void DeleteBar()
    {
        // DestroyImmediate removes the old bars from BarRoot right away, before new bars are added
        // and repositioned in the same frame. An empty list does nothing.
        if (m_BarList != null)
        {
            // 作成してあるガチャアイテムバーを削除
            for (int i = 0; i < m_BarList.Count; i += 1)
            {
                DestroyImmediate(m_BarList[i].gameObject);
            }
            m_BarList.Clear();
        }
    }

    /// <summary>
    /// 説明のリセット
    /// </summary>
    void DescPanelInit()
    {
        // パネルの位置をデフォルトに戻す
        DetailDraggablePanel.transform.localPosition = DEFAULT_PANEL_POS;
        // With no panel only the position is reset; otherwise the clip area matches the current
        // mode.
        if (DetailDraggablePanel.panel != null)
        {
            if (m_NowWindowMode == WindowMode.LineUp)
            {
                // ラインナップアイテム画面
                DetailDraggablePanel.panel.clipRange = DEFAULT_LINEUP_PANEL_CLIPRANGE;
            }
            else
            {
                // 詳細画面
                DetailDraggablePanel.panel.clipRange = DEFAULT_DETAIL_PANEL_CLIPRANGE;
            }
        }
    }

    /// <summary>
    /// スクロールバーの情報を設定する
    /// </summary>
    /// <param name="count"></param>
    void SetScrollBar(int count)
    {
        // バーの最大数より上ならスクロールバー表示
        if (count > WINDOW_BAR_MAX)
        {
            // Bars are switched to ScrollBarMode only on this path.
            m_ScrollBarPanel.ScrollBar.gameObject.SetActive(true);

            for (int i = 0; i < m_BarList.Count; i += 1)
            {
                m_BarList[i].ScrollBarMode();
            }
        }
        else
        {
            m_ScrollBarPanel.ScrollBar.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// クリックされた時のバーの処理
    /// </summary>
    /// <param name="bar"></param>
    void SelectExec(GachaItemBar bar)
    {
        ItemElement tmp = bar.Element;
        // ガチャトップ中の処理
        if (m_NowWindowMode == WindowMode.GachaTop)
        {
            // In GachaTop the detail area always describes the gacha, so the bar's Element is not
            // used. The highlight moves from the previous bar to this one.
            DetailUpdate();

            if (m_SelectGachaBar != null)
            {
                m_SelectGachaBar.ChangeColor(false);
            }
            m_SelectGachaBar = bar;
            bar.ChangeColor(true);
        }
        else
        {
            // ラインナップ用
            // アイテム情報がないバーは選択しない
            if (tmp == null)
            {
                // Bars whose Element is still null, because the shop lookup is pending or found no
                // item, cannot be selected.
                return;
            }

            // 選択中のアイテムを変えた場合のみ情報更新
            if (m_SelectElement == null
                || m_SelectElement.itemNo != tmp.itemNo
                || m_SelectGachaBar == null
                || bar.ProductID != m_SelectGachaBar.ProductID)
            {
                // Refreshes only when the item number or product id differs from the current
                // selection, so clicking the selected bar again does nothing. Two prizes with the
                // same itemNo but different product ids still switch.
                m_SelectElement = tmp;
                LineUpDetailUpdate(m_SelectElement, bar.PrizeData);

                if (m_SelectGachaBar != null)
                {
                    m_SelectGachaBar.ChangeColor(false);
                }
                m_SelectGachaBar = bar;
                bar.ChangeColor(true);
            }
        }
    }

    /// <summary>
    /// 缶バッジ取得処理
    /// </summary>
    void getCoinTask()
    {
        // Starts GetCoinTask as a separate coroutine, so the caller does not wait for it.
        StartCoroutine(GetCoinTask());
    }

    /// <summary>
    /// 缶バッジ情報取得
    /// </summary>
    /// <returns></returns>
    IEnumerator GetCoinTask()
    {
        bool get_res = false;

        CommonUtilBase.CreateConnectDialog();

        // The callback writes both counts and their labels, whatever the result flag.
        yield return GachaWindowManager.GetCoinInfo((int coin, int point, bool res) =>
        {
            m_NowCoinNum = coin;
            m_NowGachaPointNum = point;

            CoinLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.GachaUI18), m_NowCoinNum); // 缶バッジ数
            TicketLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.GachaUI32), m_NowGachaPointNum);  // チケット数
            get_res = res;
        }, this);

        CommonUtilBase.DeleteConnectDialog();

        // On failure an OK dialog appears; closing it reports OK and destroys the window.
        if (!get_res)
        {
            OkWindowExec.Create((bool o_res) =>
            {
                m_Result(GameConstants.WindowResult.OK);
                Destroy(gameObject);
            }, StringTable.SystemUI38, StringTable.SystemUI1, true, false);
        }
    }

    /// <summary>
    /// 詳細欄表示処理
    /// </summary>
    void DetailUpdate()
    {
        // 接続中
        CommonUtilBase.CreateConnectDialog();

        // 説明をリセットしておく
        DescPanelInit();

        // Shows the gacha's name and first explanation. The connecting dialog opened above is
        // closed at the end of this method.
        GachaNameLabel.text = m_GachaDetailInfo.name;   // ガチャ名
        GachaDetailLabel.text = m_GachaDetailInfo.explain1; // 説明

        // ガチャアイコンを無し画像にしておく
        string dummyIcon = "home_item/item_201"; // ダミー画像のパス
        // Shows a fixed placeholder item icon. The frame then takes its sprite from that same
        // atlas.
        AtlasResources.inst.SetItemSpriteAtlas(GachaIconTexture, dummyIcon);
        GachaFrameTexture.atlas = GachaIconTexture.atlas;

        GachaFrameTexture.spriteName = "gacha_window/gacha_frame_01";

        // relativeSize times the y scale gives the rendered text height, which reflects the number
        // of wrapped lines.
        Vector2 tmp = GachaDetailLabel.relativeSize; // ラベルのサイズを取得
        float detailHeight = tmp.y * GachaDetailLabel.transform.localScale.y; // 実際のテキストの縦の大きさ(行数はここで出ている)
        Vector4 tmpRange = DEFAULT_DETAIL_PANEL_CLIPRANGE;

        // Fit test against the 280 clip height minus a 10 margin, so 270. A 250-tall text hides
        // the scroll bar and widens lines to 640; a 300-tall text shows it, keeps 620 and turns on
        // the frame collider for dragging.
        if (detailHeight <= tmpRange.w - 10)
        {
            DetailFrameSprite.GetComponent<Collider>().enabled = false;  // 枠コライダー反応しない
            GachaDetailLabel.lineWidth = DETAIL_LINE_WIDTH + SCROLL_BAR_SIZE;
            DetailScrollBarObj.SetActive(false);
        }
        else
        {
            DetailFrameSprite.GetComponent<Collider>().enabled = true;
            GachaDetailLabel.lineWidth = DETAIL_LINE_WIDTH;
            DetailScrollBarObj.SetActive(true);
        }

        CommonUtilBase.DeleteConnectDialog();
    }

    /// <summary>
    /// ラインナップ欄情報設定
    /// </summary>
    /// <param name="ele"></param>
    /// <param name="prize"></param>
    void LineUpDetailUpdate(ItemElement ele, GachaPrize prize)
    {
        // 説明をリセットしておく
        DescPanelInit();

        // パック景品の時は景品の情報を表示
        if (prize != null && prize.explain1 != null && prize.product_type != null && prize.product_type == PACK_ITEM_TYPE_CODE)
        {
            // Used only for a pack prize with a non-null explain1; any other prize shows the
            // item's name and description. ele is never null here because SelectExec refuses bars
            // without an Element.
            GachaNameLabel.text = prize.product_name;
            GachaDetailLabel.text = prize.explain1;
        }
        else
        {
            GachaNameLabel.text = ele.jpName;   // アイテム名
            GachaDetailLabel.text = ele.jpDescription; // 説明
        }

        // アイテムのアイコン
        AtlasResources.inst.SetItemSpriteAtlas(GachaIconTexture, ele.iconPath);
        GachaFrameTexture.atlas = GachaFrameTexture.atlas;

        // ガチャプレミアムボックスの時の処理
        if (ele.itemKind == 6 || ele.itemKind == 7)
        {
            // Item kinds 6 and 7 get premium_frame; every other kind gets item_frame.
            GachaFrameTexture.spriteName = "premium_frame";
        }
        else
        {
            GachaFrameTexture.spriteName = "item_frame";
        }

        Vector2 tmp = GachaDetailLabel.relativeSize; // ラベルのサイズを取得
        float detailHeight = tmp.y * GachaDetailLabel.transform.localScale.y; // 実際のテキストの縦の大きさ(行数はここで出ている)
        Vector3 frameScale = DetailFrameSprite.transform.localScale;

        // Unlike DetailUpdate, the fit limit here is the detail frame's y scale minus 10, not the
        // clip height.
        if (detailHeight <= frameScale.y - 10)
        {
            DetailFrameSprite.GetComponent<Collider>().enabled = false;  // 枠コライダー反応しない
            GachaDetailLabel.lineWidth = DETAIL_LINE_WIDTH + SCROLL_BAR_SIZE;
            DetailScrollBarObj.SetActive(false);
        }
        else
        {
            DetailFrameSprite.GetComponent<Collider>().enabled = true;
            DetailScrollBarObj.SetActive(true);
            GachaDetailLabel.lineWidth = DETAIL_LINE_WIDTH;
        }
    }

    /// <summary>
    /// ウィンドウの処理を変更する
    /// </summary>
    /// <param name="mode"></param>
    /// <returns></returns>
    IEnumerator SetMode(WindowMode mode)
    {
        // すでに同じ状態ならやめる
        if (m_NowWindowMode == mode)
        {
            // A request for the current mode does nothing, so bars and panel state are kept.
            yield break;
        }

        // The previous mode decides whether saved scroll state must be restored.
        WindowMode tmp = m_NowWindowMode;
        // Set before building bars so SelectExec takes the branch for the new mode.
        m_NowWindowMode = mode;
        // ガチャトップなら
        if (m_NowWindowMode == WindowMode.GachaTop)
        {
            // ガチャ画面の情報を更新
            GachaTopInfoUpdate();

            // Restores state only when coming back from LineUp; coming from Default nothing has
            // been saved yet.
            if (tmp == WindowMode.LineUp)
            {
                // パネルの位置を元の状態に戻しておく
                m_ScrollBarPanel.ScrollReset();
                m_ScrollBarPanel.draggablePanel.transform.localPosition = m_TempScrollPanelPos;
                m_ScrollBarPanel.draggablePanel.panel.clipRange = m_TempScrollPanelRange;

                // ラインナップ選択アイテムをリセット
                m_SelectElement = null;
            }

            // ラインナップボタンを表示
            m_LineUpButtonObj.SetActive(true);
        }
        else
        {
            // ラインナップボタンを消す
            m_LineUpButtonObj.SetActive(false);

            // パネルの位置を覚えておく
            m_TempScrollPanelPos = m_ScrollBarPanel.draggablePanel.transform.localPosition;
            // Captured before ScrollReset moves the panel, so the top screen's state can be
            // restored later.
            m_TempScrollPanelRange = m_ScrollBarPanel.draggablePanel.panel.clipRange;

            m_ScrollBarPanel.ScrollReset();

            // ラインナップ情報に更新
            yield return LineUpInfoUpdate();
        }

        // フォーカス設定
        m_FocusCom.SetParts(GetFocusObjList(), true);
    }

    /// <summary>
    /// アイテム詳細情報取得
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="bar"></param>
    /// <param name="product_id"></param>
    /// <returns></returns>
    Coroutine GetShopItemDetailInfo(System.Action<ShopItemDetail> obj, GachaItemBar bar, int product_id)
    {
        // Returns the started coroutine; LineUpInfoUpdate does not wait on it and tracks
        // completion through end_count instead.
        return StartCoroutine(getShopItemDetailInfo(obj, bar, product_id));
    }

    /// <summary>
    /// アイテム詳細情報取得
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="bar"></param>
    /// <param name="product_id"></param>
    /// <returns></returns>
    IEnumerator getShopItemDetailInfo(System.Action<ShopItemDetail> obj, GachaItemBar bar, int product_id)
    {
        // The item id is appended to the shared base parameters.
        string param = WWWUtil.GetWebAPIRequestParamBase() + "&item=" + product_id;

        string _wwwText = null;
        string _wwwError = null;

        // The callback only stores text and error; parsing happens after the request finishes.
        yield return WWWUtil.WebAPIRequestTask(
            (string text, string error, string status) =>
            {
                _wwwText = text;
                _wwwError = error;
            },
            GameConstants.WebAPIHttpHost,
            "robe",
            param,
            this
            );

        // On a missing text or any error this empty object is passed to the callback, so callers
        // still see completion.
        ShopItemDetail tmpShopInfo = new ShopItemDetail();

        if (_wwwText == null || _wwwError != null)
        {
            obj(tmpShopInfo);
            yield break;
        }

        JSONObject json = new JSONObject(_wwwText);
        tmpShopInfo.SetData(json);

        // A bar that already has an Element keeps it. A game_id with no local item leaves Element
        // null, and the bar stays unselectable.
        if (bar.Element == null)
        {
            ItemElement ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(tmpShopInfo.game_id);

            bar.Element = ele;

            // 初回処理時にのみ先頭のバーを選択する
            if (m_SelectElement == null)
            {
                // Lookups finish in any order, so the first bar selects itself when its own lookup
                // returns, and only if nothing is selected by then.
                if (bar == m_BarList[0])
                {
                    SelectExec(bar);
                }
            }
        }

        obj(tmpShopInfo);
    }

    /// <summary>
    /// 購入時の結果
    /// </summary>
    /// <param name="info"></param>
    void PurchaseResultExec(GachaPurchaseInfo info)
    {
        // An empty message means no dialog; only non-success results fill it.
        string okMsg = string.Empty;
        bool isCoinBuy = false;     // OK後に缶バッジ購入画面を開くか

        switch (info.GetPurchaseResult())
        {
            case GachaPurchaseInfo.PurchaseResult.PurchaseOk:
                {
                    // Blocks input while the result window is open. When it closes, the blocker is
                    // removed and InfoUpdate refreshes counts and buttons in the current mode.
                    NoButtonCollision.enabled = true;

                    GachaResultWindow.Create((GameConstants.WindowResult res) =>
                    {
                        NoButtonCollision.enabled = false;
                        StartCoroutine(InfoUpdate(m_NowWindowMode));
                    }, info, GameConstants.UI_ROOT_PATH);
                    break;
                }
            // A shortage message whose OK opens the coin purchase page through isCoinBuy.
            case GachaPurchaseInfo.PurchaseResult.PointShortage:
                {
                    okMsg = StringTable.GetStringTable(StringTable.TableData.GachaUI16);
                    isCoinBuy = true;
                    break;
                }
            case GachaPurchaseInfo.PurchaseResult.FreeGachaNot:
                {
                    okMsg = StringTable.GetStringTable(StringTable.TableData.GachaUI26); // 本日のフリーガチャは終了です。
                    break;
                }
            case GachaPurchaseInfo.PurchaseResult.PurchaseLimitOver:
                {
                    okMsg = StringTable.GetStringTable(StringTable.TableData.GachaUI29);
                    break;
                }
            // These results and any unlisted result share one generic message.
            case GachaPurchaseInfo.PurchaseResult.SaleNot:
            case GachaPurchaseInfo.PurchaseResult.GachaTicketNot:
            case GachaPurchaseInfo.PurchaseResult.GachaTicketShortage:
            case GachaPurchaseInfo.PurchaseResult.FreeGachaNonExecutable:
            case GachaPurchaseInfo.PurchaseResult.GetProductImpossible:
            default:
                {
                    okMsg = StringTable.GetStringTable(StringTable.TableData.GachaUI17);
                    break;
                }
        }

        if (okMsg != string.Empty)
        {
            OkWindowExec.Create((bool o_res) =>
            {
                if (isCoinBuy)
                {
                    GachaWindowManager.inst.CreateCoinBuyPage(gameObject, "SKH_00_010099");
                }
            },
            StringTable.GetStringTable(StringTable.TableData.SystemUI1),
            okMsg,
            true, false);
        }
    }

    /// <summary>
    /// ボタンの取得
    /// </summary>
    /// <param name="component"></param>
    public override void OnChildClick(GameObject component)
    {
        // Each click starts its own coroutine; m_IsClick inside OnClickTask drops clicks while
        // another is still in progress.
        StartCoroutine(OnClickTask(component));
    }

    /// <summary>
    /// ボタンを押した時の処理
    /// </summary>
    /// <returns></returns>
    IEnumerator OnClickTask(GameObject component)
    {
        // 処理中はキャンセル
        if (m_IsClick == true)
        {
            yield break;
        }

        string clickObjName = component.name;

        // Set only after the early-return check, so the path that returns early never touches the
        // flag.
        m_IsClick = true;

        if (clickObjName == "SelectCaps8Button")
        {
            // The first count button starts from gacha_set[0].
            GachaSet selectGachaSet = m_GachaDetailInfo.gacha_set[0];   // 選択しているガチャ情報を取得しておく
            string selectGachaCode = string.Empty;  // 選択しているガチャコード

            // ガチャ情報がなければやめておく
            if (selectGachaSet == null)
            {
                m_IsClick = false;
                yield break;
            }

            // A free draw uses the set with the smallest stack, replacing only on a strictly
            // smaller one. With stacks 10 and 8, set 1 (stack 8) is chosen.
            if (m_GachaDetailInfo.free_remaining > 0)
            {
                // 無料ガチャは回数が最小のセットで引く
                GachaSet[] tempGachaSets = m_GachaDetailInfo.gacha_set;
                for (int i = 0; i < tempGachaSets.Length; ++i)
                {
                    if (selectGachaSet.stack > tempGachaSets[i].stack)
                    {
                        selectGachaSet = tempGachaSets[i];
                    }
                }

                selectGachaCode = "free_gacha";
            }
            else
            {
                // Paid draws use the gold capsule code and are checked against coins. With 100
                // coins and a price of 150, no request is sent.
                selectGachaCode = GachaCapsulSetData.CODE_CAPS_GOLD;

                // 缶バッジの残数が足りていなければ購入しない
                if (m_NowCoinNum < selectGachaSet.price)
                {
                    // The ban level decides whether the shortage dialog leads to the coin purchase
                    // page or only shows the generic message. Either way m_IsClick is cleared when
                    // the dialog closes.
                    if (NON_BUY_BANLV > NetManager.inst.banLv)
                    {
                        // 確認のOKボタンを押したら缶バッジを購入できるように
                        OkWindowExec.Create((bool o_res) =>
                        {
                            GachaWindowManager.inst.CreateCoinBuyPage(gameObject, "SKH_00_010099");
                            m_IsClick = false;
                        },
                        StringTable.GetStringTable(StringTable.TableData.SystemUI1),
                        StringTable.GetStringTable(StringTable.TableData.GachaUI16),
                        true, false);
                    }
                    else
                    {
                        OkWindowExec.Create((bool res) =>
                        {
                            m_IsClick = false;
                        },
                        StringTable.GetStringTable(StringTable.TableData.SystemUI1),
                        StringTable.GetStringTable(StringTable.TableData.GachaUI17),
                        true, false);
                    }

                    yield break;
                }
            }

            // The purchase callback closes the dialog, handles the result, then releases the click
            // guard.
            CommonUtilBase.CreateConnectDialog();
            yield return GachaWindowManager.PurchaseExec((GachaPurchaseInfo info) =>
            {
                CommonUtilBase.DeleteConnectDialog();

                PurchaseResultExec(info);

                m_IsClick = false;
            }, m_GachaDetailInfo.gacha_id, selectGachaSet, selectGachaCode, this);
        }
        else if (clickObjName == "SelectCaps10Button")
        {
            // The second count button uses gacha_set[1] with the same coin check and no free-draw
            // path.
            GachaSet selectGachaSet = m_GachaDetailInfo.gacha_set[1];

            // 缶バッジの残数が足りていなければ購入しない
            if (m_NowCoinNum < selectGachaSet.price)
            {
                if (NON_BUY_BANLV > NetManager.inst.banLv)
                {
                    // 確認のOKボタンを押したら缶バッジを購入できるように
                    OkWindowExec.Create((bool o_res) =>
                    {
                        GachaWindowManager.inst.CreateCoinBuyPage(gameObject, "SKH_00_010099");
                        m_IsClick = false;
                    },
                    StringTable.GetStringTable(StringTable.TableData.SystemUI1),
                    StringTable.GetStringTable(StringTable.TableData.GachaUI16),
                    true, false);
                }
                else
                {
                    OkWindowExec.Create((bool res) =>
                    {
                        m_IsClick = false;
                    },
                    StringTable.GetStringTable(StringTable.TableData.SystemUI1),
                    StringTable.GetStringTable(StringTable.TableData.GachaUI17),
                    true, false);
                }

                yield break;
            }

            CommonUtilBase.CreateConnectDialog();
            yield return GachaWindowManager.PurchaseExec((GachaPurchaseInfo info) =>
            {
                CommonUtilBase.DeleteConnectDialog();

                PurchaseResultExec(info);

                m_IsClick = false;
            }, m_GachaDetailInfo.gacha_id, selectGachaSet, GachaCapsulSetData.CODE_CAPS_GOLD, this);
        }
        else if (clickObjName == "SelectTicketButton")
        {
            // Uses the same set as the second count button, but checks its price against the
            // ticket count and sends the ticket code instead of the coin code.
            GachaSet ticketGachaSet = m_GachaDetailInfo.gacha_set[1];

            // チケットの残数が足りていなければ購入しない
            if (m_NowGachaPointNum < ticketGachaSet.price)
            {
                OkWindowExec.Create((bool o_res) =>
                {
                    m_IsClick = false;
                },
                StringTable.GetStringTable(StringTable.TableData.SystemUI1),
                StringTable.GetStringTable(StringTable.TableData.GachaUI36),
                true, false);

                yield break;
            }

            CommonUtilBase.CreateConnectDialog();
            yield return GachaWindowManager.PurchaseExec((GachaPurchaseInfo info) =>
            {
                CommonUtilBase.DeleteConnectDialog();

                PurchaseResultExec(info);

                m_IsClick = false;
            }, m_GachaDetailInfo.gacha_id, ticketGachaSet, GachaTicketSetData.CODE_TICKET_1, this);
        }
        else if (clickObjName == "SelectLineUpnButton")
        {
            // Toggles between the modes, and the guard is released only after the mode change
            // completes.
            if (m_NowWindowMode != WindowMode.GachaTop)
            {
                yield return SetMode(WindowMode.GachaTop);
            }
            else
            {
                yield return SetMode(WindowMode.LineUp);
            }

            m_IsClick = false;
        }
        else if (clickObjName == "BuyCoinButton")
        {
            // Allowed levels release the guard and open the purchase page; others get the generic
            // dialog.
            if (NON_BUY_BANLV > NetManager.inst.banLv)
            {
                m_IsClick = false;
                GachaWindowManager.inst.CreateCoinBuyPage(gameObject, "SKH_00_010099");
            }
            else
            {
                OkWindowExec.Create((bool res) =>
                {
                    m_IsClick = false;
                },
                StringTable.GetStringTable(StringTable.TableData.SystemUI1),
                StringTable.GetStringTable(StringTable.TableData.GachaUI17),
                true, false);
            }
        }
        else if (clickObjName == "MessageWindow")
        {
            // Closes with CANCEL; the object is destroyed, so the guard is not reset.
            m_Result(GameConstants.WindowResult.CANCEL);
            Destroy(gameObject);
        }
        else
        {
            // Clicks on unrecognized objects release the guard immediately.
            m_IsClick = false;
        }
    }

    /// <summary>
    /// バックキー処理
    /// </summary>
    public override void OnBackKey()
    {
        // Ignored while an overlay panel exists or a purchase result window is open.
        if (OverlayUiPanelControl.isExist || NoButtonCollision.enabled == true)
        {
            return;
        }

        m_Result(GameConstants.WindowResult.CANCEL);
        Destroy(gameObject);
    }


    /// <summary>
    /// フォーカスを設定
    /// </summary>
    void SetFocus()
    {
        // Registers the focus list in Choice mode on this window; SetMode later replaces the parts
        // through m_FocusCom.
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Choice, gameObject);
    }

    /// <summary>
    /// フォーカスをあてるオブジェクトのリストを返す
    /// </summary>
    /// <returns></returns>
    private List<GameObject> GetFocusObjList()
    {
        // Order is item bars, then the coin purchase button, the count buttons, and the close
        // object.
        List<GameObject> rList = new List<GameObject>();

        // ガチャアイテム
        foreach (GachaItemBar item in m_BarList)
        {
            rList.Add(item.gameObject);
        }

        rList.Add(CoinBuyButtonObj);
        for (int i = 0; i < GachaTarnButtonObjs.Length; i += 1)
        {
            GameObject buttonObject = GachaTarnButtonObjs[i];

            // ボタン
            rList.Add(buttonObject.gameObject);
        }
        // Requires a direct child named MessageWindow, the same name OnClickTask treats as the
        // close button.
        rList.Add(transform.Find("MessageWindow").gameObject);

        return rList;
    }
}
