using UnityEngine;
using UnityEngine.EventSystems;

public class WebViewWindow : MonoBehaviour
{
    WebViewObject m_webViewObject;
    [SerializeField]
    Vector2 m_pos = Vector3.zero;
    [SerializeField]
    Vector2 m_size = new Vector2(1f, 1f);
	[SerializeField]
	bool m_isSizeParCtrl = true;
	[SerializeField]
	bool m_isPosParCtrl = true;
    [SerializeField]
    bool m_isOpenStart;
    bool m_isShow;
    [SerializeField]
    bool m_isPriorityUI = true;
    bool m_isLoaded;
    bool m_lastPriorityUI;
    [SerializeField]
    string m_URL = string.Empty;

    System.Action<string> m_onLoadedFunc;

	public WebViewObject WebViewObject { get { return m_webViewObject; } }

	// Margin Parameter
	public Vector2 Pos { get { return m_pos; } set { SetPos(value); } }
	public Vector2 Size { get { return m_size; } set { SetSize(value); } }
	public bool IsSizeParCtrl { 
		get { return m_isSizeParCtrl; }
		set {
			m_isSizeParCtrl = value;
			SetSize(m_size);
		}
	}
	public bool IsPosParCtrl { 
		get { return m_isPosParCtrl; }
		set {
			m_isPosParCtrl = value;
			SetPos(m_pos);
		}
	}

	// URL
	public string URL { get { return m_URL; } set { ChangeURL(value); } }

	public virtual bool showLodingIndicator { get; set; }

    public bool IsShow { get { return m_isShow; } set { Show(value); } }
    public bool IsOpenStart { get { return m_isOpenStart; } set { m_isOpenStart = value; } }
    public bool IsPriorityUI { get { return m_isPriorityUI; } set { m_isPriorityUI = value; } }

	void Start()
    {
        if (m_isOpenStart) { OpenWebView(m_URL); }
	}

    void OnDestroy()
    {
        CommonUtilBase.DeleteConnectDialog();
        CloseWebView();
    }

    // ページ読み込み開始時
    public virtual event System.Action<string> onPageStarted;
    public void OnPageStarted(string url)
    {
        if (onPageStarted != null) { onPageStarted(url); }

        if (m_webViewObject) { m_webViewObject.SetVisibility(false); }
        m_isLoaded = false;

        if (showLodingIndicator) { CommonUtilBase.CreateConnectDialog(); }
    }

    // ページ読み込み完了時
    public void OnPageFinished(string url)
    {
        if (showLodingIndicator) { CommonUtilBase.DeleteConnectDialog(); }

        m_isLoaded = true;
        m_URL = url;

        if (m_onLoadedFunc != null) { m_onLoadedFunc(url); }
        Show(m_isShow);
    }

    // ロード時エラー発生時
    public void OnReceivedError()
    {
        if (showLodingIndicator) { CommonUtilBase.DeleteConnectDialog(); }

        m_isLoaded = true;
        Show(m_isShow);
    }

    public void SetOnLoadedFunc(System.Action<string> onLoadedFunc)
    {
        m_onLoadedFunc = onLoadedFunc;
    }

    public void CreateWebView()
    {
        if (m_webViewObject == null)
        {
            m_webViewObject = (new GameObject(Module.gwp<string>(191879937u))).AddComponent<WebViewObject>();
            m_webViewObject.transform.parent = transform;

#if UNITY_IPHONE
            if (Application.platform == RuntimePlatform.OSXEditor) { m_webViewObject.EvaluateJS(Module.gwn<string>(2182799014u)); }
            else if (Application.platform == RuntimePlatform.WindowsEditor) { m_webViewObject.EvaluateJS(Module.gwl<string>(2372392636u)); }
#endif

            // WebViewでのエラーメッセージをGUIログに反映　※任意
            m_webViewObject.Init(
                msg =>
                {
                    if (GameSystemBase.EnableDebugLog) { CommonUtilBase.WriteGUIlog(Module.gwn<string>(932807835u) + (null == msg ? Module.gwl<string>(1318999325u) : msg.ToString())); }

                    // ロード時エラー発生でURLが変な値になるため、Webview非表示にする。(URL不変更で読み込みに失敗したらWebview非表示で終わるバグ修正)
                    OnReceivedError();
                },
                url => { OnPageStarted(url); },
                url => { OnPageFinished(url); });
        }
    }

    public void OpenWebView(string url)
    {
        CreateWebView();
        if (showLodingIndicator) { CommonUtilBase.CreateConnectDialog(); }

        if (string.IsNullOrEmpty(url) == false) { URL = url; }
        Show(true);
        SetPos(m_pos);
        SetSize(m_size);
        URL = m_URL;
    }

    public void OpenWebView()
    {
        OpenWebView(null);
    }

    public void CloseWebView()
    {
		m_isShow = false;

        if (m_webViewObject != null)
		{
			m_webViewObject.SetVisibility(false);
			Destroy(m_webViewObject.gameObject);
			m_webViewObject = null;
		}
	}

    public void ChangeURL(string url)
    {
        m_URL = url;

        if (m_webViewObject != null && m_URL != null)
        {
            m_isLoaded = false;
            m_webViewObject.LoadURL(m_URL);
        }
    }

    public void Show(bool isShow)
    {
        m_isShow = isShow;

        if (m_webViewObject != null)
        {
            bool isActive = (m_isShow && m_isLoaded);
            m_webViewObject.SetVisibility(isActive);
        }
    }

    public void SetLoadedFunc(System.Action<string> func)
    {
        m_onLoadedFunc = func;
    }

    public void SetSize(Vector2 size)
    {
		m_size = size;

		if (m_webViewObject != null)
		{
			var margin = GetMargins();
			m_webViewObject.SetMargins(margin.left, margin.top, margin.right, margin.bottom);
		}
	}

	public void SetPos(Vector2 pos)
	{
		m_pos = pos;

		var margin = GetMargins();
		if (m_webViewObject != null) { m_webViewObject.SetMargins(margin.left, margin.top, margin.right, margin.bottom); }
	}

	public void SetMargins(float left, float top, float right, float bottom)
    {
		if (m_isSizeParCtrl)
		{
			m_size.x = 1 - (left + right) / ScreenResolution.GetScreenWidthForWebView();
			m_size.y = 1 - (top + bottom) / ScreenResolution.GetScreenHeightForWebView();
		}
		else
		{
			m_size.x = ScreenResolution.GetScreenWidthForWebView() - (left + right);
			m_size.y = ScreenResolution.GetScreenHeightForWebView() - (top + bottom);
		}

		m_pos.x = left - right;
		m_pos.y = bottom - top;
		if (m_isPosParCtrl)
		{
			m_pos.x = m_pos.x / ScreenResolution.GetScreenWidthForWebView();
			m_pos.y = m_pos.y / ScreenResolution.GetScreenHeightForWebView();
		}

		var margin = GetMargins();
		if (m_webViewObject != null) { m_webViewObject.SetMargins(margin.left, margin.top, margin.right, margin.bottom); }
    }

    public void SetMargins(RectOffset margins)
    {
        SetMargins(margins.left, margins.top, margins.right, margins.bottom);
    }

    public RectOffset GetMargins()
    {
		float left = 0f;
		float right = 0f;
		float top = 0f;
		float bottom = 0f;

		// Size
		if (m_isSizeParCtrl) {
			left = ScreenResolution.GetScreenWidthForWebView () * (1f - m_size.x) * 0.5f;
			right = ScreenResolution.GetScreenWidthForWebView () * (1f - m_size.x) * 0.5f;
			bottom = ScreenResolution.GetScreenHeightForWebView () * (1f - m_size.y) * 0.5f;
			top = ScreenResolution.GetScreenHeightForWebView () * (1f - m_size.y) * 0.5f;
		} else {
			left = (ScreenResolution.GetScreenWidthForWebView () - m_size.x) * 0.5f;
			right = (ScreenResolution.GetScreenWidthForWebView () - m_size.x) * 0.5f;
			bottom = (ScreenResolution.GetScreenHeightForWebView () - m_size.y) * 0.5f;
			top = (ScreenResolution.GetScreenHeightForWebView () - m_size.y) * 0.5f;
		}

		// Pos
		if (m_isPosParCtrl) {
			left += ScreenResolution.GetScreenWidthForWebView () * m_pos.x * 0.5f;
			right -= ScreenResolution.GetScreenWidthForWebView () * m_pos.x * 0.5f;
			bottom += ScreenResolution.GetScreenHeightForWebView () * m_pos.y * 0.5f;
			top -= ScreenResolution.GetScreenHeightForWebView () * m_pos.y * 0.5f;
		} else {
			left += m_pos.x * 0.5f;
			right -= m_pos.x * 0.5f;
			bottom += m_pos.y * 0.5f;
			top -= m_pos.y * 0.5f;
		}

		return new RectOffset((int)left, (int)right, (int)top, (int)bottom);
    }

    void ChangeSizeParCtrl(bool isSizeParCtrl)
    {
        if (m_isSizeParCtrl != isSizeParCtrl)
        {
			m_isSizeParCtrl = isSizeParCtrl;
			if (m_isSizeParCtrl)
			{
				m_size.x = m_size.x / ScreenResolution.GetScreenWidthForWebView();
				m_size.y = m_size.y / ScreenResolution.GetScreenHeightForWebView();
			}
			else
			{
				m_size.x = m_size.x * ScreenResolution.GetScreenWidthForWebView();
				m_size.y = m_size.y * ScreenResolution.GetScreenHeightForWebView();
			}
			SetSize(m_size);
        }
    }

	public void ChangePosParCtrl(bool isPosParCtrl)
	{
		if (m_isPosParCtrl != isPosParCtrl)
		{
			m_isPosParCtrl = isPosParCtrl;
			if (m_isPosParCtrl)
			{
				m_pos.x = m_pos.x / ScreenResolution.GetScreenWidthForWebView();
				m_pos.y = m_pos.y / ScreenResolution.GetScreenHeightForWebView();
			}
			else
			{
				m_pos.x = m_pos.x * ScreenResolution.GetScreenWidthForWebView();
				m_pos.y = m_pos.y * ScreenResolution.GetScreenHeightForWebView();
			}
			SetPos(m_pos);
		}
	}

    public void PostURL(string url, string dataString)
    {
        if (m_webViewObject != null) { m_webViewObject.PostURL(url, dataString); }
    }

    public void PostURL(string dataString)
    {
        PostURL(m_URL, dataString);
    }

    public void GetURL(string url)
    {
        if (m_webViewObject != null) { m_webViewObject.LoadURL(url); }
    }

    public void GoBackPage()
    {
        if (m_webViewObject != null) { m_webViewObject.GoBackPage(); }
    }

    public void GoForwardPage()
    {
        if (m_webViewObject != null) { m_webViewObject.GoForwardPage(); }
    }

    public void ReloadPage()
    {
        if (m_webViewObject != null) { m_webViewObject.ReloadPage(); }
    }

    public bool CanGoBackPage()
    {
        if (m_webViewObject != null) { return m_webViewObject.CanGoBackPage(); }
        return false;
    }

    public bool CanGoForwardPage()
    {
        if (m_webViewObject != null) { return m_webViewObject.CanGoForwardPage(); }
        return false;
    }

    private void Update()
    {
        UpdatePriorityUI();
    }

    private void UpdatePriorityUI()
    {
        if (m_isPriorityUI == false) { return; }
        Ray ray = new Ray(transform.position, Vector3.back);
        bool isPriorityUI = Physics.Raycast(transform.position, Vector3.back, 1000f);

        if (m_lastPriorityUI != isPriorityUI)
        {
            m_lastPriorityUI = isPriorityUI;

            if (isPriorityUI)
            {
                if (m_webViewObject != null) { m_webViewObject.SetVisibility(false); }
            }
            else
            {
                Show(m_isShow);
            }
        }
    }

    public void SetTransitionStateSetFunc(System.Action<string> setGoBackFunc, System.Action<string> setGoForwardFunc)
    {
        m_webViewObject.onSetGoBackFunc = setGoBackFunc;
        m_webViewObject.onSetGoForwardFunc = setGoForwardFunc;
    }
}
