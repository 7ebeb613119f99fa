/*
 * Shows a league battle's two team rosters, with each player's rank point and a result sprite for
 * each team. Create instantiates the window and calls Init to store the team ranks and room
 * detail. Awake sets the labels and empty bar lists, and the Start coroutine runs InfoUpdate
 * before building focus. InfoUpdate fetches the room's players, then each player's league status
 * one request at a time, keyed by character_no, and only then builds the bars and result sprites.
 * The back key or a matching child click destroys the window at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LeagueBattleInspectResultWindow : UiPanelControl
{
	[SerializeField]
	private UILabel m_titleLabel;

	[SerializeField]
	private UILabel m_exitButtonLabel;

	[SerializeField]
	private UILabel m_redTeamNameLabel;

	[SerializeField]
	private UIDraggablePanel m_redTeamDragPanel;

	[SerializeField]
	private UIGrid m_redTeamGrid;

	[SerializeField]
	private UISprite m_redTeamResultSprite;

	[SerializeField]
	private UILabel m_blueTeamNameLabel;

	[SerializeField]
	private UIDraggablePanel m_blueTeamDragPanel;

	[SerializeField]
	private UIGrid m_blueTeamGrid;

	[SerializeField]
	private UISprite m_blueTeamResultSprite;

	private List<GameObject> m_redTeamBarList;

	private List<GameObject> m_blueTeamBarList;

	private GameObject m_teamBarPrefab;

	/// <summary>
	/// Stored by Init; SetResultSprite reads team_type and rank from each entry.
	/// </summary>
	private PvController.TeamRank[] m_teamRanks;

	private PvpRoomDetailInfo m_myRoomDetailInfo;

	private PvpRoomPalyerInfo[] m_playerList;

	/// <summary>
	/// Rank point per character_no, filled by InfoUpdate and read when the bars are built.
	/// </summary>
	private CompactDictionary<int, int> m_rankPointList;

	private UIFocusableComponent m_FocusCom;

	/// <summary>
	/// Init runs right after GetComponent, so its fields are set before Start, which Unity calls on
	/// a later frame.
	/// </summary>
	public static LeagueBattleInspectResultWindow Create(PvController.TeamRank[] in_teamRanks, PvpRoomDetailInfo in_myRoomDetailInfo)
	{
		GameObject windowObject = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.gwn<string>(3941144445u));
		LeagueBattleInspectResultWindow window = windowObject.GetComponent<LeagueBattleInspectResultWindow>();
		window.Init(in_teamRanks, in_myRoomDetailInfo);
		return window;
	}

	private void Init(PvController.TeamRank[] in_teamRanks, PvpRoomDetailInfo in_myRoomDetailInfo)
	{
		m_teamRanks = in_teamRanks;
		m_myRoomDetailInfo = in_myRoomDetailInfo;
	}

	protected override void Awake()
	{
		base.Awake();
		m_redTeamBarList = new List<GameObject>();
		m_blueTeamBarList = new List<GameObject>();
		m_teamBarPrefab = (GameObject)Resources.Load(Module.gwp<string>(753410602u));
		m_rankPointList = new CompactDictionary<int, int>();
		m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_1086);
		m_exitButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_1093);
		m_redTeamNameLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_1096);
		m_blueTeamNameLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_1097);
		// The result sprites stay hidden until SetResultSprite gives them a sprite name.
		m_redTeamResultSprite.enabled = false;
		m_blueTeamResultSprite.enabled = false;
		GameObject gameObject = m_exitButtonLabel.transform.parent.gameObject;
		// Links the exit button's parent to this panel; the same object is the last entry in the
		// focus list.
		gameObject.AddComponent<UiComponentControl>().panelControll = this;
	}

	private IEnumerator Start()
	{
		// Focus is set only after the bars exist, because GetFocusObjList collects them.
		yield return InfoUpdate();
		SetFocus();
	}

	private IEnumerator InfoUpdate()
	{
		CommonUtilBase.CreateConnectDialog();
		// The yield waits for the player fetch, whose callback stores the array that the loop
		// below reads.
		yield return CommonApi.PvpGetRoomPlayerDetailStart(delegate(PvpRoomPalyerInfo[] infos)
		{
			m_playerList = infos;
		});
		PvpRoomPalyerInfo[] playerList = m_playerList;
		for (int i = 0; i < playerList.Length; i++)
		{
			PvpRoomPalyerInfo info = playerList[i];
			// Requests run one after another; if a character_no appears twice, only the first rank
			// point is kept.
			yield return CommonApi.LeagueStatusGetStart(delegate(LeagueStatusGetResponse res)
			{
				if (!GenericDictionaryExtention.ContainsKey(m_rankPointList, info.character_no))
				{
					GenericDictionaryExtention.Add(m_rankPointList, info.character_no, res.rank_point);
				}
			}, info.character_no);
		}
		yield return TeamResultCreateExec();
		SetResultSprite(m_redTeamResultSprite, 1);
		SetResultSprite(m_blueTeamResultSprite, 2);
	}

	private void SetResultSprite(UISprite resultSprite, int team_type)
	{
		// team_type is 1 for the red sprite and 2 for the blue one; if no rank entry has that
		// team, the sprite stays hidden.
		int ownIndex = Array.FindIndex(m_teamRanks, (PvController.TeamRank _info) => (int)_info.teamInfo.team_type == team_type);
		if (ownIndex < 0)
		{
			return;
		}
		// Rank 1 picks one sprite when no other team also holds rank 1, and another when, for
		// example, both teams are rank 1; any other rank uses a third.
		if (m_teamRanks[ownIndex].rank == 1)
		{
			int otherIndex = Array.FindIndex(m_teamRanks, (PvController.TeamRank _info) => (int)_info.teamInfo.team_type != team_type && _info.rank == 1);
			if (otherIndex < 0)
			{
				resultSprite.spriteName = Module.gwl<string>(608314206u);
			}
			else
			{
				resultSprite.spriteName = Module.gwo<string>(2991248966u);
			}
		}
		else
		{
			resultSprite.spriteName = Module.gwl<string>(370696102u);
		}
		resultSprite.enabled = true;
	}

	private IEnumerator TeamResultCreateExec()
	{
		CommonUtilBase.CreateConnectDialog();
		// Old bars are destroyed first so that a rebuild doesn't add duplicate rows.
		DeleteBar();
		PvpRoomPalyerInfo[] playerList = m_playerList;
		for (int i = 0; i < playerList.Length; i++)
		{
			PvpRoomPalyerInfo info = playerList[i];
			UIGrid grid = null;
			UIDraggablePanel dragPanel = null;
			List<GameObject> barList = null;
			// Any team_type other than RED goes into the blue column.
			if (info.team_type == GameConstants.TeamType.RED)
			{
				grid = m_redTeamGrid;
				dragPanel = m_redTeamDragPanel;
				barList = m_redTeamBarList;
			}
			else
			{
				grid = m_blueTeamGrid;
				dragPanel = m_blueTeamDragPanel;
				barList = m_blueTeamBarList;
			}
			int rankPoint = 0;
			GenericDictionaryExtention.TryGetValue(m_rankPointList, info.character_no, out rankPoint);
			GameObject bar = ChatWindowExec.CreatePreUI(m_teamBarPrefab, grid.transform);
			if (bar != null)
			{
				PvResultPlayerBar playerBar = bar.GetComponent<PvResultPlayerBar>();
				UIDragPanelContents dragContents = bar.gameObject.AddComponent<UIDragPanelContents>();
				// Each bar gets the room rule and the fetched rank point, and is made draggable
				// within its own team's panel.
				playerBar.SetLeagueTeamInfoForInspector(info, m_myRoomDetailInfo.rule, rankPoint);
				dragContents.draggablePanel = dragPanel;
				barList.Add(bar);
			}
		}
		// Both grids are laid out once, after all bars are added.
		m_redTeamGrid.Reposition();
		m_blueTeamGrid.Reposition();
		CommonUtilBase.DeleteConnectDialog();
		yield break;
	}

	private void DeleteBar()
	{
		if (m_redTeamBarList != null)
		{
			for (int i = 0; i < m_redTeamBarList.Count; i++)
			{
				// DestroyImmediate removes each bar during this call, before the list is cleared.
				DestroyImmediate(m_redTeamBarList[i]);
			}
			m_redTeamBarList.Clear();
		}
		if (m_blueTeamBarList != null)
		{
			for (int i = 0; i < m_blueTeamBarList.Count; i++)
			{
				DestroyImmediate(m_blueTeamBarList[i]);
			}
			m_blueTeamBarList.Clear();
		}
	}

	public override void OnChildClick(GameObject component)
	{
		string text = component.name;
		// Only a child whose name matches this stored string closes the window.
		if (text != null && text == Module.gwn<string>(983443524u))
		{
			DestroyImmediate(gameObject);
		}
	}

	public override void OnBackKey()
	{
		DestroyImmediate(gameObject);
	}

	private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.HORIZONTAL, gameObject);
	}

	/// <summary>
	/// The order is red bars, then blue bars, then the exit button; SetFocus moves through it
	/// horizontally.
	/// </summary>
	public List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusObjList = new List<GameObject>();
		foreach (GameObject redBar in m_redTeamBarList)
		{
			focusObjList.Add(redBar);
		}
		foreach (GameObject blueBar in m_blueTeamBarList)
		{
			focusObjList.Add(blueBar);
		}
		focusObjList.Add(m_exitButtonLabel.transform.parent.gameObject);
		return focusObjList;
	}
}
