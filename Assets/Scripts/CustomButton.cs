/*
 * Switch-style button that keeps an on flag and an enabled flag and passes them to optional parts:
 * collider, on/off display, disabled display and label. The on/off display shows on only when the
 * button is both on and enabled, so each setter combines the two flags. Start reapplies the
 * serialized enabled state so every display matches it at startup.
 */
using UnityEngine;
using CustomButtonUtility;

public class CustomButton : MonoBehaviour , ISwitch
{
	[SerializeField]
	private Collider m_collider;
	[SerializeField]
	private ISwitchDisplayComponent m_switch_display;
	[SerializeField]
	private IDisableDisplayComponent m_disable_display;
	[SerializeField]
	private ITextDisplayComponent m_text_display;

	[SerializeField]
	private bool m_is_on = false;
	[SerializeField]
	private bool m_enabled = true;
	/// <summary>
	/// ボタンが押せるかのフラグ。
	/// / true...ボタンを押せる
	/// / false...ボタンを押せない
	/// </summary>
	public bool is_enabled 
	{
		get
		{
			return m_enabled;
		}
		set
		{
			if (m_collider != null)
			{
				m_collider.enabled = value;
			}
			if (m_switch_display != null)
			{
				m_switch_display.is_on = m_is_on && value;
			}
			if (m_text_display != null)
			{
				// Disabled buttons get a gray label, overwriting any color set through
				// label_color.
				m_text_display.label_color = (value)? Color.white : Color.gray;
			}
			if (m_disable_display != null)
			{
				m_disable_display.is_enabled = value;
			}
			m_enabled = value;
		}
	}
	/// <summary>
	/// ボタンがONか？
	/// 見た目にも影響が出る
	/// / true...ボタン中に入っているものは表示される
	/// / false...ボタン中に入っているものは表示されない
	/// </summary>
	public bool is_on 
	{
		get
		{
			return m_is_on;
		}
		set
		{
			//見た目切り替えコンポーネントがあるなら
			if (m_switch_display != null)
			{
				// Example: setting is_on to true while disabled leaves the display off; enabling
				// later turns it on from m_is_on.
				m_switch_display.is_on = m_enabled && value;
			}
			m_is_on = value;
		}
	}
	/// <summary>
	/// ボタンのテキスト
	/// </summary>
	public string label_text
	{
		get
		{
			if (m_text_display != null)
			{
				return m_text_display.label_text;
			}
			return string.Empty;
		}
		set
		{
			if (m_text_display != null){
				m_text_display.label_text = value;
			}
		}
	}
	/// <summary>
	/// ボタンのテキストの色
	/// </summary>
	public Color label_color 
	{
		get
		{
			if (m_text_display != null)
			{
				return m_text_display.label_color;
			}
			return Color.white;
		}
		set
		{
			if (m_text_display != null) {
				m_text_display.label_color = value;
			}
		}
	}


	/// <summary>
	/// ボタンを親パネルの管理下に登録する
	/// </summary>
	/// <param name="parent">親パネル</param>
	public void SetPanelControl(UiPanelControl parent)
	{
		// Reuses an existing UiComponentControl or adds one, then points it at the parent panel.
		var com = gameObject.GetComponent<UiComponentControl>();
		if(com == null)
		{
			com = gameObject.AddComponent<UiComponentControl>();
		}
		com.panelControll = parent;
	}



	void Start()
	{
		//準備完了
		is_enabled = m_enabled;
	}
}
