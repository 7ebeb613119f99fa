/*
 * Shows a shop web page inside an in-game panel: static factories create the panel from the
 * "UI/PaidShopWebView" prefab and load a page by GET or POST, and LoginWebShop builds the login
 * POST. Awake sizes the embedded view to the safe area and builds a table of URL prefixes that say
 * whether the back button applies. It then hooks OnLoaded, which checks each loaded page's
 * directory against that table. The back and forward buttons, the Android back key and closing all
 * go through the same isBackEnabled and isForwardEnabled flags. Closing removes the listeners,
 * fades the panel and destroys it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UGUI;

namespace PaidShop
{
	public class PaidShopWebViewWindow : UGUI.UIPanel
	{
		[SerializeField] private WebViewWindow _webViewWindow;
		private WebViewWindow webViewWindow {
			get { return _webViewWindow; }
		}

		[SerializeField] private GameObject _dispRoot;
		private GameObject dispRoot	{
			get { return _dispRoot; }
		}

		[SerializeField] private GameObject _frameObject;
		private GameObject frameObject {
			get { return _frameObject; }
		}

		[SerializeField] private Button _closeButton;
		private Button closeButton {
			get { return _closeButton; }
		}

		[SerializeField] private Button _backButton;
		private Button backButton {
			get { return _backButton; }
		}

		[SerializeField] private Button _forwardButton;
		private Button forwardButton {
			get { return _forwardButton; }
		}

		private bool _isBackEnabled;
		private bool isBackEnabled {
			get { return _isBackEnabled; }
			// Fades the button only when the value changes, so setting the same value again starts
			// no coroutine.
			set {
				if(_isBackEnabled != value) {
					if(value) {
						StartCoroutine(UIUtil.Display(backButton.gameObject, 0.4f));
					} else {
						StartCoroutine(UIUtil.Hide(backButton.gameObject, 0.4f));
					}
				}
				_isBackEnabled = value;
			}
		}

		private bool _isForwardEnabled;
		private bool isForwardEnabled {
			get { return _isForwardEnabled; }
			set {
				if(_isForwardEnabled != value) {
					if(value) {
						StartCoroutine(UIUtil.Display(forwardButton.gameObject, 0.4f));
					} else {
						StartCoroutine(UIUtil.Hide(forwardButton.gameObject, 0.4f));
					}
				}
				_isForwardEnabled = value;
			}
		}

		/// <summary>
		/// Built once in Awake, in the order of the webViewUrlData elements; OnLoaded uses the
		/// first exact match.
		/// </summary>
		private List<FlagURL> m_flagURLs = new List<FlagURL>();
		private class FlagURL
		{
			public string m_url;
			public enum FlagType
			{
				BackEnable,
				BackDisable,
				ForwardEnable,
				ForwardDisable,
			}
			public FlagType m_flag;

			public FlagURL(string url, FlagType flagType)
			{
				m_url = url;
				m_flag = flagType;
			}
		}

        private bool _isShow;
		public bool isShow
		{
			get{ return _isShow; }
			set{
				if(_isShow != value){
					if(value){
						StartCoroutine(UIUtil.Display(dispRoot, 0.4f));
					}else{
						StartCoroutine(UIUtil.Hide(dispRoot, 0.4f));
					}
				}
				_isShow = value;
			}
		}

		public WebViewWindow GetWebViewWindow()
		{
			return this.webViewWindow;
		}

		public bool IsOpenWebView { get{ return (this.webViewWindow.WebViewObject != null); } }

		public string URL {
			get{ return this.webViewWindow.URL; }
			set{ this.webViewWindow.URL = value; }
		}

		public static PaidShopWebViewWindow CreateAndOpenWebView(string url)
		{
			var instance = UIUtil.CreateUI<PaidShopWebViewWindow>("UI/PaidShopWebView", UGUI.UIManager.Layer.System);
			instance.GetWebViewWindow().OpenWebView(url);
			return instance;
		}

		public static PaidShopWebViewWindow CreateAndOpenWebView(string url, string postParam)
		{
			var instance = UIUtil.CreateUI<PaidShopWebViewWindow>("UI/PaidShopWebView", UGUI.UIManager.Layer.System);
			// The URL is cleared before opening, and the page is then requested through PostURL
			// with the form data instead of OpenWebView(url).
			instance.URL = null;
			instance.OpenWebView();
			instance.GetWebViewWindow().PostURL(url, postParam);
			return instance;
		}

		public static PaidShopWebViewWindow LoginWebShop(string redirect_page_uri)
		{
			string dst, _fixed_uri, _return_uri;

			string page_uri = "/MyPage/redirect_from_portal/";
			_return_uri = "/MyPage/show/";
			_fixed_uri = page_uri;

			// These two pages post to "/MyPage/show/"; every other value, including "none/", goes
			// to "/MyPage/redirect_from_portal/". The requested page is still sent in
			// redirect_page_uri.
			if(redirect_page_uri == "shop/point_purchase/" || redirect_page_uri == "shop/point_history/")
			{
				_fixed_uri = _return_uri;
			}

			string scheme;
			if(AvabelSetting.Instance.GetDataOnPlatform().NotUseHttpsOnWebviewLogin == true) {
				//ワイルドカードURL制限対応。当面一部プラットフォームのみhttpが必要なので、そのように対処
				scheme = "http://";
			} else {
				scheme = "https://";
			}

			dst = scheme + GameConstants.WebAPIHttpHost + _fixed_uri;

			var _postParam = WWWUtil.GetWebAPIRequestParamBase();
			_postParam += "&redirect_page_uri=" + redirect_page_uri;
			// The app version is appended only while GameSystemBase.isUnderReview is set.
			if(GameSystemBase.isUnderReview) {
				_postParam += "&vs=" + GameSystemBase.appliVersion;
			}

			return CreateAndOpenWebView(dst, _postParam);
		}

		public static PaidShopWebViewWindow MovieWeb(string url, float z)
		{
			var instance = UIUtil.CreateUI<PaidShopWebViewWindow>("UI/PaidShopWebView", UGUI.UIManager.Layer.System);
			instance.URL = null;
			instance.OpenWebView();
			instance.GetWebViewWindow().GetURL(url);
			return instance;
		}

		public static void MovieWeb(string url)
		{
			Application.OpenURL(url);
		}

		/// <summary>
		/// Hides the main UI, opens the login page with "none/", and polls once per frame until
		/// WebViewObject becomes null. It then restores the main UI and calls dst.
		/// </summary>
		public static System.Collections.IEnumerator OpenInformationWebView(System.Action dst)
		{
			UIManager.MainUIVisible = false;

			PaidShopWebViewWindow open_window = PaidShopWebViewWindow.LoginWebShop("none/");
			while(open_window.IsOpenWebView){
				yield return null;
			}

			UIManager.MainUIVisible = true;
			dst();
		}

		void Awake()
		{
			// Runs first, so the web view has its size and position before anything is loaded.
			SettingPosition();

			var closeText = closeButton.transform.Find("Text").GetComponent<Text>();
			closeText.text = StringTable.GetStringTable(StringTable.TableData.Webview_txt001);
			var ToWebShop = forwardButton.transform.Find("Text").GetComponent<Text>();
			ToWebShop.text = "WEB SHOP";

			// FlagをセットしたURLを作成

			string url = "";
			if(AvabelSetting.Instance.GetDataOnPlatform().NotUseHttpsOnWebviewLogin == true) {
				//ワイルドカードURL制限対応。当面一部プラットフォームのみhttpが必要なので、そのように対処
				url = "http://" + GameConstants.WebAPIHttpHost;
			} else {
				url = "https://" + GameConstants.WebAPIHttpHost;
			}
			var data = GlobalResources.GLOBAL_RESOURCES.webViewUrlData;

			// Each entry becomes the scheme and host plus element.url. OnLoaded compares these
			// with a directory taken from the loaded URL, so element.url must match that form
			// exactly.
			for(int i = 0; i < data.Elements.Length; i++)
			{
				WebViewUrlElement element = data.Elements[i];
				AddFlagURL(url + element.url, element.back_btn_enable ? FlagURL.FlagType.BackEnable : FlagURL.FlagType.BackDisable);
			}

			// OnLoadedを設定
			webViewWindow.SetOnLoadedFunc(OnLoaded);

			// _isShow starts false, so this fades dispRoot in over 0.4 seconds.
			isShow = true;

			var backText = backButton.transform.Find("Text").GetComponent<Text>();
			backText.text = StringTable.GetStringTable(StringTable.TableData.Webview_txt002);

			// A zero-length hide makes both buttons start hidden, which matches the false defaults
			// of their flags.
			StartCoroutine(UIUtil.Hide(forwardButton.gameObject, 0f));
			StartCoroutine(UIUtil.Hide(backButton.gameObject, 0f));
			RegistEvent();
		}

		private void SetBackButtonState(string state)
		{
			// Only the exact string "enable" turns the button on; any other value turns it off.
			isBackEnabled = (state == "enable");
		}
		private void SetForwardButtonState(string state)
		{
			isForwardEnabled = (state == "enable");
		}

		public void OpenWebView()
		{
			this.webViewWindow.OpenWebView();
			this.webViewWindow.SetTransitionStateSetFunc(SetBackButtonState, null);
		}

		public void CloseWebView()
		{
			StartCoroutine(CloseWebViewTask());
		}

		private System.Collections.IEnumerator CloseWebViewTask()
		{
			// Listeners are removed before the 0.4 second fade, so clicks during the fade cannot
			// start a second close.
			UnregistEvent();
			this.webViewWindow.CloseWebView();
			yield return UIUtil.Hide(dispRoot, 0.4f);
			Destroy(this.gameObject);
		}

		void RegistEvent()
		{
			closeButton.onClick.AddListener(OnClickClose);
			backButton.onClick.AddListener(OnClickBack);
			forwardButton.onClick.AddListener(OnClickForward);
		}

		void UnregistEvent()
		{
			closeButton.onClick.RemoveListener(OnClickClose);
			backButton.onClick.RemoveListener(OnClickBack);
			forwardButton.onClick.RemoveListener(OnClickForward);
		}

		void OnClickClose()
		{
			CloseWebView();
		}

		void OnClickBack()
		{
			if(isBackEnabled)
			{
				webViewWindow.GoBackPage();
			}
		}

		void OnClickForward()
		{
			if(isForwardEnabled)
			{
				webViewWindow.GoForwardPage();
			}
		}

		public void SettingPosition()
		{
			Rect safeArea = ScreenResolution.safeArea;
			Vector2 canvasSize = UGUI.UIManager.instance.canvas.RectTransform().sizeDelta;
			// Converts canvas units to device pixels. With a 1080-pixel-wide device and a 720-unit
			// canvas, scale is 1.5, so a frame inset of -40 units becomes -60 pixels.
			float scale = ScreenResolution.DeviceScreenWidth / canvasSize.x;

			RectTransform rect = frameObject.RectTransform();

			Vector2 offset = (rect.offsetMin + rect.offsetMax) * scale;
			Vector2 msgDelta = rect.sizeDelta * scale;

			// Twice the safe-area center minus the screen size. For a 1080x1920 screen whose safe
			// area is centered at (540,960), this gives (0,0). A safe area shifted 30 pixels up
			// gives y = 60.
			Vector2 defaultPos = safeArea.center * 2f - new Vector2((float)ScreenResolution.DeviceScreenWidth, (float)ScreenResolution.DeviceScreenHeight);
			// The frame's scaled sizeDelta is added to the safe-area size, so a negative delta
			// makes the view smaller than the safe area.
			webViewWindow.SetSize(new Vector2(safeArea.width + msgDelta.x, safeArea.height + msgDelta.y));
			webViewWindow.SetPos(defaultPos + offset);
		}

		public void SetVisibilityOnWebView(bool v)
		{
			if(this.IsOpenWebView) {
				GetWebViewWindow().WebViewObject.SetVisibility(v);
			}
		}

		private void AddFlagURL(string url, FlagURL.FlagType flagType)
		{
			m_flagURLs.Add(new FlagURL(url, flagType));
		}

		private void OnLoaded(string url)
		{
			int index = url.LastIndexOf('/');
			if(index >= 0)
			{
				url = url.Substring(0, index + 1);

				// Every load hides the forward button.
				isForwardEnabled = false;
				bool isSearchFinish = false;
				bool backEnable = true;
				foreach(var flagURL in m_flagURLs)
				{
					if(flagURL.m_url == url)
					{
						FlagURL.FlagType flag = flagURL.m_flag;

						isSearchFinish = true;
						if(flag == FlagURL.FlagType.BackEnable)
						{
							backEnable = true;
						}
						else if(flag == FlagURL.FlagType.BackDisable)
						{
							backEnable = false;
						}

						break;
					}
				}

				// workaround:defaultValueのurlをセットする時は、Flag設定する前なので取得するように処理を追加 26.07.20
				if(!isSearchFinish){
					backEnable = webViewWindow.CanGoBackPage();
				}

				isBackEnabled = backEnable;
			}
			else
			{
				// A URL with no '/' disables back.
				isBackEnabled = false;
			}
		}
		
		/// <summary>
		/// Back navigates when the back button is on. Otherwise the key closes the panel while the
		/// window is shown. It returns true in every case, so the key counts as handled.
		/// </summary>
		public override bool OnBackKey()
		{
			if(isBackEnabled)
			{
				OnClickBack();
				return true;
			}
			if(webViewWindow.IsShow)
			{
				OnClickClose();
				return true;
			}
			return true;
		}
	}
}
