using UnityEngine;

/// <summary>
/// A two-state toggle for the room-creation screen. It shows a title and either the on or the off
/// text.
/// </summary>
public class PvRoomCreateFlagSwitch : MonoBehaviour
{
	/// <summary>
	/// ボタンの説明
	/// </summary>
	[SerializeField]
	private UILabel m_TitleLabel = null;

	/// <summary>
	/// ボタンの文字
	/// </summary>
	[SerializeField]
	private UILabel m_ButtonLabel = null;

	/// <summary>
	/// ボタンの背景
	/// </summary>
	[SerializeField]
	private GameObject m_ButtonBackObj = null;

	/// <summary>
	/// The collider is disabled by DisableInputUI so the toggle can no longer be clicked.
	/// </summary>
	[SerializeField]
	private Collider m_ButtonCollider = null;

	/// <summary>
	/// 有効状態
	/// </summary>
	private bool m_Enable = false;

	/// <summary>
	/// 有効ラベル
	/// </summary>
	private string m_OnText;

	/// <summary>
	/// 無効ラベル
	/// </summary>
	private string m_OffText;

	/// <summary>
	/// 有効かどうかを取得
	/// </summary>
	public bool Enable
	{
		get
		{
			return m_Enable;
		}
	}

	/// <summary>
	/// セッティング
	/// </summary>
	public void Setting( string _title, string _labelOn, string _labelOff, bool _defaultEnable )
	{
		m_TitleLabel.text = _title;
		m_OnText = _labelOn;
		m_OffText = _labelOff;
		// The button label comes from the on/off strings, so they are stored before the flag is
		// applied.
		SetEnableFlag( _defaultEnable );
	}

	/// <summary>
	/// 有効フラグを切り替える
	/// </summary>
	private void SetEnableFlag( bool _enable )
	{
		m_Enable = _enable;
		m_ButtonLabel.text = m_Enable ? m_OnText : m_OffText;
	}

	/// <summary>
	/// クリック挙動
	/// </summary>
	private void OnClick( GameObject _sender )
	{
		// Each tap inverts the flag and relabels the button.
		SetEnableFlag( !m_Enable );
	}

	/// <summary>
	/// The current value and its label stay visible, but the value can no longer be changed. The
	/// null checks allow prefabs that have no background or no collider.
	/// </summary>
	public void DisableInputUI()
	{
		if( m_ButtonBackObj != null )
		{
			m_ButtonBackObj.SetActive( false );
		}
		if( m_ButtonCollider != null )
		{
			m_ButtonCollider.enabled = false;
		}
	}
}
