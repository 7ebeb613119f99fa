/*
 * Sets the password caption at start, and on submit ticks the password checkbox only when the
 * input holds text.
 */
using UnityEngine;

public class PvRoomCreatePassWord : MonoBehaviour {
	public UIInput m_PasswordInput;
	public UICheckbox m_PasswordCheck;

	[SerializeField]
	private UILabel m_PassLabel;

	// Use this for initialization
	void Start () {
		m_PassLabel.text = PvRoomWindowManager.inst.m_TextDict[33];
	}
	
	void OnSubmit () {

		if (m_PasswordInput.text != string.Empty) {
			m_PasswordCheck.isChecked = true;
		} else {
			m_PasswordCheck.isChecked = false;
		}
	}
}
