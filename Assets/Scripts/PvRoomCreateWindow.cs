/*
 * A room-creation panel for PvP. The left list shows one bar per rule from the rule master data,
 * filtered by the NPC shop number, locale, team type and event flag. Choosing a bar rebuilds the
 * right-hand setting controls from that rule's lists. Create reads those controls back by
 * GameObject name into RoomSettings, asks for confirmation and calls the server until it stops
 * answering Retry. It then looks up the new room's wait time, shows an OK dialog, and either
 * enters the room (GvG) or closes the window. The names given in CreateSetting must match the
 * cases in GetRoomSetting and GetFocusObjList, because those methods find each control only by its
 * name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ルーム作成ユーザーコントロールクラス
/// </summary>
public class PvRoomCreateWindow : UiPanelControl
{
	// 開始待機可能な分のリスト
	readonly int[] StartWaitMinutesAry = new int[] { 30, 40, 50, 60 };

	// ルーム名
	const string ROOM_NAME = "RoomName";

	// マップ選択case
	const string MAP_SELECT = "MapSelect";

	// 人数設定case
	const string PERSON_NUM = "PersonNum";

	// 制限時間case
	const string LIMIT_TIME = "LimitTime";

	// パスワードcase
	const string PASSWORD = "PassWord";

	// 開始待機時間
	const string START_TIME = "StartTime";

	// 達成回数設定。
	const string KILL_NUM = "KillNum";

	// レベル制限設定。
	const string LIMIT_LV = "LimitLv";

	// 観戦可能設定。
	const string WATCH_FLAG = "WatchFlag";

	// 転生制限設定
	const string LIMIT_RECINCARNATION = "LimitReincarnation";

	/// <summary>
	/// GetRoomSetting sends this as the kill count when the kill popup shows the infinity text,
	/// which CreateSetting uses for any listed value of 255 or more.
	/// </summary>
	const int INFINITY_KILL_NUM = 1000000;
	/// <summary>
	/// Rule ids that get a fixed extra label in CreateSetting and a different title on the person
	/// popup.
	/// </summary>
	const int GVG_RULE_ID = 299;
	const int GVG_RANKING_RULE_ID = 300;

	/// <summary>
	/// Full-screen blocker that ClickCreate turns on while its dialogs and server calls run; Awake
	/// sizes it and places it in front.
	/// </summary>
	[SerializeField] private BoxCollider	m_ScreenCollider = null;

	[SerializeField] private UILabel		m_TeamTypeLabel = null;
	[SerializeField] private PvPopUpList	m_TeamTypePopup = null;
	[SerializeField] private Collider		m_TeamTypeButtonCollider = null;
	[SerializeField] private UISprite		m_TeamTypeButtonSprite = null;

	/// <summary>
	/// Every right-hand setting control built by CreateSetting. GetRoomSetting reads these back and
	/// DestroyAllButton destroys them.
	/// </summary>
	private List<GameObject> m_SettingButtonList;

	private List<PvRoomBar> m_RuleBarList;
	/// <summary>
	/// The highlighted rule bar. It is null when no rule passes the filters, and the create button
	/// is then ignored.
	/// </summary>
	private PvRoomBar		m_NowSelectBar = null;

	/// <summary>
	/// Cleared by ClickCreate while it runs, which blocks both the back key and another press of
	/// the create button.
	/// </summary>
	private bool	m_isBackKey;

	/// <summary>
	/// Maps each map display name shown in the map popup back to its map id; CreateSetting refills
	/// it and GetRoomSetting reads it.
	/// </summary>
	private CompactDictionary<string, int> m_mapTable;

	private int MemberCnt
	{
		get
		{
			var windowMgr = PvRoomWindowManager.inst;
			// Party or guild member count from the window manager, depending on the chosen team
			// type; any other team type gives 9999.
			return m_selectTeamType == PvRuleElement.TeamType.TEAM    ? windowMgr.PartyMemberCnt :
				   m_selectTeamType == PvRuleElement.TeamType.CLAN	  ? windowMgr.GuildMemberCnt :
				   9999;
		}
	}
	private PvRuleElement.TeamType m_selectTeamType;

	/// <summary>
	/// In count mode CreateSetting offers only the largest person, time and kill values and leaves
	/// out the level-limit control; the flag is also passed on to the server.
	/// </summary>
	private bool	m_CountMode;

	[SerializeField] private UILabel	m_LeftTitleLabel   = null;
	[SerializeField] private UILabel	m_RightTitleLabel  = null;
	[SerializeField] private UILabel	m_CreateButtonLabel = null;
	[SerializeField] private UILabel	m_BackButtonLabel = null;
	[SerializeField] private ItemDescPanel m_RuleDescPanel = null;

	[SerializeField] ScrollBarPanel_lambda m_RuleBarPanel = null;
	[SerializeField] ScrollBarPanel m_RightScrollPanel = null;

	// フォーカスマネージャへの参照。
	private UIFocusableComponent m_FocusCom = null;

	/// <summary>
	/// Sets up the blocker, lists, default team type, bar click routing and focus; Init then builds
	/// the bars.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		// Z of -500 sets the collider in front of the panel's controls, and the screen-sized box
		// catches every tap while it is enabled.
		m_ScreenCollider.center = new Vector3( m_ScreenCollider.center.x, m_ScreenCollider.center.y, -500.0f );
		m_ScreenCollider.size = new Vector3( Screen.width, Screen.height, 1.0f );
		m_ScreenCollider.enabled = false;

		m_RuleBarList		= new List<PvRoomBar>();
		m_SettingButtonList = new List<GameObject>();

		m_isBackKey = true;

		m_mapTable = new CompactDictionary<string, int>();

		// Matches the popup's default selection, which SetText sets to entry 44.
		m_selectTeamType = PvRuleElement.TeamType.INDIVIDUAL;

		// Taps on rule bars in the left scroll panel reach PushBar through this callback.
		m_RuleBarPanel.BarClickFunc = ( GameObject obj ) => 
		{
			this.PushBar( obj ); 
		};

		SetFocus();
	}

	/// <summary>
	/// テキストセット
	/// </summary>
	void SetText()
	{
		var manager = PvRoomWindowManager.inst;
		m_LeftTitleLabel.text		= manager.m_TextDict[28];
		m_RightTitleLabel.text		= manager.m_TextDict[29];

		// The popup is rebuilt from scratch: entry 44 is always present, and the party and guild
		// entries are added only when the manager allows them.
		m_TeamTypePopup.items.Clear();
		m_TeamTypePopup.items.Add( manager.m_TextDict[44] );
		if (manager.isChooseableParty)
		{
			m_TeamTypePopup.items.Add( manager.m_TextDict[45] );
		}
		if (manager.isChooseableGuild)
		{
			m_TeamTypePopup.items.Add( manager.m_TextDict[46] );
		}
		// OnSelectionChange_TeamType compares the selection with these same text entries to map it
		// back to a team type.
		m_TeamTypePopup.selection = manager.m_TextDict[44];

		// The team-type button is usable only when there is a choice beyond the first item. For
		// example, with party allowed and guild not allowed there are 2 items, so it is enabled.
		bool teamOn					= m_TeamTypePopup.items.Count > 1;

		m_TeamTypeButtonCollider.enabled = teamOn;
		m_TeamTypeButtonSprite.enabled = teamOn;

		m_CreateButtonLabel.text = manager.m_TextDict[30];
		m_BackButtonLabel.text = manager.m_TextDict[99];

		m_TeamTypeLabel.text = manager.m_TextDict[43];
	}

	void Start ()
	{
		SetText();
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="_countMode"></param>
	public void Init( bool _countMode )
	{
		// Stored before any build step, because CreateSetting reads it to decide which values to
		// offer.
		m_CountMode = _countMode;

		// On the first call the bars are built, and CreateBar also builds the settings. Later
		// calls keep the bar list and only rebuild the settings, so a changed count mode still
		// takes effect.
		if ( m_RuleBarList.Count == 0 )
		{
			CreateBar();
		}
		else
		{
			CreateSettingButton();
		}
	}

	public override void OnChildClick( GameObject component )
	{
		StartCoroutine( ClickTask( component ) );
	}

	/// <summary>
	/// Runs as a coroutine so that the create flow can wait on dialogs and server calls across
	/// frames.
	/// </summary>
	private IEnumerator ClickTask( GameObject component )
	{
		string name = component.name;
		switch( name )
		{
			case "Btn_Back":
			{
				{
					PvRoomWindowManager.inst.OpenSearchWindow();
					yield break;
				}
			}
			case "Btn_Main":
			{
				// Ignored while a create flow is already running, or when no rule bar is selected.
				if( !m_isBackKey || m_NowSelectBar == null )
				{
					yield break;
				}
				yield return ClickCreate();
				yield break;
			}
			default:
			{
				yield break;
			}
		}
	}

	/// <summary>
	/// Back処理
	/// </summary>
	public override void OnBackKey()
	{
		// The back key is honoured only outside a running create flow.
		if( m_isBackKey )
		{
			PvRoomWindowManager.inst.OpenSearchWindow();
		}
	}

	/// <summary>
	/// プルダウンのリスト変化イベント
	/// </summary>
	void OnSelectionChange_TeamType()
	{
		PvRoomWindowManager manager = PvRoomWindowManager.inst;

		// A selection that matches none of the three entries is treated as individual.
		PvRuleElement.TeamType teamType = PvRuleElement.TeamType.INDIVIDUAL;
		if (m_TeamTypePopup.selection == manager.m_TextDict[44])
		{
			teamType = PvRuleElement.TeamType.INDIVIDUAL;
		}
		else if (m_TeamTypePopup.selection == manager.m_TextDict[45])
		{
			teamType = PvRuleElement.TeamType.TEAM;
		}
		else if (m_TeamTypePopup.selection == manager.m_TextDict[46])
		{
			teamType = PvRuleElement.TeamType.CLAN;
		}

		// The bars are rebuilt only when the team type really changes, so choosing the same item
		// again keeps the current rule and its edited settings.
		if( m_selectTeamType != teamType )
		{
			m_selectTeamType = teamType;
			CreateBar();
		}
	}

	/// <summary>
	/// バー作成
	/// </summary>
	void CreateBar()
	{
		// Clears the old bars first so the list holds only rules for the current filters.
		DestroyRuleBar();
		PvRuleData pvRuleData = GlobalResources.GLOBAL_RESOURCES.pvRuleData;

		// 店NoとNPCの店Noが違うマスデーターはリストにいれない。
		int npcShopNo = PvRoomWindowManager.inst.NPCShopNo;

		// Event and normal rules are told apart by shopNo: normal mode keeps only shopNo 0 and
		// event mode only nonzero. Combined with the shop check above, in normal mode a rule
		// passes only when both npcShopNo and its shopNo are 0.
		bool isEvent = PvRoomWindowManager.inst.IsEventPvP;

		int memberCnt = MemberCnt;
		for ( int lp = 0 ; lp < pvRuleData.element_count ; lp++ )
		{
			// 該当する店じゃなかったらスルー
			if ( npcShopNo != pvRuleData.elements[lp].shopNo ) continue;

			// 地域で許可されていないルールはスルー
			if ( !pvRuleData.elements[lp].isPermitLocale() ) continue;

			// チーム設定不一致はスルー
			if (m_selectTeamType != ( PvRuleElement.TeamType )pvRuleData.elements[lp].teamType ) continue;

			// イベントルール
			if ( !isEvent && 0 != pvRuleData.elements[ lp ].shopNo ) continue;

			// 通常ルール
			if ( isEvent && 0 == pvRuleData.elements[ lp ].shopNo ) continue;

			// Each passing rule gets a new bar with the rule's name and id. BarNo is later used to
			// find the rule again.
			var newBar = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "PvRoomBar", true ).GetComponent<PvRoomBar>();
			newBar.Label.text = pvRuleData.elements[ lp ].jpName;
			newBar.BarNo = pvRuleData.elements[ lp ].id;
			m_RuleBarPanel.AddBar( newBar.gameObject );
			// A local Z of -1 places the bar in front of its parent panel, the same as the setting
			// controls.
			newBar.transform.SetLocalPosZ( -1.0f );

			m_RuleBarList.Add( newBar );
		}
		m_RuleBarPanel.ScrollReset();

		// 初期化.
		m_NowSelectBar = null;
		m_RuleDescPanel.DescText = string.Empty;

		// The first bar is selected by default and its description shown; with no bars the
		// description stays empty and no settings are built.
		if ( m_RuleBarList.Count > 0 )
		{
			m_NowSelectBar = m_RuleBarList[ 0 ];
			m_NowSelectBar.ColorChange( PvRoomBar.BarColor.SELECT );

			// 説明文変更.
			m_RuleDescPanel.DescText = GlobalResources.GLOBAL_RESOURCES.pvRuleData.find( m_NowSelectBar.BarNo ).jpDesc;
		}

		// Builds the settings for the selected bar and refreshes the focus list.
		CreateSettingButton();
	}

	/// <summary>
	/// 設定ボタン作成
	/// </summary>
	void CreateSettingButton()
	{
		// The old controls are removed first, because GetRoomSetting reads every entry in
		// m_SettingButtonList and two copies of a control would overwrite each other.
		DestroyAllButton();

		if ( m_NowSelectBar != null )
		{
			// 設定項目生成.
			PvRoomBar roomBar = m_NowSelectBar.GetComponent<PvRoomBar>();
			CreateSetting( roomBar.BarNo );
		}

		// The focus list is rebuilt after the controls change, so keyboard or pad focus covers the
		// new controls and not the destroyed ones.
		m_FocusCom.SetParts( GetFocusObjList(), false );
	}

	/// <summary>
	/// Builds the right-hand controls for rule id in display order: room name, map, the GvG label,
	/// persons, time limit, kill count, start wait, password, level limit and watch. Zero entries
	/// in the rule's lists are skipped.
	/// </summary>
	void CreateSetting( int id )
	{
		PvRoomWindowManager manager = PvRoomWindowManager.inst;
		PvRuleElement element = GlobalResources.GLOBAL_RESOURCES.pvRuleData.find( id );
		string infinity = StringTable.GetStringTable( StringTable.TableData.INFINITY );

		List<string> selectItems = new List<string>();
		// Emptied before the map loop so that only this rule's maps can be looked up in
		// GetRoomSetting.
		GenericDictionaryExtention.Clear( m_mapTable );

		bool isRankingRule = false;

		// マップ選択
		for ( int lp = 0 ; lp < element.mapList.Count ; lp++ )
		{
			// A zero id and an id with no field data are both skipped.
			if ( element.mapList[ lp ] == 0 ) continue;

			FieldElement field = GlobalResources.GLOBAL_RESOURCES.fieldData.find( element.mapList[ lp ] );
			if ( field == null ) continue;

			string itemName = string.Format( "{0}", field.field_jname );
			// Maps with the same display name keep only the first id, because the popup text is
			// the only key back to the id.
			if ( GenericDictionaryExtention.ContainsKey( m_mapTable, itemName ) ) continue;

			GenericDictionaryExtention.Add( m_mapTable, itemName, element.mapList[ lp ] );
			selectItems.Add( itemName );
			// One ranking map is enough to treat the whole rule as ranking. That hides the room
			// name and password, fixes the start wait, and disables the level and watch inputs.
			isRankingRule |= field.field_rule.IsRankingRule();
		}

		// ルーム名入力
		if ( !isRankingRule && !element.isNotEditRoomName )
		{
			CreateInputObject();
		}

		if ( selectItems.Count != 0 )
		{
			CreatePopupSet( manager.m_TextDict[42], selectItems ).name = "PvRoomCreatePopUpSet_MapSet";
		}

		bool isGvGRule = element.id == GVG_RULE_ID || element.id == GVG_RANKING_RULE_ID;
		if ( isGvGRule )
		{
			// GvG rules show a fixed, read-only label made from 200 and the person suffix;
			// GetRoomSetting does not read it.
			CreateLabel( manager.m_TextDict[31], string.Format( "{0}{1}", 200, manager.m_TextDict[38] ) );
		}

		// 参加人数
		selectItems.Clear();
		int maxPerson			= -1;
		for ( int lp = 0 ; lp < element.personNumList.Count ; lp++ )
		{
			if ( element.personNumList[ lp ] == 0 ) continue;

			selectItems.Add( string.Format( "{0}{1}", element.personNumList[ lp ].ToString(), manager.m_TextDict[38] ) );
			maxPerson				= Mathf.Max( maxPerson, element.personNumList[ lp ] );
		}
		// In count mode only the largest value is offered. For example, personNumList {0, 4, 8}
		// gives items "4" and "8" with the suffix, and count mode keeps only "8".
		if ( m_CountMode && maxPerson > 0 )
		{
			selectItems.Clear();
			selectItems.Add( string.Format( "{0}{1}", maxPerson.ToString(), manager.m_TextDict[38] ) );
		}
		if( 0 < selectItems.Count )
		{
			if ( isGvGRule )
			{
				CreatePopupSet( manager.m_TextDict[35], selectItems ).name = "PvRoomCreatePopUpSet_PersonSet";
			}
			else
			{
				CreatePopupSet( manager.m_TextDict[31], selectItems ).name = "PvRoomCreatePopUpSet_PersonSet";
			}
		}

		// 時間制限
		selectItems.Clear();
		int limitTime					= -1;
		for( int lp = 0 ; lp < element.limitTimeList.Count ; lp++ )
		{
			if ( element.limitTimeList[ lp ] == 0 ) continue;

			selectItems.Add( string.Format( "{0}{1}", element.limitTimeList[ lp ].ToString(), manager.m_TextDict[37] ) );
			limitTime				= Mathf.Max( limitTime, element.limitTimeList[ lp ] );
		}
		if ( m_CountMode && limitTime > 0 )
		{
			selectItems.Clear();
			selectItems.Add( string.Format( "{0}{1}", limitTime.ToString(), manager.m_TextDict[37] ) );
		}
		if( 0 < selectItems.Count )
		{
			CreatePopupSet( manager.m_TextDict[40], selectItems ).name = "PvRoomCreatePopUpSet_TimeLimit";
		}

		// 達成回数.
		selectItems.Clear();
		int killNum						= -1;
		for( int lp = 0 ; lp < element.killNumList.Count ; lp++ )
		{
			if ( element.killNumList[ lp ] == 0 ) continue;

			// Values of 255 or more are shown as the infinity text. For example, {10, 255} gives
			// "10" and infinity, and in count mode the maximum of 255 leaves infinity alone.
			string killText = element.killNumList[ lp ] >= 255 ? infinity : element.killNumList[ lp ].ToString();

			selectItems.Add( string.Format( "{0}{1}", killText, manager.m_TextDict[36] ) );
			killNum				= Mathf.Max( killNum, element.killNumList[ lp ] );
		}
		if ( m_CountMode && killNum > 0 )
		{
			string killText = killNum < 255 ? killNum.ToString() : infinity;
			selectItems.Clear();
			selectItems.Add( string.Format( "{0}{1}", killText, manager.m_TextDict[36] ) );
		}
		if( 0 < selectItems.Count )
		{
			CreatePopupSet( manager.m_TextDict[39], selectItems ).name = "PvRoomCreatePopUpSet_KillNum";
		}

		// 開始待機時間
		List<string> startTimes = new List<string>();
		// Editable rules offer 30, 40, 50 and 60 minutes. Ranking or locked rules offer a single
		// entry from const data, or 5 when that entry is missing. Either way the list is never
		// empty, so CreatePopupSet can read items[0].
		if ( !isRankingRule && !element.isNotEditPlayTime )
		{
			foreach ( int minutes in StartWaitMinutesAry )
			{
				startTimes.Add( string.Format( "{0}{1}", minutes.ToString(), manager.m_TextDict[41] ) );
			}
		}
		else
		{
			int time = 5;

			ConstElement constElement	= GlobalResources.GLOBAL_RESOURCES.constData.Find( GameConstants.PV_RANKING_RULE_WAIT_TIME );
			if( null != constElement )
			{
				time					= int.Parse( constElement.value[ 0 ] );
			}
			startTimes.Add( string.Format( "{0}{1}", time, manager.m_TextDict[41] ) );
		}
		CreatePopupSet( manager.m_TextDict[34], startTimes ).name = "PvRoomCreatePopUpSet_StartTimeSet";

		// パスワード
		if ( !isRankingRule && !element.isNotEditPassword )
		{
			CreatePassword();
		}

		// レベル制限
		if ( !m_CountMode )
		{
			// Ranking or locked-level rules still get the control, but its inputs are disabled, so
			// GetRoomSetting reads its values.
			CreateLvLimit( isRankingRule || element.isNotEditLevel );
		}

		// FlagSwitch(観戦)
		if( 0 != element.isWatch )
		{
			CreateToggleButton( "PvRoomCreateFlagSwitch_Watch",
								StringTable.GetStringTable( StringTable.TableData.PV_ROOM_WATCH ),
								StringTable.GetStringTable( StringTable.TableData.PV_ROOM_WATCH_ON ),
								StringTable.GetStringTable( StringTable.TableData.PV_ROOM_WATCH_OFF ),
								true, isRankingRule );
		}

		// Scrolls the settings panel back to its start after the rebuild.
		m_RightScrollPanel.ScrollReset( false );
	}

	/// <summary>
	/// インプット生成
	/// </summary>
	void CreateInputObject()
	{
		var    inputRuleInstance = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "PvRoomCreateInput", true );
		// Parenting under BarRoot is needed: GetFocusObjList finds setting controls as children of
		// BarRoot.
		inputRuleInstance.transform.parent = m_RightScrollPanel.BarRoot.transform;
		inputRuleInstance.transform.SetLocalPosZ( -1.0f );
		// This name is the key that GetRoomSetting and GetFocusObjList switch on.
		inputRuleInstance.name = "PvRoomCreateInput_RoomName";
		
		PvRoomCreateInput inputRule = inputRuleInstance.GetComponent<PvRoomCreateInput>();
		m_SettingButtonList.Add( inputRuleInstance );

		inputRule.TitleLabel = StringTable.GetStringTable( StringTable.TableData.COMMON_INPUT_NAME );
	}

	/// <summary>
	/// パスワード生成
	/// </summary>
	void CreatePassword()
	{
		var instance = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "PvRoomCreatePassWord", true );
		instance.transform.parent = m_RightScrollPanel.BarRoot.transform;
		instance.transform.SetLocalPosZ( -1.0f );
		instance.name = "PvRoomCreatePassWord_Password";
		
		m_SettingButtonList.Add( instance );
	}

	/// <summary>
	/// disableUI locks the inputs but keeps the control in the list, so its values still reach the
	/// room settings.
	/// </summary>
	void CreateLvLimit( bool disableUI )
	{
		var instance = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "PvRoomCreateLimitLevel", true );
		instance.transform.parent = m_RightScrollPanel.BarRoot.transform;
		instance.transform.SetLocalPosZ( -1.0f );
		instance.name = "PvRoomCreateLimitLevel_LvLimit";
		m_SettingButtonList.Add( instance );
		
		PvRoomCreateLimitLevel limitLevel = instance.GetComponent<PvRoomCreateLimitLevel>();
		if (limitLevel != null)
		{
			if( disableUI )
			{
				limitLevel.DisableInputUI();
			}
		}
	}

	/// <summary>
	/// FlagSwitch(ボタン)生成
	/// </summary>
	/// <param name="name">名前</param>
	/// <param name="label_on">ONのラベル</param>
	/// <param name="label_off">OFFのラベル</param>
	void CreateToggleButton( string obj_name, string name, string label_on, string label_off, bool default_flag, bool isRankingRule )
	{
		var instance = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "PvRoomCreateFlagSwitch", true );
		if( instance == null )
		{
			return;
		}
		instance.transform.parent = m_RightScrollPanel.BarRoot.transform;
		instance.transform.SetLocalPosZ( -1.0f );
		// The object name is fixed here; GetRoomSetting and GetFocusObjList look for exactly this
		// name.
		instance.name = "PvRoomCreateFlagSwitch_Watch";
		
		PvRoomCreateFlagSwitch flagSwitch = instance.GetComponent<PvRoomCreateFlagSwitch>();
		m_SettingButtonList.Add( instance );

		if( flagSwitch != null )
		{
			// Ranking rules disable the toggle input. Setting is still called so the label and
			// default state are applied.
			if( isRankingRule )
			{
				flagSwitch.DisableInputUI();
			}
			flagSwitch.Setting( name, label_on, label_off, default_flag );
		}
	}

	/// <summary>
	/// Callers must pass at least one item, since the first item becomes both the selection and the
	/// shown text. The caller names the returned object, which is how GetRoomSetting later
	/// identifies it.
	/// </summary>
	GameObject CreatePopupSet( string name, List<string> items )
	{
		PvRoomCreatePopUpSet setPopUpSetEntity = null;

		var instance = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "PvRoomCreatePopUpSet", true );
		instance.transform.parent = m_RightScrollPanel.BarRoot.transform;
		instance.transform.SetLocalPosZ( -1.0f );
		
		setPopUpSetEntity = instance.GetComponent<PvRoomCreatePopUpSet>();
		setPopUpSetEntity.m_NameLabel.text = name;

		// The items are copied, so later Clear and Add calls on the caller's list do not change
		// this popup.
		setPopUpSetEntity.m_PopUpList.items = new List<string>( items );
		setPopUpSetEntity.m_PopUpList.selection = items[0];
		setPopUpSetEntity.m_PopUpList.textLabel.text = items[0];

		// With one item or fewer, the background is made transparent and the collider turned off,
		// so the value reads as fixed and cannot be opened.
		if (items.Count <= 1)
		{
			Color color = setPopUpSetEntity.m_BackGroundSprite.color;
			color.a = 0.0f;
			setPopUpSetEntity.m_BackGroundSprite.color = color;
			if (setPopUpSetEntity.m_PopUpList.gameObject.GetComponent<Collider>() != null)
			{
				setPopUpSetEntity.m_PopUpList.gameObject.GetComponent<Collider>().enabled = false;
			}
		}

		m_SettingButtonList.Add( instance );

		return instance;
	}

	/// <summary>
	/// Display-only row: two text labels at X -150 and 100 under BarRoot. Its name falls to the
	/// default case in both GetRoomSetting and GetFocusObjList.
	/// </summary>
	GameObject CreateLabel( string name, string item )
	{
		UILabel label = null;

		var instance = NGUITools.AddChild( m_RightScrollPanel.BarRoot.gameObject, new GameObject( "PvRoomCreateLabel" ) );
		instance.transform.SetLocalPosZ( -1.0f );

		label = UIUtil.CreateTextLabel( instance );
		label.transform.localScale = new Vector3( 24, 24, 1 );
		label.transform.localPosition = new Vector3( -150, 0, -1 );
		label.text = name;

		label = UIUtil.CreateTextLabel( instance );
		label.transform.localScale = new Vector3( 24, 24, 1 );
		label.transform.localPosition = new Vector3( 100, 0, -1 );
		label.text = item;
		m_SettingButtonList.Add( instance );

		return instance;
	}

	/// <summary>
	/// 全てのボタンを破棄
	/// </summary>
	void DestroyAllButton()
	{
		foreach ( GameObject item in m_SettingButtonList )
		{
			// Destroy takes effect at the end of the frame, so detaching first keeps these objects
			// out of the BarRoot child count that GetFocusObjList reads right after.
			item.transform.parent = null;
			Destroy( item );
		}
		m_SettingButtonList.Clear();
	}

	/// <summary>
	/// バー全破棄
	/// </summary>
	void DestroyRuleBar()
	{
		// Only the rule bars are cleared here; the setting controls are destroyed separately, by
		// CreateSettingButton.
		m_RuleBarPanel.AllBarDestroy();
		m_RuleBarList.Clear();
	}

	/// <summary>
	/// バータップ
	/// </summary>
	/// <param name="barObj"></param>
	private void PushBar( GameObject barObj )
	{
		PvRoomBar bar = barObj.GetComponent<PvRoomBar>();
		// Pressing the already selected bar does nothing, which keeps any values already entered.
		if( m_NowSelectBar == bar )
		{
			// 既に選択されていたら早期リターン.
			return;
		}

		// Moves the highlight, updates the description and rebuilds the settings for the new rule.
		m_NowSelectBar.ColorChange( PvRoomBar.BarColor.NORMAL );
		m_NowSelectBar = bar;
		m_NowSelectBar.ColorChange( PvRoomBar.BarColor.SELECT );

		// 説明文変更.
		m_RuleDescPanel.DescText = GlobalResources.GLOBAL_RESOURCES.pvRuleData.find( bar.BarNo ).jpDesc;

		CreateSettingButton();
	}

	/// <summary>
	/// Starts from defaults and then overwrites them from each control present, matched by object
	/// name. Controls the rule did not create therefore leave their defaults in place.
	/// </summary>
	public RoomSettings GetRoomSetting()
	{
		RoomSettings setting = new RoomSettings();

		PvRoomWindowManager manager = PvRoomWindowManager.inst;
		PvRuleElement element = GlobalResources.GLOBAL_RESOURCES.pvRuleData.find( m_NowSelectBar.BarNo );
		string infinity = StringTable.GetStringTable( StringTable.TableData.INFINITY );

		setting.master_id = element.id;
		setting.passWord = string.Empty;
		setting.isWatch = false;
		setting.teamType = m_selectTeamType;
		// Default level range, used when no level-limit control exists, as in count mode.
		setting.limitLowLevel = PvRuleElement.DEFAULT_LOW_LIMIT_LEVEL;
		setting.limitHighLevel = ReincarnationUtilBase.GetMaxLevelFromReinCountMax();
		setting.countMode = this.m_CountMode;
		setting.roomName = string.Empty;

		string buttonName				= string.Empty;
		string selectMap				= string.Empty;
		string selectPerson				= string.Empty;
		string selectLimitTime			= string.Empty;
		string selectStartWaitTime		= string.Empty;
		string selectkillNum			= string.Empty;

		for( int i = 0 ; i < m_SettingButtonList.Count ; ++i )
		{
			buttonName					= m_SettingButtonList[i].name;

			switch( buttonName )
			{
				case "PvRoomCreateInput_RoomName":
				{
					PvRoomCreateInput input = m_SettingButtonList[i].GetComponent<PvRoomCreateInput>();
					bool checkBlank = string.IsNullOrEmpty(input.LabelInput.text);
					// A blank room name is replaced by the room-name suffix text formatted with
					// the player's name.
					setting.roomName = (checkBlank
							? string.Format(StringTable.GetStringTable(StringTable.TableData.ROOM_NAME_SUFIX), PlayerController.inst.fieldPlayer.playerName)
							: input.LabelInput.text);
					break;
				}
				case "PvRoomCreatePopUpSet_MapSet":
				{
					PvRoomCreatePopUpSet comp = m_SettingButtonList[ i ].GetComponent<PvRoomCreatePopUpSet>();
					selectMap			= comp.m_PopUpList.selection;

					// The popup text is mapped back to a map id through the table that
					// CreateSetting filled, and the rule comes from that map's field data.
					setting.mapNo		= m_mapTable[ selectMap ];
					setting.rule		= GlobalResources.GLOBAL_RESOURCES.fieldData.find( setting.mapNo ).field_rule;
					break;
				}
				case "PvRoomCreatePopUpSet_StartTimeSet":
				{
					PvRoomCreatePopUpSet comp = m_SettingButtonList[ i ].GetComponent<PvRoomCreatePopUpSet>();
					selectStartWaitTime	= comp.m_PopUpList.selection;
					// The suffix is stripped before parsing and minutes become seconds. For
					// example, "40" plus the suffix gives 40 and then 2400.
					setting.startTime	= int.Parse(selectStartWaitTime.Replace(manager.m_TextDict[41], string.Empty) );
					setting.startTime	*= 60;
					break;
				}
				case "PvRoomCreatePopUpSet_PersonSet":
				{
					PvRoomCreatePopUpSet comp = m_SettingButtonList[ i ].GetComponent<PvRoomCreatePopUpSet>();
					selectPerson		= comp.m_PopUpList.selection;
					setting.maxPerson	= int.Parse(selectPerson.Replace(manager.m_TextDict[38], string.Empty) );
					break;
				}
				case "PvRoomCreatePopUpSet_KillNum":
				{
					PvRoomCreatePopUpSet comp = m_SettingButtonList[ i ].GetComponent<PvRoomCreatePopUpSet>();
					selectkillNum		= comp.m_PopUpList.selection;
					selectkillNum		= selectkillNum.Replace(manager.m_TextDict[36], string.Empty);
					// The infinity text is turned back into 1000000 before parsing.
					if( selectkillNum == infinity )
					{
						selectkillNum	= INFINITY_KILL_NUM.ToString();
					}
					setting.killNum		= int.Parse( selectkillNum );
					break;
				}
				case "PvRoomCreatePopUpSet_TimeLimit":
				{
					PvRoomCreatePopUpSet comp = m_SettingButtonList[ i ].GetComponent<PvRoomCreatePopUpSet>();
					selectLimitTime		= comp.m_PopUpList.selection;
					setting.limitTime	= int.Parse(selectLimitTime.Replace(manager.m_TextDict[37], string.Empty) );
					setting.limitTime	*= 60;
					break;
				}
				case "PvRoomCreatePassWord_Password":
				{
					PvRoomCreatePassWord comp = m_SettingButtonList[ i ].GetComponent<PvRoomCreatePassWord>();

					// A password is sent only when its check box is on; otherwise it stays empty.
					if( comp.m_PasswordCheck.isChecked )
					{
						setting.passWord = comp.m_PasswordInput.label.text;
					}
					break;
				}
				case "PvRoomCreateLimitLevel_LvLimit":
				{
					//レベル制限
					PvRoomCreateLimitLevel limit_level = m_SettingButtonList[ i ].GetComponent<PvRoomCreateLimitLevel>();
					setting.limitLowLevel = limit_level.m_lowLv;
					setting.limitHighLevel = limit_level.m_HighLv;
					break;
				}
				case "PvRoomCreateLimitLevel_ReincarnationLimit":
				{
					//転生制限
					PvRoomCreateLimitLevel limit_reincarnation = m_SettingButtonList[ i ].GetComponent<PvRoomCreateLimitLevel>();
					setting.limitLowReincarnation = limit_reincarnation.m_lowLv;
					setting.limitHighReincarnation = limit_reincarnation.m_HighLv;
					break;
				}
				case "PvRoomCreateFlagSwitch_Watch":
				{
					PvRoomCreateFlagSwitch comp = m_SettingButtonList[ i ].GetComponent<PvRoomCreateFlagSwitch>();
					setting.isWatch				= comp.Enable;
					break;
				}
				default:
				{
					break;
				}
			}
		}

		// Ranking rules never send a room name, even one typed in.
		if( setting.rule.IsRankingRule() )
		{
			setting.roomName = string.Empty;
		}

		return setting;
	}

	/// <summary>
	/// Filled by GetRoomSetting and passed field by field to PvpMakeRoomStart. startTime and
	/// limitTime are in seconds.
	/// </summary>
	public struct RoomSettings
	{
		public int master_id;
		public string roomName;
		public int mapNo;
		public FieldVsRule rule;
		public int maxPerson;
		public int limitTime;
		public int killNum;
		public bool isJoin;
		public int startTime;
		public bool isPassWord;
		public string passWord;	
		public bool isLimitLevel;
		public int limitLowLevel;
		public int limitHighLevel;
		public bool isWatch;
		public PvRuleElement.TeamType teamType;
		public bool countMode;
		public int limitLowReincarnation;
		public int limitHighReincarnation;
	};

	/// <summary>
	/// 生成決定処理
	/// </summary>
	/// <returns></returns>
	IEnumerator ClickCreate()
	{
		// Blocks the back key and further create presses until the flow ends or is cancelled.
		m_isBackKey					= false;
		PvRoomWindowManager manager = PvRoomWindowManager.inst;
		RoomSettings setting = GetRoomSetting();

		// GvGはギルド未所属では作成できない
		if( setting.rule.IsGvG() && PlayerController.inst.guildName == string.Empty )
		{
			Vector3 position = new Vector3( 0,0,-580 );
			yield return GuildManager.CreateOkWindowTask( manager.m_TextDict[52], manager.m_TextDict[53], position );

			m_ScreenCollider.enabled	= false;
			PvRoomWindowManager.inst.Close();
			yield break;
		}

		// Blocks taps behind the dialogs for the rest of the flow.
		m_ScreenCollider.enabled	= true;

		// Yes No	
		var createYesNo = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "YesNo" );
		
		YesNoWindow yesNo = createYesNo.AddComponent<YesNoWindow>();
		yesNo.SetModal();
		yesNo.SetText( manager.m_TextDict[50], manager.m_TextDict[51] );
		yesNo.SetButtonText( manager.m_TextDict[101], manager.m_TextDict[102] );
		// The dialog deactivates its object when answered, and this loop polls for that each
		// frame.
		while( createYesNo.activeSelf )
		{
			yield return null;
		}
		
		bool isYes = yesNo.m_result;
		Destroy( createYesNo );

		// On No, input is restored and the window stays open.
		if( !isYes )
		{
			m_ScreenCollider.enabled	= false;
			m_isBackKey					= true;
			yield break;
		}

		ServerApiResult roomMakeResult = ServerApiResult.Retry;
		// The request is repeated as long as the server answers Retry; any other result ends the
		// loop.
		while( ServerApiResult.Retry == roomMakeResult )
		{
			yield return CommonApi.PvpMakeRoomStart( ( ServerApiResult obj ) =>
			{
				roomMakeResult		= obj;
			}
			, setting.mapNo
			, setting.maxPerson
			, setting.limitTime
			, setting.startTime
			, string.Empty
			, setting.passWord
			, setting.rule
			, setting.killNum
			, setting.master_id
			, setting.limitLowLevel
			, setting.limitHighLevel
			, setting.isWatch
			, setting.teamType
			, setting.countMode
			, 0
			, ReincarnationUtilBase.GetReincarnationCountMax()
			, setting.roomName
			);
		}

		// On failure, input is restored and the window stays open.
		if( ServerApiResult.Success != roomMakeResult )
		{
			m_ScreenCollider.enabled	= false;
			m_isBackKey					= true;
			yield break;
		}

		m_isBackKey					= true;

		long room					= 0L;
		int waitTime				= 0;
		// Lists rooms to find the new room's wait time by matching the returned room uid. If no
		// entry matches, waitTime stays 0.
		yield return CommonApi.PvpListRoomStart( ( long arg1, PvpRoomInfo[] arg2 ) =>
		{
			room					= arg1;
			for( int i = 0 ; i < arg2.Length ; ++i )
			{
				if( arg2[ i ].room_uid == room )
				{
					waitTime		= arg2[ i ].waitTime_sec;
					break;
				}
			}
		}
		, 0
		, PvRuleElement.TeamType.NONE
		, setting.countMode
		);
		PvRoomWindowManager.inst.TimeManagerCreate( waitTime, room );

		// Ok.
		var createOk = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "OK" );

		OKWindow okWindow = createOk.AddComponent<OKWindow>();
		okWindow.SetModal();
		okWindow.SetText( manager.m_TextDict[52], manager.m_TextDict[54] );
		while( createOk.activeSelf )
		{
			yield return null;
		}

		Destroy( createOk );

		// GvG enters the new room at once, first recording the current channel field as the last
		// entered field; other rules just close the window.
		if( setting.rule.IsGvG() )
		{
			m_ScreenCollider.enabled	= false;

			// GvGの場合は、強制的に部屋に入ります
			NetManager.inst.LastEnteredFieldNo = NetManager.inst.channelFieldNo;
			CommonApi.PvpEnterMap( room );
		}
		else
		{
			PvRoomWindowManager.inst.Close();
		}
	}

	//--------------------------------------CursorManager------------------------------------

	/// <summary>
	/// フォーカスを設定。
	/// </summary>
	private void SetFocus()
	{
		// Built once in Awake over the current focus targets; CreateSettingButton later replaces
		// the targets through SetParts.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus( GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.EXTEND_SCROLL, gameObject );
		// Submitting on a popup opens nested focus over the popup's children that have a
		// BoxCollider. Submitting there sends OnClick to the chosen child. Submitting on any
		// non-popup object does nothing.
		m_FocusCom.onSubmitKeyAction = ( GameObject obj ) =>
			{
				if( obj == null ){ return;}

				var popUpList = obj.GetComponent<PvPopUpList>();
				if( popUpList == null )
				{
					return;
				}

				var childList = new List<GameObject>();

				var child = popUpList.mChild.transform;
				for( int i = 0; i < child.childCount; ++i )
				{
					if( child.GetChild( i ).gameObject.GetComponent<BoxCollider>() != null )
					{
						childList.Add( child.GetChild( i ).gameObject );
					}
				}

				var focusCom = UIFocusableComponent.CreateAndSetFocus( childList.ToArray(), UIFocusableComponent.OperationMode.EXTEND_SCROLL, child.gameObject );
				focusCom.onSubmitKeyAction = ( GameObject obj2 ) =>
				{
					if( obj2 != null )
					{
						obj2.SendMessage( "OnClick" );
					}
				};
			};
	}

	/// <summary>
	/// フォーカスオブジェクトのリストを取得。
	/// </summary>
	/// <returns>対象リスト。</returns>
	private List<GameObject> GetFocusObjList()
	{
		// Focus order is the team popup, the rule bars, the description panel, Back, Create, and
		// then the controls inside each setting row.
		List<GameObject> objs = new List<GameObject>();

		// フォーカスオブジェクトを追加。
		objs.Add( m_TeamTypePopup.gameObject );

		foreach( var item in m_RuleBarList )
		{
			objs.Add( item.gameObject );
		}
		objs.AddRange( m_RuleDescPanel.GetFocusObjList() );

		// Collected from BarRoot's children, so only controls parented there can gain focus.
		var sub_objs = new List<GameObject>();
		for(int i = 0; i < m_RightScrollPanel.BarRoot.transform.childCount; i++)
		{
			sub_objs.Add( m_RightScrollPanel.BarRoot.transform.GetChild( i ).gameObject );
		}

		objs.Add( m_BackButtonLabel.transform.parent.gameObject );
		objs.Add( m_CreateButtonLabel.transform.parent.gameObject );

		// 設定項目は操作対象の子オブジェクトをフォーカス対象にする。
		foreach( var item in sub_objs )
		{
			// The inner control of each setting row is found by child name, so these names must
			// match the setting prefabs.
			var obj = item;
			switch( obj.name )
			{
			case "PvRoomCreatePopUpSet_MapSet":
			case "PvRoomCreatePopUpSet_PersonSet":
			case "PvRoomCreatePopUpSet_TimeLimit":
			case "PvRoomCreatePopUpSet_StartTimeSet":
			case "PvRoomCreatePopUpSet_KillNum":
				objs.Add( obj.transform.Find( "PopUpList" ).gameObject );
				break;
			case "PvRoomCreatePassWord_Password":
				objs.Add( obj.transform.Find( "PvRoomCreatePassWord_PasswordInput" ).gameObject );
				objs.Add( obj.transform.Find( "PvRoomCreatePassWord_PasswordText" ).gameObject );
				break;
			case "PvRoomCreateLimitLevel_LvLimit":
				objs.Add( obj.transform.Find( "LowLevelInput" ).gameObject );
				objs.Add( obj.transform.Find( "HighLevelInput" ).gameObject );
				break;
			case "PvRoomCreateInput_RoomName":
				objs.Add( obj.transform.Find( "Input" ).gameObject );
				break;
			case "PvRoomCreateFlagSwitch_Watch":
				objs.Add( obj.transform.Find( "FlagSwitch" ).gameObject );
				break;
			default:
				break;
			}
		}

		return objs;
	}
}
