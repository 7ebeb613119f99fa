/*
 * Wraps one authentication window so its owner can work with plain strings. Its input fields,
 * label, OK button and auto-login checkbox sit behind string properties and simple setters. Every
 * click on a child object goes to a callback the owner installs.
 */
using UnityEngine;

namespace com.garnorex.auth
{
	public class XYAuthWindow : UiPanelControl {

		[SerializeField]
		UIInput 			m_nameInput;

		[SerializeField]
		UIInput 			m_passInput;

		[SerializeField]
		UIInput 			m_verifyCodeInput;

		[SerializeField]
		UILabel 			m_LoginText;

		[SerializeField]
		GameObject 			m_OKButton;

		[SerializeField]
		GameObject 			m_AutoLogin;

		[SerializeField]
		BoxCollider 		m_modul;

		UIFocusableComponent m_focus;

		System.Action<GameObject> 		m_onPushButton;

		public string InputName
		{ 
			get{ return m_nameInput.text; }
			set{ m_nameInput.text = value; }
		}

	    public string InputPass
		{
			get{ return m_passInput.text; }
			set{ m_passInput.text = value; }
		}

	    public string InputVerifyCode
		{
			get{ return m_verifyCodeInput.text; }
			set{ m_verifyCodeInput.text = value; }
		}

	    public string LoginText
		{
			get{ return m_LoginText.text; }
			set{ m_LoginText.text = value; }
		}

		public string DefaultText
		{
			set{ m_nameInput.defaultText = value; }
		}

		/// <summary>
		/// Write-only, so only the owner can install or clear the click target.
		/// </summary>
		public System.Action<GameObject> OnPushButtonFunc { set{m_onPushButton = value;} }

		void Start()
		{
		}

		public void SetActive(bool enable)
		{
			this.gameObject.SetActive(enable);
			// Showing a window always shows its OK button and hiding it hides the button, so
			// callers change the button afterwards when needed.
			ShowOKButton(enable);
		}

		public void ShowOKButton(bool enable)
		{
			// Windows without an OK button leave this field unset, and the call is then skipped.
			if(m_OKButton != null)
				m_OKButton.SetActive(enable);
		}

		public void SetAutoLogin(bool enable)
		{
			if(m_AutoLogin != null)
			{
				if(enable)
				{
					// The checked and unchecked states are two sprites swapped by name on the same
					// UISprite.
					m_AutoLogin.GetComponent<UISprite>().spriteName = "auth_autoLogin_check_o";
				}
				else
				{
					m_AutoLogin.GetComponent<UISprite>().spriteName = "auth_autoLogin_check_x";
				}
			}
		}

		public override void OnChildClick(GameObject go)
		{
			// Every child click is forwarded unfiltered; the owner decides what it means from the
			// object's name.
			m_onPushButton(go);
		}
	}
}
