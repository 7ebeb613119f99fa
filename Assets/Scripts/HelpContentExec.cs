/*
 * Shows a help entry in an overlay panel, either as a page posted into an embedded web view or as
 * scrollable text, and fades it in and out. Create turns NGUI off, builds the panel and calls
 * SetParam, after Awake has already sized the web view to the safe area, faded the panel in and
 * wired the close button. Closing runs through CloseWebViewTask, which hides the panel, turns NGUI
 * back on, reports to the stored callback and destroys the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UGUI;

public class HelpContentExec : UGUI.UIPanel
{
	[SerializeField] private WebViewWindow _webViewWindow;
	[SerializeField] private GameObject _dispRoot;
	[SerializeField] private GameObject _frameObject;
	[SerializeField] private Text _helpText;
	[SerializeField] private Button _closeButton;
	[SerializeField] private GameObject _textScrollView;
	[SerializeField] private Scrollbar _scrollBar;

	private WebViewWindow webViewWindow { get { return this._webViewWindow; } }
	private GameObject dispRoot { get { return this._dispRoot; } }
	private GameObject frameObject { get { return this._frameObject; } }
	private Text helpText { get { return this._helpText; } }
	private Button closeButton { get { return this._closeButton; } }
	private GameObject textScrollView { get { return this._textScrollView; } }
	private Scrollbar scrollBar { get { return this._scrollBar; } }

	private Action<bool> m_closedAction;

	bool _isShow;
	public bool isShow
	{
		get { return this._isShow; }
		set
		{
			// Only a change starts a coroutine, so setting the same value twice never restarts the
			// 0.4 second fade.
			if(this._isShow != value)
			{
				this._isShow = value;
				this.StartCoroutine(this._isShow ? UIUtil.Display(this.dispRoot, 0.4f) : UIUtil.Hide(this.dispRoot, 0.4f));
			}
		}
	}

	public WebViewWindow GetWebViewWindow()
	{
		return this.webViewWindow;
	}

	public bool IsOpenWebView
	{
		get { return this.webViewWindow.WebViewObject != null; }
	}

	public string URL
	{
		get { return this.webViewWindow.URL; }
		set	{ this.webViewWindow.URL = value; }
	}

	public static HelpContentExec Create(Action<bool> res, HelpBookElement ele)
	{
		UIUtil.enableNGUI = false;
		var ui = UIUtil.CreateUI<HelpContentExec>("HelpContent/UIPanelHelpContent", UGUI.UIManager.Layer.Overlay);
		ui.SetParam(res, ele);
		return ui;
	}
	
	public static HelpContentExec MovieWeb(string url, float z)
	{
		var ui = UIUtil.CreateUI<HelpContentExec>("HelpContent/UIPanelMovie", UGUI.UIManager.Layer.Overlay);
		ui.GetWebViewWindow().OpenWebView(url);
		ui.OpenWebView();
		ui.URL = null;
		return ui;
	}
	
	public static void MovieWeb(string url)
	{
		Application.OpenURL(url);
	}

	void Awake()
	{
		this.SettingPosition();

		this.webViewWindow.SetOnLoadedFunc(this.OnLoaded);
		// _isShow starts false, so this assignment fades dispRoot in.
		this.isShow = true;
		this.RegistEvent();
		Text txt = this.closeButton.transform.Find("btn/img").GetComponent<Text>();
		txt.text = StringTable.GetStringTable(StringTable.TableData.UIDEFINES_HOME);
	}

	public void SetParam(Action<bool> action, HelpBookElement ele)
	{
		// The web view is used only when the entry prefers its URL and that URL is non-empty;
		// otherwise the text view shows contentText, and exactly one of the two objects stays
		// active.
		bool isWebView = ele.isPriorityURL && !string.IsNullOrEmpty(ele.url);
		this.webViewWindow.gameObject.SetActive(isWebView);
		this.textScrollView.SetActive(!isWebView);

		if(isWebView)
		{
			this.webViewWindow.URL = null;
			this.webViewWindow.OpenWebView();

			string path = "/php_login/openURL";
			string scheme = "{HTTPS_SCHEME}";
			// The scheme comes from the platform setting, and the entry's URL is appended to the
			// base request parameters and posted to the host's openURL path rather than loaded
			// directly.
			if(AvabelSetting.Instance.GetDataOnPlatform().NotUseHttpsOnWebviewLogin == true)
			{
				scheme = "{HTTP_SCHEME}";
			}
			string url = scheme + GameConstants.WebAPIHttpHost + path;
			var param = WWWUtil.GetWebAPIRequestParamBase();
			param = param + "{URL_PARAM}" + ele.url;

			this.webViewWindow.PostURL(url, param);
		}
		else
		{
			this.helpText.text = ele.contentText.Replace("$TELOP", "{TELOP_TEXT}");
			// Resets the scrollbar so each new text starts from the same scroll position.
			this._scrollBar.value = 1.0f;
		}

		this.m_closedAction = action;
		this.webViewWindow.IsShow = true;
	}

	public void OpenWebView()
	{
		this.webViewWindow.OpenWebView();
	}

	public void CloseWebView()
	{
		this.StartCoroutine(this.CloseWebViewTask());
	}

	IEnumerator CloseWebViewTask()
	{
		// Removing the listener first keeps further clicks from starting a second close while the
		// hide is still running.
		this.UnregistEvent();

		this.webViewWindow.CloseWebView();

		yield return UIUtil.Hide(this.dispRoot, 0.4f);

		// NGUI is re-enabled once the panel is hidden (Create turned it off while this panel is open); it
		// turns the uGUI kit, and this panel's coroutine with it, off.
		UIUtil.enableNGUI = true;

		// The callback always gets true and runs before the object is destroyed.
		if(this.m_closedAction != null)
		{
			this.m_closedAction(true);
		}
		Destroy(this.gameObject);

		yield break;
	}

	private void RegistEvent()
	{
		this.closeButton.onClick.AddListener(this.OnClickClose);
	}

	private void UnregistEvent()
	{
		this.closeButton.onClick.RemoveListener(this.OnClickClose);
	}

	private void OnClickClose()
	{
		this.CloseWebView();
	}

	public void SettingPosition()
	{
		Rect helpSafeArea = ScreenResolution.safeArea;
		
		// WebViewの拡張の割合を求める
		var canvasSize = UGUI.UIManager.instance.canvas.RectTransform().sizeDelta;
		// Ratio of device pixels to canvas units: with a 2160 wide screen and a 1080 wide canvas
		// it is 2, so canvas-sized frame values are doubled into pixels.
		float scale = ScreenResolution.DeviceScreenWidth / canvasSize.x;
		
		// 枠画像の追加サイズ
		var frameTransform = this.frameObject.RectTransform();
		var frameRect = frameTransform.rect;
		Vector2 frameExtension = frameRect.size * scale;
		Vector2 framePosition = (frameTransform.offsetMin + frameTransform.offsetMax) * scale;

		// WebView
		Vector2 helpAreaSize = helpSafeArea.center * 2.0f - new Vector2(ScreenResolution.DeviceScreenWidth, ScreenResolution.DeviceScreenHeight);
		var webViewSsize = new Vector2(
			helpSafeArea.width + frameExtension.x,
			helpSafeArea.height + frameExtension.y
		);
		var webViewPosition = new Vector2(
			helpAreaSize.x + framePosition.x,
			helpAreaSize.y + framePosition.y
		);

		this.webViewWindow.SetSize(webViewSsize);
		this.webViewWindow.SetPos(webViewPosition);
	}

	public void SetVisibilityOnWebView(bool v)
	{
		// Visibility is only passed on while a web view object exists.
		if(this.IsOpenWebView)
		{
			this.GetWebViewWindow().WebViewObject.SetVisibility(v);
		}
	}

	void OnLoaded(string url)
	{
		int index = url.LastIndexOf('/');
		if(index >= 0)
		{
			url = url.Substring(0, index + 1);
		}
	}

	public override bool OnBackKey()
	{
		// The back key is always reported as handled; the close only starts while the web view
		// window is shown.
		if(webViewWindow.IsShow == true)
		{
			this.OnClickClose();
		}
		return true;
	}
}
