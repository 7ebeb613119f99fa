/*
 * Runs the technical-battle lobby as a single scene object. Awake reads DP limits from constants,
 * and Start then loads clear records, character status, and bag plus garage items before opening
 * the room select menu. Most members read those cached lists, so they rely on Start having
 * finished, and the static helpers reach the object through Inst. DP is tracked locally:
 * GetNowTryState takes a server snapshot, and TimeUpdate counts down from it until it asks for a
 * new one. CheckCreateRoom checks level, key item and DP in that order, opens repair windows when
 * DP is short, and then creates and enters a room.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class TechBattleManager : MonoBehaviour {
	/// <summary>
	/// Default member caps used by GetMaxJoinMember when a course entry sets participationNum to 0.
	/// </summary>
	public static readonly int SINGLE_MAX_JOIN_MEMBER = 1;
	public static readonly int MULTI_MAX_JOIN_MEMBER = 6;
	/// <summary>
	/// Seconds. TimeUpdate re-syncs when the remaining repair time is an exact multiple of this
	/// value, for example 90 or 60 seconds left.
	/// </summary>
	private const float DP_SYNC_TIME = 30f;

	/// <summary>
	/// Awake sets this to the newest instance. Static methods such as CheckCreateRoom and
	/// CreateDPRepairWindow's callbacks go through it, so they need a live manager.
	/// </summary>
	public static TechBattleManager Inst { get; set; }
	protected virtual NPCElement npcElement { get; set; }

	/// <summary>
	/// Remaining repair time at the last sync. It already includes the repair minutes for every
	/// missing point after the next one.
	/// </summary>
	private TimeSpan	m_RepairTime;
	private int			m_MaxDP;
	/// <summary>
	/// Minutes per point, read from constants and multiplied by the number of missing points in
	/// GetNowTryState.
	/// </summary>
	private int			m_DPRepairTime;
	/// <summary>
	/// Time.unscaledTime of the last successful sync. TimeUpdate subtracts it to count down without
	/// asking the server.
	/// </summary>
	private float		m_PrevSyncTime = 0;

	/// <summary>
	/// Server DP count from the last sync, exposed as NowDP.
	/// </summary>
	private int			m_TryNum = 0;

	private List<InventoryListResponsePacket.Bag>			m_BagItemList;
	/// <summary>
	/// Ids of cleared dungeons, kept in step with m_ClearInfoList for the Contains checks in
	/// GetCreateDungeonList.
	/// </summary>
	private List<int>	m_ClearIDList;

	private List<TechnicalBattleClearInfo>	m_ClearInfoList;
	private List<TechnicalBattleBestRankingInfo>	m_TotalBestScoreList;
	private List<TechnicalBattleBestRankingInfo>	m_PastTotalBestScoreList;
	private TechBattleTryFailMenu						DPRepairMenu;
	private EvolutionDungeonItemSelectMenu	DPRepairItemSelectMenu;

	private TechBattleRoomSelectMenu	RoomSelectMenu;
	private ChrStatResponsePacket	m_ChrStatResPacket;

	/// <summary>
	/// True while a GetNowTryState request is pending, which stops TimeUpdate from starting another
	/// one.
	/// </summary>
	private bool	m_UpdateInfoNow;
	public bool isGuild { get { return _isGuild; } }
	private bool _isGuild = false;
	public bool isParty { get { return _isParty; } }
	private bool _isParty = false;

	/// <summary>
	/// Defaults to 8 and is replaced in Start when the constant exists.
	/// </summary>
	private int _reincarnationCountMax = 8;
	public int reincarnationCountMax {
		get { return _reincarnationCountMax ; }
	}

	public int MaxDP { get { return m_MaxDP; } }
	public int NowDP { get { return m_TryNum; } }
	public List<InventoryListResponsePacket.Bag> BagItem { get { return m_BagItemList; } }
	/// <summary>
	/// Both getters read the status packet that Start stores, so they need Start to have received
	/// it first.
	/// </summary>
	public int PlayerLevel { get { return m_ChrStatResPacket.inBaseLv; } }
	public int PlayerReincarnationCount { get { return m_ChrStatResPacket.inReincarnationCount; } }

	public static TechBattleManager Create( NPCElement npcElement )
	{
		// Instantiates the manager prefab from Resources. Awake runs during Instantiate, so Inst
		// is already set when npcElement is assigned.
		TechBattleManager	manager = ( ( GameObject )UnityEngine.Object.Instantiate( Resources.Load( Module.gwn<string>(2279886404u) ) ) ).GetComponent<TechBattleManager>();
		manager.npcElement = npcElement;
		return manager;
	}

	/// <summary>
	/// Reads constants and creates every cached list, so the getters and filters never see a null
	/// list.
	/// </summary>
	void Awake()
	{
		Inst = this;

		// Both constants are parsed from their first value. A missing entry or non-numeric text
		// throws here.
		m_MaxDP				= int.Parse( GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.DP_MAX).value[0] );
		m_DPRepairTime		= int.Parse( GlobalResources.GLOBAL_RESOURCES.constData.Find( GameConstants.DP_REPAIR_TIME ).value[0] );

		m_BagItemList = new List<InventoryListResponsePacket.Bag>();
		m_TotalBestScoreList = new List<TechnicalBattleBestRankingInfo>();
		m_PastTotalBestScoreList = new List<TechnicalBattleBestRankingInfo>();

		m_ClearIDList = new List<int>();
		m_ClearInfoList = new List<TechnicalBattleClearInfo>();
	}

	/// <summary>
	/// Runs as a coroutine, and its order matters: the room select menu is created last because it
	/// reads the flags and caches filled above it.
	/// </summary>
	IEnumerator Start()
	{
		ConstElement	constDate = GlobalResources.GLOBAL_RESOURCES.constData.Find( GameConstants.REINCARNATION_COUNT_MAX );
		// A missing constant falls back to 8. An entry that exists but is non-numeric still throws
		// from int.Parse.
		_reincarnationCountMax = ( constDate != null ) ? int.Parse(constDate.value[0]) : 8;
		// The guild and party flags are captured once here and later decide which recruit choices
		// GetRecruitTypeNameList offers.
		_isGuild = !( string.IsNullOrEmpty( PlayerController.inst.guildName ) );
		_isParty = PartyManager.inst.IsPartyAffiliation();

		
		yield return StartCoroutine( UpdateClearDungeonInfo() );
		
		// The connect dialog covers the status and bag loading and is removed before the menu
		// opens.
		CommonUtil.CreateConnectDialog();
		yield return CommonApi.GetCharaStatusStart( ( chrStat ) =>
			{
				m_ChrStatResPacket = chrStat;

			}
		);

		yield return StartCoroutine( GetBagItem() );

		CommonUtil.DeleteConnectDialog();

		RoomSelectMenu = TechBattleRoomSelectMenu.Create();
		RoomSelectMenu.Init( true );
	}
	
	IEnumerator UpdateClearDungeonInfo()
	{
		// Clearing first means each call replaces the lists instead of adding to old entries.
		m_ClearIDList.Clear();
		m_ClearInfoList.Clear();

		CommonApi.TechnicalBattleClearListStart( ( TechnicalBattleClearInfo[] list ) =>
			{
				for( int i = 0; i < list.Length; ++i )
				{
					TechnicalBattleClearInfo	info = list[ i ];
					m_ClearInfoList.Add( info );
					// The id list is appended together with the info list, so both hold the same
					// dungeons.
					m_ClearIDList.Add( info.id );
				}
			}
		);
		yield break;
	}

	public IEnumerator UpdateBestScoreInfo()
	{
		// Single, multi and guild rankings are fetched one after another into one list, so
		// GetTotalBestScore searches all courses by id.
		m_TotalBestScoreList.Clear();
		yield return CommonApi.TechnicalBattleGetSingleBestRankingListStart( ( TechnicalBattleBestRankingInfo[] list ) =>
			{
				m_TotalBestScoreList.AddRange( list );
			}
		);

		yield return CommonApi.TechnicalBattleGetMultiBestRankingListStart( ( TechnicalBattleBestRankingInfo[] list ) =>
			{
				m_TotalBestScoreList.AddRange( list );
			}
		);

		// This is the same guild call as in UpdatePastBestScoreInfo. The false flag here and true
		// there is the only difference between the two.
		yield return CommonApi.TechnicalBattleGetGuildBestRankingListStart( ( TechnicalBattleBestRankingInfo[] list ) =>
			{
				m_TotalBestScoreList.AddRange( list );
			},false
		);
	}

	public IEnumerator UpdatePastBestScoreInfo()
	{
		// Mirrors UpdateBestScoreInfo for the previous week. GetPastTotalBestScore and
		// GetPastRankingDungeonList read this list.
		m_PastTotalBestScoreList.Clear();
		
		yield return CommonApi.TechnicalBattleGetLastWeekSingleBestRankingListStart( ( TechnicalBattleBestRankingInfo[] list ) =>
			{
				m_PastTotalBestScoreList.AddRange( list );
			}
		);

		yield return CommonApi.TechnicalBattleGetLastWeekMultiBestRankingListStart( ( TechnicalBattleBestRankingInfo[] list ) =>
			{
				m_PastTotalBestScoreList.AddRange( list );
			}
		);

		yield return CommonApi.TechnicalBattleGetGuildBestRankingListStart( ( TechnicalBattleBestRankingInfo[] list ) =>
			{
				m_PastTotalBestScoreList.AddRange( list );
			},true
		);
	}
	/// <summary>
	/// Formats seconds as minutes, seconds and hundredths, so 75.25 gives 1, 15 and 25. Zero or
	/// below returns the status text. Hours are dropped, so 3700 seconds shows as 1 minute 40.
	/// </summary>
	public static string GetCountTimeText( float in_time )
	{
		TimeSpan t = new TimeSpan();
		if( in_time <= 0 )
		{
			return Consts.GetInstance().GET_STATUSTEXT;
		}

		t = TimeSpan.FromSeconds( in_time );
		return string.Format( Consts.GetInstance().BESTSCORE_FORMAT, t.Minutes, t.Seconds, t.Milliseconds / 10 );
	}

	/// <summary>
	/// Takes whole seconds, so the hundredths argument is always 0. It also uses the second format
	/// string.
	/// </summary>
	public static string GetCountTimeTextFromInt( int in_time )
	{
		TimeSpan t = new TimeSpan();
		if( in_time <= 0 )
		{
			return Consts.GetInstance().GET_STATUSTEXT;
		}
		
		t = TimeSpan.FromSeconds( in_time );
		return string.Format( Consts.GetInstance().BESTSCORE_FORMAT2, t.Minutes, t.Seconds, t.Milliseconds / 10 );
	}
	/// <summary>
	/// Converts milliseconds to seconds first: 75250 becomes 75.25 before formatting.
	/// </summary>
	public static string GetCountTimeText( int in_time ) { return GetCountTimeText( in_time * 0.001f ); }
	/// <summary>
	/// Has no zero check, so 0 formats as 0 and 0. Hours are dropped.
	/// </summary>
	public static string GetCountTimeMinutesText( int in_time ) { TimeSpan t = TimeSpan.FromSeconds( in_time ); return string.Format( Consts.GetInstance().BESTTIMEMM_FORMAT, t.Minutes, t.Seconds ); }
	/// <summary>
	/// Like GetCountTimeMinutesText, but zero or below returns the status text.
	/// </summary>
	public static string GetCountTimeMinutesText2( int in_time )
	{
		TimeSpan t = new TimeSpan();
		if( in_time <= 0 )
		{
			return Consts.GetInstance().GET_STATUSTEXT;
		}

		t = TimeSpan.FromSeconds( in_time );
		return string.Format( Consts.GetInstance().BESTSCORETIMEMM_FORMAT, t.Minutes, t.Seconds );
	}
	/// <summary>
	/// Puts hours, minutes and seconds into the three slots of BESTSCORE_FORMAT, so 3725 gives 1, 2
	/// and 5. Zero or less returns an empty string.
	/// </summary>
	public static string GetCountHoursTimeText( float in_time )
	{
		TimeSpan t = new TimeSpan();
		if( in_time <= 0 )
		{
			return string.Empty;
		}

		t = TimeSpan.FromSeconds( in_time );
		return string.Format( Consts.GetInstance().BESTSCORE_FORMAT, t.Hours, t.Minutes, t.Seconds );
	}

	public IEnumerator GetNowTryState()
	{
		// Set before the request so TimeUpdate cannot start a second one while this one is in
		// flight.
		m_UpdateInfoNow = true;
		yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>( ( chrStat ) =>
			{
				// A null reply leaves the old snapshot in place and leaves m_UpdateInfoNow true.
				if( chrStat != null )
				{
					int	extraMinutes = 0;
					m_TryNum = chrStat.inAdventurePoint;

					// The server heal time covers only the next point, so each further missing
					// point adds m_DPRepairTime minutes. With max 5, current 2 and 30 minutes per
					// point, (5-1-2)*30 gives 60 extra minutes. At max-1 or above, the result is
					// clamped to 0.
					extraMinutes = (m_MaxDP - 1 - m_TryNum) * m_DPRepairTime;
					if( extraMinutes < 0 )
					{
						extraMinutes = 0;
					}
					m_RepairTime = chrStat.inAdventureHealTime + TimeSpan.FromMinutes(extraMinutes);
					// Counting resumes from this moment. TimeUpdate measures elapsed time against
					// it.
					m_PrevSyncTime = Time.unscaledTime;

					m_UpdateInfoNow = false;
				}
			}
			,new ChrStatRequestPacket() );
	}

	/// <summary>
	/// Called repeatedly by UI code to fill the DP count text, the repair time text and the raw
	/// remaining time. It uses the last snapshot minus the time since sync. At or above max DP, the
	/// stored time is shown without counting down.
	/// </summary>
	public void TimeUpdate( ref string cnt, ref string time, ref int dp, ref TimeSpan timespan )
	{
		TimeSpan		nowTimeSpan = m_RepairTime;
		float			addSecond	= Time.unscaledTime - m_PrevSyncTime;

		if( m_TryNum < m_MaxDP )
		{
			if( nowTimeSpan.TotalSeconds - addSecond >= 0 )
			{
				// Only whole seconds are subtracted, so 10.7 seconds elapsed removes 10.
				nowTimeSpan = nowTimeSpan.Subtract( new TimeSpan(0,0,0, (int)addSecond) );
			}
			else
			{
				// Once the elapsed time passes the stored time, the display stays at zero instead
				// of going negative.
				nowTimeSpan = new TimeSpan();
			}
		}

		cnt = string.Format( StringTable.GetStringTable( StringTable.TableData.DP_COUNT_FORMAT ), m_TryNum );
		// DP_REPAIRTIME_TIME is added to the hours only, before formatting. Minutes and seconds
		// are used as they are.
		time = string.Format( StringTable.GetStringTable( StringTable.TableData.DP_REPAIRTIME_FORMAT ) + Consts.GetInstance().HOURMINSEC_TIME, Consts.GetInstance().DP_REPAIRTIME_TIME + nowTimeSpan.Hours, nowTimeSpan.Minutes, nowTimeSpan.Seconds );
		timespan = nowTimeSpan;

		dp = m_TryNum;
		// Re-syncs only below max, with no request pending, and at least half a second after the
		// last sync. This stops an immediate repeat just after a sync lands.
		if( m_TryNum < m_MaxDP && !m_UpdateInfoNow && addSecond >= 0.5f )
		{
			// Fires when the remaining time is an exact multiple of 30 seconds, such as 90.0, or
			// has run out. A fractional remainder never matches the modulo test.
			if( nowTimeSpan.TotalSeconds % DP_SYNC_TIME == 0 || nowTimeSpan.TotalSeconds <= 0 )
			{
				StartCoroutine( GetNowTryState() );
			}
		}
	}
	/// <summary>
	/// Courses not listed here, such as GUILD, return 0.
	/// </summary>
	public static int GetMaxJoinMember(TechnicalBattleElement.Course in_course)
	{
		switch( in_course )
		{
		case TechnicalBattleElement.Course.SINGLE:	//	ソロ
		{
				return SINGLE_MAX_JOIN_MEMBER;
		}
		case TechnicalBattleElement.Course.PARTY:	//	パーティー
		{
			return MULTI_MAX_JOIN_MEMBER;
		}
		}

		return 0;
	}

	/// <summary>
	/// An unknown course fails a Debug.Assert and returns an empty string.
	/// </summary>
	public static string GetCourseNameText( TechnicalBattleElement.Course course )
	{
		string	ret = string.Empty;
		switch( course )
		{
		case TechnicalBattleElement.Course.SINGLE:
		{
			ret = StringTable.GetStringTable( StringTable.TableData.RECRUIT_SINGLE );
		}
		break;
		case TechnicalBattleElement.Course.PARTY:
		{
			ret = StringTable.GetStringTable( StringTable.TableData.RECRUIT_PARTY );
		}
		break;
		case TechnicalBattleElement.Course.GUILD:
		{
			ret = StringTable.GetStringTable( StringTable.TableData.RECRUIT_GUILD );
		}
		break;
		default: Debug.Assert( false );	break;
		}
		return ret;
	}

	//	募集コース選択肢
	public List<string> GetRecruitTypeNameList( TechnicalBattleElement.Course selectCourse )
	{
		var list = new List<string>();

		// Guild courses offer only the guild choice. Other courses offer everyone, plus party and
		// guild when the Start flags show the player belongs to one.
		switch( selectCourse )
		{
		//	ギルド
		case TechnicalBattleElement.Course.GUILD:
			list.Add( StringTable.GetStringTable( StringTable.TableData.RECRUIT_SETTING_GUILD ) );
		break;

		default:
			list.Add( StringTable.GetStringTable( StringTable.TableData.RECRUIT_SETTING_ALL ) );
			if( isParty )	{ list.Add( StringTable.GetStringTable( StringTable.TableData.RECRUIT_SETTING_PARTY ) ); }
			if( isGuild )	{ list.Add( StringTable.GetStringTable( StringTable.TableData.RECRUIT_SETTING_GUILD ) ); }
		break;
		}

		return list;
	}

	//	募集対象
	public enum recruitType
	{
		All = 0,	//	全員
		Party,		//	パーティー
		Guild,		//	ギルド
	}

	/// <summary>
	/// Built lazily from the same table strings that GetRecruitTypeNameList offers, so a chosen
	/// label maps back to its enum.
	/// </summary>
	Dictionary<string,recruitType>	recruitTypeDic;

	public recruitType GetRecruitType( string courseName )
	{

		// Add throws if any two of the three table strings are equal.
		if (this.recruitTypeDic == null)
		{
			this.recruitTypeDic = new Dictionary<string, recruitType>();
			this.recruitTypeDic.Add( StringTable.GetStringTable( StringTable.TableData.RECRUIT_SETTING_ALL ), recruitType.All );
			this.recruitTypeDic.Add( StringTable.GetStringTable( StringTable.TableData.RECRUIT_SETTING_PARTY ), recruitType.Party );
			this.recruitTypeDic.Add( StringTable.GetStringTable( StringTable.TableData.RECRUIT_SETTING_GUILD ), recruitType.Guild );
		}

		if (this.recruitTypeDic.ContainsKey(courseName))
		{
			return this.recruitTypeDic[courseName];
		}

		// An unknown label falls back to All.
		return recruitType.All;
	}

	/// <summary>
	/// Types not listed here return an empty string. GetRuleDescText follows the same rule.
	/// </summary>
	public static string GetRuleNameText( TechnicalBattleElement.Type type )
	{
		string	ret = string.Empty;
		switch( type )
		{
		case TechnicalBattleElement.Type.QUICK_RUN:	ret = StringTable.GetStringTable( StringTable.TableData.RELAY_QUICK_RUN ); break;
		case TechnicalBattleElement.Type.COMBO_RUN:	ret = StringTable.GetStringTable( StringTable.TableData.RELAY_COMBO_RUN ); break;
		case TechnicalBattleElement.Type.SURVIVAL:	ret = StringTable.GetStringTable( StringTable.TableData.RELAY_SURVIVAL ); break;
		case TechnicalBattleElement.Type.KILLER:	ret = StringTable.GetStringTable( StringTable.TableData.RELAY_KILLER ); break;
		}
		return ret;
	}

	public static string GetRuleDescText( TechnicalBattleElement.Type type )
	{
		string	ret = string.Empty;
		switch( type )
		{
		case TechnicalBattleElement.Type.QUICK_RUN:	ret = StringTable.GetStringTable( StringTable.TableData.RELAY_QUICK_RUN_DESCRIPTION ); break;
		case TechnicalBattleElement.Type.COMBO_RUN:	ret = StringTable.GetStringTable( StringTable.TableData.RELAY_COMBO_RUN_DESCRIPTION ); break;
		case TechnicalBattleElement.Type.SURVIVAL:	ret = StringTable.GetStringTable( StringTable.TableData.RELAY_SURVIVAL_DESCRIPTION ); break;
		case TechnicalBattleElement.Type.KILLER:	ret = StringTable.GetStringTable( StringTable.TableData.RELAY_KILLER_DESCRIPTION ); break;
		}
		return ret;
	}

	/// <summary>
	/// Both requests start before either is awaited, so inventory and garage load at the same time.
	/// Their items end up together in m_BagItemList.
	/// </summary>
	public IEnumerator GetBagItem()
	{
		m_BagItemList.Clear();

		List<Coroutine>	cor = new List<Coroutine>();
		cor.Add( CommonApi.GetInventoryItemListStart(
				( inventory ) =>
				{
					m_BagItemList.AddRange( inventory.inBag );
				}
			) );

		cor.Add( CommonApi.ListupGarageStart(
				( garageItems, garageMax ) =>
				{
					m_BagItemList.AddRange( garageItems );
				}
			) );

		// Waits for each started coroutine in turn. The coroutine finishes only when both lists
		// have arrived.
		for( int j = 0; j < cor.Count; ++j )
		{
			yield return cor[ j ];
		}
	}

	/// <summary>
	/// Parses the repair item ids from constants and reports whether any bag or garage entry
	/// matches one. Null values are skipped, and an unparsable value throws.
	/// </summary>
	public bool IsHaveRepairItem()
	{
		List<int>	bagIDList = new List<int>();
		List<ConstElement>	keyIDList = GlobalResources.GLOBAL_RESOURCES.constData.FindList( GameConstants.DUNGEON_POINT_REPAIR_ITEM );
		for( int i = 0; i < keyIDList.Count; ++i )
		{
			if( keyIDList[ i ].value[ 0 ] != null )
			{
				bagIDList.Add( int.Parse( keyIDList[ i ].value[ 0 ] ) );
			}
		}

		foreach( var item in m_BagItemList )
		{
			foreach( var keyItemID in bagIDList )
			{
				if( keyItemID == item.itemNo )
				{
					return true;
				}
			}
		}

		return false;
	}
	
	/// <summary>
	/// Creates both repair windows with the item select window hidden. With a repair item, the
	/// repair menu replaces preWindow, which is hidden and recorded so DeleteDPRepairWindow can
	/// show it again. Without one, a notice appears whose button may open the shop. A purchase
	/// rebuilds the windows through CreateDPRepairWindow_UseItem, and a cancel restores preWindow
	/// and calls dst. The coroutine then waits while any overlay panel exists.
	/// </summary>
	public IEnumerator CreateDPRepairWindow(GameObject preWindow, bool isFailInDP ,System.Action dst)
	{
		DPRepairMenu         = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, Module.gwl<string>(2776973097u) ).GetComponent<TechBattleTryFailMenu>();
		DPRepairItemSelectMenu = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, Module.gwn<string>(3365549053u) ).GetComponent<EvolutionDungeonItemSelectMenu>();
		DPRepairItemSelectMenu.gameObject.SetActive( false );
		DPRepairMenu.transform.SetLocalPosZ( 0.0f );
		DPRepairItemSelectMenu.transform.SetLocalPosZ( 0.0f );
		// An empty Bag is passed to Init, so no item is chosen yet.
		InventoryListResponsePacket.Bag	bag = new InventoryListResponsePacket.Bag();

		if( TechBattleManager.Inst.IsHaveRepairItem() )
		{
			DPRepairMenu.Init( bag , isFailInDP );
			DPRepairMenu.dstFnc = dst;
			DPRepairMenu.PreWindow = preWindow;

			preWindow.SetActive( false );
		}
		else
		{
			OkWindowExec.Create( ( flag ) =>
				{
					// When either shop-ignore flag is set, closing the notice does nothing more,
					// and dst is not called on this path.
					if( !( AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop ) && !AcShopManager.ignore_ac_shop )
					{
						AcShopItemBuyMenu.Create( ( _res, _bag ) =>
							{
								if( _res )
								{
									TechBattleManager.Inst.CreateDPRepairWindow_UseItem( _bag );
								}
								else
								{
									preWindow.SetActive( true );
									dst();
								}
							}, AvabelSetting.Instance.GetDataOnPlatform().ACShopItemIdDungeonPoint, IndividualWebItemBuyDialog.ProductSituationCodeType.dp_repair,StringTable.GetStringTable( StringTable.TableData.TECHBATTLE_BUTTONTITLE_BUYITEM )
						);
					}
				}, StringTable.GetStringTable( StringTable.TableData.TECHBATTLE_BUTTONTITLE_BUYITEM ),
				   StringTable.GetStringTable( StringTable.TableData.TECHBATTLE_TEXT_DONTHAVEITEM )
			);
		}
		while( OverlayUiPanelControl.isExist ) yield return null;
	}

	/// <summary>
	/// Rebuilds both windows after a shop purchase, destroying any earlier copies first. The repair
	/// menu starts with the bought bag and returns to the room select menu, not to the window
	/// passed earlier.
	/// </summary>
	public void CreateDPRepairWindow_UseItem( InventoryListResponsePacket.Bag bag )
	{
		if( DPRepairMenu != null ) UnityEngine.Object.Destroy( DPRepairMenu.gameObject );
		if( this.DPRepairItemSelectMenu != null ) UnityEngine.Object.Destroy( this.DPRepairItemSelectMenu.gameObject );
		DPRepairMenu         = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, Module.gwl<string>(2776973097u) ).GetComponent<TechBattleTryFailMenu>();
		this.DPRepairItemSelectMenu = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, Module.gwm<string>(2363253251u) ).GetComponent<EvolutionDungeonItemSelectMenu>();
		DPRepairMenu.Init_UseItem( bag );
		DPRepairMenu.PreWindow = RoomSelectMenu.gameObject;

		DPRepairMenu.transform.SetLocalPosZ( 0 );
		this.DPRepairItemSelectMenu.transform.SetLocalPosZ( 0.0f );
		this.DPRepairItemSelectMenu.gameObject.SetActive( false );
	}

	/// <summary>
	/// Shows the window recorded as PreWindow and destroys both menus. Both must exist, as set up
	/// by one of the create methods.
	/// </summary>
	public void DeleteDPRepairWindow()
	{
		DPRepairMenu.PreWindow.SetActive( true );
		UnityEngine.Object.Destroy( DPRepairMenu.gameObject );
		UnityEngine.Object.Destroy( this.DPRepairItemSelectMenu.gameObject );

		DPRepairMenu		= null;
		this.DPRepairItemSelectMenu = null;
	}
	/// <summary>
	/// Swaps back from item selection to the repair menu and re-initializes it with the chosen
	/// item.
	/// </summary>
	public void ChangeDPReparMenu(InventoryListResponsePacket.Bag	item, bool isFailInDP)
	{
		this.DPRepairItemSelectMenu.gameObject.SetActive( false );
		DPRepairMenu.gameObject.SetActive( true );

		DPRepairMenu.Init( item, isFailInDP );
	}
	/// <summary>
	/// Hides the repair menu and opens item selection. ChangeDPReparMenu reverses this swap.
	/// </summary>
	public void ChangeDPItemSelectWindow( bool isFailInDp )
	{
		DPRepairMenu.gameObject.SetActive( false );
		this.DPRepairItemSelectMenu.gameObject.SetActive( true );
		this.DPRepairItemSelectMenu.Init( isFailInDp );
	}
	public IEnumerator GetCreateDungeonList( Action<List<TechnicalBattleElement>> ret, TechnicalBattleElement.Course course, TechnicalBattleElement.Type type, bool isGetAll, bool isGetThisWeekRanking )
	{
		List<TechnicalBattleElement>	list = new List<TechnicalBattleElement>();
		List<TechnicalBattleElement>	baseList = new List<TechnicalBattleElement>();
		DateTime	nowTime = new DateTime();
		// The base list depends on the server's current time after conversion with
		// GetTimeOnLocale.
		yield return CommonApi.GetServerTime( ( t ) =>
		{
			nowTime = CommonUtil.GetTimeOnLocale(t);
		} );

		// isGetThisWeekRanking switches to the weekly ranking lookup instead of the plain list for
		// the current time.
		if( isGetThisWeekRanking == false )
		{
			baseList = GlobalResources.GLOBAL_RESOURCES.technicalBattleData.GetList( course, type, nowTime );
		}
		else
		{
			baseList = GlobalResources.GLOBAL_RESOURCES.technicalBattleData.GetListForThisWeekRanking( course, type, nowTime );
		}

		for( int i = 0; i < baseList.Count; ++i )
		{
			// First pass: when the NPC has a shop number, keeps only dungeons whose shop the NPC
			// contains. Otherwise adds nothing.
			if( this.npcElement == null || this.npcElement.shopNo == 0 || !this.npcElement.ContainShopNo(baseList[i].shop_no))
			{
				continue;
			}
			list.Add( baseList[ i ] );
		}

		// Second pass over the same base list adds the entries the first pass did not take.
		foreach( var item in baseList )
		{
			// With no NPC, or with an NPC whose shopNo is 0, cleared dungeons are dropped. If an
			// NPC is present here, entries with shop_no 0 are also dropped, while with no NPC they
			// are kept. For example, with no NPC and uncleared entries A (shop 0) and B (shop 3),
			// both are added.
			if( (this.npcElement != null && this.npcElement.shopNo == 0) || this.npcElement == null)
			{
				if( m_ClearIDList.Contains( item.disp_dungeon_id ) )
				{
					continue;
				}
				if (this.npcElement != null && item.shop_no == 0)
				{
					continue;
				}
				list.Add( item );
			}
			else
			{
				// For an NPC with a shop: skip shop_no 0, skip entries the first pass already
				// took, skip cleared entries unless isGetAll, and skip entries whose minimum
				// reincarnation count is above the player's. Entries from the first pass bypass
				// the clear and reincarnation checks.
				if (item.shop_no == 0)
				{
					continue;
				}
				
				if( (this.npcElement != null && this.npcElement.shopNo != 0 && this.npcElement.ContainShopNo(item.shop_no)) || 
					(m_ClearIDList.Contains( item.disp_dungeon_id ) && isGetAll == false ) )
				{
					continue;
				}

				// Reads the status packet stored in Start, so this coroutine must run after Start
				// has loaded it.
				if( item.limit_reincarnation_count_min > m_ChrStatResPacket.inReincarnationCount )
				{
					continue;
				}
				list.Add( item );
			}
			
		}

		// The NPC's own shop entries come first, followed by the filtered others, in base-list
		// order.
		ret( list );
	}

	/// <summary>
	/// Uses the same lookup as the plain list, but at server time minus seven days, with no NPC,
	/// clear or reincarnation filtering.
	/// </summary>
	public IEnumerator GetLastWeekRankingList( Action<List<TechnicalBattleElement>> ret, TechnicalBattleElement.Course course, TechnicalBattleElement.Type type)
	{
		List<TechnicalBattleElement>	list = new List<TechnicalBattleElement>();

		var lastWeekTime = new DateTime();
		yield return CommonApi.GetServerTime((t) =>
		{
			lastWeekTime = CommonUtil.GetTimeOnLocale(t);
		});
		lastWeekTime = lastWeekTime.AddDays(-7);

		list = GlobalResources.GLOBAL_RESOURCES.technicalBattleData.GetList(course, type, lastWeekTime);

		ret(list);
	}

	/// <summary>
	/// Maps each past ranking entry to its dungeon data and keeps entries matching course and type.
	/// Unknown ids are skipped, and a dungeon ranked more than once appears once per entry.
	/// UpdatePastBestScoreInfo must fill the past list first.
	/// </summary>
	public IEnumerator GetPastRankingDungeonList( Action<List<TechnicalBattleElement>> ret, TechnicalBattleElement.Course course, TechnicalBattleElement.Type type)
	{
		List<TechnicalBattleElement>	list = new List<TechnicalBattleElement>();
		foreach (var item in this.m_PastTotalBestScoreList)
		{
			var it = GlobalResources.GLOBAL_RESOURCES.technicalBattleData.find(item.id);
			
			if (it != null
				&& (int)course == it.course
				&& (int)type == it.type
				)
			{
				list.Add(it);
			}
		}
		ret(list);
		yield break;
	}

	/// <summary>
	/// Point-based rules show the value with a point suffix. Time-based rules read the value as
	/// whole seconds.
	/// </summary>
	public static string GetTargetScoreText( TechnicalBattleElement.Type type, int val )
	{
		string	ret = string.Empty;
		if( type == TechnicalBattleElement.Type.QUICK_RUN || type == TechnicalBattleElement.Type.COMBO_RUN )
		{
			ret = val.ToString() + StringTable.GetStringTable( StringTable.TableData.EVOLUTIONRECRUIT_TARGET_POINT );
		}
		else
		{
			ret = GetCountTimeTextFromInt( val );
		}
		return ret;
	}

	/// <summary>
	/// Walks reward rows while their rank keeps rising and returns the judge of the last row before
	/// the rise stops. For example, ranks 1, 2, 3, 1 with judges 10, 20, 30, 5 give 30. An empty
	/// list gives 0.
	/// </summary>
	public static int GetTargetScore( int id )
	{
		List<TechnicalBattleRewardElement>	rank = GlobalResources.GLOBAL_RESOURCES.technicalBattleRewardData.find( id );

		TechnicalBattleRewardElement	reward;
		int	rankNum = 0;
		int	ret = 0;
		for( int i = 0; i < rank.Count; ++i )
		{
			reward = rank[ i ];
			if( rankNum < reward.rank )
			{
				ret = reward.judge;
				rankNum = reward.rank;
			}
			else
			{
				break;
			}
		}

		return ret;
	}


	/// <summary>
	/// A negative score means no record: point rules show the not-cleared text and time rules show
	/// the status text. Time scores are milliseconds, so a time score of 0 also shows the status
	/// text.
	/// </summary>
	public static string GetBestScoreText( TechnicalBattleElement.Type type, int score )
	{
		string	ret = string.Empty;
		if( type == TechnicalBattleElement.Type.QUICK_RUN || type == TechnicalBattleElement.Type.COMBO_RUN )
		{
			if( 0 > score )
			{
				ret = Consts.GetInstance().CLEARED_NO;
			}
			else
			{
				ret = score.ToString() + StringTable.GetStringTable( StringTable.TableData.EVOLUTIONRECRUIT_TARGET_POINT );
			}
		}
		else
		{
			if( 0 > score )
			{
				ret = Consts.GetInstance().GET_STATUSTEXT;
			}
			else
			{
				ret = GetCountTimeText( score );
			}
		}
		return ret;
	}

	/// <summary>
	/// Returns -1 when there is no clear record for the id.
	/// </summary>
	public int GetMyBestScore( int id )
	{
		int		ret = -1;

		TechnicalBattleClearInfo	info;
		var	result = GetClearInfo( id );
		if( result != null )
		{
			info = (TechnicalBattleClearInfo)result;
			ret = info.best_score;
		}

		return ret;
	}

	/// <summary>
	/// Point rules use max_score and time rules use min_score, so the lower time counts as best. If
	/// the id appears in several lists, such as single and multi, the last match wins. Returns -1
	/// when there is no match.
	/// </summary>
	public int GetTotalBestScore( int id )
	{
		int		ret = -1;
		foreach( var item in m_TotalBestScoreList )
		{
			if( item.id == id )
			{
				TechnicalBattleElement	tecData = GlobalResources.GLOBAL_RESOURCES.technicalBattleData.find( id );
				switch( ( TechnicalBattleElement.Type )tecData.type )
				{
				case TechnicalBattleElement.Type.QUICK_RUN:
				case TechnicalBattleElement.Type.COMBO_RUN:
					ret = item.max_score;
				break;
				case TechnicalBattleElement.Type.SURVIVAL:
				case TechnicalBattleElement.Type.KILLER:
					ret = item.min_score;
				break;
				}
			}
		}
		return ret;
	}
	
	/// <summary>
	/// Same selection as GetTotalBestScore, but over the previous week's list.
	/// </summary>
	public int GetPastTotalBestScore( int id )
	{
		int		ret = -1;
		foreach( var item in m_PastTotalBestScoreList )
		{
			if( item.id == id )
			{
				TechnicalBattleElement	tecData = GlobalResources.GLOBAL_RESOURCES.technicalBattleData.find( id );
				TechnicalBattleElement.Type	type = ( TechnicalBattleElement.Type )tecData.type;

				switch( type )
				{
				case TechnicalBattleElement.Type.QUICK_RUN:
				case TechnicalBattleElement.Type.COMBO_RUN:
					ret = item.max_score;
					break;
				case TechnicalBattleElement.Type.SURVIVAL:
				case TechnicalBattleElement.Type.KILLER:
					ret = item.min_score;
					break;
				}
			}
		}
		return ret;
	}

	/// <summary>
	/// Nullable because the record is a struct. The last match wins, and null means the id has no
	/// clear.
	/// </summary>
	public TechnicalBattleClearInfo? GetClearInfo( int id )
	{
		TechnicalBattleClearInfo? ret = null;
		foreach( var item in m_ClearInfoList )
		{
			if( item.id == id )
			{
				ret = item;
			}
		}

		return ret;
	}

	/// <summary>
	/// Hides and destroys the room select menu, then destroys the manager and removes any connect
	/// dialog.
	/// </summary>
	public void Close()
	{
		this.RoomSelectMenu.gameObject.SetActive( false );
		UnityEngine.Object.Destroy( this.RoomSelectMenu.gameObject );
		UnityEngine.Object.Destroy( this.gameObject );
		CommonUtil.DeleteConnectDialog();
	}

	/// <summary>
	/// Reports through res whether the player may use the dungeon's key item. Dungeons without a
	/// key item pass. A key consumed on ENTER passes without checks when recruiting. Otherwise the
	/// key must be in the bag and unlocked, or an alert is shown and res gets false. If it is, the
	/// player confirms and res gets the answer.
	/// </summary>
	public IEnumerator CheckHaveKeyItem(Action<bool> res, TechnicalBattleElement dungeonInfo, bool isRecruit)
    {
        if (dungeonInfo.key_Item != 0)
        {
			if( dungeonInfo.consumeType == TechnicalBattleElement.ConsumeType.ENTER && isRecruit )
			{
				res(true);
				yield break;
			}

			ItemElement itemElement = (GlobalResources.GLOBAL_RESOURCES.itemData.find(dungeonInfo.key_Item));
			bool	isLock = false;
			List<InventoryListResponsePacket.Bag>	list = TechBattleManager.Inst.BagItem;
			for ( int i = 0; i < list.Count; ++i )
			{
				InventoryListResponsePacket.Bag	bag = list[ i ];
				if( bag.itemNo == dungeonInfo.key_Item  )
				{
					// isLock ends true only when the first matching bag entry is unlocked. A key
					// that is missing from the bag leaves it false.
					isLock = !( bag.locked );
					break;
				}
			}

			if( !isLock )
			{
				OkWindowExec	okw		= OkWindowExec.Create(
					( closed ) =>{ },
					StringTable.GetStringTable( StringTable.TableData.EVOLUTION_DUNGEON_ALERT ),
					string.Format(StringTable.GetStringTable( StringTable.TableData.EVOLUTION_DUNGEON_ALERT_MESSAGE ), itemElement.jpName )
				);
				while( okw != null ) yield return null;

				res(false);
				yield break;
			}

			bool	confirmed = false;
			YesNoExec yesNo = YesNoExec.Create((isYes) =>
			{
				confirmed = isYes;
			}, StringTable.GetStringTable(StringTable.TableData.RELAY_OK), string.Format(StringTable.GetStringTable(StringTable.TableData.TECH_BATTLE_RECRUIT_ALERT), itemElement.jpName));
			while( yesNo ) yield return null;

			res(confirmed);
			yield break;
		}
        res(true);
	}

	/// <summary>
	/// Checks presence only. Unlike CheckHaveKeyItem, the lock state is ignored.
	/// </summary>
	public bool CheckKeyItem(int keyItemID)
    {
		for (int j = 0; j < m_BagItemList.Count; j++)
        {
			if (keyItemID == m_BagItemList[j].itemNo )
            {
                return true;
            }
        }

        return false;
    }

	/// <summary>
	/// Guards room creation and reports CANCEL or COMPLETE through res. The order is level range,
	/// key item, DP cost, server create, optional chat notice, then a dialog that enters the room.
	/// Reincarnation limits are only forwarded to the server.
	/// </summary>
	public static IEnumerator CheckCreateRoom( Action<GameConstants.WindowResult> res, GameObject prevWnd, TechnicalBattleElement selectTechInfo, RoutineCampaignElement campaignElement, int startWaitTime, int limitLvLow, int limitLvHigh, int limitReincarnationLow, int limitReincarnationHigh, bool isNotification, TechBattleManager.recruitType recruitType )
	{
		// Without a campaign, 0 is sent as the campaign id.
		int campaignId = campaignElement == null ? 0 : campaignElement.id;
				
		// Both bounds are inclusive: with limits 10 to 20, level 10 passes and level 21 fails.
		if( TechBattleManager.Inst.PlayerLevel < limitLvLow || TechBattleManager.Inst.PlayerLevel > limitLvHigh ) 
		{
			OkWindowExec okw = OkWindowExec.Create( null, StringTable.GetStringTable( StringTable.TableData.RECRUITMENT_ALERT ), StringTable.GetStringTable( StringTable.TableData.RECRUITMENT_ALERT_LEVEL ) );
			yield return new WaitWhile( () => okw != null );
			res( GameConstants.WindowResult.CANCEL );
			yield break;
		}			

        ServerApiResult resultSever = ServerApiResult.NONE;
        int possessionDP = 0;
        bool isPossessionKeyItem = false;

		// isRecruit is false, so a key consumed on ENTER is still checked here.
		yield return TechBattleManager.Inst.CheckHaveKeyItem((isPossession) =>
		{
			isPossessionKeyItem = isPossession;
		}, selectTechInfo, false);

		if (!isPossessionKeyItem)
		{
			res( GameConstants.WindowResult.CANCEL );
			yield break;
		}

		CommonUtil.CreateConnectDialog();
		yield return CommonApi.GetCharaStatusStart((status) =>
		{
			possessionDP = status.inAdventurePoint;
		});

		int	needDP = 0;

		if( campaignElement == null )
		{
			needDP = selectTechInfo.cost_dp;
		}
		else
		{
			// The campaign multiplier result is rounded down, so cost 3 at 0.5 needs 1.
			needDP = Mathf.FloorToInt( selectTechInfo.cost_dp * campaignElement.dpMagnification );
		}

		// When DP is short, the repair window opens from prevWnd. res is called only from that
		// window's cancel path.
		if( possessionDP < needDP )
		{
			CommonUtil.DeleteConnectDialog();
			yield return TechBattleManager.Inst.CreateDPRepairWindow( prevWnd, true, () =>
				{
					res(GameConstants.WindowResult.CANCEL);
				} );
			yield break;
		}

		yield return CreateRoom( ( ServerApiResult serverRes ) =>
			{
				resultSever = serverRes;
			}, selectTechInfo, startWaitTime, limitLvLow, limitLvHigh, limitReincarnationLow, limitReincarnationHigh, recruitType, campaignId );
		CommonUtil.DeleteConnectDialog();

		if( resultSever != ServerApiResult.OK )
		{
			yield return TechBattleManager.Inst.StartCoroutine( GuildManager.CreateOkWindowTask( StringTable.GetStringTable( StringTable.TableData.RECRUITMENT_ALERT ), StringTable.GetStringTable( StringTable.TableData.RECRUITMENT_ALERT_ERROR ) ) );
			res( GameConstants.WindowResult.CANCEL );
			yield break;
		}

		// A chat notice is sent only for party or guild recruiting: Party uses party chat and
		// Guild uses guild chat.
		if( isNotification && recruitType != TechBattleManager.recruitType.All )
		{
			ChatType type = ChatType.GUILD;
			if( recruitType == TechBattleManager.recruitType.Party )
            {
				type = ChatType.PARTY;
            }
			CommonApi.ChatSay( ( int )type, StringTable.GetStringTable( StringTable.TableData.RECRUITMENT_ALERT_MESSAGE ) );
		}

		// res(COMPLETE) fires only after the room is entered. If the dialog returns false, res is
		// never called.
		OkWindowExec.Create( ( isOK ) =>
			{
				if( isOK == false )
				{
					return;
				}

				TechBattleManager.Inst.EnteringRoom( () =>
				{
					res( GameConstants.WindowResult.COMPLETE );
				} );
			}, StringTable.GetStringTable( StringTable.TableData.RELAY_OK ),
			   StringTable.GetStringTable( StringTable.TableData.TECHBATTLE_TEXT_CONFIRMDP )
			   );
	}

	//	部屋立て
	public static IEnumerator CreateRoom( Action<ServerApiResult> res, TechnicalBattleElement selectTechInfo, int startWaitTime, int limitLvLow, int limitLvHigh, int limitReincarnationLow, int limitReincarnationHigh, TechBattleManager.recruitType type, int campaignId)
	{
		// participationNum 0 falls back to the course default cap, for example 6 for PARTY. GUILD
		// then gets 0.
		int		limitMember = 0;
		if( selectTechInfo.participationNum == 0 )
		{
			limitMember = GetMaxJoinMember( ( TechnicalBattleElement.Course )selectTechInfo.course );
		}
		else
		{
			limitMember = selectTechInfo.participationNum;
		}

		// Party and guild restrictions are sent as two flags derived from the recruit type. All
		// sends both flags as false.
		yield return CommonApi.TechnicalBattleMakeRoomStart( (ServerApiResult result) =>
			{
			 	res( result );
			},
			selectTechInfo.map_no, limitMember, selectTechInfo.limit_time, startWaitTime,
			StringTable.GetStringTable( StringTable.TableData.EVOLUTION_TEXT_NULL ),
			StringTable.GetStringTable( StringTable.TableData.EVOLUTION_TEXT_NULL ), selectTechInfo.id, limitLvLow, limitLvHigh,
			type == recruitType.Party, type == recruitType.Guild, limitReincarnationLow, limitReincarnationHigh, campaignId );
	}

	/// <summary>
	/// Instance wrapper so the static task runs as a coroutine on this manager.
	/// </summary>
	public void EnteringRoom( Action dst )
	{
		StartCoroutine( EnteringRoomTask( dst ) );

	}
	/// <summary>
	/// Marks the creator's first entry, stores the current channel field as the last entered one,
	/// looks up the room id with argument 0, then enters it. room stays 0 unless the callback
	/// assigns it.
	/// </summary>
	public static IEnumerator EnteringRoomTask( Action dst )
	{
		CommonUtil.CreateConnectDialog();
		TechBattleRoomController.isAuthorFirstEnter = true;
		NetManager.inst.LastEnteredFieldNo = NetManager.inst.channelFieldNo;
		
		long	room = 0;
		yield return CommonApi.TechnicalBattleListRoomStart( ( id, infos ) =>
			{
				room = id;
			}
			, 0 );

		CommonUtil.DeleteConnectDialog();
		CommonApi.PvpEnterMap( room );
		if( dst != null )
		{
			dst();
		}
	}
}
