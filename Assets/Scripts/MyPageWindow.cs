/*
 * Runs a my-page menu panel as a state machine that advances one step per frame. OnChildClick maps
 * a clicked child button's name to an Init state. Update then steps that state through Init, Main
 * and End and back to Invalid for the course and coin web views, the shop manager, the
 * status-effect window and the mail window. While a state is active, a full-screen collider blocks
 * further clicks. Course bonuses and the coin count are fetched by coroutines at Start and again
 * after the matching web view closes. A pending unpaid billing receipt pauses the state machine
 * until it is consumed.
 */
using System.Collections;
using System;
using UnityEngine;
public class MyPageWindow : UiPanelControl
{
    /// <summary>
    /// Update steps each feature through its Init, Main and End states in order; Invalid means idle
    /// and is the only state in which clicks are accepted, and Close destroys the panel.
    /// </summary>
    private enum eSelect
    {
        Invalid = 0,
        Course_Init,
        Course_Main,
        Course_End,
        Shop_Init,
        Shop_Main,
        Shop_End,
        BuyCoin_Init,
        BuyCoin_Main,
        BuyCoin_End,
        StatusEffect_Init,
        StatusEffect_Main,
        StatusEffect_End,
        Mail_Init,
        Mail_Main,
        Mail_End,
        Close,
    }

    /// <summary>
    /// TITLE hides the status-effect and mail buttons, moves the main buttons to the title layout
    /// and reopens the title window on close; GAME_MENU shows those buttons and restores the main
    /// UI on close.
    /// </summary>
    public enum eCalledKind
    {
        TITLE,
        GAME_MENU,
    }


    [SerializeField] private GameObject m_ButtonStatusEffect = null;
    [SerializeField] private GameObject m_ButtonMail = null;

    [SerializeField] private UILabel m_MyPageTitleLabel = null;
    [SerializeField] private UILabel m_ButtonCourseLabel = null;
    [SerializeField] private UILabel m_ButtonShopLabel = null;
    [SerializeField] private UILabel m_ButtonCoinLabel = null;
    [SerializeField] private UILabel m_ButtonCloseLabel = null;

    [SerializeField] private UILabel m_ButtonMailLabel = null;
    [SerializeField] private UILabel m_ButtonStatusEffectLabel = null;

    [SerializeField] private UILabel m_CoinTitleLabel = null;
    [SerializeField] private UILabel m_CoinCountLabel = null;

    [SerializeField] private UILabel m_CourseTitleLabel = null;
    [SerializeField] private UILabel m_CourseExpTitleLabel = null;
    [SerializeField] private UILabel m_CourseExpValueLabel = null;
    [SerializeField] private UILabel m_CourseBagTitleLabel = null;
    [SerializeField] private UILabel m_CourseBagValueLabel = null;
    [SerializeField] private UILabel m_CourseWarehouseTitleLabel = null;
    [SerializeField] private UILabel m_CourseWarehouseValueLabel = null;
    [SerializeField] private UILabel m_CourseCharaTitleLabel = null;
    [SerializeField] private UILabel m_CourseCharaValueLabel = null;

    /// <summary>
    /// Full-screen blocker that is enabled while a menu state is active; Start sizes it to 1.5
    /// times the UI root so it reaches past the screen edges.
    /// </summary>
    [SerializeField] private BoxCollider m_NoButtonCollision = null;

    /// <summary>
    /// Buttons and title-layout placeholders are matched by GameObject name; in TITLE mode each
    /// button takes the local position of the placeholder with the same name.
    /// </summary>
    [SerializeField] private GameObject[] m_MainBtnList = null;
    [SerializeField] private GameObject[] m_MainBtnTransformTitle = null;

    /*----------------------------------------------------------------------------*/
    /*|                            Const Varibles                                |*/
    /*----------------------------------------------------------------------------*/
    private const string URI_COURSE_PAGE = "/payment/course/";
    /// <summary>
    /// Like the course path above, this redirect page is passed to CreateWebView, here when coin
    /// purchase is chosen.
    /// </summary>
    private const string URI_BUYCOIN_PAGE = "/payment/coin/";



    /*----------------------------------------------------------------------------*/
    /*|                            Varibles                                      |*/
    /*----------------------------------------------------------------------------*/
    private eSelect m_Select = eSelect.Invalid;
    /// <summary>
    /// At most one web view exists at a time: CreateWebView does nothing while this is set, and
    /// DeleteWebView destroys it and clears the reference.
    /// </summary>
    private WebViewShopWindow m_WebViewShopWindow = null;
    private ACShopWindowManager m_ACShopManager = null;
    /// <summary>
    /// Last fetched coin count; it stays 0 until a request succeeds, a failed request keeps the
    /// previous value, and Update writes it to the label every frame.
    /// </summary>
    private int m_Coin = 0;
    private eCalledKind m_CalledKind = eCalledKind.TITLE;
    private MyPageStatusEffectWindow m_StatusEffectWindow = null;
    /// <summary>
    /// Tweeners on the panel's own object, collected in CreateMyPageWindow before the first
    /// SetVisible call.
    /// </summary>
    private UITweener[] m_Tweens = null;
    /// <summary>
    /// Mail_Main treats this reference comparing equal to null as the mail window having closed.
    /// </summary>
    private NoticeMailMenuWindow m_MailMenuWindow = null;
    /// <summary>
    /// True while ConsumeReceiptTask runs; Update returns early, so no state advances and no second
    /// consume task starts.
    /// </summary>
    private bool isTaskingReceiptConsume = false;



    /*----------------------------------------------------------------------------*/
    /*|                            Functions                                     |*/
    /*----------------------------------------------------------------------------*/
    //---------------------------
    //! @brief Create Override
    //---------------------------
    public static MyPageWindow CreateMyPageWindow(eCalledKind _kind)
    {
        // Returns null and creates nothing unless GameSystemBase.DevelopFlag is set, so callers
        // must handle a null result.
        if(GameSystemBase.DevelopFlag == false) {
            return null;
        }
        // The fields below are set on the new component before its Start runs, so Start and Update
        // see the chosen call kind.
        GameObject opPrefab = CommonApi.CreateUi(GameConstants.UI_ROOT_PATH, "Prefabs/Common/MyPage/BN_MyPageWindow");

        MyPageWindow op = opPrefab.GetComponent<MyPageWindow>();
        op.m_CalledKind = _kind;

        //ボタン
        CommonUtil.SetActiveRecursively(op.m_ButtonStatusEffect, op.m_CalledKind == eCalledKind.GAME_MENU);
        CommonUtil.SetActiveRecursively(op.m_ButtonMail, op.m_CalledKind == eCalledKind.GAME_MENU);

        // Each main button moves to the local position of the first placeholder with the same
        // name, and a button with no match keeps its prefab position; for example, a button named
        // BN_Course takes the position of the placeholder named BN_Course.
        if (op.m_CalledKind == eCalledKind.TITLE && op.m_MainBtnList != null && op.m_MainBtnTransformTitle != null) {
            GameObject[] buttonTab;
            buttonTab = op.m_MainBtnList;
            for (int i = 0; i < buttonTab.Length; i++) {
                GameObject temp = buttonTab[i];
                GameObject[] titleTab = op.m_MainBtnTransformTitle;
                for (int j = 0; j < titleTab.Length; j++) {
                    GameObject tempTitle;
                    tempTitle = titleTab[j];
                    if (temp.name == tempTitle.name) {
                        temp.transform.localPosition = tempTitle.transform.localPosition;
                        break;
                    }
                }
            }
        }

        // Collected here so that SetVisible(true) on the next line can play the show tweens at
        // once.
        op.m_Tweens = op.GetComponents<UITweener>();
        op.SetVisible(true);

        // Billing is started together with this panel and shut down in OnDestroy.
        BillingUtil.InitBilling(CbFunc, op);

        return op;
    }


    /// <summary>
    /// Opens the shop web view at the given redirect page only when none is open, passing the fixed
    /// -500.0f argument through unchanged.
    /// </summary>
    void CreateWebView(string redirect_page_uri)
    {
        if (m_WebViewShopWindow == null) {
            m_WebViewShopWindow = WebViewShopWindow.LoginWebShop(redirect_page_uri,-500.0f);
        }
    }


    /// <summary>
    /// Clears the reference after destroying the view, so a later CreateWebView opens a fresh one;
    /// does nothing when no view exists.
    /// </summary>
    void DeleteWebView()
    {
        if (m_WebViewShopWindow != null) {
            UnityEngine.Object.Destroy(m_WebViewShopWindow.gameObject);
            m_WebViewShopWindow = null;
        }
    }

    //---------------------------
    //! @brief イニシャライズ
    //---------------------------
    protected override void Awake()
    {
        // Marks the my-page as active on NetManager; OnDestroy clears the mark.
        base.Awake();
        NetManager.inst.isMypageReading = true;
    }

    //---------------------------
    //! @brief 終了通知
    //---------------------------
    void OnDestroy()
    {
        // Tears down billing, the web view and the status-effect window, then clears the
        // NetManager mark set in Awake.
        BillingUtil.CloseBilling();
        DeleteWebView();
        if (m_StatusEffectWindow != null) {
            GameObject.Destroy(m_StatusEffectWindow.gameObject);
            m_StatusEffectWindow = null;
        }
        NetManager.inst.isMypageReading = false;
    }



    //---------------------------
    //! @brief Start
    //---------------------------
    void Start()
    {
        //タイトル
        m_MyPageTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.Mypage_Title);

        // ボタンにON_CLICKあり

        m_ButtonCourseLabel.text = StringTable.GetStringTable(StringTable.TableData.Mypage_button1);
        m_ButtonShopLabel.text = StringTable.GetStringTable(StringTable.TableData.Mypage_button2);
        m_ButtonCoinLabel.text = StringTable.GetStringTable(StringTable.TableData.Mypage_button3);
        m_ButtonCloseLabel.text = StringTable.GetStringTable(StringTable.TableData.Mypage_button5);

        m_ButtonMailLabel.text = StringTable.GetStringTable(StringTable.TableData.Mail_Title);
        m_ButtonStatusEffectLabel.text = StringTable.GetStringTable(StringTable.TableData.Mail_MyPage_Button);

        //持ちコイン
        m_CoinTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.Mypage_Coin1);
        m_CourseTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.Mypage_Course1);

        //保有コイン数を初期化
        m_CoinCountLabel.text = m_Coin.ToString();

        //コース情報
        m_CourseExpTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.Mypage_Course2);
        m_CourseBagTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.Mypage_Course3);
        m_CourseWarehouseTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.Mypage_Course4);
        m_CourseCharaTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.Mypage_Course5);

        //当たり判定サイズ登録
        m_NoButtonCollision.size = new Vector3(GameSystemBase.UIRootWidth * 1.5f, GameSystemBase.UIRootHeight * 1.5f, 1.0f);
        // The blocker sits at the panel's local z minus 1 and stays disabled until OnChildClick
        // picks a menu.
        m_NoButtonCollision.center = new Vector3(0.0f, 0.0f, base.transform.localPosition.z - 1.0f);
        m_NoButtonCollision.enabled = false;

        // Initial fetch: course bonuses first, then the coin count, each request with its own
        // connect dialog.
        StartCoroutine(RequestAll());
    }

    /// <summary>
    /// 課金途中でおかしくなってしまった場合の消費処理を行う
    /// </summary>
    IEnumerator ConsumeReceiptTask()
    {
        // Set on the coroutine's first step, which StartCoroutine runs at once, so the next Update
        // already returns early; the course and coin data are refreshed before consuming.
        isTaskingReceiptConsume = true;
        yield return this.RequestAll();

        //WebViewを一時非表示にする
        if (m_WebViewShopWindow != null) {
            m_WebViewShopWindow.SetVisibilityOnWebView(false);
        }

        // Replaces any existing touch mask with one at -510 and shows the connect dialog; the web
        // view is hidden for the same span and shown again afterwards.
        CommonUtil.RemoveUITouchMask();
        CommonUtil.CreateUITouchMask(-510);
        CommonUtil.CreateConnectDialog();

        // Waits until consumption of all pending receipts finishes before the connect dialog is
        // removed.
        yield return BillingUtil.RequestConsumeAllTask( (aaa) =>
            {
            });

        CommonUtil.DeleteConnectDialog();

        //WebViewを再表示する
        if (m_WebViewShopWindow != null) {
            m_WebViewShopWindow.SetVisibilityOnWebView(true);
        }

        // Cleared last, so on the next frame Update resumes the state machine and checks
        // ExistUnpaidReceipt again.
        isTaskingReceiptConsume = false;
    }

    //---------------------------
    //! @brief Update
    //---------------------------
    void Update()
    {

        // While consumption runs, the state machine is frozen and the coin label is not refreshed.
        if (isTaskingReceiptConsume) {
            //処理中
            return;
        }

        // A pending unpaid receipt takes priority over the menu; because the coroutine sets
        // isTaskingReceiptConsume on its first step, later frames do not start it again.
        if (BillingUtil.ExistUnpaidReceipt()) {
            StartCoroutine(ConsumeReceiptTask());
            return;
        }

        switch (m_Select)
        {
            //-----------------------------------
            // コース
            //-----------------------------------
            //コース　初期化
            case eSelect.Course_Init:
                {
                    // Hides the panel behind the web view and waits in Course_Main until the user
                    // closes the view.
                    CreateWebView(URI_COURSE_PAGE);
                    SetVisible(false);

                    m_Select = eSelect.Course_Main;
                }
                break;

            //コース　メイン
            case eSelect.Course_Main:

                // Polled each frame. Once the view reports closed, the course bonuses are fetched
                // again. That request runs as its own coroutine, so Course_End on the next frame
                // destroys the view and shows the panel without waiting for it.
                if(m_WebViewShopWindow.IsOpenWebView == false) {
                    //マイページのコース情報を再取得
                    StartCoroutine(RequestGetUserCourse());
                    m_Select = eSelect.Course_End;
                }
                break;

            //コース　おわり
            case eSelect.Course_End:
                DeleteWebView();
                SetVisible(true);
                m_Select = eSelect.Invalid;
                break;

            //-----------------------------------
            // ショップ
            //-----------------------------------
            //ショップ　初期化
            case eSelect.Shop_Init:
                {
                    // Shop_Main calls _Init(true) once on the next frame, and Shop_End drops the
                    // reference one frame later; the panel stays visible and accepts clicks again
                    // two frames after the shop starts.
                    m_Select = eSelect.Shop_Main;
                    CreateACShopManager();
                }
                break;

            //ショップ メイン
            case eSelect.Shop_Main:

                m_ACShopManager._Init(true);
                m_Select = eSelect.Shop_End;
                break;

            //ショップ終わり
            case eSelect.Shop_End:
                m_ACShopManager = null;
                m_Select = eSelect.Invalid;
                break;

            //-----------------------------------
            // コイン購入
            //-----------------------------------
            case eSelect.BuyCoin_Init:
                CreateWebView(URI_BUYCOIN_PAGE);
                SetVisible(false);
                m_Select = eSelect.BuyCoin_Main;
                break;

            case eSelect.BuyCoin_Main:
                // Same pattern as Course_Main, but it refreshes m_Coin; the label shows the new
                // value on the frame the request finishes.
                if (m_WebViewShopWindow.IsOpenWebView == false) {
                    //マイページの持ちコイン情報を再取得
                    StartCoroutine(RequestGetShopCoinCount());
                    m_Select = eSelect.BuyCoin_End;
                }
                break;

            case eSelect.BuyCoin_End:
                DeleteWebView();
                SetVisible(true);
                m_Select = eSelect.Invalid;
                break;

            //-----------------------------------
            //ステータス・メール：ステータス
            //-----------------------------------
            //ステータス　初期化
            case eSelect.StatusEffect_Init:
                {
                    // The window is kept until it reports IsEnd; StatusEffect_End then destroys it
                    // and shows this panel, and OnDestroy also destroys it if the panel is removed
                    // first.
                    GameObject statusEffectPageAsset = CommonApi.CreateUi(GameConstants.UI_ROOT_PATH, "Prefabs/Common/MyPage/BN_MyPageStatusEffectWindow");
                    m_StatusEffectWindow = statusEffectPageAsset.GetComponent<MyPageStatusEffectWindow>();
                    SetVisible(false);
                    m_Select = eSelect.StatusEffect_Main;
                }
                break;

            case eSelect.StatusEffect_Main:
                if(m_StatusEffectWindow.IsEnd) {
                    m_Select = eSelect.StatusEffect_End;
                }
                break;

            //ステータスエフェクトページを閉じた時
            case eSelect.StatusEffect_End:
                GameObject.Destroy(m_StatusEffectWindow.gameObject);
                m_StatusEffectWindow = null;
                SetVisible(true);
                m_Select = eSelect.Invalid;
                break;


            //-----------------------------------
            // メール
            //-----------------------------------
            //メール　初期化
            case eSelect.Mail_Init:
                // Closing is not reported through this callback; Mail_Main detects it instead when
                // m_MailMenuWindow compares equal to null.
                m_MailMenuWindow = NoticeMailMenuWindow.Create( (res) =>
                {
                });
                SetVisible(false);
                m_Select = eSelect.Mail_Main;
                break;

            case eSelect.Mail_Main:
                if (m_MailMenuWindow == null) {
                    // When the mail window closes the main UI is hidden, and Mail_End shows this
                    // panel again one frame later.
                    UIManager.MainUIVisible = false;
                    m_Select = eSelect.Mail_End;
                }
                break;

            //メールメニューページを閉じた時
            case eSelect.Mail_End:
                SetVisible(true);
                m_Select = eSelect.Invalid;
                break;

            //-----------------------------------
            // 共通
            //-----------------------------------
            //マイページウインドウを閉じます
            case eSelect.Close:
                // TITLE returns to the title window if one still exists, and GAME_MENU restores
                // the main UI; DestroyImmediate then removes the panel at once, which runs
                // OnDestroy right away.
                if (m_CalledKind == eCalledKind.TITLE) {
                    //タイトルでの呼出しであれば、
                    if (TitleWindowExec.m_instance != null) {
                        //TitleWindowへもどる。
                        TitleWindowExec.m_instance.OpenClose(true);
                    }
                } else {
                    //CLOSEとなるとき、同画面終わるときにUI表示。
                    UIManager.MainUIVisible = true;
                }
                UnityEngine.Object.DestroyImmediate(gameObject);
                break;

            default:
                break;
        }

        // Whenever the machine is idle the blocker is disabled, including on the frame an End
        // state returns to Invalid, so the buttons take clicks again.
        if (m_Select == eSelect.Invalid) {
            SetNoButtonFlag(false);
        }

        // Written every frame so that a count fetched by RequestGetShopCoinCount appears without
        // further calls.
        m_CoinCountLabel.text = m_Coin.ToString();
    }

    //---------------------------
    //! @brief 子供だったボタンが選択されたら、ここが呼ばれる
    //---------------------------
    public override void OnChildClick(GameObject _component)
    {
        //メニュー選択中は処理しない
        if (m_Select != eSelect.Invalid) {
            // Ignores clicks while any menu state is active, so only one child feature runs at a
            // time.
            return;
        }

        // Buttons are identified by GameObject name, and an unknown name leaves m_Select at
        // Invalid with the blocker off; BN_Mail_Blank opens the status-effect window and
        // BN_Mailbox opens the mail window.
        string clickName = _component.name;

        if ( clickName == "BN_Course") { //コース
            m_Select = eSelect.Course_Init;
        }

        if (clickName == "BN_NewsShop_Blank") { //ショップ
            m_Select = eSelect.Shop_Init;
        }

        if (clickName == "BN_DaikouFor_Blank") { //コイン購入
            m_Select = eSelect.BuyCoin_Init;
        }

        if (clickName == "BN_Close_Blank") { //とじる
            m_Select = eSelect.Close;
        }

        if (clickName == "BN_Mail_Blank") { //ステータス
            m_Select = eSelect.StatusEffect_Init;
        }

        if (clickName == "BN_Mailbox") { //メールボックス
            m_Select = eSelect.Mail_Init;
        }

        // Enables the full-screen blocker until Update returns the state to Invalid.
        if (m_Select != eSelect.Invalid) {
            SetNoButtonFlag(true);
        }

    }

    private void CreateACShopManager()
    {
        // Loads the manager prefab from Resources, instantiates it and gives it a back-reference
        // to this panel.
        UnityEngine.Object prefab = Resources.Load("Prefabs/ACShop/ACShopWindowManager");
        GameObject node = (GameObject)GameObject.Instantiate(prefab);
        m_ACShopManager = node.GetComponent<ACShopWindowManager>();
        m_ACShopManager.MyPageWindow = this;
    }

    private void SetNoButtonFlag(bool _enable)
    {
        m_NoButtonCollision.enabled = _enable;
    }



    IEnumerator RequestGetUserCourse()
    {
        CommonUtil.CreateConnectDialog();
        MyPageCourseInfo info = new MyPageCourseInfo();
        yield return MyPageCourseInfo.Request(info, this);

        // Both totals start at 0 and are shown even when the request fails, so an error displays 0
        // for each.
        int tempLocalExp = 0;
        int tempLocalBag = 0;

        // Each active course flag adds the same amount to both totals; for example, Normal300 and
        // Normal500 both active give 10 + 20 = 30 for the exp and the bag value alike.
        if (info.IsRequestError == false) {
            if (info.IsCourseType_Normal300 == true) {
                tempLocalExp = tempLocalExp + 10;
                tempLocalBag = tempLocalBag + 10;
            }

            if (info.IsCourseType_Normal350 == true) {
                tempLocalExp = tempLocalExp + 10;
                tempLocalBag = tempLocalBag + 10;
            }

            if (info.IsCourseType_Normal500 == true) {
                tempLocalExp = tempLocalExp + 20;
                tempLocalBag = tempLocalBag + 20;
            }

            if (info.IsCourseType_Normal700 == true) {
                tempLocalExp = tempLocalExp + 30;
                tempLocalBag = tempLocalBag + 30;
            }
        }

        //経験値増加度
        m_CourseExpValueLabel.text = Module.gwm<string>(1698259767u) + tempLocalExp + Module.gwm<string>(860391354u);

        //預かり所ボード増加ボタン
        m_CourseBagValueLabel.text = tempLocalBag + Module.gwp<string>(348776086u);

        // The dialog is removed after the labels are set, whether or not the request failed.
        CommonUtil.DeleteConnectDialog();
    }

    IEnumerator RequestGetShopCoinCount()
    {
        CommonUtil.CreateConnectDialog();

        MyPageCoinInfo info = new MyPageCoinInfo();
        yield return MyPageCoinInfo.Request(info, this);

        // On error m_Coin keeps its previous value, which is 0 before the first success.
        if (info.IsRequestError == false) {
            m_Coin = info.Coin;
        }

        CommonUtil.DeleteConnectDialog();
    }

    IEnumerator RequestAll()
    {
        // The coin request starts only after the course request has finished.
        yield return this.RequestGetUserCourse();
        yield return this.RequestGetShopCoinCount();
    }


    public void SetVisible(bool enable)
    {
        // Plays every non-null tweener forward when enable is true and in reverse when it is
        // false.
        UITweener[] Tweens = m_Tweens;
        for (int iCounter = 0; iCounter < Tweens.Length; ++iCounter)
        {
            UITweener pTween = Tweens[iCounter];
            if (pTween == null)
                continue;

            pTween.Play(enable);

        }
    }

    static void CbFunc(bool isSuc)
    {

    }
}
