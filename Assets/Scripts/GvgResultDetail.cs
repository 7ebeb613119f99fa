/*
 * Shows the guild ranking from a finished guild battle as a paged list of result bars, with the
 * local player's name, level and kill/death counts above it. A factory method creates the panel
 * from one of two prefabs and stores the rank array. Start loads the matching bar prefab and then
 * runs InfoUpdate, which fetches the room players, picks out the local player, works out the page
 * count and builds the first page. Each page rebuild destroys the old bars and creates up to five
 * new ones, each filling in its guild name asynchronously through a per-guild name cache. The
 * arrow buttons and the page input move between pages.
 */
using System.Collections.Generic;
using UnityEngine;

public class GvgResultDetail : UiPanelControl
{
	[SerializeField]
	private UILabel TitleLabel;

	[SerializeField]
	private UILabel ExitButtonLabel;

	[SerializeField]
	private UILabel PlayerNameLabel;

	[SerializeField]
	private UILabel PlayerLevelLabel;

	[SerializeField]
	private UILabel PlayerScoreLabel;

	[SerializeField]
	private UILabel PlayerLevelTextLabel;

	[SerializeField]
	private UILabel PlayerRankingPointLabel;

	[SerializeField]
	private InputCheck PageInput;

	[SerializeField]
	private UILabel PageLabel;

	[SerializeField]
	private GameObject LeftPageObj;

	[SerializeField]
	private GameObject RightPageObj;

	[SerializeField]
	private UIGrid m_Grid;

	private readonly Vector3 DEFAULT_PANEL_POS = new Vector3(-15f, 55f, -1f);

	private readonly Vector4 DEFAULT_PANEL_CLIPRANGE = new Vector4(0f, 0f, 500f, 300f);

	private readonly int BAR_SIZE = 60;

	private readonly int DispBarMax = 5;

	private List<GameObject> barList;

	private GameObject barPrefab;

	private readonly int MAX_BAR_COUNT = 5;

	private int pageMax = 1;

	private int numPage = 1;

	/// <summary>
	/// Caches guild names by guild number across page changes, so a guild seen on an earlier page
	/// is not requested again.
	/// </summary>
	private CompactDictionary<int, string> guildNamesDic;

	private PvController.TeamRank[] teamRanks;

	/// <summary>
	/// Stays null when no room player matches the local player number; the player labels are then
	/// left unset and no bar is highlighted.
	/// </summary>
	private PvpRoomPalyerInfo? myInfo;

	private bool m_rankingGvGMode;

	public static GvgResultDetail Create(PvController.TeamRank[] in_teamRanks)
	{
		GvgResultDetail gvgResultDetail = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, GameConstants.UI_ROOT_SUB_PATH + "GvgResult/GvgResultDetail").GetComponent<GvgResultDetail>();
		gvgResultDetail.Init(in_teamRanks);
		return gvgResultDetail;
	}

	/// <summary>
	/// The mode flag is set after instantiation, but Unity runs Start later, so Start still sees it
	/// when it chooses the bar prefab.
	/// </summary>
	public static GvgResultDetail CreateRankingGvG(PvController.TeamRank[] in_teamRanks)
	{
		GvgResultDetail gvgResultDetail = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, GameConstants.UI_ROOT_SUB_PATH + "GvgResult/GvgResultDetail_RankingGvG").GetComponent<GvgResultDetail>();
		gvgResultDetail.Init(in_teamRanks);
		gvgResultDetail.m_rankingGvGMode = true;
		return gvgResultDetail;
	}

	private void Init(PvController.TeamRank[] in_teamRanks)
	{
		teamRanks = in_teamRanks;
	}

	protected override void Awake()
	{
		base.Awake();
		barList = new List<GameObject>();
		guildNamesDic = new CompactDictionary<int, string>();
		TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.GVG_RESULT_GUILD_RANK_TITLE);
		ExitButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.GVG_RESULT_CLOSE_BUTTON);
	}

	private System.Collections.IEnumerator Start()
	{
		if (m_rankingGvGMode)
		{
			barPrefab = Resources.Load(GameConstants.BattleRoomRoot + "GvgResultBar_RankingGvG") as GameObject;
		}
		else
		{
			barPrefab = Resources.Load(GameConstants.BattleRoomRoot + "GvgResultBar") as GameObject;
		}
		yield return InfoUpdate();
	}

	private System.Collections.IEnumerator InfoUpdate()
	{
		CommonUtilBase.CreateConnectDialog();
		PlayerNameLabel.enabled = false;
		PlayerLevelLabel.enabled = false;
		if (PlayerRankingPointLabel != null)
		{
			PlayerRankingPointLabel.enabled = false;
		}
		PlayerScoreLabel.enabled = false;
		PlayerLevelTextLabel.enabled = false;
		// Scans the returned players for the entry whose character number equals the local field
		// player's number, keeping the first match.
		yield return CommonApi.PvpGetRoomPlayerDetailStart(delegate(PvpRoomPalyerInfo[] infos)
		{
			foreach (PvpRoomPalyerInfo pvpRoomPalyerInfo in infos)
			{
				if (pvpRoomPalyerInfo.character_no == PlayerController.inst.fieldPlayer.playerNo)
				{
					myInfo = pvpRoomPalyerInfo;
					break;
				}
			}
		});
		CommonUtilBase.DeleteConnectDialog();
		if (myInfo.HasValue)
		{
			PlayerNameLabel.text = myInfo.Value.name;
			PlayerLevelLabel.text = myInfo.Value.base_lv.ToString();
			PlayerScoreLabel.text = myInfo.Value.all_kill_count + " / " + myInfo.Value.all_dead_count;
			if (m_rankingGvGMode && PlayerRankingPointLabel != null)
			{
				PlayerRankingPointLabel.text = myInfo.Value.rankingScore.ToString() + "Pt";
			}
		}
		// Rounds the page count up. For example, 12 ranks give 12 / 5 = 2 with remainder 2, so
		// pageMax is 3. An empty rank array gives 0, and then no page is built.
		pageMax = teamRanks.Length / MAX_BAR_COUNT;
		if (teamRanks.Length % MAX_BAR_COUNT > 0)
		{
			pageMax++;
		}
		if (pageMax != 0)
		{
			LabelUpdate();
			yield return CreateExec();
		}
	}

	private System.Collections.IEnumerator CreateExec()
	{
		int count = 0;
		CommonUtilBase.CreateConnectDialog();
		DeleteBar();
		// For page 3 of 12 ranks, firstIndex is 10 and barCount is 12 - 10 = 2. On earlier pages
		// it is capped at 5.
		int firstIndex = (numPage - 1) * MAX_BAR_COUNT;
		int barCount = teamRanks.Length - firstIndex;
		if (barCount > MAX_BAR_COUNT)
		{
			barCount = MAX_BAR_COUNT;
		}
		for (int i = firstIndex; i < firstIndex + barCount; i++)
		{
			GameObject barObject = ChatWindowExec.CreatePreUI(barPrefab, m_Grid.transform);
			if (barObject == null)
			{
				continue;
			}
			GvgResultBar gvgResultBar = barObject.GetComponent<GvgResultBar>();
			gvgResultBar.SetInfo(teamRanks[i].teamInfo, teamRanks[i].rank);
			// In normal mode the local player's own team bar is highlighted. Ranking mode fills in
			// the ranking details instead.
			if (!m_rankingGvGMode)
			{
				if (myInfo.HasValue && teamRanks[i].teamInfo.team_type == myInfo.Value.team_type)
				{
					gvgResultBar.SetSelectColor();
				}
			}
			else
			{
				gvgResultBar.SetRankingGvGInfo(teamRanks[i].teamInfo, teamRanks[i].rank);
			}
			PvpRoomTeamInfo info = teamRanks[i].teamInfo;
			// Each bar's name lookup bumps count when it finishes. This can happen at once, for a
			// cached or non-positive guild number, or some frames later after a server reply.
			GuildNameSet(delegate
			{
				count++;
			}, info, gvgResultBar);
			barList.Add(barObject);
		}
		// Waits until every created bar has reported its guild name before laying out the grid and
		// closing the connect dialog. Bars whose creation returned null are not counted on either
		// side.
		while (barList.Count > count)
		{
			yield return null;
		}
		m_Grid.Reposition();
		CommonUtilBase.DeleteConnectDialog();
	}

	private void DeleteBar()
	{
		if (barList != null)
		{
			for (int i = 0; i < barList.Count; i++)
			{
				Object.DestroyImmediate(barList[i]);
			}
			barList.Clear();
		}
	}

	public Coroutine GuildNameSet(System.Action<bool> res, PvpRoomTeamInfo info, GvgResultBar bar)
	{
		return StartCoroutine(guildNameSet(res, info, bar));
	}

	private System.Collections.IEnumerator guildNameSet(System.Action<bool> res, PvpRoomTeamInfo info, GvgResultBar bar)
	{
		// A guild number of zero or less sets no name but still reports completion, so
		// CreateExec's wait loop can end.
		if (info.guild_no > 0)
		{
			if (guildNamesDic.ContainsKey(info.guild_no))
			{
				string guildName = guildNamesDic[info.guild_no];
				bar.SetName(guildName);
				res(true);
				yield break;
			}
			NetManager.inst.SendPacket(new GuildInfoGetRequest(info.guild_no, false, false, false), true);
			PacketRecieveHandler t = null;
			GuildInfoGetRespons g_res = null;
			// Only a guild info response for this exact guild number is accepted, so several
			// lookups running at once each pick out their own reply.
			t = delegate(PacketType packetType, ResponsePacket packet)
			{
				if (packet is GuildInfoGetRespons && ((GuildInfoGetRespons)packet).info.guild_no == info.guild_no)
				{
					g_res = (GuildInfoGetRespons)packet;
				}
			};
			NetManager.inst.packetRecieveEvent += t;
			while (g_res == null)
			{
				yield return null;
			}
			// The handler is removed only once a matching reply has arrived. Until then this
			// coroutine keeps yielding every frame.
			NetManager.inst.packetRecieveEvent -= t;
			guildNamesDic.Add(info.guild_no, g_res.info.name);
			bar.SetName(g_res.info.name);
		}
		res(true);
	}

	private void PageUpdate(int in_page)
	{
		int page;
		// Clamps the requested page into 1..pageMax. For example, with pageMax 3, a request for 0
		// becomes 1 and a request for 4 becomes 3. With one page or none, the page is forced to 1.
		if (pageMax <= 1)
		{
			page = 1;
		}
		else
		{
			page = in_page;
			if (page < 1)
			{
				page = 1;
			}
			else if (page > pageMax)
			{
				page = pageMax;
			}
		}
		numPage = page;
		LabelUpdate();
		StartCoroutine(CreateExec());
	}

	private void LabelUpdate()
	{
		PageLabel.text = StringTable.GetStringTable(StringTable.TableData.GVG_RESULT_PAGE_TITLE) + numPage + "/" + pageMax;
		PageInput.text = numPage.ToString();
	}

	public override void OnChildClick(GameObject component)
	{
		switch (component.name)
		{
		case "ExitButton":
			Object.DestroyImmediate(base.gameObject);
			break;
		case "ArrowButton_L":
			PageUpdate(numPage - 1);
			break;
		case "ArrowButton_R":
			PageUpdate(numPage + 1);
			break;
		}
	}

	public override void OnBackKey()
	{
		Object.DestroyImmediate(base.gameObject);
	}

	public override void OnChildSubmit(GameObject component)
	{
		if (component.name == "Btn_page_select")
		{
			// The typed value is converted with bounds 1 and pageMax, then passed through
			// PageUpdate, which clamps it again and rebuilds the bars.
			numPage = CommonUtilBase.StringToInt(1, pageMax, PageInput.text);
			PageInput.text = numPage.ToString();
			PageUpdate(numPage);
		}
	}
}
