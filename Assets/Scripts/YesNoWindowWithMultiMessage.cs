/*
 * A yes/no dialog with a title and several message lines that reports the choice to a bool
 * callback. Create instantiates the prefab under a parent, fills the title, message and button
 * labels, and stores the callback; the short overload uses a fixed prefab and wraps a single
 * message. In Start, each button object gets a UiComponentControl that points back at this panel,
 * and focus navigation is built. A click on either button, or the back key, invokes the callback
 * if one is set and then destroys the window.
 */
using UnityEngine;

/// <summary>
/// 詳細の表示されるマルチメッセージをもつ
/// イエスノーウインドウ
/// </summary>
public class YesNoWindowWithMultiMessage : UiPanelControl
{
	/// <summary>
	/// タイトルのラベル
	/// </summary>
	[SerializeField]
	UILabel m_title_label;
	/// <summary>
	/// 上からのメッセージ
	/// </summary>
	[SerializeField]
	UILabel[] m_message_labels;
	/// <summary>
	/// Yesボタンのラベル
	/// </summary>
	[SerializeField]
	UILabel m_yes_button_label;
	/// <summary>
	/// Noボタンのラベル
	/// </summary>
	[SerializeField]
	UILabel m_no_button_label;

	/// <summary>
	/// フォーカスされているオブジェクト
	/// </summary>
	UIFocusableComponent m_focus = null;

	/// <summary>
	/// コールバック
	/// </summary>
	System.Action<bool> m_call_back = null;




	// ========================================
	// static

	/// <summary>
	/// 通常作成
	/// </summary>
	public static YesNoWindowWithMultiMessage
	Create(
		System.Action<bool> dst,
		string resource_path,
		GameObject parent,
		string title_text,
		string[] message_texts,
		string yes_text,
		string no_text)
	{
		YesNoWindowWithMultiMessage yesno_window =
			CommonApiBase.CreateUi(parent,
				GameConstants.UI_ROOT_PATH,
				resource_path,
				false)
			.GetComponent<YesNoWindowWithMultiMessage>();

		yesno_window.title_label_text = title_text;

		// Messages are written from last to first, and SetMessageLabelText skips indices past the
		// label array. With 3 labels and 5 texts, only indices 0 to 2 are shown.
		for (int i = message_texts.Length - 1; i >= 0; i--)
		{
			yesno_window.SetMessageLabelText(i, message_texts[i]);
		}

		yesno_window.yes_button_label_text = yes_text;
		yesno_window.no_button_label_text = no_text;
		yesno_window.call_back = dst;

		return yesno_window;
	}

	/// <summary>
	/// 通常作成
	/// </summary>
	public static YesNoWindowWithMultiMessage
	Create(
		System.Action<bool> dst,
		string title_text,
		string message_text,
		string yes_text,
		string no_text)
	{
		// The parent is found by the UI root path, the same path that CreateUi receives as its
		// root.
		return Create(dst, Module.gwp<string>(862234308u),
			GameObject.Find(GameConstants.UI_ROOT_PATH),
			title_text, new string[] { message_text },
			yes_text, no_text);
	}




	// ========================================
	// プロパティ

	/// <summary>
	/// タイトルラベルのテキスト
	/// </summary>
	public string title_label_text
	{
		set { m_title_label.text = value; }
	}

	/// <summary>
	/// Yesボタンのラベルのテキスト
	/// </summary>
	public string yes_button_label_text
	{
		set { m_yes_button_label.text = value; }
	}

	/// <summary>
	/// Noボタンのラベルのテキスト
	/// </summary>
	public string no_button_label_text
	{
		set { m_no_button_label.text = value; }
	}

	/// <summary>
	/// コールバック
	/// </summary>
	public System.Action<bool> call_back
	{
		set { m_call_back = value; }
	}

	/// <summary>
	/// メッセージ配列
	/// </summary>
	public UILabel[] Message
	{ get { return m_message_labels; } }

	/// <summary>
	/// イエスボタンのラベル
	/// </summary>
	public UILabel YesButtonLabel
	{ get { return m_yes_button_label; } }

	/// <summary>
	/// ノーボタンのラベル
	/// </summary>
	public UILabel NoButtonLabel
	{ get { return m_no_button_label; } }




	// ========================================
#pragma warning disable 0414
	void Start()
	{
		// The buttons are the parents of the labels. The added UiComponentControl links each
		// button to this panel, which is how their clicks reach OnChildClick.
		m_yes_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_no_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

		UpdateFocusObjects();
	}




	// ========================================
	// メソッド

	/// <summary>
	/// ラベルのテキストをセットする
	/// </summary>
	public void
	SetMessageLabelText(int index, string text)
	{
		// An index at or past the array length is ignored without error.
		if (m_message_labels.Length <= index)
		{
			return;
		}

		m_message_labels[index].text = text;
	}

	/// <summary>
	/// ラベルのテキストの色を変える
	/// </summary>
	public void
	SetTextColor(int index, Color color)
	{
		if (m_message_labels.Length <= index)
		{
			return;
		}

		m_message_labels[index].color = color;
	}

	/// <summary>
	/// Yesボタンを有効にするか
	/// </summary>
	public void
	SetYesButtonEnabled(bool enabled)
	{
		// A disabled Yes button is drawn at half alpha and its collider is turned off so it cannot
		// be clicked. Passing true restores full alpha and the collider.
		float alpha = enabled ? 1.0f : 0.5f;
		m_yes_button_label.alpha = alpha;
		m_yes_button_label.transform.parent.GetComponent<Collider>().enabled = enabled;
	}




	// ========================================
	// 継承

	public override void OnChildClick(GameObject component)
	{
		// Clicks from anything other than the two button objects are ignored. The callback
		// receives true only for the Yes button.
		if (component != m_yes_button_label.transform.parent.gameObject &&
			component != m_no_button_label.transform.parent.gameObject)
		{
			return;
		}

		if (m_call_back != null)
		{
			m_call_back.Invoke(component == m_yes_button_label.transform.parent.gameObject);
		}

		Destroy(gameObject);
	}


	/// <summary>
	/// The back key counts as No.
	/// </summary>
	public override void OnBackKey()
	{
		if (m_call_back != null)
		{
			m_call_back.Invoke(false);
		}

		Destroy(gameObject);
	}




	// ========================================
	// プライベート

	/// <summary>
	/// フォーカスされるオブジェクトを更新する
	/// </summary>
	void UpdateFocusObjects()
	{
		// The focus order puts No before Yes.
		GameObject[] focus_objects = new GameObject[]
		{
			m_no_button_label.transform.parent.gameObject,
			m_yes_button_label.transform.parent.gameObject
		};

		// Any earlier focus object is destroyed immediately before the new one is created, so
		// repeated calls replace the focus controller instead of stacking them.
		if (m_focus != null)
		{
			DestroyImmediate(m_focus.gameObject);
		}

		m_focus = UIFocusableComponent.CreateAndSetFocus(
			focus_objects,
			UIFocusableComponent.OperationMode.AXIS_BUTTON,
			gameObject);
	}
}
