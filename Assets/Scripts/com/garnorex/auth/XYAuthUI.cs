/*
 * Drives the account sign-in screen by keeping exactly one of six serialized windows as the
 * focused window and routing its clicks back here. Each Open method hides the previously focused
 * window and detaches its click callback. It then focuses the new window, fills its fields and
 * attaches onButtonClicked. onButtonClicked chooses an action from the clicked object's name; for
 * the OK button it also uses the focused window's name. Actions read the focused window's inputs
 * and forward them to AuthService, which callers assign after Create. m_Account carries the last
 * account name between windows, so input forms open prefilled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace com.garnorex.auth
{
	public class XYAuthUI : MonoBehaviour
	{
		[SerializeField]
		XYAuthWindow		m_SelectWin;

		[SerializeField]
		XYAuthWindow		m_LoginWin;

		[SerializeField]
		XYAuthWindow		m_RegisterWin;

		[SerializeField]
		XYAuthWindow		m_ModifyPasswordWin;

		[SerializeField]
		XYAuthWindow		m_AutoLoginWin;

		[SerializeField]
		XYAuthWindow		m_LoginErrorWin;

		XYAuthWindow 		m_FocusWin;

		GarnorexAuth.Norvelin m_AuthService;

		string 				m_Account;

		bool 				m_AutoLogin = false;

		/// <summary>
		/// These read from whichever window currently has focus, so one of the Open methods must
		/// have run first; until then m_FocusWin is null.
		/// </summary>
		public string InputName { get{ return m_FocusWin.InputName; } }

        public string InputPass { get{ return m_FocusWin.InputPass; } }

        public string InputVerifyCode { get{ return m_FocusWin.InputVerifyCode; } }

        public GarnorexAuth.Norvelin AuthService { get{ return m_AuthService; } set{ m_AuthService = value;} }

		public static XYAuthUI Create()
		{
			// Takes the XYAuthUI component from the object that CommonApiBase.CreateUi returns for
			// this path and name.
			XYAuthUI ret = CommonApiBase.CreateUi("UI/xy_auth","xy_auth_ui").GetComponent<XYAuthUI>();
			return ret;
		}

		void Awake()
		{
			// Every window except m_SelectWin starts hidden, and m_FocusWin stays unset until the
			// first Open call.
			m_LoginWin.SetActive(false);
			m_RegisterWin.SetActive(false);
			m_ModifyPasswordWin.SetActive(false);
			m_AutoLoginWin.SetActive(false);
			m_LoginErrorWin.SetActive(false);
			m_AutoLogin = true;
		}

		public void OpenSelectWin()
		{
			// Clearing the old window's callback stops a hidden window from still routing clicks
			// into this controller.
			if(m_FocusWin != null)
			{
				m_FocusWin.SetActive(false);
				m_FocusWin.OnPushButtonFunc = null;
			}
			m_FocusWin = m_SelectWin;
			m_FocusWin.OnPushButtonFunc = onButtonClicked;
			m_FocusWin.SetActive(true);
		}

		public void OpenLoginStartWin(string _account, bool _showButton)
		{
			if(m_FocusWin != null)
			{
				m_FocusWin.SetActive(false);
				m_FocusWin.OnPushButtonFunc = null;
			}
			this.m_Account = _account;
			m_FocusWin = m_AutoLoginWin;
			// The label is the fixed prefix, an underscore and the account; account "abc" gives
			// "ようこそ_abc".
			m_FocusWin.LoginText = "ようこそ"+"_"+m_Account;
			m_FocusWin.OnPushButtonFunc = onButtonClicked;
			m_FocusWin.SetActive(true);
			// SetActive(true) has just shown the OK button, so this call must come after it to
			// apply _showButton.
			m_FocusWin.ShowOKButton(_showButton);
		}

		public void OpenLoginInputWin()
		{
			if(m_FocusWin != null)
			{
				m_FocusWin.SetActive(false);
				m_FocusWin.OnPushButtonFunc = null;
			}
			m_FocusWin = m_LoginWin;
			// The name is prefilled with the last account and the password is always cleared.
			m_FocusWin.InputName = m_Account;
			m_FocusWin.InputPass = string.Empty;
			m_FocusWin.OnPushButtonFunc = onButtonClicked;
			m_FocusWin.SetActive(true);
		}

		public void OpenModifyPasswordWin()
		{
			if(m_FocusWin != null)
			{
				m_FocusWin.SetActive(false);
				m_FocusWin.OnPushButtonFunc = null;
			}
			m_FocusWin = m_ModifyPasswordWin;
			m_FocusWin.InputName = m_Account;
			m_FocusWin.InputPass = string.Empty;
			m_FocusWin.InputVerifyCode = string.Empty;
			m_FocusWin.OnPushButtonFunc = onButtonClicked;
			m_FocusWin.SetActive(true);
		}

		public void OpenRegisterWin()
		{
			if(m_FocusWin != null)
			{
				m_FocusWin.SetActive(false);
				m_FocusWin.OnPushButtonFunc = null;
			}
			m_FocusWin = m_RegisterWin;
			m_FocusWin.InputName = m_Account;
			m_FocusWin.InputPass = string.Empty;
			m_FocusWin.InputVerifyCode = string.Empty;
			m_FocusWin.OnPushButtonFunc = onButtonClicked;
			m_FocusWin.SetActive(true);
		}

		public void OpenLoginErrorWin(string msg)
		{
			if(m_FocusWin != null)
			{
				m_FocusWin.SetActive(false);
				m_FocusWin.OnPushButtonFunc = null;
			}
			m_FocusWin = m_LoginErrorWin;
			m_FocusWin.LoginText = msg;
			m_FocusWin.OnPushButtonFunc = onButtonClicked;
			m_FocusWin.SetActive(true);
		}

		public void Login()
		{
			// The account is remembered before the window switch, so later forms prefill with what
			// was typed here.
			m_Account = m_FocusWin.InputName;
			if(AuthService != null)
			{
				// This clears a cancel flag that AutologinCanceled may have set.
				AuthService.AutoLoginCanceled = false;
				AuthService.XYAuthLogin(m_FocusWin.InputName, m_FocusWin.InputPass, m_AutoLogin);
				// The login window is still focused while its inputs are read here. The auto-login
				// window then replaces it as a waiting screen with its OK button hidden.
				OpenLoginStartWin(m_FocusWin.InputName,false);
			}
		}

		public void ModifyPassword()
		{
			m_Account = m_FocusWin.InputName;
			if(AuthService != null)
			{
				AuthService.ModifyPWD(m_FocusWin.InputName, m_FocusWin.InputPass, m_FocusWin.InputVerifyCode);
			}
		}

		public void Register()
		{
			m_Account = m_FocusWin.InputName;
			if(AuthService != null)
			{
				AuthService.RegisterAccount(m_FocusWin.InputName, m_FocusWin.InputPass, m_FocusWin.InputVerifyCode);
			}
		}

		public void SentVerifyCode()
		{
			if(AuthService != null)
			{
				AuthService.SendVerifyCode(m_FocusWin.InputName);
			}
		}

		public void SetAutologin(bool _enable)
		{
			this.m_AutoLogin = _enable;
			// Only the login window's checkbox sprite follows the flag; the value is passed to the
			// service on the next Login.
			this.m_LoginWin.SetAutoLogin(m_AutoLogin);
		}

		public void AutologinCanceled()
		{
			OpenSelectWin();
			AuthService.AutoLoginCanceled = true;
		}

		public void SelectWechatLogin()
		{
			if(AuthService != null)
			{
				AuthService.WechatLogin();
				// The literal string becomes m_Account, so a later login form opens with it in the
				// name field.
				OpenLoginStartWin("LOGIN_WECHAT",false);
			}
		}

		public void onButtonClicked(GameObject component)
		{
			switch(component.name)
			{
			case "button_OK":
				// What OK does depends on the focused window's GameObject name; any name not
				// listed here falls through and does nothing.
				switch(m_FocusWin.name)
				{
				case "user_login":
					Login();
					break;
				case "user_registration":
					Register();
					break;
				case "password_change":
					ModifyPassword();
					break;
				case "user_select":
					OpenSelectWin();
					break;
				}
				break;
			case "register":
				OpenRegisterWin();
				break;
			case "forget_ps"://forget password
				OpenModifyPasswordWin();
				break;
			case "verify_code":
				SentVerifyCode();
				break;
			case "switch"://autologin_switch
				OpenLoginInputWin();
				break;
			case "cancel"://cancel auto login
				AutologinCanceled();
				break;
			case "autologin_o":
				// Each click on the checkbox inverts the current setting.
				SetAutologin(!m_AutoLogin);
				break;
			case "wechat_login":
				SelectWechatLogin();
				break;
			case "login":
				OpenLoginInputWin();
				break;
			}

		}

	}
}
