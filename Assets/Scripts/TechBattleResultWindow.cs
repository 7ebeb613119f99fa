/*
 * Shows the result of a technical battle. Create looks up the battle definition by ID. Start then
 * fills in the clear value, best value, target and rewards from a server result, and fetches the
 * single, multi or guild ranking that matches the battle's course. Each ranking array is sorted
 * locally: its first entry fills the top bar, the player's or guild's position fills the own-rank
 * bar, and the page control pages the entries through the pooled bars from the scroll panel.
 * IsRankingScoreAscendingOrder decides both the sort direction and whether values print as times
 * or counts. Focus links are rebuilt after every page redraw, and the OK button or back key
 * destroys the window.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// テクニカルバトルのリザルトウィンドウ.
/// </summary>
public class TechBattleResultWindow : UiPanelControl
{
	[SerializeField]
	private UILabel m_TitleLeftLabel = null;
	[SerializeField]
	private UILabel m_TitleRightLabel = null;

	[SerializeField]
	private UILabel m_ClearLabel = null;
	[SerializeField]
	private UILabel m_ClearValueLabel = null;
	
	[SerializeField]
	private UILabel m_TargetLabel = null;
	[SerializeField]
	private UILabel m_TargetValueLabel = null;
	
	[SerializeField]
	private UILabel m_BestLabel = null;
	[SerializeField]
	private UILabel m_BestValueLabel = null;
	
	[SerializeField]
	private UILabel m_RewardLabel = null;
	[SerializeField]
	private UILabel m_ExplanLabel = null;

	[SerializeField]
	private GameObject m_OkButton = null;

	[SerializeField]
	private UIScrollBar	m_ScrollBar		= null;
	[SerializeField]
	private UILabel m_RewardListLabel = null;

	[SerializeField]
	private TechBattleResultBar m_RankingBarBest = null;
	[SerializeField]
	private TechBattleResultBar m_RankingBarRankTop = null;

	[SerializeField]
	private ScrollBarPanel_lambda	m_RankingBarPanel	= null;

	[SerializeField]
	private BarPageControl			m_RankingPageCtrl	= null;

	/// <summary>
	/// Battle definition set by Create. If the ID has no entry it stays null, and Start then skips
	/// the target, the result request and every ranking request.
	/// </summary>
	private TechnicalBattleElement	m_TechBattleElement	= null;
	/// <summary>
	/// Replaced by the list the scroll panel hands back in Start. Its count is the page size used
	/// by CalcMaxPage and UpdateRankingBarList.
	/// </summary>
	private List<TechBattleResultBar> m_RankingBarList = null;
	/// <summary>
	/// Only one of the three ranking arrays is filled, chosen by the course in Start. It is sorted
	/// in place there, so array index plus one is the displayed rank.
	/// </summary>
	private TechnicalBattleRankingSingle[] m_RankingSingle;
	private TechnicalBattleRankingMulti[] m_RankingMulti;
	private TechnicalBattleRankingGuild[] m_RankingGuild;

	/// <summary>
	/// フォーカス
	/// </summary>
	private UIFocusableComponent m_FocusCom;

	/// <summary>
	/// Awake runs during CreateUi, before the element is stored. Start runs later, so it already
	/// sees m_TechBattleElement.
	/// </summary>
	public static TechBattleResultWindow Create( int techBattleID )
	{
		TechBattleResultWindow window = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "TechnicalBattleResultWindow" ).GetComponent< TechBattleResultWindow >();

		window.transform.localPosition = new Vector3( 0.0f, 0.0f, -600.0f );
		window.m_TechBattleElement = GlobalResources.GLOBAL_RESOURCES.technicalBattleData.find( techBattleID );

		return window;
	}


	protected override void Awake()
	{
		base.Awake();

		m_RankingBarList = new List< TechBattleResultBar >();

		m_TitleLeftLabel.text = StringTable.GetStringTable( 3809u );
		m_TitleRightLabel.text = StringTable.GetStringTable( 3816u );
		m_ClearLabel.text = StringTable.GetStringTable( 3810u );
		m_TargetLabel.text = StringTable.GetStringTable( 3811u );
		m_BestLabel.text = StringTable.GetStringTable( 3812u );

		m_RewardLabel.text = StringTable.GetStringTable( 3813u );
		m_ExplanLabel.text = StringTable.GetStringTable( 3814u );

		// The added UiComponentControl points back to this panel, so clicks on the OK button reach
		// OnChildClick.
		m_OkButton.AddComponent< UiComponentControl >().panelControll = this;


		// The child label is optional. The null checks let a button without it keep its own text.
		Transform trans = m_OkButton.transform.Find( "btn_layout_left" );
		if( trans != null )
		{
			UILabel label = trans.GetComponent< UILabel >();
			if( label != null )
			{
				label.text = StringTable.GetStringTable( 10u );
			}
		}

		// Focus is built before any ranking exists. UpdateLinks refreshes the parts and links
		// after each redraw.
		SetFocus();
	}


	/// <summary>
	/// Runs as a coroutine across several frames. Bars must exist before paging is set up, and the
	/// window stays moved aside until the first page is drawn.
	/// </summary>
	public IEnumerator Start()
	{
		// Each created bar gets placeholder text, and the second callback swaps in the panel's own
		// bar list.
		m_RankingBarPanel.CreateAndSetBar< TechBattleResultBar >(
			( TechBattleResultBar bar, int idx ) =>
			{
				bar.SetInfo( "---", string.Empty, "---" );
			},
			( List< TechBattleResultBar > list ) =>
			{
				m_RankingBarList = list;
			},
			10, 
			"ui_technical_battle_result_bar_wrap" );

		m_RankingBarPanel.ScrollReset();

		// All bars start hidden, so an empty or missing ranking shows no rows.
		for( int i = 0; i < m_RankingBarList.Count; i++ )
		{
			m_RankingBarList[ i ].gameObject.SetActive( false );
		}

		// These placeholders remain when the ranking request returns nothing or an empty array.
		m_RankingBarRankTop.SetInfo( "1", "---", "---" );

		// 初期位置を退避しておく (Start内でUpdateRankingBarList()やるとスクロールがおかしくなるバグの回避)
		Vector3 localPos = this.transform.localPosition;

		// Moves the window 10000 units along x while the data loads. The saved position is put
		// back at the end of Start.
		this.transform.localPosition = new Vector3( localPos.x + 10000.0f, localPos.y, localPos.z );

		if( m_TechBattleElement != null )
		{
			int targetScore = TechBattleManager.GetTargetScore( m_TechBattleElement.id );

			// Time battles compare in milliseconds, so a target of 90 becomes 90000 before
			// GetString_Score formats it as a time.
			if( this.IsRankingScoreAscendingOrder() )
			{
				// 時間はミリ秒で扱う
				targetScore *= 1000;
			}

			m_TargetValueLabel.text = this.GetString_Score( targetScore );
		}

		// The connect dialog stays up through a fixed two-second wait and all requests. It is
		// removed afterwards whether or not the element exists.
		CommonUtilBase.CreateConnectDialog();
		yield return new WaitForSeconds( 2.0f );

		if( m_TechBattleElement != null )
		{
			// In ascending (time) mode the clear value uses past_time_ms and the best uses
			// best_score, both as times. Otherwise kill_count and best_score go through the same
			// count template. Rewards are appended in the order exp, money, jexp, and any amount
			// of zero or less is skipped.
			yield return CommonApi.TechnicalBattleGetResultStart(
				( TechnicalBattleResult info ) =>
				{
					if( this.IsRankingScoreAscendingOrder() )
					{
						m_ClearValueLabel.text = TechBattleManager.GetCountTimeText( ( int )info.past_time_ms );
						m_BestValueLabel.text = TechBattleManager.GetCountTimeText( info.best_score );
					}
					else
					{
						m_ClearValueLabel.text = string.Format( StringTable.GetStringTable( 3815u ), info.kill_count.ToString() );
						m_BestValueLabel.text = string.Format( StringTable.GetStringTable( 3815u ), info.best_score.ToString() );
					}

					m_RewardListLabel.text = "";
					if( info.reward_exp > 0 )
					{
						m_RewardListLabel.text = m_RewardListLabel.text + RoutineCampaignUtil.GetEXPValue( info.reward_exp, info.addCampaignReward.exp ) + StringTable.Get( STRING_CATEGORY.COMMON, 28u );
					}

					if( info.reward_money > 0 )
					{
						m_RewardListLabel.text = m_RewardListLabel.text + RoutineCampaignUtil.GetMoneyValue( info.reward_money, info.addCampaignReward.money, false ) + StringTable.Get( STRING_CATEGORY.COMMON, 30u );
					}

					if( info.reward_jexp > 0 )
					{
						m_RewardListLabel.text = m_RewardListLabel.text + RoutineCampaignUtil.GetJEXPValue( info.reward_jexp, info.addCampaignReward.jexp ) + StringTable.Get( STRING_CATEGORY.COMMON, 36u );
					}

					// Item rewards come from the room controller's list rather than from the
					// result. Without a controller instance, only the exp, money and jexp text
					// appears.
					if( TechBattleRoomController.instance != null )
					{
						string itemText = "";
						string magicItemText = "";
						string equipItemText = "";

						// Each reward joins one of three text groups by inventory type. Entries
						// whose ID is missing from itemData, or whose type is none of the three,
						// are dropped.
						foreach( TechBattleRoomController.RewardInfo rew in TechBattleRoomController.instance.RewardItemList )
						{
							string temText = string.Empty;

							InventoryType type = rew.inventory_type;
							ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find( rew.id );

							if( item == null )
							{
								continue;
							}
							
							if( type == InventoryType.ITEM )
							{
								temText = itemText;
								itemText = temText + item.jpName + StringTable.Get( STRING_CATEGORY.COMMON, 31u ) + rew.cnt + StringTable.Get( STRING_CATEGORY.COMMON, 32u );
							}
							else if( type == InventoryType.MAGIC )
							{
								temText = magicItemText;
								magicItemText = temText + item.jpName + StringTable.Get( STRING_CATEGORY.COMMON, 33u ) + rew.cnt + StringTable.Get( STRING_CATEGORY.COMMON, 34u );
							}
							else if( type == InventoryType.EQUIP )
							{
								temText = equipItemText;
								equipItemText = temText + item.jpName + StringTable.Get( STRING_CATEGORY.COMMON, 35u ) + rew.cnt + StringTable.Get( STRING_CATEGORY.COMMON, 29u );
							}
						}

						// Each group is added once after the loop, so item lines always follow the
						// currency rewards, in the order items, magic, equipment.
						if( !string.IsNullOrEmpty( itemText ) )
						{
							m_RewardListLabel.text = m_RewardListLabel.text + StringTable.Get( STRING_CATEGORY.COMMON, 32u ) + itemText + StringTable.Get( STRING_CATEGORY.COMMON, 29u );
						}

						if( !string.IsNullOrEmpty( magicItemText ) )
						{
							m_RewardListLabel.text = m_RewardListLabel.text + StringTable.GetStringTable( 3817u ) + StringTable.Get( STRING_CATEGORY.COMMON, 37u ) + magicItemText + StringTable.Get( STRING_CATEGORY.COMMON, 32u );
						}

						if( !string.IsNullOrEmpty( equipItemText ) )
						{
							m_RewardListLabel.text = m_RewardListLabel.text + StringTable.GetStringTable( 3818u ) + StringTable.Get( STRING_CATEGORY.COMMON, 38u ) + equipItemText;

							// メールの遅延受信チェック
							NetManager.inst.MailWaitCheck = false;
						}
					}
				} );

			// 自分の順位
			string rankText = "---";
			// Read after the result coroutine finishes, so the own-rank bar reuses the best value
			// the callback wrote.
			string bestText = m_BestValueLabel.text;

			if( m_TechBattleElement.course == 1 )
			{
				// シングル順位
				yield return CommonApi.TechnicalBattleGetSingleRankingStart(
					( TechnicalBattleRankingSingle[] infoS ) =>
					{
						m_RankingSingle = infoS;
					},
					m_TechBattleElement.id );

				if( m_RankingSingle != null &&
					m_RankingSingle.Length > 0 )
				{
					if( this.IsRankingScoreAscendingOrder() )
					{
						// The ascending comparer puts the smallest score first; the descending one
						// puts the largest first. For example, scores 30, 10 and 20 sorted
						// ascending give 10, 20, 30, so the entry holding 20 is shown as rank 2.
						System.Array.Sort( m_RankingSingle, (TechnicalBattleRankingSingle a, TechnicalBattleRankingSingle b) => { return ( a.score - b.score ); } );
					}
					else
					{
						System.Array.Sort( m_RankingSingle, (TechnicalBattleRankingSingle a, TechnicalBattleRankingSingle b) => { return ( b.score - a.score ); } );
					}

					m_RankingBarRankTop.SetInfo( "1", this.GetString_NameAndLevel( m_RankingSingle[0].name, m_RankingSingle[0].level ), this.GetString_Score( m_RankingSingle[0].score ) );

					// The search stops at the first entry with the player's character_no. If none
					// matches, rankText stays "---".
					int playerNo = SceneManager.fieldPlayerManager.GetMyPlayer().GetComponent< FieldPlayer >().playerNo;
					for( int i = 0; i < m_RankingSingle.Length; i++ )
					{
						if( m_RankingSingle[ i ].character_no == playerNo )
						{
							rankText = ( i + 1 ).ToString();
							break;
						}
					}

					m_RankingBarBest.SetInfo( rankText, StringTable.GetStringTable( 3812u ), bestText );

					// Gives the page control the total entry count and the number of bars per
					// page.
					m_RankingPageCtrl.CalcMaxPage( m_RankingSingle.Length, m_RankingBarList.Count );
				}
			}
			else if( m_TechBattleElement.course == 2 )
			{
				// マルチ順位
				yield return CommonApi.TechnicalBattleGetMultiRankingStart(
					( TechnicalBattleRankingMulti[] infoS ) =>
					{
						m_RankingMulti = infoS;
					},
					m_TechBattleElement.id );

				if( m_RankingMulti != null &&
					m_RankingMulti.Length > 0 )
				{
					if( this.IsRankingScoreAscendingOrder() )
					{
						System.Array.Sort( m_RankingMulti, (TechnicalBattleRankingMulti a, TechnicalBattleRankingMulti b) => { return ( a.score - b.score ); } );
					}
					else
					{
						System.Array.Sort( m_RankingMulti, (TechnicalBattleRankingMulti a, TechnicalBattleRankingMulti b) => { return ( b.score - a.score ); } );
					}

					// A multi entry is shown by its first member's name and level. The player is
					// found if any member's character_no matches.
					m_RankingBarRankTop.SetInfo( "1", this.GetString_NameAndLevel( m_RankingMulti[0].memberS[0].name, m_RankingMulti[0].memberS[0].level ), this.GetString_Score( m_RankingMulti[0].score ) );

					int playerNo = SceneManager.fieldPlayerManager.GetMyPlayer().GetComponent< FieldPlayer >().playerNo;
					bool found = false;
					// The found flag ends the outer loop after the inner break, so the first
					// matching entry gives the rank.
					for( int i = 0; i < m_RankingMulti.Length && !found; i++ )
					{
						for( int k = 0; k < m_RankingMulti[ i ].memberS.Length; k++ )
						{
							if( m_RankingMulti[ i ].memberS[ k ].character_no == playerNo )
							{
								rankText = ( i + 1 ).ToString();
								found = true;
								break;
							}
						}
					}

					m_RankingBarBest.SetInfo( rankText, StringTable.GetStringTable( 3812u ), bestText );

					m_RankingPageCtrl.CalcMaxPage( m_RankingMulti.Length, m_RankingBarList.Count );
				}
			}
			else if( m_TechBattleElement.course == 3 )
			{
				// ギルド順位
				yield return CommonApi.TechnicalBattleGetGuildRankingStart(
					( TechnicalBattleRankingGuild[] infoS ) =>
					{
						m_RankingGuild = infoS;
					},
					m_TechBattleElement.id,
					false );

				if( m_RankingGuild != null &&
					m_RankingGuild.Length > 0 )
				{
					if( this.IsRankingScoreAscendingOrder() )
					{
						System.Array.Sort( m_RankingGuild, (TechnicalBattleRankingGuild a, TechnicalBattleRankingGuild b) => { return ( a.score - b.score ); } );
					}
					else
					{
						System.Array.Sort( m_RankingGuild, (TechnicalBattleRankingGuild a, TechnicalBattleRankingGuild b) => { return ( b.score - a.score ); } );
					}

					m_RankingBarRankTop.SetInfo( "1", m_RankingGuild[0].guild_name, this.GetString_Score( m_RankingGuild[0].score ) );

					// The guild ranking is matched by the player's guildNo against guild_no, not
					// by character.
					int guildNo = SceneManager.fieldPlayerManager.GetMyPlayer().GetComponent< FieldPlayer >().guildNo;
					for( int i = 0; i < m_RankingGuild.Length; i++ )
					{
						if( m_RankingGuild[ i ].guild_no == guildNo )
						{
							rankText = ( i + 1 ).ToString();
							break;
						}
					}

					m_RankingBarBest.SetInfo( rankText, StringTable.GetStringTable( 3812u ), bestText );

					m_RankingPageCtrl.CalcMaxPage( m_RankingGuild.Length, m_RankingBarList.Count );
				}
			}
		}

		CommonUtilBase.DeleteConnectDialog();

		// Every later page change redraws through UpdateRankingBarList. Page 1 is then set and
		// drawn here directly.
		m_RankingPageCtrl.UpdateFunc = ( int page ) =>
			{
				UpdateRankingBarList();
			};

		m_RankingPageCtrl.NowPage = 1;
		UpdateRankingBarList();

		// Puts the window back at the position saved before loading.
		this.transform.localPosition = localPos;
	}


	public override void OnChildClick( GameObject component )
	{
		// Only a click on the object named "Btn_OK" closes the window. Other child clicks are
		// ignored.
		if( component != null &&
			component.name.Equals( "Btn_OK" ) )
		{
			Destroy( this.gameObject );
		}
	}


	public override void OnBackKey()
	{
		Destroy( this.gameObject );
	}


	/// <summary>
	/// ランキングスコア昇順かどうか.
	/// タイムでは、値の低い方が上位として扱われる.
	/// </summary>
	private bool IsRankingScoreAscendingOrder()
	{
		// Types 1 and 2 rank by descending counts; every other type, including unknown ones, ranks
		// by ascending time. m_TechBattleElement must be non-null here, which callers in Start
		// ensure through their null checks.
		return !( m_TechBattleElement.type == 1 || m_TechBattleElement.type == 2 );
	}

	/// <summary>
	/// キャラ名とレベルを取得する.
	/// </summary>
	/// <returns>キャラ名・レベルの文字列.</returns>
	/// <param name="_name">キャラ名.</param>
	/// <param name="_level">キャラレベル.</param>
	private string GetString_NameAndLevel( string _name, int _level )
	{
		// この文字列にレベルは付けなくなったので、_level 引数を残して、名前だけ返すことにする.
		string nameAndLevel = _name;

		return nameAndLevel;
	}

	/// <summary>
	/// 得点の文字列を取得する.
	/// </summary>
	/// <returns>得点の文字列.</returns>
	/// <param name="_score">得点.</param>
	private string GetString_Score( int _score )
	{
		// Counts use the count template. Times are passed as milliseconds to GetCountTimeText,
		// matching the scaling of the target in Start.
		string score;

		if( !this.IsRankingScoreAscendingOrder() )
		{
			// スコア降順
			score = string.Format( StringTable.GetStringTable( 3815u ), _score.ToString() );
		}
		else
		{
			// スコア昇順 (時間)
			score = TechBattleManager.GetCountTimeText( _score );
		}

		return score;
	}


	private void UpdateRankingBarList()
	{
		// With 10 bars and page index 2, entries 20 to 29 are drawn. Bar j shows entry startIdx +
		// j with rank i + 1, and bars past the array end are hidden.
		int startIdx = ( m_RankingPageCtrl.NowPageAsIdx ) * m_RankingBarList.Count;
		// Course 0, or any value other than 1 to 3, matches no branch and leaves the bars
		// unchanged.
		int course = m_TechBattleElement != null ? m_TechBattleElement.course : 0;

		if( course == 1 )
		{
			// シングル順位.
			if( m_RankingSingle != null )
			{
				int j = 0;
				for( int i = startIdx; i < ( startIdx + m_RankingBarList.Count ); i++, j++ )
				{
					if( i < m_RankingSingle.Length )
					{
						m_RankingBarList[ j ].gameObject.SetActive( true );

						TechnicalBattleRankingSingle info = m_RankingSingle[ i ];
						m_RankingBarList[ j ].SetInfo( ( i + 1 ).ToString(), this.GetString_NameAndLevel( info.name, info.level ), this.GetString_Score( info.score ) );
					}
					else
					{
						m_RankingBarList[ j ].gameObject.SetActive( false );
					}
				}
			}
		}
		else if( course == 2 )
		{
			// マルチ順位
			if( m_RankingMulti != null )
			{
				int j = 0;
				for( int i = startIdx; i < ( startIdx + m_RankingBarList.Count ); i++, j++ )
				{
					if( i < m_RankingMulti.Length )
					{
						m_RankingBarList[ j ].gameObject.SetActive( true );

						TechnicalBattleRankingMulti infoS = m_RankingMulti[ i ];
						int number = ( i + 1 );
						// Like the top bar, each multi row shows only its first member.
						m_RankingBarList[ j ].SetInfo( number.ToString(), this.GetString_NameAndLevel( infoS.memberS[ 0 ].name, infoS.memberS[ 0 ].level ), this.GetString_Score( infoS.score ) );
					}
					else
					{
						m_RankingBarList[ j ].gameObject.SetActive( false );
					}
				}
			}
		}
		else if( course == 3 )
		{
			// ギルド順位
			if( m_RankingGuild != null )
			{
				int j = 0;
				for( int i = startIdx; i < ( startIdx + m_RankingBarList.Count ); i++, j++ )
				{
					if( i < m_RankingGuild.Length )
					{
						m_RankingBarList[ j ].gameObject.SetActive( true );

						TechnicalBattleRankingGuild info = m_RankingGuild[ i ];
						m_RankingBarList[ j ].SetInfo( ( i + 1 ).ToString(), info.guild_name, this.GetString_Score( info.score ) );
					}
					else
					{
						m_RankingBarList[ j ].gameObject.SetActive( false );
					}
				}
			}
		}

		// The scroll is reset and the focus links rebuilt after every redraw, not just the first.
		m_RankingBarPanel.ScrollReset();

		this.UpdateLinks();
	}


	/// <summary>
	/// フォーカス設定
	/// </summary>
	private void SetFocus()
	{
		// Uses WINDOW mode on this window, with default movement switched off. The links added in
		// UpdateLinks are the moves set for these objects.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus( GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.WINDOW, this.gameObject );
		m_FocusCom.disableDefaultMove = true;
	}


	/// <summary>
	/// リンクの更新を行います.
	/// </summary>
	private void UpdateLinks()
	{
		// Parts and old links are cleared first, so repeated redraws don't stack duplicate link
		// elements.
		m_FocusCom.SetParts( GetFocusObjList(), false );
		m_FocusCom.ResetItemLinkElem();

		GameObject okButton = m_OkButton;
		// These child paths must exist in the prefab, since gameObject is read from the Find
		// result directly.
		GameObject rankingButtonL = gameObject.transform.Find( "window_ranking_bg/btn_page_L" ).gameObject;
		GameObject rankingButtonR = gameObject.transform.Find( "window_ranking_bg/btn_page_R" ).gameObject;
		GameObject rankingPageL = m_RankingPageCtrl.LeftArrowObject;
		GameObject rankingPageTxt = m_RankingPageCtrl.PageInputObject;
		GameObject rankingPageR = m_RankingPageCtrl.RightArrowObject;

		List< UIFocusableItemLinkElem > focusItemLinkElemList;

		focusItemLinkElemList = new List< UIFocusableItemLinkElem >();
		// Each element ties one focusable object to its neighbours, with null where no move is
		// set. The six entries cover the OK button, the two ranking buttons, and the page
		// control's left arrow, input and right arrow.
		focusItemLinkElemList.Add( new UIFocusableItemLinkElem( okButton, rankingButtonL, null, rankingPageL, null ) );
		focusItemLinkElemList.Add( new UIFocusableItemLinkElem( rankingButtonL, null, okButton, rankingButtonR, null ) );
		focusItemLinkElemList.Add( new UIFocusableItemLinkElem( rankingButtonR, null, rankingPageL, null, rankingButtonL ) );

		focusItemLinkElemList.Add( new UIFocusableItemLinkElem( rankingPageL, rankingButtonR, null, rankingPageTxt, okButton ) );
		focusItemLinkElemList.Add( new UIFocusableItemLinkElem( rankingPageTxt, rankingButtonR, null, rankingPageR, rankingPageL ) );
		focusItemLinkElemList.Add( new UIFocusableItemLinkElem( rankingPageR, rankingButtonR, null, null, rankingPageTxt ) );

		for( int i = 0; i < focusItemLinkElemList.Count; i++ )
		{
			m_FocusCom.AddItemLinkElem( focusItemLinkElemList[ i ] );
		}
	}


	/// <summary>
	/// Order is left page button, OK button, right page button, then the page control's own
	/// objects. SetFocus and UpdateLinks both build their focus set from this list.
	/// </summary>
	private List< GameObject > GetFocusObjList()
	{
		List< GameObject > objList = new List< GameObject >();

		objList.Add( gameObject.transform.Find( "window_ranking_bg/btn_page_L" ).gameObject );
		objList.Add( m_OkButton );
		objList.Add( gameObject.transform.Find( "window_ranking_bg/btn_page_R" ).gameObject );

		objList.AddRange( m_RankingPageCtrl.GetFocusObjList() );

		return objList;
	}
}
