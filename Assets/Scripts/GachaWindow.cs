/*
 * Builds and drives a gacha selection window. Create instantiates the "ui_gacha" prefab and hands
 * the result callback, the gacha list, an optional gacha ID to preselect and a title to Init.
 * Awake, which Unity runs while an active prefab is instantiated, prepares the lists, localized
 * labels, the full-screen input collider, the bar prefab and the click handlers. InfoUpdate
 * rebuilds one scroll bar per usable GachaInfo and then picks the bar to select. SelectExec starts
 * the ExecInAnime coroutine for that bar. The selection fields, the window mode and m_BarList are
 * shared state that these steps read and write in turn.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;


// [CLASS]
// ガチャウィンドウ表示クラス
//
public partial class GachaWindow : UiPanelControl
{
    [SerializeField]
    private UILabel m_TitleLabel;
    [SerializeField]
    private UILabel m_CoinBuyButtonLabel;
    [SerializeField]
    private UILabel m_CoinLabel;
    [SerializeField]
    private UILabel m_CoinTextLabel;
    [SerializeField]
    private UILabel m_TryOnButtonLabel;
    [SerializeField]
    private UILabel m_LineUpButtonLabel;
    [SerializeField]
    private UISprite m_DetailFrameSprite;
    [SerializeField]
    private UILabel[] m_GachaTarnButtonLabels;
    [SerializeField]
    private GameObject[] m_GachaTarnButtonObjs;
    [SerializeField]
    private UISprite[] m_GachaTarnButtonBacks;
    [SerializeField]
    private BoxCollider m_NoButtonCollision;
    [SerializeField]
    private ScrollBarPanel_lambda m_ScrollBarPanel;
    [SerializeField]
    private UILabel m_UseTicketButtonLabel;
    [SerializeField]
    private GameObject m_UseTicketButtonObj;
    [SerializeField]
    private UISprite m_UseTicketButtonBack;
    [SerializeField]
    private UILabel m_TicketLabel;
    [SerializeField]
    private UILabel m_TicketTextLabel;
    [SerializeField]
    private GameObject m_DetailModeObj;
    [SerializeField]
    private GameObject m_TryOnButtonObj;
    [SerializeField]
    private GameObject m_LineUpButtonObj;
    [SerializeField]
    private ACShopImageScroll m_ImageScroll;
    [SerializeField]
    private UILabel m_LoadFailedLabel;
    [SerializeField]
    private GameObject m_PreviewModeObj;
    [SerializeField]
    private GameObject m_SexChangeButtonObj;
    [SerializeField]
    private UILabel m_SexChangeButtonLabel;
    [SerializeField]
    private GameObject m_CharaChangeButtonObj;
    [SerializeField]
    private UILabel m_CharaChangeButtonLabel;
    [SerializeField]
    private GameObject m_AvatarChangeButtonObj;
    [SerializeField]
    private UILabel m_AvatarChangeButtonLabel;
    [SerializeField]
    // アバター表示用インスタンス
    private AvatarPreview m_PreviewControl;
    [SerializeField]
    // アバタープレビュー用カメラ
    private Camera m_PreviewCam;
    private AvatarDisplay m_AvaDisplay = new AvatarDisplay();
    private List<AvatarItemSet> m_AvatarItemSetList;
    private int m_AvatarItemSetSelectNo;
    private List<AvatarItemSetCheckData> m_AvatarItemSetCheckDataList;

    [SerializeField]
    private GameObject m_LineUpModeObj;
    [SerializeField]
    private UISprite m_LineUpDetailFrameSprite;
    [SerializeField]
    private UILabel m_LineUpItemNameLabel;
    [SerializeField]
    private UISprite m_LineUpItemIconTexture;
    [SerializeField]
    private UISprite m_LineUpItemFrameTexture;
    [SerializeField]
    private UILabel m_LineUpItemDetailLabel;
    [SerializeField]
    private GameObject m_LineUpItemDetailScrollBarObj;
    [SerializeField]
    private UIDraggablePanel m_LineUpDetailDraggablePanel;

    /// <summary>
    /// Awake hides GachaBack when NetManager's ban level is at or above this value. For example,
    /// banLv 1 keeps it shown, while banLv 2 or 3 hides it.
    /// </summary>
    private readonly int NON_BUY_BANLV = 2;
    private readonly Color32 OFF_BUTTON_COLOR = new Color32(121, 121, 121, 255);
    private readonly Color32 GRADATION_COLOR = new Color32(255, 255, 0, 255);
    private readonly Vector3 DEFAULT_DETAIL_PANEL_POS = new Vector3(197f, -5.0f, -1f);
    /// <summary>
    /// DescPanelInit applies this clip range in every mode except LineUp: 280 high, centred 35
    /// units up.
    /// </summary>
    private readonly Vector4 DEFAULT_DETAIL_PANEL_CLIPRANGE = new Vector4(0f, 35f, 660f, 280f);
    /// <summary>
    /// The LineUp mode clip range is taller (350) and centred at y 0, so the item description gets
    /// more visible height.
    /// </summary>
    private readonly Vector4 DEFAULT_LINEUP_PANEL_CLIPRANGE = new Vector4(0f, 0f, 660f, 350f);
    private readonly string IMG_CHACHE_PATH = "Placard/";            // 画像キャッシュパス
    private readonly string ATLAS_BASE_NAME = "u_placard_atlas";  // 画像基本ファイル名
    /// <summary>
    /// SetScrollBar compares the gacha count against this value. Seven or more entries switch the
    /// bars to scroll mode, and six or fewer hide the scrollbar.
    /// </summary>
    private readonly int WINDOW_BAR_MAX = 6;                 // 表示限界
    private readonly int DETAIL_LINE_WIDTH = 620;            // 詳細画面にあるアイテム名の横幅
    private readonly int SCROLL_BAR_SIZE = 20;               // スクロールバーサイズ

    private readonly string PACK_ITEM_TYPE_CODE = "10";      // パックアイテムタイプコード
    private readonly int PRIZE_COUNT_PAGE_MAX = 200;        // 当たり一覧ページ数
    private List<UIAtlas> m_AtlasList;                       // 宣伝のアトラスリスト
    private List<UISprite> m_ImageList;                    // アトラスリストに付与されている画像リスト
    private GachaInfo[] m_GachaInfos;
    private List<GachaItemBar> m_BarList;
    private GameObject m_BarPrefab;
    private GachaDetailInfo m_GachaDetailInfo;
    private GachaItemBar m_SelectGachaBar;
    private GachaInfo m_SelectGachaInfo;
    private ItemElement m_SelectElement;
    private GachaWindowManager.GachaCategory m_SelectGachaCategory;
    private int m_NowCoinNum;
    private int m_NowGachaPoint;
    /// <summary>
    /// This ID comes from Create. When set, InfoUpdate selects the bar with this gacha_id and
    /// scrolls to it, ahead of any previous selection. It is not cleared there, so every rebuild
    /// applies it again.
    /// </summary>
    private int? m_InitSelectGachaID;
    private UnityEngine.Vector3 m_TempScrollPanelPos;
    private UnityEngine.Vector4 m_TempScrollPanelRange;
    private bool m_IsClick;
    private WindowMode m_NowWindowMode = WindowMode.Default;
    private Action<GameConstants.WindowResult> m_Result;
    private UIFocusableComponent m_FocusCom;
    /// <summary>
    /// This is an index into m_PlayerInfo, read by SelectPlayerInfo.
    /// </summary>
    private static int m_PlayerInfoNo;
    private static Dictionary<string, int> m_ShopsheetIDDictionary;
    private SexType m_SelectSex;



    /// <summary>
    /// Returns m_PlayerInfo[m_PlayerInfoNo], or null when the array is null or empty. Only those
    /// two cases are handled, so m_PlayerInfoNo must stay below the array length.
    /// </summary>
    public static CharacterSelectWindow.LoginCharaInfo? SelectPlayerInfo
    {
        get
        {
            if (m_PlayerInfo == null)
            {
                return null;
            }
            else
            {
                if (m_PlayerInfo.Length > 0)
                {
                    return m_PlayerInfo[m_PlayerInfoNo];
                }
                else
                {
                    return null;
                }
            }
        }
    }

    /// <summary>
    /// 画面のタイトルを設定する
    /// </summary>
    /// <param name="title"> 画面のタイトルラベル </param>
    public void SetTitle(string title)
    {
        m_TitleLabel.text = title;
    }

    /// <summary>
    /// GachaWindow初期化メソッド
    /// </summary>
    /// <param name="gachaId">ガチャID</param>
    /// <returns>GachaWindow</returns>
    public static GachaWindow Create(Action<GameConstants.WindowResult> res, GachaInfo[] in_gachaInfos, int? gachaId, string title)
    {
        // The loaded prefab is placed at (9999, 9999, 9999) with no rotation. Its asset is tied to
        // the SceneLoad unload timing.
        var _gAchaWindow = Instantiate(
            AssetBundleManager.LoadResource("ui_gacha", AssetBundleManager.UnloadTiming.SceneLoad),
            new Vector3(9999f, 9999f, 9999f),
            Quaternion.identity
        ) as GameObject;

        var _gAchaWindow_CS = _gAchaWindow.GetComponent<GachaWindow>();

        // This loop body runs exactly once because it ends in break. Init therefore runs once,
        // right after instantiation and before the window is returned.
        while (true)
        {
            _gAchaWindow_CS.Init(res, in_gachaInfos, gachaId, title);
            break;
        }

        return _gAchaWindow_CS;
    }

    /// <summary>
    /// 変数初期化処理
    /// </summary>
    private void Init(Action<GameConstants.WindowResult> res, GachaInfo[] in_gachaInfos, int? gachaId, string title)
    {
        // Init only stores the callback, the gacha list and the initial ID, and sets the title.
        // Bars are built separately by InfoUpdate, which reads these fields.
        m_Result = res;

        while (true)
        {
            m_GachaInfos = in_gachaInfos;
            m_InitSelectGachaID = gachaId;
            break;
        }

        while (true)
        {
            m_TitleLabel.text = title;

            break;
        }

    }

    protected override void Awake()
    {
        // Each while(true) block here ends in break, so the three blocks run once each, in order,
        // and SetFocus comes last.
        while (true)
        {
            base.Awake();
            m_AtlasList = new List<UIAtlas>();
            m_BarList = new List<GachaItemBar>();
            m_ImageList = new List<UISprite>();

            m_LoadFailedLabel.enabled = false;

            break;
        }

        while (true)
        {
            var _gachaBack = transform.Find("GachaBack").gameObject;
            // Ban levels of 2 or more deactivate the GachaBack child.
            if (NON_BUY_BANLV <= NetManager.inst.banLv)
            {
                _gachaBack.SetActive(false);
            }

            m_CoinBuyButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)2625);
            m_CoinTextLabel.text = StringTable.GetStringTable((StringTable.TableData)2623);
            m_TicketTextLabel.text = StringTable.GetStringTable((StringTable.TableData)2607);
            m_TryOnButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)2626);
            m_LineUpButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)2628);
            m_LineUpButtonObj.transform.Find("UBase").GetComponent<UILabel>().text = StringTable.GetStringTable((StringTable.TableData)2628);
            m_LoadFailedLabel.text = StringTable.GetStringTable((StringTable.TableData)2594);

            // These labels start empty. The title is filled by Init or SetTitle, and the coin and
            // ticket counts are filled elsewhere.
            m_TicketLabel.text = string.Empty;
            m_CoinLabel.text = string.Empty;
            m_TitleLabel.text = string.Empty;

            // The collider starts disabled but is sized to the current screen width and height, so
            // once enabled it covers the whole screen. Screen size is read only here, so a later
            // resolution change leaves the old size in place.
            m_NoButtonCollision.enabled = false;
            m_NoButtonCollision.size = new Vector3(Screen.width, Screen.height, 0f);

            m_BarPrefab = (GameObject)Resources.Load(GameConstants.PRODUCT_ASSET_SCROLL_BAR_PATH);
            break;
        }

        while (true)
        {
            // The scrollbar stays hidden until SetScrollBar decides from the entry count.
            m_ScrollBarPanel.ScrollBar.gameObject.SetActive(false);

            // Every bar click lands here. Objects without a GachaItemBar are ignored; any other
            // bar is selected without scrolling.
            m_ScrollBarPanel.BarClickFunc =
                (GameObject bar) =>
                {
                    GachaItemBar _bar = bar.GetComponent<GachaItemBar>();
                    if (_bar != null)
                    {
                        SelectExec(_bar);
                    }
                };

            // Each call adds a new UiComponentControl linking the button back to this panel, so
            // this setup must run only once per instance or the components would pile up.
            m_TryOnButtonObj.AddComponent<UiComponentControl>().panelControll = this;
            m_SexChangeButtonObj.AddComponent<UiComponentControl>().panelControll = this;
            m_CharaChangeButtonObj.AddComponent<UiComponentControl>().panelControll = this;
            m_AvatarChangeButtonObj.AddComponent<UiComponentControl>().panelControll = this;
            transform.Find("FrameNickName").gameObject.AddComponent<UiComponentControl>().panelControll = this;

            m_AvatarItemSetList = new List<AvatarItemSet>();
            m_AvatarItemSetCheckDataList = new List<AvatarItemSetCheckData>();

            break;
        }
        SetFocus();

    }


    /// <summary>
    /// 詳細パネルの位置とクリップ範囲を表示モードに合わせて初期化する
    /// </summary>
    private void DescPanelInit()
    {
        // The position is reset to the same default in every mode, while the clip range depends on
        // m_NowWindowMode. The mode must therefore be set before this is called. The clip range is
        // skipped when the draggable panel has no UIPanel.
        var _detailPanelTrans = m_LineUpDetailDraggablePanel.transform;
        _detailPanelTrans.localPosition = DEFAULT_DETAIL_PANEL_POS;

        if (m_LineUpDetailDraggablePanel.panel != null)
        {
            m_LineUpDetailDraggablePanel.panel.clipRange =
                (m_NowWindowMode == WindowMode.LineUp) ? DEFAULT_LINEUP_PANEL_CLIPRANGE : DEFAULT_DETAIL_PANEL_CLIPRANGE;
        }
    }

    void SetScrollBar(int count)
    {
        while (true)
        {
            // For example, 8 entries put every bar in scroll mode and show the scrollbar, while 6
            // entries hide the scrollbar and leave the bars as they are.
            if (count > WINDOW_BAR_MAX)
            {
                for (int i = 0; i < m_BarList.Count; i++)
                {
                    m_BarList[i].ScrollBarMode();
                }
                m_ScrollBarPanel.ScrollBar.gameObject.SetActive(true);
                break;
            }
            m_ScrollBarPanel.ScrollBar.gameObject.SetActive(false);
            break;
        }

    }

    /// <summary>
    /// バーのフレームセット処理
    /// </summary>
    private void InfoUpdate()
    {

        // With an empty list, an OK dialog appears, and closing it reports result 0 and destroys
        // the window. The return keeps any bars from being built.
        if (m_GachaInfos.Length <= 0)
        {
            OkWindowExec.Create((bool res) =>
            {
                m_Result((GameConstants.WindowResult)0);
                Destroy(gameObject);
            }, StringTable.SystemUI38, StringTable.SystemUI1, true, false);
            return;
        }

        // Old bars are destroyed first, so calling InfoUpdate again replaces the list instead of
        // appending to it.
        DeleteBar();
        GachaItemBar _selectBar = null;
        for (int i = 0; i < m_GachaInfos.Length; i++)
        {
            // Null entries and gacha_id values of zero or below get no bar, so m_BarList can be
            // shorter than m_GachaInfos.
            if (m_GachaInfos[i] == null)
            {
                continue;
            }

            if (m_GachaInfos[i].gacha_id <= 0)
            {
                continue;
            }

            GameObject _obj = CommonApiBase.CreateUi(m_ScrollBarPanel.BarRoot.gameObject, m_BarPrefab, true);

            if (_obj != null)
            {
                // A category_no of 2 gets the present icon, and every other category gets the
                // line-up icon.
                string _iconName = "";
                // ガチャアイコンの種類取得
                if (m_GachaInfos[i].category_no == 2)
                {
                    _iconName = GameConstants.TEX_NAME_GACHA_PRESENT;
                }
                else
                {
                    _iconName = GameConstants.TEX_NAME_GACHA_LINEUP;
                }

                GachaItemBar _bar = _obj.GetComponent<GachaItemBar>();
                _bar._GachaInfo = m_GachaInfos[i];
                _bar.IconName = _iconName;

                UIDragPanelContents _contents = _obj.AddComponent<UIDragPanelContents>();
                _contents.draggablePanel = m_ScrollBarPanel.draggablePanel;
                _obj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

                m_BarList.Add(_bar);

                m_ScrollBarPanel.AddBar(_obj);

                // This remembers the bar whose gacha_id matches the current selection, so a
                // rebuild keeps the same gacha selected.
                if (m_SelectGachaInfo != null && m_SelectGachaInfo.gacha_id == m_GachaInfos[i].gacha_id)
                {
                    _selectBar = _bar;
                }
            }
        }

        m_ScrollBarPanel.BarRoot.Reposition();
        // The count passed here is the array length, not the number of bars built. For example, 7
        // entries with one null give 6 bars, yet the scrollbar is shown.
        SetScrollBar(m_GachaInfos.Length);

        // Selection order is the initial ID with scrolling, then the previously selected gacha,
        // then the first bar, and otherwise the selection is cleared. If the initial ID matches no
        // bar, nothing is selected and m_SelectGachaInfo keeps its old value.
        if (m_InitSelectGachaID != null)
        {
            for (int i = 0; i < m_BarList.Count; i++)
            {
                GachaItemBar _barList = m_BarList[i];
                GachaInfo _gachaInfo = _barList._GachaInfo;
                if (_gachaInfo.gacha_id == m_InitSelectGachaID.Value)
                {
                    SelectExec(_barList, true);
                    break;
                }
            }
        }
        else
        {
            if (_selectBar != null)
            {
                SelectExec(_selectBar);
            }
            else if (m_BarList.Count > 0)
            {
                SelectExec(m_BarList[0]);
            }
            else
            {
                m_SelectGachaInfo = null;

            }
        }
    }

    /// <summary>
    /// 表示中のバーを全て破棄する
    /// </summary>
    private void DeleteBar()
    {
        // The list may still be null if Awake has not run. Each bar's GameObject is destroyed
        // before the list is emptied, so no entries point at destroyed objects.
        if (m_BarList != null)
        {
            for (int i = 0; i < m_BarList.Count; i++)
            {
                Destroy(m_BarList[i].gameObject);
            }
            m_BarList.Clear();
        }
    }

    /// <summary>
    /// バーを選択する
    /// </summary>
    /// <param name="bar">選択するアイテムバー</param>
    /// <returns>Coroutine</returns>
    private Coroutine SelectExec(GachaItemBar bar)
    {
        // This starts ExecInAnime on this MonoBehaviour without scrolling. Unity stops the
        // coroutine if this object is disabled or destroyed, and callers may yield on the returned
        // Coroutine.
        return StartCoroutine(ExecInAnime(bar, false));
    }
    /// <summary>
    /// バーを選択する
    /// </summary>
    /// <param name="bar">選択するアイテムバー</param>
    /// <param name="isSetScroll">選択時にスクロールさせるかどうかのフラグ</param>
    /// <returns>Coroutine</returns>
    private Coroutine SelectExec(GachaItemBar bar, bool isSetScroll)
    {
        // InfoUpdate passes isSetScroll as true only when applying the initial gacha ID.
        return StartCoroutine(ExecInAnime(bar, isSetScroll));
    }
}
