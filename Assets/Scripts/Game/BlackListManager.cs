using System.Collections;
using UnityEngine;

/// <summary>
/// The block list: the list of blocked characters the whole field consults (chat, party
/// recruiting, nameplates, voice chat), and the manager of the block-list screens (main list,
/// search of nearby players, player detail, report entry and report confirmation), which live
/// under one prefab and are switched here.
/// </summary>
public class BlackListManager : MonoBehaviour
{
	/// <summary>Prefab holding this manager and its screens.</summary>
	public static readonly string ASSET_PATH_BLACKLIST = GameConstants.BLACK_LIST_SEARCH_WINDOW_PATH;
	/// <summary>The same prefab, opened on the report screen.</summary>
	public static readonly string ASSET_PATH_REPORT = GameConstants.BLACK_LIST_SEARCH_WINDOW_PATH;

	public static BlackListManager inst;

	private static BlackListElement[] s_BlackList = new BlackListElement[0];

	/// <summary>How many characters the block list holds at most (set on the prefab).</summary>
	[SerializeField] private int m_BlackListMax;
	[SerializeField] private BlackListMainWindow m_MainWindow;
	[SerializeField] private BlackListSearchWindow m_SearchWindow;
	[SerializeField] private BlackListDetailWindow m_DetailWindow;
	[SerializeField] private BlackListReportWindow m_ReportWindow;
	[SerializeField] private BlackListReportWindow m_ReportConfirmWindow;

	// Window that opened the screens from outside (chat log, mail); shown again when they close.
	private GameObject m_CallerWindow;
	// The report was opened directly from outside rather than from the player detail screen.
	private bool m_IsExternalReport;
	private BlackListSearchWindow.OPCInfo m_ReportPlayer;
	// The manager open before this one (the HUD's list under the chat log's block); inst again when this one closes.
	private BlackListManager m_Previous;

	/// <summary>The blocked characters, as last fetched from the server.</summary>
	public static BlackListElement[] BlackList
	{
		get { return s_BlackList; }
	}

	public int BlackListMax
	{
		get { return m_BlackListMax; }
	}

	/// <summary>Whether the list has been fetched since login.</summary>
	public static bool IsAlreadyGet { get; private set; }

	/// <summary>The option "hide blocked players on the field".</summary>
	public static bool isBlackListRegistDispSettingField
	{
		get { return CommonApi.LoadBlackListDispSettingEnable(); }
	}

	/// <summary>Fetches the block list from the server and keeps it.</summary>
	public static IEnumerator GetBlackListInfo()
	{
		yield return CommonApi.BlackListGetStart(list =>
		{
			s_BlackList = list ?? new BlackListElement[0];
			IsAlreadyGet = true;
		});
	}

	public static bool Contains(int playerNo)
	{
		for (int i = 0; i < s_BlackList.Length; i++)
		{
			if (s_BlackList[i] != null && s_BlackList[i].charactor_no == playerNo)
			{
				return true;
			}
		}
		return false;
	}

	public static bool NotContains(int playerNo)
	{
		return !Contains(playerNo);
	}

	void Awake()
	{
		m_Previous = inst;
		inst = this;
		HideAll();
	}

	void OnDestroy()
	{
		if (inst == this)
		{
			inst = m_Previous;
		}
	}

	/// <summary>Opens the block list itself (main menu).</summary>
	public void OpenMain()
	{
		ChangeMain(true);
	}

	/// <summary>Opens the detail of a player to block him (from the chat log).</summary>
	public void OpenRegist(int playerNo, string name, GameObject callerWindow)
	{
		m_CallerWindow = callerWindow;
		ChangeDetailWindow(MakePlayer(playerNo, name));
	}

	/// <summary>Opens the report of a player, quoting what he said (from the chat log or a mail).</summary>
	public void OpenReport(int playerNo, string sayword, string name, GameObject callerWindow)
	{
		m_CallerWindow = callerWindow;
		m_IsExternalReport = true;
		if (m_CallerWindow != null)
		{
			m_CallerWindow.SetActive(false);
		}
		ChangeReportWindow(MakePlayer(playerNo, name), string.Empty, sayword);
	}

	/// <summary>Shows the list of blocked players; isInit fetches the list again first.</summary>
	public void ChangeMain(bool isInit)
	{
		Show(m_MainWindow);
		StartCoroutine(m_MainWindow.Init(isInit));
	}

	/// <summary>Shows the players around, to pick one to block.</summary>
	public void ChangeSearch(bool isInit)
	{
		Show(m_SearchWindow);
		m_SearchWindow.Init(isInit);
	}

	/// <summary>Shows a player's profile with the block and report buttons.</summary>
	public void ChangeDetailWindow(BlackListSearchWindow.OPCInfo player)
	{
		Show(m_DetailWindow);
		m_DetailWindow.Player = player;
		StartCoroutine(m_DetailWindow.Init(
			window => ChangeReportWindow(player, string.Empty, string.Empty),
			window => ChangeSearch(false)));
	}

	/// <summary>Shows the report entry screen, keeping what was already typed.</summary>
	public void ChangeReportWindow(BlackListSearchWindow.OPCInfo player, string report, string sayword)
	{
		m_ReportPlayer = player;
		Show(m_ReportWindow);
		m_ReportWindow.Init(player, report, sayword);
	}

	/// <summary>Shows the confirmation of the report before it is sent.</summary>
	public void ChangeReportConfirmWindow(BlackListSearchWindow.OPCInfo player, string report, string sayword)
	{
		m_ReportPlayer = player;
		Show(m_ReportConfirmWindow);
		m_ReportConfirmWindow.Init(player, report, sayword);
	}

	/// <summary>Leaves the report entry: back to the player's detail, or closed when opened from outside.</summary>
	public void BackFromReport()
	{
		if (m_IsExternalReport)
		{
			AllClose();
			return;
		}
		ChangeDetailWindow(m_ReportPlayer);
	}

	/// <summary>Closes every block-list screen and shows again the window that opened them (the main UI, which the list hid, when none did).</summary>
	public void AllClose()
	{
		if (m_CallerWindow != null)
		{
			m_CallerWindow.SetActive(true);
		}
		else
		{
			UIManager.MainUIVisible = true;
		}
		Destroy(gameObject);
	}

	private static BlackListSearchWindow.OPCInfo MakePlayer(int playerNo, string name)
	{
		BlackListSearchWindow.OPCInfo player = new BlackListSearchWindow.OPCInfo();
		player.playerNo = playerNo;
		player.name = name;
		return player;
	}

	private void Show(Component window)
	{
		HideAll();
		if (window != null)
		{
			window.gameObject.SetActive(true);
		}
	}

	private void HideAll()
	{
		Component[] windows = { m_MainWindow, m_SearchWindow, m_DetailWindow, m_ReportWindow, m_ReportConfirmWindow };
		foreach (Component window in windows)
		{
			if (window != null)
			{
				window.gameObject.SetActive(false);
			}
		}
	}
}
