/*
 * Shows a team's status for an official PvP qualifying round and routes the player into related
 * sub-windows. A Create overload instantiates the prefab, and Init stores the team, tournament
 * element and callback, resolves the rule, fills the team labels, sets up focus and starts
 * InfoUpdate. InfoUpdate reads the server time, opens or closes matching against the rule's daily
 * time window, and loads the remaining tries, rank and, for some tournament types, guild team data
 * or a previous record. Each button hides this window and opens a sub-window; on return the window
 * either forwards REGIST and destroys itself, or reappears and runs TeamInfoUpdate, which
 * refetches the team and reruns InfoUpdate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OfficialPvPreliminaryMenuWindow : UiPanelControl
{
	[SerializeField]
	private UILabel LeftTitleLabel;

	[SerializeField]
	protected UILabel RightTitleLabel;

	[SerializeField]
	protected UILabel MatchingButtonLabel;

	[SerializeField]
	private UILabel RuleButtonLabel;

	[SerializeField]
	private UILabel RankingButtonLabel;

	[SerializeField]
	private UILabel TeamDetailButtonLabel;

	[SerializeField]
	private UILabel CloseButtonLabel;

	[SerializeField]
	protected UILabel RemainingLabel;

	[SerializeField]
	protected UILabel LeaderLabel;

	[SerializeField]
	private UILabel LeaderTextLabel;

	[SerializeField]
	protected UILabel PointLabel;

	[SerializeField]
	private UILabel PointTextLabel;

	[SerializeField]
	protected UILabel RankLabel;

	[SerializeField]
	private UILabel RankTextLabel;

	[SerializeField]
	protected UILabel MemberLabel;

	[SerializeField]
	private UILabel MemberTextLabel;

	[SerializeField]
	protected GameObject MatchingButtonObj;

	[SerializeField]
	protected UISlicedSprite MatchingButtonBack;

	[SerializeField]
	private GameObject TeamDetailButtonObj;

	[SerializeField]
	private UILabel TextLabel;

	[SerializeField]
	private UISlicedSprite TextFrame;

	[SerializeField]
	private UILabel WatchingButtonLabel;

	[SerializeField]
	protected GameObject WatchingButtonObj;

	protected OfficialPvpTeamdata myTeamData;

	protected OfficialPvElement PvInSessionEle;

	protected OfficialPvRulesElement PvInSessionRule;

	/// <summary>
	/// Grey tints for the matching button's background and label when no tries remain; white is
	/// restored when tries are available.
	/// </summary>
	private readonly Color32 OFF_BUTTON_COLOR = new Color32((byte)81, (byte)81, (byte)81, (byte)255);

	private readonly Color32 OFF_BUTTON_LABEL_COLOR = new Color32((byte)121, (byte)121, (byte)121, (byte)255);

	private UIFocusableComponent m_FocusCom;

	/// <summary>
	/// Caller's callback. It is null when the two-argument Create is used, so every call to it is
	/// null-checked.
	/// </summary>
	protected Action<GameConstants.WindowResult> result;

	/// <summary>
	/// Instantiates the window prefab, takes its component and initialises it with the caller's
	/// callback.
	/// </summary>
	public static OfficialPvPreliminaryMenuWindow Create(Action<GameConstants.WindowResult> res, OfficialPvpTeamdata teamData, OfficialPvElement ele)
	{
		OfficialPvPreliminaryMenuWindow window = CommonApiBase.CreateUi(Module.gwl<string>(2852783885u), Module.gwp<string>(1562696628u)).GetComponent<OfficialPvPreliminaryMenuWindow>();
		window.Init(res, teamData, ele);
		return window;
	}

	/// <summary>
	/// Same as the other overload but with a different second argument to CreateUi and no callback.
	/// OnBackKey then does nothing, while CloseButton still destroys the window.
	/// </summary>
	public static OfficialPvPreliminaryMenuWindow Create(OfficialPvpTeamdata teamData, OfficialPvElement ele)
	{
		OfficialPvPreliminaryMenuWindow window = CommonApiBase.CreateUi(Module.gwl<string>(2852783885u), Module.gwo<string>(894855901u)).GetComponent<OfficialPvPreliminaryMenuWindow>();
		window.Init(null, teamData, ele);
		return window;
	}

	/// <summary>
	/// Must run before InfoUpdate, because InfoUpdate reads PvInSessionRule and PvInSessionEle,
	/// which are set here.
	/// </summary>
	protected virtual void Init(Action<GameConstants.WindowResult> res, OfficialPvpTeamdata teamData, OfficialPvElement ele)
	{
		myTeamData = teamData;
		PvInSessionEle = ele;
		result = res;
		// Looks up the qualifying rule by number. Its team_max_num and game start and end times
		// are used here and in InfoUpdate.
		PvInSessionRule = GlobalResources.GLOBAL_RESOURCES.officialPvRuleData.find(PvInSessionEle.qualifying_rule_no);
		LeaderLabel.text = teamData.leader_name;
		PointLabel.text = teamData.score + Module.gwl<string>(1072098531u);
		RankLabel.text = string.Empty;
		// KNOCKOUT and PREVIOUS show the member count, a separator string and the rule's maximum.
		// For example, 3 members with a maximum of 5 gives "3", the separator, then "5". Other
		// types blank the member text and destroy the team detail button.
		if (PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.KNOCKOUT || PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.PREVIOUS)
		{
			MemberLabel.text = teamData.member_num + Module.gwl<string>(3204550023u) + PvInSessionRule.team_max_num;
		}
		else
		{
			MemberLabel.text = string.Empty;
			UnityEngine.Object.Destroy(TeamDetailButtonObj);
		}
		SetFocus();
		StartCoroutine(InfoUpdate());
	}

	/// <summary>
	/// Sets the fixed caption texts from the string table. Only TextLabel and TeamDetailButtonLabel
	/// are null-checked; every other label must be assigned in the prefab.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.OFFICIAL_PVP_MENU_TITLE_1);
		RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.OFFICIAL_PVP_MENU_TITLE_2);
		MatchingButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.PVP_MATCHING_BUTTON_LABEL);
		RuleButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TOWER_DETAIL_CAPTION);
		RankingButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OFFATK_496_MENU_BUTTON_RANKING);
		CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CLOSE);
		LeaderTextLabel.text = StringTable.GetStringTable(StringTable.TableData.OFFATK_143_TEAM_INFO_LABEL_LEADER);
		PointTextLabel.text = StringTable.GetStringTable(StringTable.TableData.OFFATK_143_TEAM_INFO_LABEL_TEAM_SCORE);
		RankTextLabel.text = StringTable.GetStringTable(StringTable.TableData.OFFATK_496_MENU_BUTTON_RANKING);
		MemberTextLabel.text = StringTable.GetStringTable(StringTable.TableData.OFFICIAL_PVP_MENU_MEMBER_TITLE);
		WatchingButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.WATCH_BUTTON_LABEL);
		if (TextLabel != null)
		{
			TextLabel.text = StringTable.GetStringTable(StringTable.TableData.OFFICIAL_PVP_RULE_MENU_INFO);
		}
		if (TeamDetailButtonLabel != null)
		{
			TeamDetailButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OFFATK_151);
		}
	}

	protected virtual IEnumerator InfoUpdate()
	{
		// Shows the connecting dialog while the following server requests run.
		CommonUtilBase.CreateConnectDialog();
		// Local time is only a starting value; the GetNowTime callback overwrites it with t.Value.
		DateTime dateTime = DateTime.Now;
		yield return OfficialPvMenuManager.GetNowTime(delegate(DateTime? t)
		{
			dateTime = t.Value;
		}, true);
		// Both times are parsed as time-of-day spans and compared inclusively. With a window of
		// 10:00:00 to 22:00:00, the times 10:00:00 and 22:00:00 are open and 22:00:01 is closed.
		// If the start is later than the end, no time of day passes both checks.
		TimeSpan startTime = TimeSpan.Parse(PvInSessionRule.game_start_time);
		TimeSpan endTime = TimeSpan.Parse(PvInSessionRule.game_end_time);
		bool isMatchingOpen = dateTime.TimeOfDay >= startTime && dateTime.TimeOfDay <= endTime;
		// Outside the window the matching button is hidden altogether. Inside it, the button stays
		// visible even with zero tries.
		MatchingButtonObj.SetActive(isMatchingOpen);
		if (isMatchingOpen)
		{
			WatchingButtonObj.SetActive(true);
			int remaining = 0;
			// KNOCKOUT and PREVIOUS read the remaining tries from the OPvP table; all other types
			// use the OGvG table. Both are keyed by tournament number.
			if (PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.KNOCKOUT || PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.PREVIOUS)
			{
				yield return CommonApi.OPvPGetAffTable(delegate(OPvPGetAffTableData dst)
				{
					remaining = dst.possTimes;
				}, PvInSessionEle.tournament_no);
			}
			else
			{
				yield return CommonApi.OGvGGetAffTable(delegate(OGvGGetAffTableData dst)
				{
					remaining = dst.possTimes;
				}, PvInSessionEle.tournament_no);
			}
			RemainingLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.OFFICIAL_PVP_MENU_INFO_COUNTER), remaining);
			// With tries left, the button's collider is enabled and the button is shown in white.
			// With zero or fewer, the collider is disabled and the grey tints are applied, so the
			// button shows but ignores taps.
			if (remaining > 0)
			{
				MatchingButtonObj.GetComponent<Collider>().enabled = true;
				MatchingButtonBack.color = Color.white;
				MatchingButtonLabel.color = Color.white;
			}
			else
			{
				MatchingButtonObj.GetComponent<Collider>().enabled = false;
				MatchingButtonBack.color = OFF_BUTTON_COLOR;
				MatchingButtonLabel.color = OFF_BUTTON_LABEL_COLOR;
			}
			int myRank = 0;
			// A rank of zero or below is shown as a fixed placeholder string instead of a number.
			yield return OfficialPvMenuManager.GetMyTeamRank(delegate(int rank)
			{
				myRank = rank;
			}, myTeamData, false, PvInSessionEle);
			RankLabel.text = ((myRank > 0) ? myRank.ToString() : Module.gwp<string>(72501877u));
			// GUILD and PRIZE replace myTeamData with guild team info. The right title then shows
			// the team name, and the member label shows the bare count without the maximum.
			if (PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.GUILD || PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.PRIZE)
			{
				yield return OfficialPvMenuManager.GetGuildTeamInfo(delegate(OfficialPvpTeamdata data)
				{
					myTeamData = data;
					RightTitleLabel.text = myTeamData.team_name;
					LeaderLabel.text = myTeamData.leader_name;
					PointLabel.text = myTeamData.score + Module.gwl<string>(1072098531u);
					MemberLabel.text = myTeamData.member_num.ToString();
				}, myTeamData);
			}
		}
		else
		{
			// Outside the window, the remaining label shows the end-time caption, a separator and
			// the rule's start and end times formatted together.
			RemainingLabel.text = StringTable.GetStringTable(StringTable.TableData.OFFICIAL_PVP_ENDTIME) + Module.gwn<string>(3238958533u) + string.Format(StringTable.GetStringTable(StringTable.TableData.OFFICIAL_PVP_TIME), (object)PvInSessionRule.game_start_time, (object)PvInSessionRule.game_end_time);
		}
		// The rule info text and its frame appear only for KNOCKOUT or PREVIOUS teams with at most
		// one member. They are hidden for larger teams and for every other type.
		if (PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.KNOCKOUT || PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.PREVIOUS)
		{
			if (myTeamData.member_num > 1)
			{
				TextLabel.enabled = false;
				TextFrame.enabled = false;
			}
			else
			{
				TextLabel.enabled = true;
				TextFrame.enabled = true;
			}
		}
		else
		{
			TextLabel.enabled = false;
			TextFrame.enabled = false;
		}
		// PREVIOUS shows the watching button even outside the matching window. It then fetches the
		// last record and shows it in an OK dialog with a no-op callback.
		if (PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.PREVIOUS)
		{
			WatchingButtonObj.SetActive(true);
			yield return CommonApi.OPvPRecAppAns(delegate(OfficialPvPAppRecData dst)
			{
				// The connecting dialog is removed here, once the record reply arrives.
				CommonUtilBase.DeleteConnectDialog();
				string empty = string.Empty;
				// An empty charName leaves the dialog body empty. Otherwise rec 1 selects the win
				// text, -1 the loss text and 2 the draw text; any other value gives an empty body.
				if (dst.charName != string.Empty)
				{
					if (dst.rec == 1)
					{
						empty = string.Format(StringTable.GetStringTable(StringTable.TableData.MODAL_BODY_OFFICIAL_PVP_REC_APP_WIN), (object)dst.charName);
					}
					else if (dst.rec == -1)
					{
						empty = string.Format(StringTable.GetStringTable(StringTable.TableData.MODAL_BODY_OFFICIAL_PVP_REC_APP_LOSS), (object)dst.charName);
					}
					else if (dst.rec == 2)
					{
						empty = string.Format(StringTable.GetStringTable(StringTable.TableData.MODAL_BODY_OFFICIAL_PVP_REC_APP_DRAW), (object)dst.charName);
					}
					else
					{
						empty = string.Empty;
					}
				}
				string message = StringTable.GetStringTable(StringTable.TableData.MODAL_BODY_OFFICIAL_PVP_REC_APP);
				Action<bool> action = delegate
				{
				};
				OkWindowExec.Create(action, message, empty);
			}, PvInSessionEle.tournament_no);
		}
	}

	/// <summary>
	/// Runs after a sub-window returns. When the server sends no team, the previous myTeamData is
	/// kept. It refreshes the team labels, then runs InfoUpdate inline so tries, rank and buttons
	/// reflect the new state.
	/// </summary>
	private IEnumerator TeamInfoUpdate()
	{
		yield return OfficialPvMenuManager.GetMyTeamData(delegate(OfficialPvpTeamdata? team)
		{
			if (team.HasValue)
			{
				myTeamData = team.Value;
			}
		}, PvInSessionEle);
		LeaderLabel.text = myTeamData.leader_name;
		PointLabel.text = myTeamData.score + Module.gwl<string>(1072098531u);
		RankLabel.text = string.Empty;
		if (PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.KNOCKOUT || PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.PREVIOUS)
		{
			MemberLabel.text = myTeamData.member_num + Module.gwo<string>(750776899u) + PvInSessionRule.team_max_num;
		}
		else
		{
			MemberLabel.text = string.Empty;
			UnityEngine.Object.Destroy(TeamDetailButtonObj);
		}
		yield return InfoUpdate();
	}

	/// <summary>
	/// Button taps arrive here and are dispatched by the tapped object's name in a coroutine.
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
		StartCoroutine(OnClickTask(component));
	}

	protected virtual IEnumerator OnClickTask(GameObject component)
	{
		// Cases match GameObject names in the prefab; any other name falls through and does
		// nothing.
		switch (component.name)
		{
		case "MenuButton":
			// The window is hidden while a sub-window is open. Each callback reactivates it before
			// StartCoroutine, since Unity cannot start a coroutine on an inactive GameObject.
			gameObject.SetActive(false);
			OfficialPvMatchingWindow.Create(delegate(GameConstants.WindowResult res)
			{
				// REGIST forwards REGIST, deletes the menu manager and destroys this window. Any
				// other result re-shows the window and refreshes the team.
				if (res == GameConstants.WindowResult.REGIST)
				{
					if (result != null)
					{
						result(GameConstants.WindowResult.REGIST);
					}
					OfficialPvMenuManager.Delete();
					UnityEngine.Object.Destroy(gameObject);
				}
				else
				{
					((Component)this).gameObject.SetActive(true);
					StartCoroutine(TeamInfoUpdate());
				}
			}, PvInSessionEle, PvInSessionRule, myTeamData.team_no, OfficialPvMenuManager.OfficialPvState.Qualifying);
			break;
		case "TeamDetailButton":
			gameObject.SetActive(false);
			OfficialPvTeamInfoWindow.Create(delegate(GameConstants.WindowResult res)
			{
				// Unlike the matching case, the manager is deleted only when a callback exists.
				if (res == GameConstants.WindowResult.REGIST)
				{
					UnityEngine.Object.Destroy(gameObject);
					if (result != null)
					{
						result(GameConstants.WindowResult.REGIST);
						OfficialPvMenuManager.Delete();
					}
				}
				else
				{
					((Component)this).gameObject.SetActive(true);
					StartCoroutine(TeamInfoUpdate());
				}
			}, myTeamData, PvInSessionEle);
			break;
		case "RuleButton":
			gameObject.SetActive(false);
			// The schedule window's result is ignored; the window always reappears and refreshes.
			OfficialPvScheduleWindow.Create(delegate(GameConstants.WindowResult res)
			{
				((Component)this).gameObject.SetActive(true);
				StartCoroutine(TeamInfoUpdate());
			}, PvInSessionEle, OfficialPvMenuManager.GetOfficialPvState(PvInSessionEle, true));
			break;
		case "RankingButton":
			gameObject.SetActive(false);
			OfficialPvRankingWindow.Create(delegate(bool res)
			{
				((Component)this).gameObject.SetActive(true);
				StartCoroutine(TeamInfoUpdate());
			}, PvInSessionEle, false, true, myTeamData.team_no);
			break;
		case "OnClickWatching":
			gameObject.SetActive(false);
			OfficialPvWatchingMenuWindow.Create(delegate(GameConstants.WindowResult res)
			{
				// REGIST destroys this window and forwards REGIST without deleting the manager.
				// Any other result re-shows the window without a team refresh.
				if (res == GameConstants.WindowResult.REGIST)
				{
					UnityEngine.Object.Destroy(gameObject);
					if (result != null)
					{
						result(GameConstants.WindowResult.REGIST);
					}
				}
				else
				{
					((Component)this).gameObject.SetActive(true);
				}
			}, PvInSessionEle, PvInSessionRule, myTeamData);
			break;
		case "CloseButton":
			// Close reports BACK only if a callback exists, but it always deletes the manager and
			// destroys the window.
			if (result != null)
			{
				result(GameConstants.WindowResult.BACK);
			}
			OfficialPvMenuManager.Delete();
			UnityEngine.Object.Destroy(gameObject);
			break;
		}
		yield return null;
	}

	/// <summary>
	/// With no overlay panel open, Back reports BACK, destroys the window and deletes the manager.
	/// With an overlay present, it reports BACK and destroys the window but keeps the manager. With
	/// no callback, Back does nothing.
	/// </summary>
	public override void OnBackKey()
	{
		if (!OverlayUiPanelControl.isExist)
		{
			if (result != null)
			{
				result(GameConstants.WindowResult.BACK);
				UnityEngine.Object.Destroy(((Component)this).gameObject);
				OfficialPvMenuManager.Delete();
			}
		}
		else if (result != null)
		{
			result(GameConstants.WindowResult.BACK);
			UnityEngine.Object.Destroy(((Component)this).gameObject);
		}
	}

	private void SetFocus()
	{
		// Builds vertical key or pad navigation over the button list and keeps the focus component
		// in m_FocusCom.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.VERTICAL, ((Component)this).gameObject);
	}

	/// <summary>
	/// Each label's parent is taken as its button. The order is matching, close, rule, ranking,
	/// watching, then team detail.
	/// </summary>
	public List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusObjs = new List<GameObject>();
		focusObjs.Add(MatchingButtonLabel.transform.parent.gameObject);
		focusObjs.Add(CloseButtonLabel.transform.parent.gameObject);
		focusObjs.Add(RuleButtonLabel.transform.parent.gameObject);
		focusObjs.Add(RankingButtonLabel.transform.parent.gameObject);
		focusObjs.Add(WatchingButtonObj);
		focusObjs.Add(TeamDetailButtonLabel.transform.parent.gameObject);
		return focusObjs;
	}
}
