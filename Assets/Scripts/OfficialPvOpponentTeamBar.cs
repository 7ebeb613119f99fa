/*
 * Shows one opposing team's name and member count as a clickable bar. SetInfo must run first: it
 * stores the receiver object, the method name and the team this bar stands for. A click sends that
 * team, cast to int, to the receiver. BackColorCheck compares a given team with the stored one and
 * switches the background between the selected and unselected sprite and color.
 */
using UnityEngine;


/// <summary>
/// 公認PvPターゲット選択画面にある相手選択バーに対する処理を行うクラス.
/// </summary>
public class OfficialPvOpponentTeamBar : MonoBehaviour
{
	#region 定数
	//! スプライト(未選択).
	private const string NON_SELECT_SPRITE = "windowFrameBlack";
	//! スプライト(選択中).
	private const string SELECT_SPRITE = "windowFrameWhite";
	#endregion

	#region SerializeField
	[SerializeField] private UILabel m_NameLabel;    //!< 名前テキスト.
	[SerializeField] private UILabel m_MemberLabel;    //!< メンバーテキスト.
	[SerializeField] private UISlicedSprite m_BackSprite;    //!< 背景.
	#endregion

	#region メンバ変数
	private readonly Color32 NON_SELECT_COLOR = new Color32( 255, 255, 255, 255 );    //!< 未選択状態の色.
	/// <summary>
	/// Alpha 80 of 255 leaves the selected green tint partly transparent.
	/// </summary>
	private readonly Color32 SELECT_COLOR = new Color32( 84, 255, 0, 80 );    //!< 選択状態の色
	//! 送信先Object.
	private GameObject m_EventReceiver;
	//! 呼び出すメソッド名.
	private string m_CallWhenSelected;
	//! 被選択Team.
	private GameConstants.TeamType m_TeamType;
	#endregion


	/// <summary>
	/// 情報設定処理.
	/// </summary>
	/// <param name="in_name">名前.</param>
	/// <param name="in_mem">メンバー数.</param>
	public void SetInfo( GameObject in_eventReceiver, string callName, GameConstants.TeamType team_type, string in_name, string mem_num )
	{
		m_EventReceiver = in_eventReceiver;
		m_CallWhenSelected = callName;
		m_TeamType = team_type;
		m_NameLabel.text = in_name;
		m_MemberLabel.text = mem_num;
	}

	/// <summary>
	/// 選択処理.
	/// </summary>
	private void OnClick()
	{
		// A click before SetInfo has run, or with an empty method name, does nothing.
		if( m_EventReceiver == null || m_CallWhenSelected == string.Empty )
		{
			return;
		}
		// DontRequireReceiver keeps Unity from reporting an error when no component on the
		// receiver has that method.
		m_EventReceiver.SendMessage( m_CallWhenSelected, ( int )m_TeamType, SendMessageOptions.DontRequireReceiver );
	}

	/// <summary>
	/// 背景の色設定.
	/// </summary>
	public void BackColorCheck( GameConstants.TeamType team_type )
	{
		if( m_TeamType != team_type )
		{
			// The sprite name also records the current state, so sprite and color are only
			// reassigned when the state changes.
			if( m_BackSprite.spriteName != NON_SELECT_SPRITE )
			{
				m_BackSprite.spriteName = NON_SELECT_SPRITE;
				m_BackSprite.color = NON_SELECT_COLOR;
			}
			return;
		}
		if( m_BackSprite.spriteName != SELECT_SPRITE )
		{
			m_BackSprite.spriteName = SELECT_SPRITE;
			m_BackSprite.color = SELECT_COLOR;
		}
	}
}
