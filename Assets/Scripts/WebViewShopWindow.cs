/*
 * Hosts a WebViewWindow inside a modal panel made of a background, a frame and close, back and
 * forward buttons, and keeps those buttons in step with the pages being loaded. The static
 * factories instantiate a prefab, place it at a depth scaled by its own lossy scale, make it modal
 * and then start loading by GET, POST or the login POST. Awake sets the button labels, fits the
 * web view to the frame, registers OnLoaded and builds the URL table from global resources.
 * OnLoaded then matches each loaded URL against that table to set the back button. Close clicks,
 * the back key and the pad Cancel button all either go back a page or close, and they destroy the
 * whole object when m_isCloseDestroy is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ショップ画面用WebView表示ウィンドウクラス.
/// </summary>
public class WebViewShopWindow : UiPanelControl
{
    /// <summary>
    /// Awake reads the WebViewWindow from this object without a null check, so it must be assigned
    /// in the prefab.
    /// </summary>
    [SerializeField] private GameObject     m_webViewWindowObject;  ///< WebViewウィンドウオブジェクト.
    private WebViewWindow                   m_webViewWindow;        ///< WebViewウィンドウ.
    [SerializeField] private GameObject     m_backGroundObject;     ///< 背景オブジェクト.
    [SerializeField] private GameObject     m_frameObject;          ///< フレームオブジェクト.
    [SerializeField] private GameObject     m_closeButtonObject;    ///< クローズボタンオブジェクト.
    [SerializeField] private GameObject     m_backButtonObject;     ///< 戻るボタンオブジェクト.
    [SerializeField] private GameObject     m_forwardButtonObject;  ///< 進むボタンオブジェクト.
    [SerializeField] private UILabel        m_TitleLabel;           ///< タイトルラベル.
    /// <summary>
    /// Serialized starting value. OnChildClick, Update and OnBackKey read it to choose between
    /// going back and closing, and IsShow reads it to decide whether the back button follows
    /// visibility.
    /// </summary>
    [SerializeField] private bool           m_isBackEnabled;        ///< 戻れるか.
    [SerializeField] private bool           m_isForwardEnabled;     ///< 進めるか.
    private bool                            m_isShow;               ///< 表示中か.
    /// <summary>
    /// When true, every close path (close click, CloseWebView, Cancel, back key) destroys this game
    /// object right after the web view is closed.
    /// </summary>
    [SerializeField] private bool           m_isCloseDestroy  = true; ///< 閉じるボタンで削除するか

    /// <summary>
    /// Filled in Awake with one entry per webViewUrlData element. OnLoaded scans every entry, so
    /// when a URL appears more than once, the last matching entry decides the back state.
    /// </summary>
    private List<FlagURL> m_flagURLs = new List<FlagURL>();
    private UIFocusableComponent focusCom;
    /// <summary>
    /// Replaced with a new list on each focus_obj_list call.
    /// </summary>
    List<GameObject> focus_list;


    /// <summary>
    /// フラグURLクラス.
    /// </summary>
    private class FlagURL
    {
        /// <summary>
        /// フラグタイプ.
        /// </summary>
        public enum FlagType
        {
            BackEnable,     ///< 戻る使用可.
            BackDisable,    ///< 戻る使用不可.
            ForwardEnable,  ///< 進む使用可.
            ForwardDisable, ///< 進む使用不可.
        }

        public string m_url;    ///< URL.
        public FlagType m_flag; ///< フラグ.

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="url">URL.</param>
        /// <param name="flagType">フラグタイプ.</param>
        public FlagURL(string url, FlagType flagType)
        {
            m_url = url;
            m_flag = flagType;
        }
    }


    /// <summary>
    /// タイトル.
    /// </summary>
    public string TitleName
    {
        // Write-only. The value is silently dropped when no title label is assigned.
        set
        {
            if (m_TitleLabel != null)
            {
                m_TitleLabel.text = value;
            }
        }
    }

    /// <summary>
    /// 戻ボタン押せるか.
    /// </summary>
    public bool IsBackEnabled
    {
        get
        {
            return m_isBackEnabled;
        }

        set
        {
            // Besides storing the flag, the setter shows or hides the button object. Calls from
            // OnLoaded therefore change what is on screen, not just the flag used by key handling.
            m_isBackEnabled = value;

            //なぜか初期化で false にしても表示されたままになる現象の対処
            if (m_backButtonObject != null)
            {
                m_backButtonObject.SetActive(m_isBackEnabled);
            }
        }
    }

    /// <summary>
    /// 進むボタン押せるか.
    /// </summary>
    public bool IsForwardEnabled
    {
        get
        {
            return m_isForwardEnabled;
        }

        set
        {
            m_isForwardEnabled = value;

            //なぜか初期化で false にしても表示されたままになる現象の対処
            if (m_forwardButtonObject != null)
            {
                m_forwardButtonObject.SetActive(m_isForwardEnabled);
            }
        }
    }

    /// <summary>
    /// 表示状態設定.
    /// </summary>
    public bool IsShow
    {
        get
        {
            return m_isShow;
        }

        set
        {
            // Unlike the button setters, this setter has no null checks, so the web view,
            // background, close and frame objects must all be assigned.
            m_isShow = value;

            //WebView表示.
            m_webViewWindow.IsShow = m_isShow;
            m_backGroundObject.SetActive(m_isShow);
            m_closeButtonObject.SetActive(m_isShow);
            m_frameObject.SetActive(m_isShow);

            // Back and forward buttons follow m_isShow only while enabled. A disabled button is
            // left untouched, so hiding and then showing the panel keeps disabled buttons hidden.
            if (m_isBackEnabled == true)
            {
                m_backButtonObject.SetActive(m_isShow);
            }

            if (m_isForwardEnabled == true)
            {
                m_forwardButtonObject.SetActive(m_isShow);
            }
        }
    }

    /// <summary>
    /// WebViewWindow取得.
    /// </summary>
    /// <returns></returns>
    public WebViewWindow GetWebViewWindow()
    {
        return m_webViewWindow;
    }

    /// <summary>
    /// WebViewが開いているかどうか.
    /// </summary>
    public bool IsOpenWebView
    {
        get
        {
            // True while the WebViewWindow holds a WebViewObject. OpenInformationWebView polls
            // this to detect that the page has been closed.
            return m_webViewWindow.WebViewObject != null;
        }
    }

    /// <summary>
    /// WebViewのURL取得.
    /// </summary>
    public string URL
    {
        get
        {
            return m_webViewWindow.URL;
        }

        set
        {
            m_webViewWindow.URL = value;
        }
    }

    /// <summary>
    /// 閉じるボタンのテキスト.
    /// </summary>
    public string CloseButtonText
    {
        set
        {
            if (m_closeButtonObject != null)
            {
                // Expects a child named "Label" under the close button. Awake relies on the same
                // layout for all three buttons.
                UILabel closeLabel = m_closeButtonObject.transform.Find("Label").GetComponent<UILabel>();
                closeLabel.text = value;
            }
        }
    }

    /// <summary>
    /// WebView開き表示ウィンドウ作成.
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    public static WebViewShopWindow CreateAndOpenWebView(string url, float z)
    {
        GameObject woindow = CommonApiBase.CreateUi(GameConstants.WEB_VIEW_SHOP_WINDOW_PREFAB_NAME);
        // z is multiplied by the window's own lossy z scale. For example, z = -500 with a lossy
        // scale of 0.002 places the window at world z -1.
        woindow.transform.position = new Vector3(0.0f, 0.0f, z * woindow.transform.lossyScale.z);
        WebViewShopWindow webViewWindow = woindow.GetComponent<WebViewShopWindow>();
        webViewWindow.SetModal();
        webViewWindow.GetWebViewWindow().OpenWebView(url);
        return webViewWindow;
    }


    /// <summary>
    /// WebView開き表示ウィンドウ作成POST送信バージョン.
    /// </summary>
    /// <param name="url"></param>
    /// <param name="postParam"></param>
    /// <returns></returns>
    public static WebViewShopWindow CreateAndOpenWebView(string url, string postParam, float z)
    {
        GameObject woindow = CommonApiBase.CreateUi(GameConstants.WEB_VIEW_SHOP_WINDOW_PREFAB_NAME);
        woindow.transform.position = new Vector3(0.0f, 0.0f, z * woindow.transform.lossyScale.z);
        WebViewShopWindow webViewWindow = woindow.GetComponent<WebViewShopWindow>();
        webViewWindow.SetModal();
        // The URL is cleared and the view opened through this class's OpenWebView, which also
        // registers SetBackButtonState. The first page then comes from PostURL, whereas the GET
        // overload calls the inner OpenWebView(url) directly.
        webViewWindow.URL = null;
        webViewWindow.OpenWebView();
        webViewWindow.GetWebViewWindow().PostURL(url, postParam);
        return webViewWindow;
    }

    /// <summary>
    /// ウェブショップログイン
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    public static WebViewShopWindow LoginWebShop(string redirect_page_uri, float z)
    {
        // The POST target is scheme + WebAPIHttpHost + API path. The path switches to the
        // alternate value only when redirect_page_uri equals one of two fixed strings.
        string default_api_path = Module.gwl<string>(948011211u);
        string alternate_api_path = Module.gwm<string>(2444131808u);

        string api_path = default_api_path;
        if (redirect_page_uri == Module.gwl<string>(3213964758u) || redirect_page_uri == Module.gwn<string>(416700109u))
        {
            api_path = alternate_api_path;
        }

        string WebLoginAPISecure = Module.gwl<string>(381438036u);
        // A per-platform setting swaps the scheme prefix used in front of the host.
        if (AvabelSetting.Instance.GetDataOnPlatform().NotUseHttpsOnWebviewLogin)
        {
            WebLoginAPISecure = Module.gwm<string>(3312234247u);
        }
        string post_url = WebLoginAPISecure + GameConstants.WebAPIHttpHost + api_path;

        string url_param = WWWUtil.GetWebAPIRequestParamBase();
        // The body is the common request parameters plus the redirect parameter, with
        // redirect_page_uri appended as given and not encoded.
        url_param = url_param + Module.gwn<string>(532725647u) + redirect_page_uri;

        if (GameSystemBase.isUnderReview)
        {
            // The application version is added to the body only while GameSystemBase.isUnderReview
            // is set.
            url_param = url_param + Module.gwl<string>(675327509u) + GameSystemBase.appliVersion;
        }

        return CreateAndOpenWebView(post_url, url_param, z);
    }

    /// <summary>
    /// Movie開くWebView
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    public static WebViewShopWindow MovieWeb(string url, float z)
    {
        // Uses the movie prefab and otherwise follows the POST variant's sequence, but loads the
        // page with GetURL.
        GameObject window = CommonApiBase.CreateUi(GameConstants.MOVIE_WEB_PREFAB_NAME);
        window.transform.position = new Vector3(0.0f, 0.0f, z * window.transform.lossyScale.z);
        WebViewShopWindow webViewWindow = window.GetComponent<WebViewShopWindow>();
        webViewWindow.SetModal();
        webViewWindow.URL = null;
        webViewWindow.OpenWebView();
        webViewWindow.GetWebViewWindow().GetURL(url);
        return webViewWindow;
    }

    /// <summary>
    /// Movie開くWebViewをしない
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    public static void MovieWeb(string url)
    {
        // This overload does not create a window. It hands the URL to the system through
        // Application.OpenURL.
        Application.OpenURL(url);
    }


    /// <summary>
    /// お知らせ画面を開く処理
    /// </summary>
    /// <param name="dst">閉じたあとの処理を渡したものを</param>
    /// <returns></returns>
    public static IEnumerator OpenInformationWebView(System.Action dst)
    {
        // Opens the notice page once: after it closes, the main UI comes back and dst runs.
        while(true)
        {
            // The main UI is hidden for as long as the notice page stays open.
            UIManager.MainUIVisible = false;
            var webShopWindow = WebViewShopWindow.LoginWebShop(Module.gwl<string>(2704002105u), -500);

            //表示中のwebviewがなくなるまで待つ
            while (webShopWindow.IsOpenWebView == true)
            {
                yield return null;
            }

            // The main UI is restored only if no login is in progress, and dst runs in either
            // case.
            UIManager.MainUIVisible = !NetManager.inst.isLoginWorking;
            dst();
            yield break;
        }
    }

    /// <summary>
    /// Awake.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // Fetched before SettingPosition and SetOnLoadedFunc, both of which use m_webViewWindow.
        m_webViewWindow = m_webViewWindowObject.GetComponent<WebViewWindow>();

        {
            //戻る・進むボタンラベル
            UILabel backLabel = m_backButtonObject.transform.Find("Label").GetComponent<UILabel>();
            backLabel.text = StringTable.GetStringTable(StringTable.TableData.WEBVIEW_BACK);

            UILabel forwardLabel = m_forwardButtonObject.transform.Find("Label").GetComponent<UILabel>();
            forwardLabel.text = Module.gwn<string>(2937610192u);
        }

        //位置合わせ.
        SettingPosition();

        //閉じるボタン
        {
            UILabel closeLabel = m_closeButtonObject.transform.Find("Label").GetComponent<UILabel>();
            closeLabel.text = StringTable.GetStringTable(StringTable.TableData.WEBVIEW_CLOSE);
        }

        // Each finished page load now reruns OnLoaded, which re-evaluates the back button.
        m_webViewWindow.SetOnLoadedFunc(OnLoaded);

        string webLoginAPISecure = Module.gwl<string>(381438036u);
        if (AvabelSetting.Instance.GetDataOnPlatform().NotUseHttpsOnWebviewLogin)
        {
            webLoginAPISecure = Module.gwp<string>(2898383130u);
        }
        // Scheme plus host without an API path. Each table entry's url is appended to it, so
        // loaded URLs only match when their scheme and host are identical.
        var postUrl = webLoginAPISecure + GameConstants.WebAPIHttpHost;

        //結局のweb飛ぶURLをセットで登録.
        WebViewUrlElement[] elements = GlobalResources.GLOBAL_RESOURCES.webViewUrlData.Elements;
        for (int i = 0; i < elements.Length; i++)
        {
            WebViewUrlElement element = elements[i];
            string urlMatch = postUrl + element.url;
            // Only BackEnable and BackDisable entries are created here.
            AddFlagURL(urlMatch, element.back_btn_enable ? FlagURL.FlagType.BackEnable : FlagURL.FlagType.BackDisable);
        }

        SetFocus();
    }

    /// <summary>
    /// 戻るボタンのURLを設定
    /// </summary>
    /// <param name="state"></param>
    private void SetBackButtonState(string state)
    {
        // Any state other than the one fixed string, including null, disables the back button.
        // OpenWebView registers this method as the transition-state callback.
        IsBackEnabled = (state == Module.gwl<string>(2341154880u));
    }

    /// <summary>
    /// 進むボタンのURLを設定
    /// </summary>
    /// <param name="state"></param>
    private void SetForwardButtonState(string state)
    {
        // Uses the same comparison as SetBackButtonState, but OpenWebView passes null for the
        // forward callback, so nothing here registers this method.
        IsForwardEnabled = (state == Module.gwl<string>(2341154880u));
    }

    /// <summary>
    /// WebView開き表示.
    /// </summary>
    public void OpenWebView()
    {
        m_webViewWindow.OpenWebView();

        {
            // The forward callback is null, so page transitions drive only the back button.
            m_webViewWindow.SetTransitionStateSetFunc(SetBackButtonState, null);
        }
    }

    /// <summary>
    /// WebView閉じる.
    /// </summary>
    public void CloseWebView()
    {
        // Does the same close-and-maybe-destroy as the close button click, for callers outside the
        // panel.
        m_webViewWindow.CloseWebView();

        //閉じるボタンで破棄
        if (m_isCloseDestroy)
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// UIが押された時
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        // Dispatches on the clicked object's name. Back and forward act only while their flags are
        // enabled, and close always closes.
        string name = component.name;
        if (name == Module.gwl<string>(2304762083u))
        {
            if (m_isBackEnabled)
            {
                m_webViewWindow.GoBackPage();
            }
        }
        else if (name == Module.gwp<string>(1957040224u))
        {
            m_webViewWindow.CloseWebView();
            //閉じるボタンで破棄
            if (m_isCloseDestroy)
            {
                Destroy(this.gameObject);
            }
        }
        else if (name == Module.gwp<string>(3903647004u))
        {
            if (m_isForwardEnabled)
            {
                m_webViewWindow.GoForwardPage();
            }
        }
    }

    /// <summary>
    /// 背景とWebViewの位置合わせ.
    /// </summary>
    public void SettingPosition()
    {
        Display disp = Display.main;
        // These ratios give the fraction of the display covered by the safe area. For example, a
        // safe width of 1080 on a 1080-wide display gives 1.
        float widthRatio = Screen.safeArea.width / disp.systemWidth;
        float heightRatio = Screen.safeArea.height / disp.systemHeight;

        //フレームに合わせて背景設定.
        float frameWidthRatio = m_frameObject.transform.localScale.x / GameSystemBase.UIRootWidth;
        float frameHeightRatio = m_frameObject.transform.localScale.y / GameSystemBase.UIRootHeight;
        // Size is the frame scale as a fraction of the UI root, scaled by the safe-area ratio. For
        // example, a frame scale x of 800 with UIRootWidth 1000 and widthRatio 1 gives a width of
        // 0.8.
        float width = frameWidthRatio * widthRatio;
        float height = frameHeightRatio * heightRatio;

        // Position is the frame offset divided by half the root extent, so it runs from -1 to 1
        // around the centre. For example, a local x of 100 with a root width of 1000 and
        // widthRatio 1 gives 0.2.
        float xPosRatio = m_frameObject.transform.localPosition.x / (GameSystemBase.UIRootWidth * widthRatio * 0.5f);
        float yPosRatio = m_frameObject.transform.localPosition.y / (GameSystemBase.UIRootHeight * heightRatio * 0.5f);

        m_webViewWindow.SetSize(new Vector2(width, height));
        m_webViewWindow.SetPos(new Vector2(xPosRatio, yPosRatio));
    }

    /// <summary>
    /// モーダル設定.
    /// </summary>
    public void SetModal()
    {
        BoxCollider box = m_backGroundObject.AddComponent<BoxCollider>();
        // A collider 1.5 times the UI root size with zero depth covers past the screen edges
        // behind the panel. Each call adds another collider.
        box.size = new Vector3(GameSystemBase.UIRootWidth * 1.5f, GameSystemBase.UIRootHeight * 1.5f, 0.0f);
    }

    /// <summary>
    /// WebViewの裏に隠れてるのを直す
    /// </summary>
    /// <param name="v"></param>
    public void SetVisibilityOnWebView(bool v)
    {
        // Does nothing when no WebViewObject exists.
        if (IsOpenWebView)
        {
            GetWebViewWindow().WebViewObject.SetVisibility(v);
        }
    }


    /// <summary>
    /// フラグURL追加.
    /// </summary>
    /// <param name="url">追加URL.</param>
    /// <param name="flagType">フラグタイプ.</param>
    private void AddFlagURL(string url, FlagURL.FlagType flagType)
    {
        // Appends without checking for duplicates.
        m_flagURLs.Add(new FlagURL(url, flagType));
    }

    /// <summary>
    /// ロード終了時処理.
    /// </summary>
    /// <param name="url"></param>
    private void OnLoaded(string url)
    {
        bool isHitBackEnable = false;
        bool isHitForwardEnable = false;

        //パラメーターで遷移していきたいので、
        int parametarStartIndex = url.LastIndexOf('?');
        if (parametarStartIndex >= 0)
        {
            url = url.Substring(0, parametarStartIndex + 1);
        }
        // Both buttons are reset first, so a URL with no table entry leaves both hidden.
        IsBackEnabled = false;
        IsForwardEnabled = false;
        //遷移しているURLから判断してボタン表示を変える.
        foreach (FlagURL flagURL in m_flagURLs)
        {
            // Entries are applied in list order, so a later match overrides an earlier one.
            if (flagURL.m_url == url)
            {
                if (flagURL.m_flag == FlagURL.FlagType.BackEnable)
                {
                    IsBackEnabled = true;
                }

                if (flagURL.m_flag == FlagURL.FlagType.BackDisable)
                {
                    IsBackEnabled = false;
                }

                if (flagURL.m_flag == FlagURL.FlagType.ForwardEnable)
                {
                    isHitForwardEnable = true;
                }

                if (flagURL.m_flag == FlagURL.FlagType.ForwardDisable)
                {
                    isHitForwardEnable = false;
                }
            }
        }

        // When the web view history cannot go back, the back button is hidden even if a table
        // entry enabled it.
        if (!isHitBackEnable)
        {
            // 遷移履歴にURLがない場合
            if (!m_webViewWindow.CanGoBackPage())
            {
                // ボタンを消す
                IsBackEnabled = false;
            }
        }
    }


    /// <summary>
    /// 更新処理.
    /// </summary>
    private void Update()
    {
        // Cancel is ignored while a connecting dialog exists. Otherwise it goes back a page if
        // allowed and closes if not.
        if(PadInput.GetButtonDown(PadInput.Axes.Cancel))
        {
            if (ConnectingDialogBase.Inst != null)
                return;

            if (m_isBackEnabled)
            {
                m_webViewWindow.GoBackPage();
            }
            else
            {
                m_webViewWindow.CloseWebView();
                //閉じるボタンで破棄
                if (m_isCloseDestroy)
                {
                    Destroy(this.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Back key was pressed.
    /// </summary>
    public override void OnBackKey()
    {
        // Same decision as the Cancel handling in Update, but without the connecting-dialog check.
        if (m_isBackEnabled)
        {
            m_webViewWindow.GoBackPage();
        }
        else
        {
            m_webViewWindow.CloseWebView();
            //閉じるボタンで破棄
            if (m_isCloseDestroy)
            {
                Destroy(this.gameObject);
            }
        }
    }

    void SetFocus()
    {
        // The focus component is created only when no pad is attached.
        if (!PadController.inst.PadAttached())
        {
            // Focus order is close, back, forward. Cancel is routed to the close button, and the
            // close button is selected first.
            focusCom = UIFocusableComponent.CreateAndSetFocus(focus_obj_list().ToArray(), UIFocusableComponent.OperationMode.SIMPLE, this.gameObject);
            focusCom.SetCancelButtonChange(m_closeButtonObject);
            focusCom.SelectObjectWithCheck(m_closeButtonObject);
        }
    }

    List<GameObject> focus_obj_list()
    {
        // Each call builds a new list and replaces the field, so only the latest list is kept.
        focus_list = new List<GameObject>();

        focus_list.Add(m_closeButtonObject);
        focus_list.Add(m_backButtonObject);
        focus_list.Add(m_forwardButtonObject);

        return focus_list;
    }

}
