/*
 * Shows a scrollable list of in-session PvP events, with one bar per element, and opens a child
 * window for the bar the user picks. Create builds the UI and hands the elements to Init, which
 * starts InfoUpdate. InfoUpdate fetches each element's team data one at a time behind a connect
 * dialog, then sets up focus. Each bar gets this GameObject and SELECT_METHOD_NAME, so a selection
 * comes back into SelectExec. The chosen child window depends on tournament type, state, team data
 * and rank. While a child window is open this window is hidden; OnChildWindowResult shows it again
 * on UI_CLOSE and destroys it on any other result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static GameConstants;

/// <summary>
/// ＰＶセッション一覧のウィンドウ
/// </summary>
public class OfficialPvInSessionWindow : UiPanelControl 
{
	[SerializeField]
	private UILabel TitleLabel;
	[SerializeField]
	private UILabel CloseButtonLabel;
	[SerializeField]
	private UIGrid Grid;
	[SerializeField]
	private UIDraggablePanel DraggablePanel;
	/// <summary>
	/// Holds the name of SelectExec and is passed to every bar in SetInfo together with this
	/// GameObject, so it has to stay in step with that method's name.
	/// </summary>
	private readonly string SELECT_METHOD_NAME = "SelectExec";
	[SerializeField]
	private GameObject m_helpBookButton;
	/// <summary>
	/// Holds only bars that were actually created, because a null creation is skipped, so positions
	/// and focus order count created bars only.
	/// </summary>
	private List<GameObject> barList;
	/// <summary>
	/// Vertical step between bars; the bar added when barList already holds 2 entries is placed at
	/// y = 80 * 2 = 160.
	/// </summary>
	private readonly int BAR_WINDOW_SIZE = 80;
	private GameObject barPrefab;
	private OfficialPvElement[] PvInSessionEles;
	private HelpBookElement m_helpBookElement = null;
	private UIFocusableComponent m_FocusCom;

	/// <summary>
	/// 作成
	/// </summary>
	public static OfficialPvInSessionWindow Create(
		OfficialPvElement[] in_sessions
	)
	{
		OfficialPvInSessionWindow script =
			CommonApiBase.CreateUi("PvInSession", "official_pvinsession").GetComponent<OfficialPvInSessionWindow>();

		script.Init( in_sessions );

		return script;
	}

	private void Init(
		OfficialPvElement[] in_sessions
	)
	{
		PvInSessionEles = in_sessions;
		StartCoroutine( InfoUpdate() );
	}

	protected override void Awake() 
	{
		base.Awake();

		barList  = new List<GameObject>();

		TitleLabel.text = StringTable.GetStringTable( StringTable.TableData.OFFICIAL_PV_SESSION_WINDOW_TITLE );
		barPrefab  = (GameObject)Resources.Load("official_pvinsession_bar");
		CloseButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.APP_CLOSE_3 );

		SetHelpBookElement();
	}

	/// <summary>
	/// ヘルプブック作成
	/// </summary>
	private void SetHelpBookElement()
	{
		// The help button stays visible only if an enabled EVENT_PIE_MATCHING entry exists and its
		// help_book_id resolves; otherwise m_helpBookElement stays null, which OnClickHelpBook
		// checks.
		var helpBookDataElement = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.EVENT_PIE_MATCHING);
		if( helpBookDataElement == null || !helpBookDataElement.Value.isEnable )
		{
			m_helpBookButton.SetActive(false);
			return;
		}

		m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(helpBookDataElement.Value.help_book_id);
		if( m_helpBookElement == null )
		{
			m_helpBookButton.SetActive(false);
			return;
		}
	}

	/// <summary>
	/// 情報更新
	/// </summary>
	IEnumerator InfoUpdate()
	{
		// The dialog stays up while every element's team data is fetched in turn and is removed
		// after focus is set.
		CommonUtilBase.CreateConnectDialog();

		for (int i = 0; i < PvInSessionEles.Length; i ++)
		{
			//バーの作成
			GameObject CreateObj = ChatWindowExec.CreatePreUI( barPrefab, this.Grid.transform );
			if (CreateObj == null)
			{
				continue;
			}

			CreateObj.AddComponent<UIDragPanelContents>().draggablePanel = DraggablePanel;

			OfficialPvInSessionBar bar = CreateObj.GetComponent<OfficialPvInSessionBar>();

			// Stays null unless the callback supplies a value, and the state lookup below then
			// treats the element as having no team.
			Nullable<OfficialPvpTeamdata> teamData = null;
			yield return OfficialPvMenuManager.GetMyTeamData(
				msg =>
				{
					teamData = msg;
				},
				PvInSessionEles[i]
			);

			var state = OfficialPvMenuManager.GetOfficialPvState(PvInSessionEles[i], teamData != null);

			//バーのセット
			bar.SetInfo(this.gameObject, SELECT_METHOD_NAME, PvInSessionEles[i], teamData, state);

			//座標の設定
			CreateObj.transform.localPosition = new Vector3(0, BAR_WINDOW_SIZE * barList.Count, 0);

			//リストに生成されたバーを追加
			barList.Add(CreateObj);
		}

		Grid.Reposition();
		SetFocus();

		CommonUtilBase.DeleteConnectDialog();
	}

	/// <summary>
	/// セレクト実行処理
	/// </summary>
	/// <param name="bar">OfficialPvInSessionBar</param>
	private void SelectExec( OfficialPvInSessionBar bar )
	{
		StartCoroutine(selectExec(bar));
	}

	/// <summary>
	/// 子ウィンドウを閉じた時の処理
	/// </summary>
	private void OnChildWindowResult( WindowResult res )
	{
		if (res == WindowResult.UI_CLOSE)
		{
			this.gameObject.SetActive(true);
		}
		else
		{
			GameObject.Destroy(this.gameObject);
		}
	}

	private IEnumerator selectExec( OfficialPvInSessionBar bar )
	{
		OfficialPvElement ele = null;
		Nullable<OfficialPvpTeamdata> teamData = null;
		var state = OfficialPvMenuManager.OfficialPvState.Non;

		bar.GetInfo( (in_ele, in_team, in_state) =>
			{
				ele = in_ele;
				teamData = in_team;
				state = in_state;
			}
		);

		// For Qualifying, Entry with a team opens the preliminary menu and Qualifying opens
		// OfficialPvMenu; any other case leaves this window open and does nothing. Tournament
		// handling depends on state, team and rank.
		switch (ele.tournament_type)
		{
		case OfficialPvElement.TournamentType.Qualifying:
			if (state == OfficialPvMenuManager.OfficialPvState.Entry)
			{
				if (teamData != null)
				{
					this.gameObject.SetActive(false);

					OfficialPvPreliminaryMenuWindow.Create( res =>
						{
							OnChildWindowResult(res);
						},
						teamData.Value,
						ele
					);
				}
			}
			else if (state == OfficialPvMenuManager.OfficialPvState.Qualifying)
			{
				CommonUtilBase.CreateConnectDialog();

				this.gameObject.SetActive(false);

				OfficialPvMenu.Create(teamData, ele, res =>
				{
					OnChildWindowResult(res);
				});

				CommonUtilBase.DeleteConnectDialog();
			}
			break;

		case OfficialPvElement.TournamentType.Tournament:
			if (state == OfficialPvMenuManager.OfficialPvState.End)
			{
				this.gameObject.SetActive(false);

				OfficialPvEndMenuWindow.Create( res =>
					{
						OnChildWindowResult(res);
					},
					ele
				);
			}
			else if (teamData == null)
			{
				// With no team data the user can only watch, using the rule looked up by
				// finalselection_rule_no.
				this.gameObject.SetActive(false);

				OfficialPvWatchingMenuWindow.Create( res =>
					{
						OnChildWindowResult(res);
					},
					ele,
					GlobalResources.GLOBAL_RESOURCES.officialPvRuleData.find( ele.finalselection_rule_no ),
					teamData
				);
			}
			else
			{
				// Stays 0 if the callback never sets it, and 0 fails the rank check below, which
				// leads to the watching window.
				int rank = 0;
				yield return OfficialPvMenuManager.GetMyTeamRank(
					( in_rank ) =>
					{
						rank = in_rank;
					},
					teamData, false, ele
				);

				CommonUtilBase.DeleteConnectDialog();

				if ( state == OfficialPvMenuManager.OfficialPvState.FinalSelection )
				{
					this.gameObject.SetActive(false);

					// Ranks 1 to 50 enter final selection; for example rank 50 opens the
					// final-selection menu, while 51 or 0 opens the watching window.
					if (rank > 0 && rank <= 50)
					{
						OfficialPvFinalSelectionMenuWindow.WindowCreate( res =>
							{
								OnChildWindowResult(res);
							},
							teamData.Value,
							ele
						);
					}
					else
					{
						OfficialPvWatchingMenuWindow.Create( res =>
							{
								OnChildWindowResult(res);
							},
							ele,
							GlobalResources.GLOBAL_RESOURCES.officialPvRuleData.find( ele.finalselection_rule_no ),
							teamData
						);
					}
				}
				else
				{
					TournamentData? tournamentData = null;
					yield return CommonApi.OTPvPGetNextBattleInfo( data =>
						{
							// A round_no of 0 or less is treated as no next battle, so the
							// watching window opens instead of the tournament menu.
							if (data.round_no > 0)
							{
								tournamentData = data;
							}
							else
							{
								tournamentData = null;
							}
						},
						ele.tournament_no,
						teamData.Value.team_no
					);

					CommonUtilBase.DeleteConnectDialog();
					this.gameObject.SetActive(false);

					if (tournamentData != null)
					{
						OfficialPvTournamentMenuWindow.Create( res =>
							{
								OnChildWindowResult(res);
							},
							teamData.Value,
							ele,
							tournamentData.Value
						);
					}
					else
					{
						OfficialPvWatchingMenuWindow.Create( res =>
							{
								OnChildWindowResult(res);
							},
							ele,
							GlobalResources.GLOBAL_RESOURCES.officialPvRuleData.find( ele.finalselection_rule_no ),
							teamData
						);
					}
				}
			}
			break;
		}
	}

	public override void OnChildClick(GameObject component) 
	{
		// Children are matched by GameObject name, so these strings must match the names of the
		// prefab objects.
		switch(component.name)
		{
		case "CloseButton":
			Destroy(this.gameObject);
			break;
		case "HelpBookButton":
			OnClickHelpBook();
			break;
		}
	}

	public override void OnBackKey()
	{
		// The back key is ignored while an overlay panel exists, so that panel is the one that
		// handles it.
		if (OverlayUiPanelControl.isExist)
		{
			return;
		}
		Destroy(this.gameObject);
	}

	private void OnDestroy()
	{
		// Runs on every destroy path, whether from the close button, the back key or a child
		// result other than UI_CLOSE.
		OfficialPvMenuManager.Delete();
	}

	/// <summary>
	/// ヘルプブックボタン押下時処理
	/// </summary>
	private void OnClickHelpBook()
	{
		if( m_helpBookElement == null )
		{
			return;
		}

		// The window is hidden while help is shown, and the callback reactivates it whatever
		// result it gets.
		this.gameObject.SetActive( false );
		var script = HelpContentExec.Create(
			(bool res) =>
			{
				this.gameObject.SetActive( true );
			},
			m_helpBookElement
		);
	}

	/// <summary>
	/// フォーカスの設定
	/// </summary>
	private void SetFocus()
	{
		// Focus moves vertically through the list built below.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus( GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.VERTICAL, this.gameObject );
	}

	/// <summary>
	/// フォーカスの対象となるゲームオブジェクトのリストを取得
	/// </summary>
	/// <returns>ゲームオブジェクトのリスト</returns>
	public List<GameObject> GetFocusObjList()
	{
		List<GameObject> returnObjList = new List<GameObject>();

		foreach( var bar in barList )
		{
			returnObjList.Add( bar );
		}
		// The close button's GameObject is the parent of its label and is added last, so focus
		// runs through the bars first and ends on close.
		returnObjList.Add( CloseButtonLabel.transform.parent.gameObject );

		return returnObjList;
	}
}
