/*
 * Shows a league battle's result screen: one player's point breakdown, rank and rank change, a
 * result badge, and a scrollable list of team or player bars. Create instantiates the panel and
 * stores the team ranks and room info. Start then runs InfoUpdate, which waits on three or four
 * server calls, fills the summary labels and picks one of three bar builders by the room's rule.
 * Focus is set only after the bars exist, so they join the focus list ahead of the exit button.
 * Pressing exit or back destroys the whole panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LeagueBattleResultDetail : UiPanelControl
{
	[SerializeField]
	private UILabel m_leftTitleLabel;
	[SerializeField]
	private UILabel m_resultTitleLabel;
	[SerializeField]
	private UILabel m_resultValueLabel;
	[SerializeField]
	private UILabel m_totalTitleLabel;
	[SerializeField]
	private UILabel m_totalValueLabel;
	[SerializeField]
	private UILabel m_rankTitleLabel;
	[SerializeField]
	private UILabel m_rankUpDownLabel;
	[SerializeField]
	private UILabel m_exitButtonLabel;
	[SerializeField]
	private UISprite m_rankSprite;
	[SerializeField]
	private UILabel m_rightTitleLabel;
	[SerializeField]
	private UILabel m_playerNameLabel;
	[SerializeField]
	private UILabel m_playerScoreLabel;
	[SerializeField]
	private UIDraggablePanel m_DPanel;
	[SerializeField]
	private UIGrid m_Grid;
	[SerializeField]
	private UISprite m_resultSprite;
	/// <summary>
	/// Bars this panel created; DeleteBar empties it and GetFocusObjList reads it, so Awake creates
	/// it before either can run.
	/// </summary>
	private List<GameObject> barList = null;
	private GameObject freeBarPrefab;
	private GameObject teamBarPrefab;
	private PvController.TeamRank[] teamRanks;
	private PvpRoomDetailInfo myRoomDetailInfo;
	/// <summary>
	/// Null when no entry in the room's player list matches the local field player; every
	/// per-player label and badge is skipped in that case.
	/// </summary>
	private PvpRoomPalyerInfo? myInfo;
	private PvpRoomPalyerInfo[] playerList;
	/// <summary>
	/// Starts at 0 before the status calls so a failed response leaves 0 on screen; for rule 3 it
	/// is replaced by the monthly point value.
	/// </summary>
	private int m_rank_point;
	private int m_rank;
	private UIFocusableComponent m_FocusCom;

	public LeagueBattleResultDetail()
	{
	}

	public static LeagueBattleResultDetail Create(PvController.TeamRank[] in_teamRanks, PvpRoomDetailInfo in_myRoomDetailInfo)
	{
		// Unity runs Awake while CreateUi instantiates the object and runs Start later, so Init's
		// fields are set before InfoUpdate reads them.
		LeagueBattleResultDetail window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "LeagueBattleResultDetail").GetComponent<LeagueBattleResultDetail>();
		window.Init(in_teamRanks, in_myRoomDetailInfo);
		return window;
	}

	private void Init(PvController.TeamRank[] in_teamRanks, PvpRoomDetailInfo in_myRoomDetailInfo)
	{
		this.teamRanks = in_teamRanks;
		this.myRoomDetailInfo = in_myRoomDetailInfo;
	}

	protected override void Awake()
	{
		base.Awake();
		this.m_leftTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)1086);
		this.m_resultTitleLabel.text = string.Empty;
		this.m_resultValueLabel.text = string.Empty;
		this.m_totalTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)4977);
		this.m_totalValueLabel.text = string.Empty;
		this.m_rankTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)4962);
		this.m_rankUpDownLabel.text = string.Empty;
		this.m_exitButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)1093);
		this.m_rightTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)1095);
		this.m_playerNameLabel.text = string.Empty;
		// Attaches a UiComponentControl to the exit button's parent with this panel as owner;
		// OnChildClick then matches that object by the name "ExitButton".
		this.m_exitButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		this.m_resultSprite.enabled = false;
		this.barList = new List<GameObject>();
		this.freeBarPrefab = Resources.Load("UI/Parts/LeagueBattleResultBar") as GameObject;
		this.teamBarPrefab = Resources.Load("UI/Parts/LeagueBattleTeamResultBar") as GameObject;
		this.m_playerScoreLabel.text = string.Empty;
	}

	private IEnumerator Start()
	{
		// Waits for InfoUpdate, including bar creation, so SetFocus sees the finished bar list.
		yield return this.InfoUpdate();
		this.SetFocus();
	}

	private IEnumerator InfoUpdate()
	{
		CommonUtilBase.CreateConnectDialog();
		yield return CommonApi.PvpGetRoomPlayerDetailStart(delegate (PvpRoomPalyerInfo[] infos)
		{
			this.playerList = infos;
			// Matches on character_no against the field player's playerNo; if several entries
			// match, the last one wins.
			foreach (PvpRoomPalyerInfo _info in infos)
			{
				if (_info.character_no == PlayerController.inst.fieldPlayer.playerNo)
				{
					this.myInfo = new PvpRoomPalyerInfo?(_info);
				}
			}
		});
		this.m_rank_point = 0;
		this.m_rank = 0;
		yield return CommonApi.LeagueStatusGetStart(new Action<LeagueStatusGetResponse>((LeagueStatusGetResponse res) => {
			this.m_rank_point = res.rank_point;
			this.m_rank = res.rank;
		}));
		// Rule 3 makes a further call whose month_point overwrites the rank_point taken from the
		// league status.
		if (this.myRoomDetailInfo.rule == (FieldVsRule)3)
		{
			yield return CommonApi.LeagueGvStatusGetStart(new Action<LeagueGvStatusGetResponse>((LeagueGvStatusGetResponse res) => {
				this.m_rank_point = res.month_point;
			}));
		}
		// Format string applied to every value line below and to the total.
		string outStr = (this.myRoomDetailInfo.rule != (FieldVsRule)3) ? StringTable.GetStringTable((StringTable.TableData)4931) : StringTable.GetStringTable((StringTable.TableData)4924);
		// The title and value labels are built as parallel columns: each entry appends one line to
		// both, followed by a newline on both, so row N of one lines up with row N of the other.
		if (this.myInfo.HasValue)
		{
			this.m_resultTitleLabel.text = string.Empty;
			this.m_resultValueLabel.text = string.Empty;
			if (this.myRoomDetailInfo.rule != (FieldVsRule)3)
			{
				this.m_resultTitleLabel.text += StringTable.GetStringTable((StringTable.TableData)4975);
			}
			else
			{
				this.m_resultTitleLabel.text += StringTable.GetStringTable((StringTable.TableData)4972);
			}
			// The format "+#;-#;±0" prints 12 as "+12", -5 as "-5" and 0 as "±0", with no decimal
			// places.
			this.m_resultValueLabel.text += string.Format(outStr, this.myInfo.Value.leagueExtention.getBaseLP.ToString("+#;-#;±0"));
			this.m_resultTitleLabel.text += "\n";
			this.m_resultValueLabel.text += "\n";
			// This float line only shows when the value is above 1, and the format prints it as a
			// whole number with a sign.
			if (this.myInfo.Value.leagueExtention.personNumBonus > 1f)
			{
				if (this.myRoomDetailInfo.rule != (FieldVsRule)3)
				{
					this.m_resultTitleLabel.text += StringTable.GetStringTable((StringTable.TableData)4964);
					this.m_resultTitleLabel.text += StringTable.GetStringTable((StringTable.TableData)4976);
				}
				else
				{
					this.m_resultTitleLabel.text += StringTable.GetStringTable((StringTable.TableData)4971);
				}
				this.m_resultValueLabel.text += string.Format(outStr, this.myInfo.Value.leagueExtention.personNumBonus.ToString("+#;-#;±0"));
				this.m_resultTitleLabel.text += "\n";
				this.m_resultValueLabel.text += "\n";
			}
			if (this.myInfo.Value.leagueExtention.chanceBonus > 1f)
			{
				this.m_resultTitleLabel.text += StringTable.GetStringTable((StringTable.TableData)4965);
				this.m_resultValueLabel.text += string.Format(outStr, this.myInfo.Value.leagueExtention.chanceBonus.ToString("+#;-#;±0"));
				this.m_resultTitleLabel.text += "\n";
				this.m_resultValueLabel.text += "\n";
			}
			if (this.myInfo.Value.leagueExtention.rankBonusLP > 0)
			{
				this.m_resultTitleLabel.text += StringTable.GetStringTable((StringTable.TableData)4974);
				this.m_resultValueLabel.text += string.Format(outStr, this.myInfo.Value.leagueExtention.rankBonusLP.ToString("+#;-#;±0"));
				this.m_resultTitleLabel.text += "\n";
				this.m_resultValueLabel.text += "\n";
			}
			if (this.myInfo.Value.leagueExtention.diffRankBonusLP > 0)
			{
				this.m_resultTitleLabel.text += StringTable.GetStringTable((StringTable.TableData)4967);
				this.m_resultValueLabel.text += string.Format(outStr, this.myInfo.Value.leagueExtention.diffRankBonusLP.ToString("+#;-#;±0"));
				this.m_resultTitleLabel.text += "\n";
				this.m_resultValueLabel.text += "\n";
			}
			// The total row gets no trailing newline, so it is the last line of both columns.
			this.m_resultTitleLabel.text += StringTable.GetStringTable((StringTable.TableData)4966);
			this.m_resultValueLabel.text += string.Format(outStr, this.myInfo.Value.leagueExtention.getTotalLP.ToString("+#;-#;±0"));
			if (this.myRoomDetailInfo.rule == (FieldVsRule)3)
			{
				this.m_totalTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)4973);
			}
			else
			{
				this.m_totalTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)4977);
			}
			this.m_totalValueLabel.text = string.Format(outStr, this.m_rank_point);
			this.m_rankUpDownLabel.text = string.Empty;
			if (this.myInfo.Value.leagueExtention.rankUp)
			{
				this.m_rankUpDownLabel.text = "↑" + StringTable.GetStringTable((StringTable.TableData)4969);
			}
			else if (this.myInfo.Value.leagueExtention.rankDown)
			{
				this.m_rankUpDownLabel.text = "↓" + StringTable.GetStringTable((StringTable.TableData)4970);
			}
			LeagueUtil.SetRankSprite(this.m_rankSprite, this.m_rank);
			// Rule 15 and rule 3 never show the result badge. For other rules, it only shows when
			// the local team is found in teamRanks.
			if (this.myRoomDetailInfo.rule != (FieldVsRule)15 && this.myRoomDetailInfo.rule != (FieldVsRule)3)
			{
				int index2 = Array.FindIndex<PvController.TeamRank>(this.teamRanks, (PvController.TeamRank _info) => _info.teamInfo.team_type == this.myInfo.Value.team_type);
				if (index2 >= 0)
				{
					// If team ranks are [1, 1, 3] and the local team holds one of the 1s, the
					// second search finds the other rank-1 team and chooses
					// "txt_resultMessage_bad". A lone rank 1 gives "txt_result_win". Any other
					// rank gives "txt_result_win2".
					if (this.teamRanks[index2].rank == 1)
					{
						int index = Array.FindIndex<PvController.TeamRank>(this.teamRanks, (PvController.TeamRank _info) => _info.teamInfo.team_type != this.myInfo.Value.team_type && _info.rank == 1);
						if (index >= 0)
						{
							this.m_resultSprite.spriteName = "txt_resultMessage_bad";
						}
						else
						{
							this.m_resultSprite.spriteName = "txt_result_win";
						}
					}
					else
					{
						this.m_resultSprite.spriteName = "txt_result_win2";
					}
					this.m_resultSprite.enabled = true;
				}
			}
		}
		else
		{
			// Without local player info the name, score and badge are hidden, but the rank sprite
			// still uses m_rank.
			this.m_playerNameLabel.enabled = false;
			this.m_playerScoreLabel.enabled = false;
			this.m_resultSprite.enabled = false;
			LeagueUtil.SetRankSprite(this.m_rankSprite, this.m_rank);
		}
		// Rule 15 uses the free-for-all builder and rule 4 the team builder; every other rule,
		// rule 3 included, uses GvResultCreateExec.
		if (this.myRoomDetailInfo.rule == (FieldVsRule)15)
		{
			yield return this.FreeResultCreateExec();
		}
		else if (this.myRoomDetailInfo.rule == (FieldVsRule)4)
		{
			yield return this.TeamResultCreateExec();
		}
		else
		{
			yield return this.GvResultCreateExec();
		}
	}

	/// <summary>
	/// Builds one bar per entry in teamRanks, in array order, and highlights the local team's bar.
	/// A bar is named after the first listed player of that team. If the team has no listed
	/// players, the loop waits for a team-name request before moving on. The name and "pt" score
	/// labels are filled after all bars exist.
	/// </summary>
	private IEnumerator FreeResultCreateExec()
	{
		CommonUtilBase.CreateConnectDialog();
		this.DeleteBar();
		int i = 0;
		while (i < this.teamRanks.Length)
		{
			GameObject nextBarObj = ChatWindowExec.CreatePreUI(this.freeBarPrefab, this.m_Grid.transform);
			if (nextBarObj != null)
			{
				GvgResultBar resultBar = nextBarObj.GetComponent<GvgResultBar>();
				PvController.TeamRank rank = this.teamRanks[i];
				UIDragPanelContents dragContents = nextBarObj.gameObject.AddComponent<UIDragPanelContents>();
				resultBar.SetBtlRoyalInfo(rank.teamInfo, rank.rank);
				if (this.myInfo.HasValue && rank.teamInfo.team_type == this.myInfo.Value.team_type)
				{
					resultBar.SetSelectColor();
				}
				int index = Array.FindIndex<PvpRoomPalyerInfo>(this.playerList, (PvpRoomPalyerInfo _info) => _info.team_type == rank.teamInfo.team_type);
				if (index >= 0)
				{
					resultBar.SetName(this.playerList[index].name);
				}
				else
				{
					string team_name = null;
					// The yield sits inside the loop, so bars are built one after another and each
					// waits for its own name response.
					yield return CommonApi.GetRoomTeamNameStart(delegate (string tname)
					{
						team_name = tname;
						resultBar.SetName(team_name);
					}, rank.teamInfo.team_type);
				}
				resultBar.SetPvBtlRoyalWindow();
				this.barList.Add(nextBarObj);
				// Re-laying out the grid after each add keeps bars in place even while later bars
				// are still waiting on name requests.
				this.m_Grid.Reposition();
				dragContents.draggablePanel = this.m_DPanel;
			}
			i++;
		}
		CommonUtilBase.DeleteConnectDialog();
		if (this.myInfo.HasValue)
		{
			this.m_playerNameLabel.text = this.myInfo.Value.name;
			this.m_playerScoreLabel.text = this.myInfo.Value.score + "pt";
		}
	}

	/// <summary>
	/// Lists every player on the local field player's team. The name label shows one of two
	/// strings, picked by whether the team type is 1. The score label shows that team's kill count.
	/// This runs without yielding, so the whole list is built in one frame.
	/// </summary>
	private IEnumerator TeamResultCreateExec()
	{
		CommonUtilBase.CreateConnectDialog();
		this.DeleteBar();
		if (PlayerController.inst.fieldPlayer.teamType == (GameConstants.TeamType)1)
		{
			this.m_playerNameLabel.text = StringTable.GetStringTable((StringTable.TableData)1096);
		}
		else
		{
			this.m_playerNameLabel.text = StringTable.GetStringTable((StringTable.TableData)1097);
		}
		PvpRoomTeamInfo[] teamInfo = this.myRoomDetailInfo.teamInfoS;
		int i = 0;
		while (i < teamInfo.Length)
		{
			PvpRoomTeamInfo _info = teamInfo[i];
			// Bars and the score label only come from the entry in teamInfoS whose team_type
			// matches; with no match the list stays empty and the score label stays blank from
			// Awake.
			if (_info.team_type == PlayerController.inst.fieldPlayer.teamType)
			{
				this.m_playerScoreLabel.text = _info.all_kill_count.ToString() + StringTable.GetStringTable((StringTable.TableData)1098);
				PvpRoomPalyerInfo[] infos = this.playerList;
				int j = 0;
				while (j < infos.Length)
				{
					PvpRoomPalyerInfo info = infos[j];
					if (info.team_type == PlayerController.inst.fieldPlayer.teamType)
					{
						GameObject nextObj = ChatWindowExec.CreatePreUI(this.teamBarPrefab, this.m_Grid.transform);
						if (nextObj != null)
						{
							PvResultPlayerBar nextRoot = nextObj.GetComponent<PvResultPlayerBar>();
							UIDragPanelContents dragContents = nextObj.gameObject.AddComponent<UIDragPanelContents>();
							dragContents.draggablePanel = this.m_DPanel;
							nextRoot.SetLeagueTeamInfo(info, this.myRoomDetailInfo.rule);
							this.barList.Add(nextObj);
							this.m_Grid.Reposition();
						}
					}
					j++;
				}
			}
			i++;
		}
		CommonUtilBase.DeleteConnectDialog();
		yield break;
	}

	/// <summary>
	/// Follows the same loop as FreeResultCreateExec, but fills bars through SetInfo and skips
	/// SetPvBtlRoyalWindow. The score label shows kills and deaths as "kills / deaths" and is
	/// filled before the bars.
	/// </summary>
	private IEnumerator GvResultCreateExec()
	{
		CommonUtilBase.CreateConnectDialog();
		if (this.myInfo.HasValue)
		{
			this.m_playerNameLabel.text = this.myInfo.Value.name;
			this.m_playerScoreLabel.text = this.myInfo.Value.all_kill_count + " / " + this.myInfo.Value.all_dead_count;
		}
		this.DeleteBar();
		int i = 0;
		while (i < this.teamRanks.Length)
		{
			GameObject nextBarObj = ChatWindowExec.CreatePreUI(this.freeBarPrefab, this.m_Grid.transform);
			if (nextBarObj != null)
			{
				GvgResultBar resultBar = nextBarObj.GetComponent<GvgResultBar>();
				PvController.TeamRank rank = this.teamRanks[i];
				UIDragPanelContents dragContents = nextBarObj.gameObject.AddComponent<UIDragPanelContents>();
				resultBar.SetInfo(rank.teamInfo, rank.rank);
				if (this.myInfo.HasValue && rank.teamInfo.team_type == this.myInfo.Value.team_type)
				{
					resultBar.SetSelectColor();
				}
				int index = Array.FindIndex<PvpRoomPalyerInfo>(this.playerList, (PvpRoomPalyerInfo _info) => _info.team_type == rank.teamInfo.team_type);
				if (index >= 0)
				{
					resultBar.SetName(this.playerList[index].name);
				}
				else
				{
					string team_name = null;
					yield return CommonApi.GetRoomTeamNameStart(delegate (string tname)
					{
						team_name = tname;
						resultBar.SetName(team_name);
					}, rank.teamInfo.team_type);
				}
				this.barList.Add(nextBarObj);
				this.m_Grid.Reposition();
				dragContents.draggablePanel = this.m_DPanel;
			}
			i++;
		}
		CommonUtilBase.DeleteConnectDialog();
	}

	/// <summary>
	/// DestroyImmediate removes the objects at once rather than at frame end, so the grid does not
	/// lay out stale bars alongside new ones.
	/// </summary>
	private void DeleteBar()
	{
		if (this.barList != null)
		{
			for (int i = 0; i < this.barList.Count; i++)
			{
				UnityEngine.Object.DestroyImmediate(this.barList[i]);
			}
			this.barList.Clear();
		}
	}

	public override void OnChildClick(GameObject component)
	{
		string clickedName;
		// Only the exit button closes the panel; clicks on any other child are ignored.
		if ((clickedName = component.name) != null && clickedName == "ExitButton")
		{
			UnityEngine.Object.DestroyImmediate(base.gameObject);
		}
	}

	/// <summary>
	/// The back key closes the panel the same way the exit button does.
	/// </summary>
	public override void OnBackKey()
	{
		UnityEngine.Object.DestroyImmediate(base.gameObject);
	}

	private void SetFocus()
	{
		// Builds focus from the bars plus the exit button in AUTO mode, with this panel's object
		// passed as owner.
		this.m_FocusCom = UIFocusableComponent.CreateAndSetFocus(this.GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.AUTO, base.gameObject);
	}

	/// <summary>
	/// Returns bars in the order they were added to the grid, with the exit button's parent object
	/// last. The exit button is therefore still focusable when no bars were created.
	/// </summary>
	public List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusObjList = new List<GameObject>();
		using (List<GameObject>.Enumerator enumerator = this.barList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				GameObject bar = enumerator.Current;
				focusObjList.Add(bar);
			}
		}
		focusObjList.Add(this.m_exitButtonLabel.transform.parent.gameObject);
		return focusObjList;
	}
}
