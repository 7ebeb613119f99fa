/*
 * Runs the guild level-up result window. LevelUpStart hides the panel, shows a connecting dialog
 * and asks the server to raise the guild level. On success it fills in the new level and the
 * skills that level unlocks, then shows the window. On failure it shows an OK dialog with a reason
 * and closes itself. Any later close, from a child click or the back key, goes through
 * WindowClose, which hands control back to the guild status panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GuildLevelUpExec : UiPanelControl
{
	#region SerializeField
	[SerializeField]
	private UILabel m_TitleLabel;
	[SerializeField]
	private UILabel m_GuildLvUpLabel;
	[SerializeField]
	private UILabel m_OKBtnLabel;
	[SerializeField]
	private UILabel m_enableSkillLabel;
	[SerializeField]
	private UIDraggablePanel m_enableSkillInfoPanel;
	#endregion

	/// <summary>
	/// Set true on the failure path so the back key cannot start a second close while the OK dialog
	/// and its close are running; only a later successful run sets it false again.
	/// </summary>
	private bool m_backEventSkip = false;

	#region 定数
	private const string HEADER = "・";
	private const string FOOTER = "\n";
	#endregion

	#region Unityイベント
	protected override void Awake ()
	{
		base.Awake ();

		// ウインドウのタイトルを変更
		m_TitleLabel.text = StringTable.GetStringTable( StringTable.TableData.ST_GUILD_LVUP_WINDOW_TITLE );
		m_OKBtnLabel.text = StringTable.GetStringTable( StringTable.TableData.ST_LVUP_WINDOW_OK_BTN );

		// The window stays hidden until LevelUpStart has a successful server result to show.
		AllWindowOnOff( false );
		SetFocus();
	}
	#endregion

	#region 内部メソッド
	public IEnumerator LevelUpStart()
	{
		GuildStatusExec _GuildStatus = GuildManager.m_inst.guildMenu.guildStatus;//データ呼び出しのために参照を取っておく

		CommonUtilBase.SetChildActiveRecursively( this.gameObject, false );
		CommonUtilBase.CreateConnectDialog();

		// This is read before the server call, so it holds the level before the rise. For example,
		// a level of 3 shows 4 in the message, while the wording lookup below uses 3.
		int _target_lv = _GuildStatus.GuildLv;

		// Starts as an error so that the failure branch runs if the callback never sets a result.
		ServerApiResult ServerEvent = ServerApiResult.API_RESULT_ERROR;

		//GuildLevelUpの処理のため
		System.Action<int> _levelup = (_arg0) => { ServerEvent = (ServerApiResult)_arg0; };
		yield return CommonApi.GuildLevelUpStart( _levelup );

		if( ServerEvent == ServerApiResult.API_RESULT_SUCCESS )
		{
			m_GuildLvUpLabel.text = string.Format( StringTable.GetStringTable( StringTable.TableData.ST_GUILD_LVUP_MESSAGE ), _target_lv + 1 );

			string _table_name = string.Empty;
			int[] _skill_array = null;

			GlobalResources.GLOBAL_RESOURCES.guildRankUpData.find_WordingInfo( _target_lv , ref _table_name, ref _skill_array );

			m_enableSkillLabel.text = CreateLevelUpString( _table_name, _skill_array );
		}

		// Removed on both outcomes, before either the window or the failure dialog appears.
		CommonUtilBase.DeleteConnectDialog();

		yield return null;

		//サーバから帰ってくるイベントをもとに次の処理へ
		if( ServerEvent == ServerApiResult.API_RESULT_SUCCESS )
		{
			AllWindowOnOff( true );
			m_enableSkillInfoPanel.ResetPosition();
			m_backEventSkip = false;
		}
		else
		{
			string _message_box_title = StringTable.GetStringTable( StringTable.TableData.ST_GUILD_LVUP_WINDOW_TITLE );
			string _message_box_header = string.Empty;

			// A capacity shortfall gets its own message; every other non-success result gets the
			// general failure text.
			if( ServerEvent == ServerApiResult.API_RESULT_NOT_ENOUGH_CAPACITY )
			{
				_message_box_header = StringTable.GetStringTable( StringTable.TableData.ST_GUILD_LVUP_FAILED_MESSAGE );
			}
			else
			{
				_message_box_header = StringTable.GetStringTable( StringTable.TableData.ST_GUILD_LVUP_FAILED_GUILD_LVUP );
			}

			m_backEventSkip = true;

			//↑取得した値でウインドウ呼び出し
			yield return GuildManager.CreateOkWindowTask( _message_box_title, _message_box_header );

			// Reached only after the user dismisses the OK window.
			yield return WindowClose();
		}

		yield break;
	}

	/// <summary>
	/// Looks up the text for the given key. For either of the two skill keys, the joined skill list
	/// is formatted into that text. For any other key, the text is returned as it is.
	/// </summary>
	private string CreateLevelUpString( string _table_name, int[] _skill_array )
	{
		string _working_string;
		string _ret_string = string.Empty;

		_working_string = StringTable.StringTableGetValue( _table_name );

		if( _table_name == StringTable.TableData.ST_GUILD_SKILL_USE_POINT.ToString() )
		{
			_ret_string = string.Format( _working_string, GuildUtil.ConvertGuildSkillString( _skill_array, HEADER, FOOTER ) );
		}
		else if( _table_name == StringTable.TableData.ST_GUILD_SKILL_NEXT_SIZE.ToString() )
		{
			_ret_string = string.Format( _working_string, GuildUtil.ConvertGuildSkillString( _skill_array, HEADER, FOOTER ) );
		}
		else
		{
			_ret_string = _working_string;
		}

		return _ret_string;
	}

	private void AllWindowOnOff( bool _b )
	{
		// すべてのウインドウをオンオフ
		CommonUtilBase.SetActiveRecursively( this.gameObject, _b );

	}
	#endregion

	#region UiPanelControlオーバーライド
	private IEnumerator WindowClose()
	{
		CommonUtilBase.SetChildActiveRecursively( this.gameObject, false );
		// The status panel is reactivated and must finish InitInfo before this panel switches
		// itself off.
		CommonUtilBase.SetActiveRecursively( GuildManager.m_inst.guildMenu.guildStatus.gameObject, true );
		yield return GuildManager.m_inst.guildMenu.guildStatus.InitInfo();
		AllWindowOnOff( false );
		yield break;
	}

	public override void OnChildClick( GameObject component )
	{
		// Any child click closes the window, whichever component was clicked.
		StartCoroutine( OnClickTask( component ) );
	}

	private IEnumerator OnClickTask( GameObject component )
	{
		yield return this.StartCoroutine( WindowClose() );
		yield break;
	}

	public override void OnBackKey()
	{
		if( m_backEventSkip == false )//戻れるかどうか
		{
			StartCoroutine( WindowClose() );
		}
	}

	private void SetFocus()
	{
		List<GameObject> _buttonList = new List<GameObject>();

		// The child at this path must exist, because Find returns null otherwise and .gameObject
		// would then throw.
		_buttonList.Add( this.transform.Find( "Panel/GuideBase/BackButtonSprite" ).gameObject );
		_buttonList.Add( m_OKBtnLabel.transform.parent.gameObject );

		UIFocusableComponent.CreateAndSetFocus( _buttonList.ToArray(), UIFocusableComponent.OperationMode.SINGLE, this.gameObject );
	}
	#endregion
}
