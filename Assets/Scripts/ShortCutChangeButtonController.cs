/*
 * Button that switches the active shortcut set. Awake ties its down, up and held checks to the
 * input button named m_KeyName, and ties release to ButtonReleaseExec. On release it marks this
 * button as current, notifies any receiver registered through SetSendObject, advances
 * ShortCutManager's set and cancels all buttons.
 */
using UnityEngine;

public class ShortCutChangeButtonController : TouchButtonController
{
    [SerializeField]
    UISprite m_ScBack;
    [SerializeField]
    UILabel m_ShortCutIndex;

    GameObject m_EventReceiver;
    string     m_CallWhenSelected;

    void Awake ()
    {

		ButtonUpExecEvent += delegate
		{
			ButtonReleaseExec();
		};

		ButtonDownEvent   += delegate { return Input.GetButtonDown( m_KeyName ); };
		ButtonUpEvent     += delegate { return Input.GetButtonUp  ( m_KeyName ); };
		ButtonPressingEvent += delegate { return Input.GetButton   ( m_KeyName ); };

		m_BornPos = transform.localPosition;
	}

	public void SetSendObject(GameObject obj, string method_name)
	{
		m_EventReceiver = obj;
		m_CallWhenSelected = method_name;
	}

	public void ButtonReleaseExec()
	{
		TouchButtonManager.SetNow(m_ButtonType);

		if (m_EventReceiver != null)
		{
			// With DontRequireReceiver, a receiver without the named method is ignored. The button
			// type is passed boxed as the argument.
			m_EventReceiver.SendMessage(m_CallWhenSelected, (object)m_ButtonType, SendMessageOptions.DontRequireReceiver);
		}

		ShortCutManager.m_inst.ShortCutChange();
		ShortCutManager.m_inst.AllButtonCancel();
		// The label is refreshed last so it shows the index that ShortCutChange produced.
		ShortCutIndexLabelChange();
	}

	public void ShortCutIndexLabelChange()
	{
		// ボタンを押しても、テクスチャや表示文字が変わらない状態になってたので追加
		int index = ShortCutManager.m_inst.ShortCutIndex;
		// The index is zero-based but shown one-based, so index 0 displays 1. Indexes outside 0 to
		// 4 change the text but keep the previous colours.
		m_ShortCutIndex.text = (index + 1).ToString();
		if (index == 0)
		{
			m_ScBack.color = Color.green;
			m_ShortCutIndex.color = Color.black;
			m_ShortCutIndex.effectColor = Color.white;
		}
		else
		if (index == 1)
		{
			m_ScBack.color = Color.blue;
			m_ShortCutIndex.color = Color.white;
			m_ShortCutIndex.effectColor = Color.black;
		}
		else
		if (index == 2)
		{
			m_ScBack.color = Color.red;
			m_ShortCutIndex.color = Color.white;
			m_ShortCutIndex.effectColor = Color.black;
		}
		else
		if (index == 3)
		{
			m_ScBack.color = Color.white;
			m_ShortCutIndex.color = Color.black;
			m_ShortCutIndex.effectColor = Color.white;
		}
		else
		if (index == 4)
		{
			m_ScBack.color = Color.yellow;
			m_ShortCutIndex.color = Color.black;
			m_ShortCutIndex.effectColor = Color.white;
		}
	}
}
