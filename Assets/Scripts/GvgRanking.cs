/*
 * Shows a paged guild-versus-guild ranking, either the overall list or league rankings when league
 * mode is on, and reports the player's own guild under the list. Create instantiates one of two
 * panel prefabs. Awake builds ten reusable bars and wires the popups, paging and bar clicks. Start
 * then loads data through InfoUpdate before SetFocus builds directional focus navigation.
 * InfoUpdate fills m_Ranking, UpdateBar slices it page by page into the bars, and ClickBar hands
 * the chosen entry's character_no to a separate team info window. AddFocusEle rebuilds focus links
 * and needs m_FocusCom, which only SetFocus assigns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GvgRanking : UiPanelControl {

	#region UI用変数
	[SerializeField] private UILabel TitleLabel;
	[SerializeField] private UILabel LeftTitleLabel;
	[SerializeField] private UILabel CloseLabel;
	[SerializeField] private UILabel myRankLabel;
	[SerializeField] private UILabel myNameLabel;
	[SerializeField] private UILabel myPointLabel;
	[SerializeField] private BarPageControl m_BarPageCtrl;
	[SerializeField] private ScrollBarPanel_lambda m_ScrollBarPanel;
	[SerializeField] private PvPopUpList m_CategoryPopup;
	[SerializeField] private PvPopUpList m_LeagueRankingPopup;
	[SerializeField] private GameObject m_LeagueRankingListDisp;
	#endregion

	#region 非UI用変数
	/// <summary>
	/// The same ten bars are reused for every page. Other methods index them up to MAX_BAR_COUNT -
	/// 1, so the count must stay equal to MAX_BAR_COUNT.
	/// </summary>
	private List<GvgRankingBar> m_BarList;
	private GameObject m_BarPrefab;
	/// <summary>
	/// The bar object that was last clicked. It is used only to clear its highlight when another
	/// bar is clicked.
	/// </summary>
	private GvgRankingBar m_SelectBar = null;
	/// <summary>
	/// The ranking entry of the last clicked bar. UpdateBar matches on its character_no, so the
	/// highlight follows the entry rather than the bar slot across pages.
	/// </summary>
	private PvpTotalRanking? m_SelectInfo;
	/// <summary>
	/// Sorted ranking with the highest pvp_point first. It stays null until a ranking request
	/// callback in InfoUpdate assigns it.
	/// </summary>
	private PvpTotalRanking[] m_Ranking = null;
	/// <summary>
	/// Set from GetGuildInfoStart. It is compared with each entry's character_no to find and colour
	/// the player's own guild.
	/// </summary>
	private int m_MyGuildNo;
	private GvgRankingTeamInfo m_TeamInfoWindow;
	private UIFocusableComponent m_FocusCom = null;
	public UIFocusableComponent FocusCom {
		get {
			return m_FocusCom;
		}
	}
	/// <summary>
	/// Returns the first bar, or null before Awake has created the list.
	/// </summary>
	public GameObject DefaultFocusObj {
		get {
			if( m_BarList != null ) {
				if( m_BarList.Count > 0 ) {
					return m_BarList[0].gameObject;
				}
			}
			return null;
		}
	}
	/// <summary>
	/// Stored by Create. The close button and the back key invoke it with false before destroying
	/// the panel.
	/// </summary>
	private System.Action<bool> m_Result;

	/// <summary>
	/// Message sent to a popup list when one of its items is submitted through the nested focus
	/// built in SetFocus.
	/// </summary>
	private readonly string SELECT_METHOD_NAME = "ClickSelect";
	private readonly Vector3 DEFAULT_PANEL_POS = new Vector3( -15.0f, 120.0f, -1.0f );
	private readonly Vector4 DEFAULT_PANEL_CLIPRANGE = new Vector4( 0.0f, 0.0f, 550.0f, 320.0f );
	/// <summary>
	/// Number of entries per page, and also the number of bars CreateBar makes.
	/// </summary>
	private readonly int MAX_BAR_COUNT = 10;
	private bool m_enableGvLeagueMode = false;
	/// <summary>
	/// Text of the league option whose data is loaded. InfoUpdate compares it with string table
	/// texts to choose a request, and ChangeLeagueRanking reloads only when the popup selection
	/// differs from it.
	/// </summary>
	private string m_nowLeagueRanking = null;
	/// <summary>
	/// Starts as ALL, the first enum value.
	/// </summary>
	private SEARCH_CATEGORY m_NowCategory;
	#endregion

	/// <summary>
	/// Picks the league or the normal panel prefab from the league-mode flag. Both prefabs must
	/// carry a GvgRanking component. m_Result is set only after CreateUi returns.
	/// </summary>
	public static GvgRanking Create( System.Action<bool> res ) {
		var isLeagueMode = LeagueUtil.IsEnableGvGLeagueMode();
		GvgRanking UiCtr = null;

		// リーグランキング用モードを有効化されていなければ通常のランキング作製
		if( !isLeagueMode ) {
			UiCtr = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "Gv/GvGvRank" ).GetComponent<GvgRanking>();

		} else {
			UiCtr = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "Gv/GvGvLeagueRank" ).GetComponent<GvgRanking>();
		}
		
		UiCtr.m_Result = res;

		return UiCtr;
	}

	// -------------------------------------------------------
	// Awake()
	// -------------------------------------------------------
	protected override void Awake() {
		base.Awake();

		TitleLabel.text = StringTable.GetStringTable( StringTable.TableData.STRING_TBL_KEY_GVNG_RANK_TITLE );
		LeftTitleLabel.text = StringTable.GetStringTable( StringTable.TableData.STRING_TBL_KEY_GVNG_RANK_LEFT_TITLE );
		CloseLabel.text = StringTable.GetStringTable( StringTable.TableData.STRING_TBL_KEY_GVNG_CLOSELABEL );

		// 設定値再取得
		m_enableGvLeagueMode = LeagueUtil.IsEnableGvGLeagueMode();

		m_BarList = new List<GvgRankingBar>();
		m_BarPrefab = (GameObject)Resources.Load( "Prefab/UI/Gv/GvGvRankBar" );
		CreateBar();

		// The category popup gets only the primary category entry, and the popup itself is hidden
		// further down.
		m_CategoryPopup.items.Clear();
		m_CategoryPopup.items.Add( StringTable.GetStringTable( StringTable.TableData.STRING_TBL_KEY_GVNG_PRIMARY_CATEGORY ) );
		m_CategoryPopup.selection = StringTable.GetStringTable( StringTable.TableData.STRING_TBL_KEY_GVNG_PRIMARY_CATEGORY );

		// In league mode the league popup gets two options, the secondary category and the
		// LEAGUE_LAST_500_HIT entry. The first is preselected and recorded in m_nowLeagueRanking,
		// so reselecting it does not trigger a reload.
		if( m_enableGvLeagueMode ) {
			m_LeagueRankingPopup.items.Add( StringTable.GetStringTable( StringTable.TableData.STRING_TBL_KEY_GVNG_SECONDARY_CATEGORY ) );
			m_nowLeagueRanking = StringTable.GetStringTable( StringTable.TableData.STRING_TBL_KEY_GVNG_SECONDARY_CATEGORY );
			m_LeagueRankingPopup.items.Add( StringTable.GetStringTable( StringTable.TableData.STRING_TBL_KEY_GVNG_LEAGUE_LAST_500_HIT ) );
			m_LeagueRankingPopup.selection = StringTable.GetStringTable( StringTable.TableData.STRING_TBL_KEY_GVNG_SECONDARY_CATEGORY );
		} else {
			m_nowLeagueRanking = string.Empty;
			m_LeagueRankingPopup.items.Clear();
		}
		// The league list stays hidden until ChangeCategory switches to LEAGUE.
		m_LeagueRankingListDisp.SetActive( false );


		// The team info window is a separate object created once. Its Result reactivates this
		// panel, undoing the hide that ClickBar performs in league mode.
		m_TeamInfoWindow = GvgRankingTeamInfo.Create( this );
		m_TeamInfoWindow.gameObject.SetActive( false );
		m_TeamInfoWindow.Result = ()=>{
			this.gameObject.SetActive( true );
		};

		m_CategoryPopup.gameObject.SetActive( false );

		// Changing page only re-slices the m_Ranking already loaded and sends no new request.
		m_BarPageCtrl.UpdateFunc = ( int page ) => {
			UpdateBar();
		};

		m_ScrollBarPanel.BarClickFunc = ( GameObject bar ) => {
			ClickBar( bar );
		};
	}

	// -------------------------------------------------------
	// Start()
	// -------------------------------------------------------
	IEnumerator Start() {
		// SetFocus runs only after the first load has finished, so m_FocusCom is null until then.
		yield return InfoUpdate();

		// フォーカス初期化処理
		SetFocus();
	}


	// -------------------------------------------------------
	// InfoUpdate()
	// -------------------------------------------------------
	IEnumerator InfoUpdate() {
		// When true, the last-ranking request is used instead of the current one, and the later
		// status request for the player's own points is skipped.
		bool latestGetFlag = false;
		// Both league options use Month. Only latestGetFlag tells them apart.
		LeagueUtil.RankingType target = LeagueUtil.RankingType.Month;
		PvpTotalRanking? myRankingStateInfo = null;	// 自ギルドの順位情報(ランキングに載っていれば入る)
		int myRank = -1;
		// The connect dialog stays up for the whole load and is removed at the end.
		CommonUtilBase.CreateConnectDialog();
		// 自ギルド
		yield return CommonApi.GetGuildInfoStart( new System.Action<GuildInfo, GuildMemberInfo[]>( ( info, member ) => {
			m_MyGuildNo = info.guild_no;
		} ), 0, false );

		// ランキング情報
		if( m_enableGvLeagueMode && m_NowCategory == SEARCH_CATEGORY.LEAGUE ) {
			// The secondary category option selects the current ranking, and the LAST_500_HIT
			// option selects the last ranking. Any other text keeps the defaults.
			if( this.m_nowLeagueRanking == StringTable.GetStringTable( StringTable.TableData.STRING_TBL_KEY_GVNG_SECONDARY_CATEGORY ) ) { target = LeagueUtil.RankingType.Month; latestGetFlag = false; }
			else if( this.m_nowLeagueRanking == StringTable.GetStringTable( StringTable.TableData.STRING_TBL_KEY_GVNG_LEAGUE_LAST_500_HIT ) ) { target = LeagueUtil.RankingType.Month; latestGetFlag = true; }
		}

		if( m_NowCategory == SEARCH_CATEGORY.LEAGUE ) {
			// リーグ成績
			if( latestGetFlag ) {
				yield return CommonApi.LeagueGetLastGvRankingStart( ( LeagueGvRankingResponse res ) => {
					List<PvpTotalRanking> ranking = new List<PvpTotalRanking>( res.infoS );
					// The comparison sorts in descending order of pvp_point, so points 300, 500,
					// 100 become 500, 300, 100.
					ranking.Sort( ( left, right ) => {
						return right.pvp_point - left.pvp_point;
					} );
					m_Ranking = ranking.ToArray();
				}, target );

			} else {
				yield return CommonApi.LeagueGetGvRankingStart( ( LeagueGvRankingResponse res )=> {
					List<PvpTotalRanking> ranking = new List<PvpTotalRanking>( res.infoS );
					ranking.Sort( ( left, right ) => {
						return right.pvp_point - left.pvp_point;
					} );
					m_Ranking = ranking.ToArray();
				}, target );
			}

		} else {
			// 総合成績用
			yield return CommonApi.PvpGetTotalRankingStart( new System.Action<PvpTotalRanking[]>( ( dst ) => {
				List<PvpTotalRanking> ranking = new List<PvpTotalRanking>( dst );
				ranking.Sort( ( left, right ) => {
					return right.pvp_point - left.pvp_point;
				} );
				m_Ranking = ranking.ToArray();
			} ), PvpTotalRankingCorse.ALL );
		}

		// Page count comes from the entry count. Each reload returns to page 1.
		m_BarPageCtrl.CalcMaxPage( m_Ranking.Length, MAX_BAR_COUNT );
		m_BarPageCtrl.NowPage = 1;
		UpdateBar();
		TitleLabel.text = GetTitleString();

		//=============================================
		// 自ギルド情報の表示(ランキング下部分)
		//=============================================
		for( int i = 0 ; i < m_Ranking.Length ; i++ ) {
			if( m_Ranking[ i ].character_no == m_MyGuildNo ) {
				myRank = i + 1;
				myRankingStateInfo = m_Ranking[ i ];
				break;
			}
		}

		if( myRankingStateInfo.HasValue ) {
			// Found in the ranking. League points use the POINT format string, while overall
			// points get the GUILD suffix appended.
			myRankLabel.text = myRank.ToString();
			myNameLabel.text = myRankingStateInfo.Value.name;
			if( m_NowCategory == SEARCH_CATEGORY.LEAGUE ) {
				myPointLabel.text = string.Format( StringTable.GetStringTable( StringTable.TableData.STRING_TBL_KEY_GVRANK_POINT ), myRankingStateInfo.Value.pvp_point );
			} else {
				myPointLabel.text = myRankingStateInfo.Value.pvp_point.ToString() + StringTable.GetStringTable( StringTable.TableData.STRING_TBL_KEY_GVRANK_GUILD );
			}

		} else if( PlayerController.inst.guildName != string.Empty ) {
			// 順位表示に圏外を表示
			myRankLabel.text = StringTable.GetStringTable( StringTable.TableData.STRING_TBL_KEY_OUT_RANKING );
			myNameLabel.text = PlayerController.inst.guildName;

		} else {
			// ギルド未所属
			myRankLabel.text = StringTable.GetStringTable( StringTable.TableData.STRING_TBL_KEY_GVRANK_GUILDLESS );
			myNameLabel.text = string.Empty;
			myPointLabel.text = string.Empty;
		}

		// The name is empty only for a player without a guild.
		if( myNameLabel.text != string.Empty ) {
			if( m_NowCategory == SEARCH_CATEGORY.LEAGUE ) {
				if( !latestGetFlag ) {
					// For the current league ranking, month_point from the status request replaces
					// the ranking value. For the last ranking, the entry's value stays.
					yield return CommonApi.LeagueGvStatusGetStart( ( LeagueGvStatusGetResponse res ) => {
						myPointLabel.text = string.Format( StringTable.GetStringTable( StringTable.TableData.STRING_TBL_KEY_GVRANK_POINT ), res.month_point );
					} );
				}

			} else {
				// 所属しているギルドのポイント情報を表示する
				yield return CommonApi.GetGuildPvpScoreStart( ( int score ) => {
					myPointLabel.text = score.ToString() + StringTable.GetStringTable( StringTable.TableData.STRING_TBL_KEY_GVRANK_GUILD );
				} );
			}
		}

		// Outside league mode, the first bar, which UpdateBar just filled with rank 1, is selected
		// so the team info shows the top guild.
		if( !m_enableGvLeagueMode && m_Ranking != null && m_Ranking.Length > 0 ) {
			ClickBar( m_BarList[ 0 ].gameObject );
		}

		CommonUtilBase.DeleteConnectDialog();
	}

	// -------------------------------------------------------
	// CreateBar()
	// -------------------------------------------------------
	void CreateBar() {
		GvgRankingBar instance;
		int i;
		for( i = 0 ; i < MAX_BAR_COUNT ; ++i ) {
			instance = ChatWindowExec.CreatePreUI( m_BarPrefab, m_ScrollBarPanel.BarRoot.transform ).GetComponent<GvgRankingBar>();

			UIDragPanelContents dragPanel = instance.gameObject.AddComponent<UIDragPanelContents>();
			dragPanel.draggablePanel = m_ScrollBarPanel.draggablePanel;

			m_ScrollBarPanel.AddBar( instance.gameObject );
			m_BarList.Add( instance );
			instance.gameObject.SetActive( false );
		}

		// The grid is laid out once, after all bars exist.
		m_ScrollBarPanel.BarRoot.Reposition();
	}

	// -------------------------------------------------------
	// UpdateBar()
	// -------------------------------------------------------
	void UpdateBar() {
		// Offset of the first entry on the page. Example: on page 3, bar i shows index 20 + i as
		// rank 21 + i. With 25 entries, bars 5 to 9 are hidden.
		int beforeCount = ( m_BarPageCtrl.NowPage - 1 ) * MAX_BAR_COUNT;
		int i, j;
		for( i = 0 ; i < MAX_BAR_COUNT ; ++i ) {
			if( ( beforeCount + i ) >= m_Ranking.Length ) {
				m_BarList[ i ].gameObject.SetActive( false );
				continue;
			}

			j = beforeCount + i;
			m_BarList[ i ].gameObject.SetActive( true );
			m_BarList[ i ].RankInfo = m_Ranking[ j ];
			m_BarList[ i ].Rank = j + 1;
			// The player's own guild gets a distinct label colour.
			m_BarList[ i ].SetLabelColor( m_MyGuildNo == m_Ranking[ j ].character_no );
			m_BarList[ i ].Point = string.Format( StringTable.GetStringTable( StringTable.TableData.STRING_TBL_KEY_GVRANK_POINT ), m_Ranking[ j ].pvp_point );
			// The selection highlight is decided by character_no, so a selected guild stays
			// highlighted when its page is shown again.
			if( m_SelectInfo.HasValue ) {
				PvpTotalRanking info = m_SelectInfo.Value;
				if( info.character_no == m_Ranking[ j ].character_no ) {
					m_BarList[ i ].ChangeColor( true );
				} else {
					m_BarList[ i ].ChangeColor( false );
				}
			} else {
				m_BarList[ i ].ChangeColor( false );
			}
		} //end for

		// Scrolls back to the top after every refill.
		m_ScrollBarPanel.ScrollReset();
	}

	// -------------------------------------------------------
	// ClickBar()
	// -------------------------------------------------------
	void ClickBar( GameObject barObject ) {
		// Ignores clicks on objects that are not ranking bars.
		if( barObject == null ) { return; }
		GvgRankingBar bar = barObject.GetComponent<GvgRankingBar>();
		if( bar == null ) { return; }
		if( m_SelectBar != null ) {
			m_SelectBar.ChangeColor( false );
		}
		bar.ChangeColor( true );
		m_SelectBar = bar;
		m_SelectInfo = bar.RankInfo;

		// League mode swaps this panel for the team info window, and the window's Result brings
		// this panel back.
		if( m_enableGvLeagueMode ) {
			// リーグランキング時は対象ギルドの情報画面へ切り替える
			this.gameObject.SetActive( false );
			m_TeamInfoWindow.gameObject.SetActive( true );
			// The coroutine is started through CommonUtilBase because this GameObject was just
			// deactivated, and Unity does not run coroutines on inactive objects.
			CommonUtilBase.StartCoroutine( m_TeamInfoWindow.SetInfo( bar.RankInfo.character_no ) );
		} else {
			// 同じ画面内の情報表示を更新する
			StartCoroutine( m_TeamInfoWindow.SetInfo( bar.RankInfo.character_no ) );
		}
	}

	// -------------------------------------------------------
	// GetTitleString()
	// -------------------------------------------------------
	string GetTitleString() {
		if( m_NowCategory == SEARCH_CATEGORY.ALL ) {
			return StringTable.GetStringTable( StringTable.TableData.STRING_TBL_KEY_GVNG_RANK_TITLE );

		} else if( m_NowCategory == SEARCH_CATEGORY.LEAGUE ) {
			// The league title embeds the selected league option's text.
			return string.Format( StringTable.GetStringTable( StringTable.TableData.STRING_TBL_KEY_GVNG_LEAGUE_RANK_TITLE ), m_LeagueRankingPopup.selection );
		}

		return StringTable.GetStringTable( StringTable.TableData.STRING_TBL_KEY_GVNG_RANK_TITLE );
	}
	
	// -------------------------------------------------------
	// OnSelectionCategoryChange()
	// -------------------------------------------------------
	void OnSelectionCategoryChange() {
		StartCoroutine( ChangeCategory() );
	}

	/// <summary>
	/// A selection that matches neither text falls back to ALL.
	/// </summary>
	IEnumerator ChangeCategory() {
		SEARCH_CATEGORY category = SEARCH_CATEGORY.ALL;
		if( m_CategoryPopup.selection == StringTable.GetStringTable( StringTable.TableData.STRING_TBL_KEY_GVNG_PRIMARY_CATEGORY ) ) {
			category = SEARCH_CATEGORY.ALL;

		} else if( m_CategoryPopup.selection == StringTable.GetStringTable( StringTable.TableData.STRING_TBL_KEY_GVNG_LEAGUE_CATEGORY ) ) {
			category = SEARCH_CATEGORY.LEAGUE;
		}

		// Reloading and relinking happen only on a real change. AddFocusEle dereferences
		// m_FocusCom, so this must not run before SetFocus.
		if( m_NowCategory != category ) {
			m_NowCategory = category;
			m_LeagueRankingListDisp.SetActive( m_NowCategory == SEARCH_CATEGORY.LEAGUE );

			this.AddFocusEle();

			// フォーム再反映
			yield return InfoUpdate();
		}
	}
	
	// -------------------------------------------------------
	// OnSelectionLeagueRankingChange()
	// -------------------------------------------------------
	void OnSelectionLeagueRankingChange() {
		StartCoroutine( ChangeLeagueRanking() );
	}

	IEnumerator ChangeLeagueRanking() {
		// Reselecting the loaded option does nothing.
		if( m_nowLeagueRanking != m_LeagueRankingPopup.selection ) {
			m_nowLeagueRanking = m_LeagueRankingPopup.selection;

			// フォーム再反映
			yield return InfoUpdate();
		}
	}

	// -------------------------------------------------------
	// OnChildClick()
	// -------------------------------------------------------
	public override void OnChildClick( GameObject component ) {
		// Dispatches on the clicked child's name. The team info window is destroyed explicitly
		// because it is not a child of this panel.
		switch( component.name ) {
			case "CloseButton":
				m_Result( false );
				Destroy( this.gameObject );
				Destroy( m_TeamInfoWindow.gameObject );
				break;
		}
	}


	// -------------------------------------------------------
	// OnBackKey()
	// -------------------------------------------------------
	public override void OnBackKey() {
		// The back key is ignored while an overlay panel exists.
		if( OverlayUiPanelControl.isExist ) {
			return;
		}
		m_Result( false );
		Destroy( m_TeamInfoWindow.gameObject );
		Destroy( this.gameObject );
	}

	// -------------------------------------------------------
	// SetFocus()
	// -------------------------------------------------------
	void SetFocus() {
		// Builds the vertical focus over GetFocusObjList, with this panel as owner.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus( GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.VERTICAL, this.gameObject );
		if( m_enableGvLeagueMode ) {
			// In league mode, submitting on a popup builds a nested vertical focus over the labels
			// under the popup's mChild. Submitting one of those sends SELECT_METHOD_NAME back to
			// the popup.
			m_FocusCom.onSubmitKeyAction = ( popupObject ) => {
				if( popupObject != null ) {
					PvPopUpList popList = popupObject.GetComponent<PvPopUpList>();
					if( popList == null ) { return; }
					UILabel[] labels = popList.mChild.GetComponentsInChildren<UILabel>();
					List<GameObject> focusObjs = new List<GameObject>();
					foreach( UILabel l in labels ) {
						focusObjs.Add( l.gameObject );
					}

					if( popupObject.name == "CategoryPopup" ) {
						UIFocusableComponent categoryPopupFocus = UIFocusableComponent.CreateAndSetFocus( focusObjs.ToArray(), UIFocusableComponent.OperationMode.VERTICAL, popList.mChild );
						categoryPopupFocus.onSubmitKeyAction = ( o ) => {
							if( popupObject != null ) {
								popupObject.SendMessage( this.SELECT_METHOD_NAME );
							}
						};

					} else if( popupObject.name == "LeagueRankingPopup" ) {
						UIFocusableComponent leagueRankingPopupFocus = UIFocusableComponent.CreateAndSetFocus( focusObjs.ToArray(), UIFocusableComponent.OperationMode.VERTICAL, popList.mChild );
						leagueRankingPopupFocus.onSubmitKeyAction = ( o ) => {
							if( popupObject != null ) {
								popupObject.SendMessage( this.SELECT_METHOD_NAME );
							}
						};
					}
				}
			};
		}

		// The explicit links replace default movement between items.
		AddFocusEle();
		if( !m_enableGvLeagueMode ) {
			// Only outside league mode is the team info window part of this screen's navigation.
			m_TeamInfoWindow.AddFocusEle();
		}
	}

	/// <summary>
	/// League mode lists the popups and the close button before the bars and page controls.
	/// Otherwise the bars come first, followed by the page controls, the team info window's objects
	/// and the close button.
	/// </summary>
	public List<GameObject> GetFocusObjList() {
		List<GameObject> result = new List<GameObject>();

		if( m_enableGvLeagueMode ) {
			result.Add( m_CategoryPopup.gameObject );
			result.Add( m_LeagueRankingPopup.gameObject );
			result.Add( CloseLabel.transform.parent.gameObject );
			foreach( GvgRankingBar rankingBar in m_BarList ) {
				result.Add( rankingBar.gameObject );
			}
			result.AddRange( m_BarPageCtrl.GetFocusObjList() );

		} else {
			foreach( GvgRankingBar rankingBar in m_BarList ) {
				result.Add( rankingBar.gameObject );
			}
			result.AddRange( m_BarPageCtrl.GetFocusObjList() );
			result.AddRange( m_TeamInfoWindow.GetFocusObjList() );
			result.Add( CloseLabel.transform.parent.gameObject );
		}

		return result;
	}

	/// <summary>
	/// Each UIFocusableItemLinkElem takes an item, then the objects before and after it in a chain,
	/// then the pair of neighbours on the other axis. Links are cleared first, so repeated calls
	/// from ChangeCategory replace rather than add.
	/// </summary>
	public void AddFocusEle() {
		GameObject defaultObj = this.m_TeamInfoWindow.DefaultFocusObj;
		// Left and right movement uses only the links added below.
		m_FocusCom.disableDefaultLRMove = true;
		m_FocusCom.ResetItemLinkElem();

		if( m_enableGvLeagueMode ) {
			GameObject categoryObj = m_CategoryPopup.gameObject;
			GameObject leagueObj = m_LeagueRankingPopup.gameObject;
			GameObject closeObj = this.CloseLabel.transform.parent.gameObject;
			GameObject firstBar = ( m_BarList.Count > 0 ) ? m_BarList[ 0 ].gameObject : null;
			// Indexes the tenth bar, which relies on CreateBar having made exactly MAX_BAR_COUNT
			// bars.
			GameObject lastBar = ( m_BarList.Count > 0 ) ? m_BarList[ MAX_BAR_COUNT - 1 ].gameObject : null;
			GameObject arrowLeft = m_BarPageCtrl.LeftArrowObject;
			GameObject pageInput = m_BarPageCtrl.PageInputObject;
			GameObject arrowRight = m_BarPageCtrl.RightArrowObject;

			// In LEAGUE, the category popup, league popup and close button form a three-item ring.
			// In ALL, the league popup is left out and category and close point at each other.
			if( m_NowCategory == SEARCH_CATEGORY.LEAGUE ) {
				m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(
				                                categoryObj,
				                                closeObj,
				                                leagueObj,
				                                firstBar,
				                                firstBar
				                                ));
				m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(
				                                leagueObj,
				                                categoryObj,
				                                closeObj,
				                                firstBar,
				                                firstBar
				                                ));
				m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(
				                                closeObj,
				                                leagueObj,
				                                categoryObj,
				                                arrowLeft,
				                                arrowRight
				                                ));
			} else {
				m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(
				                                categoryObj,
				                                closeObj,
				                                closeObj,
				                                firstBar,
				                                firstBar
				                                ));
				m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(
				                                closeObj,
				                                categoryObj,
				                                categoryObj,
				                                arrowLeft,
				                                arrowRight
				                                ));
			}

			// All three page controls lead back to the last bar and forward to the first bar.
			// Sideways they form the row close, left arrow, page input, right arrow, close.
			m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(
			                                arrowLeft,
			                                lastBar,
			                                firstBar,
			                                pageInput,
			                                closeObj
			                                ));
			m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(
			                                pageInput,
			                                lastBar,
			                                firstBar,
			                                arrowRight,
			                                arrowLeft
			                                ));
			m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(
			                                arrowRight,
			                                lastBar,
			                                firstBar,
			                                closeObj,
			                                pageInput
			                                ));

			// The bars form a chain whose first entry leads back to the left arrow and whose last
			// entry leads on to it. Sideways from any bar goes to the category popup.
			for( int i = 0 ; i < m_BarList.Count ; i++ ) {
				GameObject backObj = null;
				GameObject rightObj = null;
				if( i > 0 ) {
					backObj = m_BarList[ i - 1 ].gameObject;
				} else {
					backObj = arrowLeft;
				}

				if( i < m_BarList.Count - 1 ) {
					rightObj = m_BarList[ i + 1 ].gameObject;
				} else {
					rightObj = arrowLeft;
				}

				m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(
				                                m_BarList[ i ].gameObject,
				                                backObj,
				                                rightObj,
				                                categoryObj,
				                                categoryObj
				                                ));
			}

		} else {
			// Outside league mode, the arrows lead back to the last bar and forward to the close
			// button. Sideways, the row ends at the team info window's default object.
			m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(
			                                m_BarPageCtrl.LeftArrowObject,
			                                m_BarList[ MAX_BAR_COUNT - 1 ].gameObject,
			                                CloseLabel.transform.parent.gameObject,
			                                m_BarPageCtrl.PageInputObject,
			                                defaultObj
			                                ));
			m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(
			                                m_BarPageCtrl.PageInputObject,
			                                m_BarList[ MAX_BAR_COUNT - 1 ].gameObject,
			                                CloseLabel.transform.parent.gameObject,
			                                m_BarPageCtrl.RightArrowObject,
			                                m_BarPageCtrl.LeftArrowObject
			                                ));
			m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(
			                                m_BarPageCtrl.RightArrowObject,
			                                m_BarList[ MAX_BAR_COUNT - 1 ].gameObject,
			                                CloseLabel.transform.parent.gameObject,
			                                defaultObj,
			                                m_BarPageCtrl.PageInputObject
			                                ));

			// The chain runs from the close button through bars 0 to 9 to the left arrow. Sideways
			// from any bar jumps into the team info window.
			for( int i = 0 ; i < m_BarList.Count ; i++ ) {
				GameObject backObj = null;
				GameObject rightObj = null;
				if( i > 0 ) {
					backObj = m_BarList[ i - 1 ].gameObject;
				} else {
					backObj = CloseLabel.transform.parent.gameObject;
				}

				if( i < m_BarList.Count - 1 ) {
					rightObj = m_BarList[ i + 1 ].gameObject;
				} else {
					rightObj = m_BarPageCtrl.LeftArrowObject;
				}

				m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(
				                                m_BarList[ i ].gameObject,
				                                backObj,
				                                rightObj,
				                                defaultObj,
				                                defaultObj
				                                ));
			}

			// The close button's entry closes the cycle: it leads back to the right arrow and
			// forward to the first bar.
			GameObject arrowRight = m_BarPageCtrl.RightArrowObject;
			GameObject beforeObj = CloseLabel.transform.parent.gameObject;
			GameObject afterObj = m_BarList[ 0 ].gameObject;
			m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(
			                                beforeObj,
			                                arrowRight,
			                                afterObj,
			                                defaultObj,
			                                defaultObj
			                                ));
		}
	}

	// -------------------------------------------------------
	// inner
	//
	private enum SEARCH_CATEGORY {
		ALL,	// 総合
		LEAGUE	// リーグ
	}
	// inner
	// -------------------------------------------------------
}
