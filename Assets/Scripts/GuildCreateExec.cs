/*
 * Runs a guild-creation panel. Awake loads the money and level requirements from constant data,
 * and Init checks the player against them. If either check fails, Init hides the name input and
 * create button and leaves only the back button. The create button starts a coroutine that sends
 * the name to the server. It then shows a result dialog and reports Close or Back through the
 * callback passed to Create. The panel hides itself while a dialog is open and comes back when
 * that dialog closes, except after success or back, where it destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

/*
機　能：ギルド申請画面のメイン処理
補　足：なし
*/
public class GuildCreateExec : UiPanelControl 
{
	[SerializeField]
	private	UILabel		Conditions1;
	[SerializeField]
	private UILabel		Conditions2;
	[SerializeField]
	private UILabel		Conditions3;
	[SerializeField]
	private	UILabel		GuildName;
	[SerializeField]
	private UILabel		Label;
	[SerializeField]
	private	InputCheck	input;
	[SerializeField]
	private	GameObject	CreateButton;
	[SerializeField]
	private	GameObject	BackButton;

	/// <summary>
	/// Fallback thresholds, overwritten in Awake when the matching constant entries exist. Init
	/// compares against these values and two condition labels display them.
	/// </summary>
	private int		NEED_MONEY = 5000;
	private int		NEED_LEVEL = 10;
	/// <summary>
	/// Set when either the money or the level requirement fails. Once set, the panel offers only
	/// the back button.
	/// </summary>
	private bool		ngFlag;
	string					m_name = string.Empty;
	private Action<GuildManager.Result>	result;

	/// <summary>
	/// Placeholder text built in Awake. GuildCreateTask treats a name equal to it as no name
	/// entered.
	/// </summary>
	string			defString = string.Empty;

	[ SerializeField ]
	private UILabel[]	WordingLabels;	//!< ( 0 ) Wordings.NEED_NOTE 
										//!< ( 1 ) Wordings.NEED_GUILD_NAME 
										//!< ( 2 ) Wordings.CONDITION1 
										//!< ( 3 ) Wordings.CONDITION2 
										//!< ( 4 ) Wordings.CONDITION3 
										//!< ( 5 ) Wordings.CONDITION4 
										//!< ( 6 ) NOTE
										//!< ( 7 ) ND_1
										//!< ( 8 ) ND_2

	UIFocusableComponent m_FocusCom;

	/**
	* インスタンスを生成する
	* @param res 戻り値を代入する
	* @return インスタンス
	*/
	public static GuildCreateExec Create( Action<GuildManager.Result> res)
	{
		GuildCreateExec instance = CommonApiBase.CreateUi
			( UiNameTable.GUILD_CREATE_EXEC
			, ResourcePathTable.RESOURCE_PATH_UI_GUILD )
			.GetComponent<GuildCreateExec>();

		// The callback is assigned after CreateUi returns, so Awake must not rely on it. Only the
		// click and back-key handlers call it.
		instance.result = res;

		return instance;
	}

	/**
	 * 初期化.
	 */
	private void Init()
	{
		// The first condition is always shown as met. Failed conditions get a red color tag in
		// front of their text.
		Conditions1.text = StringTable.GetStringTable( StringTable.TableData.Wordings_CONDITION_OK );

		PlayerStatus player = PlayerController.inst.playerStatus;

		ngFlag = false;
		if( player.money < NEED_MONEY ) {
			Conditions2.text = "<color=red>" + StringTable.GetStringTable( StringTable.TableData.Wordings_CONDITION_NG );
			ngFlag = true;
		}
		else {
			Conditions2.text = StringTable.GetStringTable( StringTable.TableData.Wordings_CONDITION_OK );
		}
		if( player.level < NEED_LEVEL ) {
			Conditions3.text = "<color=red>" + StringTable.GetStringTable( StringTable.TableData.Wordings_CONDITION_NG );
			ngFlag = true;
		}
		else {
			Conditions3.text = StringTable.GetStringTable( StringTable.TableData.Wordings_CONDITION_OK );
		}

		if( ngFlag == true ) {
			Label.enabled = false;
			CommonUtilBase.SetActiveRecursively( input.gameObject, false );
			CommonUtilBase.SetActiveRecursively( CreateButton, false );
			// Sets x to 0 and keeps y and z, so the lone back button moves to the horizontal
			// center.
			BackButton.transform.localPosition = new Vector3( 0, BackButton.transform.localPosition.y, BackButton.transform.localPosition.z );
		}
	}

	protected override void Awake()
	{
		base.Awake();

		ConstElement	elem;

		elem = GlobalResources.GLOBAL_RESOURCES.constData
			.Find( GameConstants.GUILD_CREATE_COST_MONEY );
		if ( elem != null )
		{
			// Only the first value of the entry is read. int.Parse throws if it is not an integer.
			NEED_MONEY = int.Parse( elem.value[ 0 ] );
		}

		elem = GlobalResources.GLOBAL_RESOURCES.constData
			.Find( GameConstants.GUILD_CREATE_NEED_LV );
		if ( elem != null )
		{
			NEED_LEVEL = int.Parse( elem.value[ 0 ] );
		}

		// Must run after both thresholds are loaded. Otherwise Init checks against the defaults.
		Init();

		WordingLabels[ 0 ].text = StringTable.GetStringTable( StringTable.TableData.Wordings_NEED_NOTE          );
		WordingLabels[ 1 ].text = StringTable.GetStringTable( StringTable.TableData.Wordings_NEED_GUILD_NAME    );
		WordingLabels[ 2 ].text = StringTable.GetStringTable( StringTable.TableData.Wordings_CONDITION1         );
		WordingLabels[ 3 ].text = StringTable.GetStringTable( StringTable.TableData.Wordings_CONDITION2         );
		// The thresholds are formatted into the text, so a cost of 5000 appears wherever the
		// CONDITION3 format puts its placeholder.
		WordingLabels[ 4 ].text = string.Format( StringTable.GetStringTable( StringTable.TableData.Wordings_CONDITION3 ), NEED_MONEY );
		WordingLabels[ 5 ].text = string.Format( StringTable.GetStringTable( StringTable.TableData.Wordings_CONDITION4 ), NEED_LEVEL );
		WordingLabels[ 6 ].text = StringTable.GetStringTable( StringTable.TableData.Wordings_NOTE               );
		WordingLabels[ 7 ].text = StringTable.GetStringTable( StringTable.TableData.ND_1                        );
		WordingLabels[ 8 ].text = StringTable.GetStringTable( StringTable.TableData.ND_2                        );

		defString =	StringTable.GetStringTable( StringTable.TableData.Wordings_EXAMPLE	)
					+ StringTable.GetStringTable( StringTable.TableData.ND_0			);

		input.m_placeholderText = defString;
		GuildName.text = defString;			   
		SetFocus();
	}

	/**
	 * ギルド作成処理コルーチン
	 */
	public IEnumerator GuildCreateTask()
	{
		// The name is read from the displayed label with invalid characters replaced. An untouched
		// label still holds defString and so counts as empty.
		m_name = CommonUtilBase.ReplaceInvalidChars( GuildName.text );

		if( m_name == defString )
		{
			m_name = string.Empty;
		}

		//名前が未入力ならエラー
		if( m_name == string.Empty )
		{
			// An empty name opens an error window and hides the panel. The panel is shown again
			// when the window is closed.
			OkWindowExec.Create
			(( res ) =>
			{
				CommonUtilBase.SetActiveRecursively( this.gameObject, true );
			},
			StringTable.GetStringTable( StringTable.TableData.Title_GuildNameEmpty ),
			StringTable.GetStringTable( StringTable.TableData.Wordings_EXAMPLE ) );
			CommonUtilBase.SetActiveRecursively( this.gameObject, false );
		}
		else
		{
			CommonUtilBase.CreateConnectDialog();

			ServerApiResult s_result = ServerApiResult.NONE;
			// Waits for the server call. If the callback never sets a value, s_result stays NONE
			// and falls through to the connection-error branch.
			yield return CommonApi.MakeGuildStart((apiResult)=>
			{
				s_result = apiResult;
			}
			, m_name
			, NEED_MONEY
			);
			CommonUtilBase.DeleteConnectDialog();

			string		s_QuestionText	= string.Empty;
			string		s_AnswerText	= string.Empty;

			//正常終了
			if( s_result == ServerApiResult.OK )
			{
				s_QuestionText	= StringTable.GetStringTable( StringTable.TableData.Title_GuildCreate );
				// The success message formats the label text and appends a second line.
				s_AnswerText	= string.Format( StringTable.GetStringTable( StringTable.TableData.Wordings_CREATE_SUCCESS ), GuildName.text )
								+ "\n"
								+ StringTable.GetStringTable( StringTable.TableData.Wordings_CREATE_SUCCESS2 );
				CommonUtilBase.SetActiveRecursively( this.gameObject, false );
				OkWindowExec.Create
				(( res ) =>
				{
					// Once the success window is closed, guild info is refreshed, Close is
					// reported and the panel is destroyed.
					PlayerController.inst.GuildInfoUpdate();
					result(GuildManager.Result.Close);
					DestroyImmediate(this.gameObject);
				},
				s_QuestionText, s_AnswerText );
			}
			else
			{
				//ギルド名が被ってる場合
				if( s_result == ServerApiResult.GUILDNAME_DOUBLING )
				{
					s_QuestionText	= StringTable.GetStringTable( StringTable.TableData.Title_GuildCreate );
					s_AnswerText	= StringTable.GetStringTable( StringTable.TableData.Wordings_NOTE )
									+ string.Format( StringTable.GetStringTable( StringTable.TableData.Wordings_NAME_DOUBLING ), GuildName.text );
				}
				else if( s_result == ServerApiResult.NG_WORD )
				{
					s_QuestionText	= StringTable.GetStringTable( StringTable.TableData.Title_GuildCreate );
					s_AnswerText	= StringTable.GetStringTable( StringTable.TableData.Wordings_CREATE_ERROR );
				}
				else
				{
					s_QuestionText	= StringTable.GetStringTable( StringTable.TableData.Title_Error );
					s_AnswerText	= StringTable.GetStringTable( StringTable.TableData.Wordings_CONNECT_ERROR );
				}

				// Each failure hides the panel and shows it again when the dialog closes, so the
				// player can edit the name and retry.
				CommonUtilBase.SetActiveRecursively( this.gameObject, false );
				OkWindowExec.Create
				(( res ) =>
				{
					CommonUtilBase.SetActiveRecursively( this.gameObject, true );
				},
				s_QuestionText, s_AnswerText );
			}
		}
	}

	public override void OnChildSubmit( GameObject component )
	{
		if( component.name == "CharacterNameField" )
		{
			// Only the field named CharacterNameField is handled. Its text passes through the
			// NG-word filter and the filtered text is written back into the input.
			m_name = GlobalResources.GLOBAL_RESOURCES.wordNGChatData.changeString( input.text );

			input.text = m_name;
		}
	}

	/**
	 * Child click callback.
	 */
	public override void OnChildClick( GameObject component )
	{
		// Clicks run as a coroutine so that the create path can yield while waiting for the
		// server.
		StartCoroutine( OnClickTask( component ) );
	}
	/**
	 * クリック時処理コルーチン
	 */
	private IEnumerator OnClickTask( GameObject component )
	{
		switch( component.name )
		{
		case "BackButton":
			// Back reports Back before destroying the panel, so the caller is notified first.
			result(GuildManager.Result.Back);
			DestroyImmediate( gameObject );
			break;
		case "CreateButton":
			yield return GuildCreateTask();
			break;
		}
	}

	public override void OnBackKey()
	{
		// The back key has the same effect as the back button.
		result(GuildManager.Result.Back);
		DestroyImmediate(gameObject);
	}

	private void SetFocus()
	{
		UIFocusableComponent.CreateAndSetFocus( GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.DRAG, gameObject );
	}

	private List<GameObject> GetFocusObjList()
	{
		// Focus order is input, then the create button, then the back button.
		List<GameObject> result = new List<GameObject>();

		result.Add( input.gameObject );
		result.Add( CreateButton.gameObject );
		result.Add( BackButton );

		return result;
	}
}
