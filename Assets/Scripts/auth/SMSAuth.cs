/*
 * Drives a full-screen web view for account binding, account loading, Facebook login and SMS
 * passcode flows, and reports each outcome through one stored result callback. Initialize sets the
 * domain, title, country and current login type, and OpenAccountWebview then builds a URL and form
 * body from them and from the UUID and token. The web view's URL-loading events come back through
 * onLoadCallbackURL, which either hands a new passcode to OverwritePasscode, opens a PDF link
 * externally, or closes the view. Every path that reports a result clears the callback afterwards,
 * so each opening reports at most once.
 */
using UnityEngine;

using System.Text.RegularExpressions;

using System;

namespace auth
{
	public class SMSAuth : MonoBehaviour
	{
		private const string uri_create_auth = "uuid/create_auth";
		private const string uri_auth = "uuid/auth";
		private const string uri_check_auth = "uuid/check_auth";
		private const string uri_getuuid = "uuid/getUuid";

		private const string loginShopServerURI = "ignition/openbrowser/";

		private const int token_check_ok_sec = 21600; //  6hour

		private const string UUID_AUTH_LAGACY_TOKEN = "legacy_token";
		private const string UUID_AUTH_PASSCODE = "at";
		private const string UUID_AUTH_REGISTERD = "registerd";
		private const string UUID_AUTH_PREV_PASSCODE = "prev_at";
		private const string UUID_AUTH_PLATFORM_CODE = "platform_code";
		private const string UUID_AUTH_TYPE_CODE = "auth_type_code";

		private const string BindAccountURI = "transid/set/";
		private const string LoadAccountURI = "transid/input/";
		private const string SNSAccountURI = "sns/login/";
		private const string TokenURI = "at";
		private const string LaunguageCodeURI = "lang_code";
		private const string SMSAuthURI = "sms/prepare/";
		private const string SMSAuth_CountryCodeURI = "country_code";
		private const string SMSAuth_AuthTitleCodeURI = "auth_title_code";
		private const string SMSAuth_uuidURI = "uuid";
		private const string SMSAuth_LegacyTokenURI = "legacy_token";
		private const string AuthTypeURI = "auth_type_code";
		private const string AuthMethodTypeURI = "method_type_code";
		private const string AuthLoginTypeURI = "current_login_code";
		private const string shopLoginURI = "shop/login/";
		private const string NoticeURI = "shop_information/";
		private const string PDF_FILE_URL = "http://files.example/info/files/";

		private string AuthDomain = string.Empty;

		private string AuthTitle;
		private string CountryCode;
		private AuthLanguage Language;
		private AuthLoginType CurrentLogin;
		private GameObject m_BindAccountWebviewObj;

        public enum SMSAuthResultCode : int
        {
            ClosedByWeb = 0,
            ClosedByUser = 1,
            SameAuthKey = 2,
            AuthKeyFormatError = 3,
            WebPageError = 4,
            CallingSuccess = 5,
        }

		public enum AuthLanguage
		{
			Japanese = 0,
			English,
			TraditionalChinese,
			Korean,
			All,
		}
		public string[] AuthLanguageCode = new string[] {"ja", "en", "zh-Hant", "ko",};

		public enum AuthType
		{
			Account = 0,
			Facebook,
			SMS,
			All,
		}
		public string[] AuthTypeCode = new string[] {"account", "facebook", "sms",};

		public enum AuthMethodType
		{
			Register = 0,
			Calling,
			Release,
			All,
		}
		public string[] AuthMethodTypeCode = new string[] {"rg", "cl", "rv"};

		public enum AuthLoginType
		{
			SMS = 0,
			GarnorexAccount,
			Device,
			All,
		}
		public string[] AuthLoginTypeCode = new string[] {"sms", "garnorex_acc", "device"};

		private bool debugLog = false;
		public bool DebugLog
		{
			set { debugLog = value; }
		}
		public void alvotoAuthLog(string _log)
		{
		}

		private string m_UUID;
		public string UUID
		{
			get
			{
				return m_UUID;
			}
			set
			{
				m_UUID = value;
			}
		}

		private string m_AuthToken = null;
		public string AuthToken
		{
			get
			{
				return m_AuthToken;
			}
			set
			{
				m_AuthToken = value;
			}
		}

		private string m_AuthKey = null;
		public string AuthKey
		{
			get
			{
				return m_AuthKey;
			}
			set
			{
				m_AuthKey = value;
			}
		}

		public bool isEnable
		{
			get
			{
				return false;
			}
		}

		public void Initialize
		(
			 string _authDomain
			,string _title
			,string _countryCode
			,string _currentLoginCode
		)
		{
			AuthDomain = _authDomain;
			AuthTitle = _title;
			CountryCode = _countryCode;
			// Array.IndexOf returns -1 for an unknown code; the range test keeps only 1 and 2, so
			// "device" gives Device (2), while "sms" (0) and any unknown code both fall back to
			// SMS.
			int currentloginnum = Array.IndexOf(AuthLoginTypeCode, _currentLoginCode);
			CurrentLogin = (currentloginnum > 0 && currentloginnum < 3) ? (AuthLoginType)currentloginnum : AuthLoginType.SMS;
		}

		public void CleanLocalAccount()
		{
			m_UUID = null;
			m_AuthToken = null;
			m_AuthKey = null;
		}

		private const string PATH_WEBVIEW_WINDOW_PREFAB  = "UI/fullscreenwebviewwindow";
		private const string FILE_WEBVIEW_WINDOW_PREFAB  = "fullscreenwebviewwindow";
		private AuthWebViewObject m_webview = null;

		/// <summary>
		/// Sets the UUID and token first because the other overload reads them, through the
		/// properties, while it builds the form body.
		/// </summary>
		public void OpenAccountWebview(string _uuid, string _authToken, AuthType _authType, AuthMethodType _methodType, Action<SMSAuthResultCode> _callback)
		{
			m_UUID = _uuid;
			m_AuthToken = _authToken;
			OpenAccountWebview(_authType, _methodType, _callback);
		}

		private Action<SMSAuthResultCode> m_AccountCallback = null;
		/// <summary>
		/// The callback is stored in a field shared with onLoadCallbackURL, OverwritePasscode,
		/// OnReceivedError and the close handler; whichever of them reports first invokes it and
		/// sets it to null.
		/// </summary>
		public void OpenAccountWebview(AuthType _authType, AuthMethodType _methodType, Action<SMSAuthResultCode> _callback)
		{
			alvotoAuthLog("OpenAccountWebview authType [" + _authType + "] methodType [" + _methodType + "] ");

			m_AccountCallback = _callback;

			string loadurl = string.Empty;
			string posturl = string.Empty;

			switch (_authType)
			{
			case AuthType.Account:
				//  アカウント確認
				if (_methodType == AuthMethodType.Register)
				{
					loadurl = AuthDomain + BindAccountURI;
				}
				else
				{
					loadurl = AuthDomain + LoadAccountURI;
				}
				//  アカウント認証
				posturl += "at=" + AuthToken + "&";
				// Language is read as an index into AuthLanguageCode, so at its default value 0
				// this sends "ja".
				posturl += "lang_code=" + AuthLanguageCode[(int)Language];
				break;
			case AuthType.Facebook:
				loadurl = AuthDomain + SNSAccountURI;
				posturl += "at=" + AuthToken + "&";
				posturl += "lang_code=" + AuthLanguageCode[(int)Language] + "&";
				posturl += "auth_type_code=" + AuthTypeCode[(int)_authType] + "&";
				posturl += "method_type_code=" + AuthMethodTypeCode[(int)_methodType];
				break;
			// For SMS with Register, the body comes out as
			// "country_code=..&auth_title_code=..&uuid=..&legacy_token=..&method_type_code=rg&current_login_code=sms"
			// when CurrentLogin is SMS.
			case AuthType.SMS:
				loadurl = AuthDomain + SMSAuthURI;
				posturl += "country_code=" + CountryCode + "&";
				posturl += "auth_title_code=" + AuthTitle + "&";
				posturl += "uuid=" + UUID + "&";
				posturl += "legacy_token=" + AuthToken + "&";
				posturl += "method_type_code=" + AuthMethodTypeCode[(int)_methodType] + "&";
				posturl += "current_login_code=" + AuthLoginTypeCode[(int)CurrentLogin];
				break;
			default:
				break;
			}
			alvotoAuthLog("  load [" + loadurl);
			alvotoAuthLog("  webview [" + m_webview);
			alvotoAuthLog("  post [" + posturl);

			// Reusing an open view only loads the URL with no form body; posturl is sent only when
			// the view is first created.
			if (m_webview != null)
			{
				m_webview.SetFullScreen();
				m_webview.LoadURL(loadurl);
				m_webview.SetVisibility(true);
			}
			else
			{
				// The callback-URL registration and the event handlers are attached only here, so
				// they are set up once for each view that is created.
				m_webview = gameObject.AddComponent<AuthWebViewObject>();
				m_webview.SetFullScreen();
				m_webview.PostURL(loadurl, posturl);
				m_webview.SetVisibility(true);
				m_webview.RegisterLoadingCallbackURL(URLScheme_uuidauth, WebViewUrlCompareType.StartsWith);
				m_webview.OnUrlLoadingEvent += onLoadCallbackURL;

				// Destroys the view and reports ClosedByUser. This does nothing further if a
				// result has already been reported, because the callback is null by then.
				m_webview.OnClose += () =>
				{
					m_webview.SetVisibility(false);
					Destroy(m_webview);
					m_webview = null;

					if (m_AccountCallback != null)
					{
						m_AccountCallback(SMSAuthResultCode.ClosedByUser);
						m_AccountCallback = null;
					}
				};
			}
		}
		private const string URLScheme_uuidauth = "uuidauth://";

		private const string URLScheme_mailto = "mailto:";


		/// <summary>
		/// Outcomes: a null or empty passcode gives ClosedByWeb, anything other than exactly six
		/// digits gives AuthKeyFormatError, a match with the stored AuthKey gives SameAuthKey, and
		/// otherwise the passcode is sent to the service and stored, and CallingSuccess is
		/// reported.
		/// </summary>
		public void OverwritePasscode(string _passcode, string _platformCode, AuthType _authType)
		{
			alvotoAuthLog("showOverwritePasscodeWindow");
			if (string.IsNullOrEmpty(_passcode))
			{
				alvotoAuthLog("error. passcode is NULL");
				if (m_AccountCallback != null)
				{
					m_AccountCallback(SMSAuthResultCode.ClosedByWeb);
					m_AccountCallback = null;
				}
				return;
			}

			{
				if (Regex.IsMatch(_passcode, "^[0-9]{6}$"))
				{
					// string.CompareTo returns a positive value for a null argument, so while
					// AuthKey is null a valid passcode never counts as the same key.
					if (_passcode.CompareTo(AuthKey) == 0)
					{
						//  変更前のアカウントパスコードと同じ
						if (m_AccountCallback != null)
						{
							m_AccountCallback(SMSAuthResultCode.SameAuthKey);
							m_AccountCallback = null;
						}
					}
					else
					{
						Avabel.Services.alvotoAuthService.OverwritePasscode(_passcode, _platformCode);

						// The new key is stored and the login type is switched to SMS before the
						// callback runs, so the callback sees the updated state.
						m_AuthKey = _passcode;

						CurrentLogin = AuthLoginType.SMS;

						if (m_AccountCallback != null)
						{
							m_AccountCallback(SMSAuthResultCode.CallingSuccess);
							m_AccountCallback = null;
						}
					}

				}
				else
				{
					alvotoAuthLog("error. passcode format");
					if (m_AccountCallback != null)
					{
						m_AccountCallback(SMSAuthResultCode.AuthKeyFormatError);
						m_AccountCallback = null;
					}
				}
			}
		}

		public void onLoadCallbackURL(string _url)
		{
			alvotoAuthLog("onLoadCallbackURL [" + _url);

			// The query follows "mailto:"; for example
			// "mailto:branch_code=123456&transition_code=p1&auth_type_code=sms" yields the
			// passcode "123456", the platform code "p1" and the auth type code "sms".
			if (_url.StartsWith(URLScheme_mailto))
			{
				//  パスコードの変更
				string passcode = pharserParameterString(_url.Substring(URLScheme_mailto.Length), "branch_code");
				alvotoAuthLog("change passcode [" + passcode);

				string platformcode = pharserParameterString(_url.Substring(URLScheme_mailto.Length), "transition_code");
				alvotoAuthLog("changed platformcode [" + platformcode);

				string authtypecode = pharserParameterString(_url.Substring(URLScheme_mailto.Length), UUID_AUTH_TYPE_CODE);
				alvotoAuthLog("changed authtypecode [" + authtypecode);

				// The view is torn down before OverwritePasscode runs, so by the time the result
				// callback fires the web view is already gone.
				m_webview.SetVisibility(false);
				Destroy(m_webview);
				m_webview = null;

				int authType = -1;
				int i = 0;
				// Matches the code case-insensitively against AuthTypeCode; if nothing matches,
				// authType stays -1 and is cast to AuthType as is.
				for (; i < AuthTypeCode.Length; i++)
				{
					if (string.Compare(AuthTypeCode[i], authtypecode, true) == 0)
					{
						authType = i;
						break;
					}
				}

				OverwritePasscode(passcode, platformcode, (AuthType)authType);
			}
			else if (_url.StartsWith(PDF_FILE_URL))
			{
				Application.OpenURL(_url);
			}
			else
			//  ShopWebページからのコールバック
			if (_url.StartsWith(URLScheme_uuidauth))
			{
				m_webview.SetVisibility(false);

				Destroy(m_webview);
				m_webview = null;
				
				if (m_AccountCallback != null)
				{
					m_AccountCallback(SMSAuthResultCode.ClosedByUser);
					m_AccountCallback = null;
				}
			}
		}

		//  引数文字列から引数を取得
		private string pharserParameterString(string _original, string _key)
		{
			// Returns the text after the first "key=" up to the next "&", or up to the end of the
			// string; for example, "a=1&branch_code=42&b=2" with the key "branch_code" gives "42".
			// Returns null if "key=" does not appear.
			int index = 0;
			string key = _key + "=";
			if (_original.IndexOf(key) == -1)
			{
				return null;
			}
			index = _original.IndexOf(key) + key.Length;

			int index2 = _original.IndexOf("&", index);

			return _original.Substring(index, (index2 == -1 ? _original.Length : index2) - index);
		}

		public void CloseWebview()
		{
			// Unity's bool conversion is also false for a component that is already destroyed.
			// This method reports nothing to the callback.
			if (m_webview)
			{
				m_webview.SetVisibility(false);
				Destroy(m_webview);
				m_webview = null;
			}
		}

		public void OnUrlLoading(string _url)
		{
		}
		public void OnPageStarted(string _url)
		{
		}
		public void OnPageFinished(string _url)
		{
		}
		/// <summary>
		/// Closes the view first and then reports WebPageError, once, if no result has been
		/// reported yet.
		/// </summary>
		public void OnReceivedError(string _url)
		{
			CloseWebview();

			if (m_AccountCallback != null)
			{
				m_AccountCallback(SMSAuthResultCode.WebPageError);
				m_AccountCallback = null;
			}
		}
	}
}
