/*
 * Drives a search window for player-versus-player rooms: it loads rooms into pages of up to ten,
 * shows one page at a time on ten reusable bars, and sends every click through one coroutine keyed
 * on the clicked object's name. Loading goes through GetRoomInfoList, which is started on init,
 * refresh, category change, lock checkbox and level range edits. UpdatePage then draws the bars
 * from m_RoomInfoList at m_NowPage. m_isInit and m_isProcessing gate clicks, and a full-screen
 * collider is enabled while work runs. Quick join checks every loaded room with detail requests
 * and opens a random eligible one; an empty page instead offers a move to the non-rule map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public partial class PvRoomSearchWindow : UiPanelControl
{
	/// <summary>
	/// Read through isCountMode and passed to the create window; Start and Init(mode) both set it
	/// to OFF.
	/// </summary>
	public enum COUNT_MODE
	{
		OFF,
		ON
	}

	/// <summary>
	/// Categories for non-sport servers; ChangeCategoryCommon picks one by matching the popup's
	/// selected text against the labels that SetText adds.
	/// </summary>
	private enum ROOM_SEARCH_CATEGORY
	{
		ALL,
		FREE,
		PARTY,
		GUILD,
		TEAM_DEATH_MATCH
	}

	/// <summary>
	/// Names one slot in m_filters each; CreateFilters sizes that array from this enum's member
	/// count, so the order here matches the indexes used there.
	/// </summary>
	private enum FILTERS
	{
		TEAM_DEATH_MATCH,
		LOCK,
		FREE,
		CURRENT_JOIN_ZERO
	}

	/// <summary>
	/// Categories for sport servers, picked in ChangeCategorySport by matching popup text.
	/// </summary>
	private enum SPORT_ROOM_SEARCH_CATEGORY
	{
		ALL,
		PARTY,
		GUILD
	}

	private enum SPORT_FILTERS
	{
		PARTY,
		GUILD
	}

	/// <summary>
	/// Predicate over one room; true means the room passes the filter.
	/// </summary>
	private delegate bool PvRoomFilter(PvpRoomInfo info);

	[SerializeField]
	private UIPopupList m_CategoryPopup;

	[SerializeField]
	private UILabel m_PageLabel;

	[SerializeField]
	private UIInput m_PageInputLabel;

	/// <summary>
	/// Full-screen blocker, enabled while Init or ClickTask runs so other touches are absorbed.
	/// </summary>
	[SerializeField]
	private BoxCollider m_ScreenCollider;

	/// <summary>
	/// Bars made by CreateBar, one per row and reused for every page.
	/// </summary>
	private List<PvRoomBar> m_RoomBarList;

	/// <summary>
	/// Pages of rooms; CreateRoomInfoList fills each inner list up to PAGE_MAX_BAR entries, and
	/// m_NowPage indexes into it.
	/// </summary>
	private List<List<PvpRoomInfo>> m_RoomInfoList;

	private readonly int PAGE_MAX_BAR = 10;

	/// <summary>
	/// Zero-based; the page label and page input show it plus one.
	/// </summary>
	private int m_NowPage;

	/// <summary>
	/// Page count used for forward/back wraparound and as the upper bound of typed page numbers;
	/// Awake sets it to 3.
	/// </summary>
	private int m_MaxPage;

	/// <summary>
	/// False while a load runs, so OnChildClick drops clicks until Init or ClickUpdateTask
	/// finishes.
	/// </summary>
	private bool m_isInit;

	private ROOM_SEARCH_CATEGORY m_NowCategory;

	private SPORT_ROOM_SEARCH_CATEGORY m_sport_category;

	/// <summary>
	/// Cleared while QuickIn's OK dialog is open, so the back key does not close the manager behind
	/// the dialog.
	/// </summary>
	private bool m_isBackKey;

	private COUNT_MODE m_roomMode;

	/// <summary>
	/// True for the length of ClickTask, so a second click cannot start a parallel task.
	/// </summary>
	private bool m_isProcessing;

	private UIFocusableComponent m_FocusCom;

	[SerializeField]
	private UILabel m_LeftTitleLabel;

	[SerializeField]
	private UILabel m_RoomCreateButtonLabel;

	[SerializeField]
	private UILabel m_QuickInButtonLabel;

	[SerializeField]
	private UILabel m_RightTitleLabel;

	[SerializeField]
	private UILabel m_UpdateButtonLabel;

	[SerializeField]
	private UILabel m_CloseButtonLabel;

	[SerializeField]
	private ScrollBarPanel_lambda m_ScrollBarPanel;

	[SerializeField]
	private UILabel m_LevelLimitLabel;

	[SerializeField]
	private UICheckbox m_KeyCheckbox;

	[SerializeField]
	private LevelLimitInput m_LevelLimitInput;

	[SerializeField]
	private GameObject m_helpBookButton;

	/// <summary>
	/// Level range from LevelLimitInput; Awake starts the maximum at the level reachable with the
	/// maximum reincarnation count.
	/// </summary>
	private int m_min_level = 1;

	private int m_max_level = 100;

	private PvRoomFilter[] m_filters;

	private PvRoomFilter[] m_sport_filters;

	/// <summary>
	/// Lock checkbox state; filter 1 keeps only rooms whose password flag equals it.
	/// </summary>
	private bool m_is_lock;

	private HelpBookElement m_helpBookElement;

	public bool isCountMode
	{
		get
		{
			return m_roomMode == COUNT_MODE.ON;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		m_RoomBarList = new List<PvRoomBar>();
		m_RoomInfoList = new List<List<PvpRoomInfo>>();
		m_NowPage = 0;
		m_MaxPage = 3;
		m_isInit = false;
		m_roomMode = COUNT_MODE.OFF;
		m_max_level = ReincarnationUtilBase.GetMaxLevelFromReinCountMax();
		UnityEngine.Object.Destroy(m_ScreenCollider.gameObject.GetComponent<UiComponentControl>());
		// The blocker sits at z -500, in front of the window, and is sized to the screen in
		// pixels, then left off until a task needs it.
		m_ScreenCollider.center = new Vector3(m_ScreenCollider.center.x, m_ScreenCollider.center.y, -500f);
		m_ScreenCollider.size = new Vector3(Screen.width, Screen.height, 1f);
		m_ScreenCollider.enabled = false;
		m_NowCategory = ROOM_SEARCH_CATEGORY.ALL;
		m_isBackKey = true;
		m_isProcessing = false;
		CreateFilters();
		CreateSportFilters();
		m_ScrollBarPanel.BarClickFunc = OnChildClick;
		// The level input stores the new range and starts a reload right away, outside the
		// m_isProcessing gate used by clicks.
		m_LevelLimitInput.input_update_function = delegate(int min, int max)
		{
			m_min_level = min;
			m_max_level = max;
			StartCoroutine(GetRoomInfoList(false, true));
		};
		SetHelpBookElement();
		SetFocus();
	}

	/// <summary>
	/// Each filter passes every room unless its own case applies. Example: with category
	/// TEAM_DEATH_MATCH, a FREE room fails filter 0, while with ALL it passes.
	/// </summary>
	private void CreateFilters()
	{
		int filterCount = Enum.GetNames(typeof(FILTERS)).Length;
		m_filters = new PvRoomFilter[filterCount];
		m_filters[0] = (PvpRoomInfo info) => (m_NowCategory != ROOM_SEARCH_CATEGORY.TEAM_DEATH_MATCH) ? true : (info.rule == FieldVsRule.TEAM_DEATH_MATCH || info.rule == FieldVsRule.TEAM_DEATH_MATCH_ITEM);
		m_filters[1] = (PvpRoomInfo info) => info.has_password == m_is_lock;
		m_filters[2] = (PvpRoomInfo info) => (m_NowCategory != ROOM_SEARCH_CATEGORY.FREE) ? true : (info.rule == FieldVsRule.FREE);
		// Rooms with nobody joined fail this filter.
		m_filters[3] = (PvpRoomInfo info) => (info.current_join != 0) ? true : false;
	}

	private void CreateSportFilters()
	{
		int filterCount = Enum.GetNames(typeof(SPORT_FILTERS)).Length;
		m_sport_filters = new PvRoomFilter[filterCount];
		// PARTY keeps MULTI rooms and GUILD keeps TWO rooms; ALL lets every room through both.
		m_sport_filters[0] = (PvpRoomInfo info) => (m_sport_category != SPORT_ROOM_SEARCH_CATEGORY.PARTY) ? true : (info.teamType == PvRuleElement.TeamType.MULTI);
		m_sport_filters[1] = (PvpRoomInfo info) => (m_sport_category != SPORT_ROOM_SEARCH_CATEGORY.GUILD) ? true : (info.teamType == PvRuleElement.TeamType.TWO);
	}

	private void SetText()
	{
		PvRoomWindowManager inst = PvRoomWindowManager.inst;
		m_LeftTitleLabel.text = inst.m_TextDict[0];
		m_RoomCreateButtonLabel.text = inst.m_TextDict[3];
		m_QuickInButtonLabel.text = inst.m_TextDict[4];
		m_RightTitleLabel.text = inst.m_TextDict[2];
		m_UpdateButtonLabel.text = inst.m_TextDict[5];
		m_CloseButtonLabel.text = inst.m_TextDict[98];
		m_CategoryPopup.items.Clear();
		// Sport servers get three items and no preset selection; other servers get five and
		// preselect the all-rooms text. The category handlers map the selection back by comparing
		// text, so these labels must match the strings checked there.
		if (GameConstants.IsSportServer(ServerInfo.currentServerInfo.serverGroupNo))
		{
			m_CategoryPopup.items.Add(StringTable.GetStringTable(StringTable.TableData.PV_Room_ListMesage_All));
			m_CategoryPopup.items.Add(StringTable.GetStringTable(StringTable.TableData.PV_Room_ListMesage_Party));
			m_CategoryPopup.items.Add(StringTable.GetStringTable(StringTable.TableData.PV_Room_ListMesage_Guild));
		}
		else
		{
			m_CategoryPopup.items.Add(inst.m_TextDict[6]);
			m_CategoryPopup.items.Add(StringTable.GetStringTable(StringTable.TableData.PV_Room_ListMesage_Free));
			m_CategoryPopup.items.Add(inst.m_TextDict[45]);
			m_CategoryPopup.items.Add(inst.m_TextDict[7]);
			m_CategoryPopup.items.Add(inst.m_TextDict[8]);
			m_CategoryPopup.selection = inst.m_TextDict[6];
		}
		m_LevelLimitLabel.text = StringTable.GetStringTable(StringTable.TableData.PV_Room_Level_Limit);
	}

	private void SetHelpBookElement()
	{
		UiWindowNameEnum windowName = UiWindowNameEnum.PvRoomSearchScene;
		// Event PvP uses its own entry in the content invite data.
		if (PvRoomWindowManager.inst.IsEventPvP)
		{
			windowName = UiWindowNameEnum.PvRoomSearchSceneEvent;
		}
		ContentInviteElement? contentInviteElement = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(windowName);
		// Returns early when there is no entry or an element is already loaded, so repeat calls
		// keep the first result; a disabled entry hides the help button instead.
		if (!contentInviteElement.HasValue || m_helpBookElement != null)
		{
			return;
		}
		ContentInviteElement value = contentInviteElement.Value;
		if (value.isEnable)
		{
			m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(contentInviteElement.Value.help_book_id);
		}
		else
		{
			m_helpBookButton.SetActive(false);
		}
	}

	private void Start()
	{
		// Texts are set before count mode is cleared; the popup items must exist before a
		// selection change can map them.
		SetText();
		CountModeOFF();
	}

	public IEnumerator Init()
	{
		// The blocker and m_isInit=false keep clicks out for the whole load; both are restored
		// only after it completes.
		m_ScreenCollider.enabled = true;
		m_isInit = false;
		yield return GetRoomInfoList(false, false);
		m_isInit = true;
		m_ScreenCollider.enabled = false;
		m_isProcessing = false;
		// Focus parts are rebuilt after the load because GetFocusObjList includes the current
		// bars.
		m_FocusCom.SetParts(GetFocusObjList(), true);
	}

	public IEnumerator Init(COUNT_MODE mode)
	{
		// Count mode is reset to OFF before reloading, then Init loads again and restores the
		// click gates and focus.
		m_roomMode = COUNT_MODE.OFF;
		yield return ChangeCountMode();
		yield return Init();
	}

	public override void OnChildClick(GameObject component)
	{
		// Clicks are ignored before the first load ends and while another click task runs.
		if (m_isInit && !m_isProcessing)
		{
			StartCoroutine(ClickTask(component));
		}
	}

	private IEnumerator ClickTask(GameObject component)
	{
		m_isProcessing = true;
		m_ScreenCollider.enabled = true;
		string PopupName = component.name;
		// Dispatch is by GameObject name, so renaming a prefab object stops its button from
		// working; unknown names fall through and only release the gates.
		switch (PopupName)
		{
		case "PV_Close_Button":
			PvRoomWindowManager.inst.Close();
			break;
		case "PV_Create_Button":
			PvRoomWindowManager.inst.OpenCreateWindow(isCountMode);
			break;
		case "PV_QuickSearch_Button":
			yield return QuickIn();
			break;
		case "UIClickArea":
			yield return PushBar(component);
			break;
		case "PV_Update_Button":
			yield return ClickUpdateTask();
			break;
		case "PV_Forward_Button":
			PushRightButton();
			break;
		case "PV_Back_Button":
			PushLeftButton();
			break;
		case "change_button":
		{
			Transform scrollPanelTransform = base.transform.Find("ScrollBarPanel/ScrollPanel");
			// Moves the scroll panel to z -10 on its own transform path.
			scrollPanelTransform.localPosition = new Vector3(scrollPanelTransform.localPosition.x, scrollPanelTransform.localPosition.y, -10f);
			break;
		}
		case "mode_change":
			yield return ChangeCountMode();
			break;
		case "ResultButton":
			PvRoomWindowManager.inst.OpenCountResultWindow();
			break;
		case "help_book_button":
			OnClickHelpBook();
			break;
		}
		// The gates are released only after awaited tasks such as QuickIn or PushBar have
		// finished.
		m_ScreenCollider.enabled = false;
		m_isProcessing = false;
	}

	public override void OnBackKey()
	{
		// Blocked while QuickIn shows its OK dialog.
		if (m_isBackKey)
		{
			PvRoomWindowManager.inst.Close();
		}
	}

	private void OnClickHelpBook()
	{
		if (!(m_helpBookElement == null))
		{
			// The window hides itself while the help content runs; the callback shows it again.
			gameObject.SetActive(false);
			HelpContentExec.Create(delegate
			{
				gameObject.SetActive(true);
			}, m_helpBookElement);
		}
	}

	private IEnumerator ClickUpdateTask()
	{
		m_isInit = false;
		// Refresh always returns to the first page and keeps clicks out until the page is redrawn.
		m_NowPage = 0;
		yield return GetRoomInfoList(true, true);
		UpdatePage();
		m_isInit = true;
	}

	public void CreateBar()
	{
		// Old bars are removed first, then PAGE_MAX_BAR (10) bars are made from the prefab and all
		// start hidden until UpdatePage fills them.
		DestroyBar();
		m_ScrollBarPanel.CreateAndSetBar<PvRoomBar>(delegate(PvRoomBar bar, int idx)
		{
			bar.BarNo = idx;
			// A bar's touch comes to ClickTask under this name.
			bar.name = "UIClickArea";
		}, delegate(List<PvRoomBar> list)
		{
			m_RoomBarList = list;
		}, PAGE_MAX_BAR, "UI/PvRoomBar.prefab__NGUI");
		foreach (PvRoomBar roomBar in m_RoomBarList)
		{
			roomBar.gameObject.SetActive(false);
		}
		m_NowPage = 0;
	}

	private void DestroyBar()
	{
		m_ScrollBarPanel.AllBarDestroy();
		m_RoomBarList.Clear();
	}

	/// <summary>
	/// Needs a page list at m_NowPage in m_RoomInfoList; bars past the page's room count are
	/// hidden, except bar 0.
	/// </summary>
	private void UpdatePage()
	{
		int roomIndex = 0;
		for (int i = 0; i < m_RoomBarList.Count; i++)
		{
			PvpRoomInfo info = new PvpRoomInfo();
			bool hasRoom = false;
			// Bars are filled from the current page in order; roomIndex counts consumed slots, so bar i
			// shows room i of the page.
			if (roomIndex < m_RoomInfoList[m_NowPage].Count)
			{
				hasRoom = true;
				info = m_RoomInfoList[m_NowPage][roomIndex];
			}
			if (hasRoom)
			{
				m_RoomBarList[i].Label.text = BarLabelCreate(info);
				m_RoomBarList[i].gameObject.SetActive(true);
				m_RoomBarList[i].IsNonRuleBar = false;
				m_RoomBarList[i].IsSetKey = info.has_password;
				m_RoomBarList[i].RoomID = info.room_uid;
				roomIndex++;
			}
			else if (i > 0)
			{
				// Unused bars after the first are hidden; roomIndex still advances so it stays
				// equal to i.
				m_RoomBarList[i].gameObject.SetActive(false);
				m_RoomBarList[i].IsNonRuleBar = false;
				roomIndex++;
			}
			else
			{
				// With no rooms on the page, bar 0 stays visible with the entry text and RoomID 0,
				// which PushBar treats as a request to enter the non-rule map.
				m_RoomBarList[i].Label.text = StringTable.GetStringTable(StringTable.TableData.PvpRoomlist_IN);
				m_RoomBarList[i].gameObject.SetActive(true);
				m_RoomBarList[i].IsNonRuleBar = false;
				m_RoomBarList[i].IsSetKey = false;
				m_RoomBarList[i].RoomID = 0L;
			}
		}
		m_ScrollBarPanel.ScrollReset();
		// Example: m_NowPage 1 and m_MaxPage 3 show "2 / 3".
		m_PageLabel.text = m_NowPage + 1 + " / " + m_MaxPage;
		m_PageInputLabel.text = (1 + m_NowPage).ToString();
	}

	private IEnumerator PushBar(GameObject barObj)
	{
		PvRoomBar sel = barObj.GetComponent<PvRoomBar>();
		if (sel.IsNonRuleBar)
		{
			yield break;
		}
		// A positive id opens the room detail to join; id 0 from the empty-page bar goes to
		// InNonRuleMap.
		if (sel.RoomID > 0)
		{
			PvRoomWindowManager.inst.OpenDetailWindow(PvRoomDetailWindow.Mode.Join, sel.RoomID);
		}
		else
		{
			yield return InNonRuleMap((int)sel.RoomID);
		}
	}

	private IEnumerator InNonRuleMap(int room_id)
	{
		PvRoomWindowManager pvr_manager = PvRoomWindowManager.inst;
		GameObject yes_no_obj = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "YesNoWindow-PVroom.prefab__NGUI");
		YesNoWindow yes_no_window = yes_no_obj.AddComponent<YesNoWindow>();
		yes_no_window.SetModal();
		yes_no_window.SetText(pvr_manager.m_TextDict[23], pvr_manager.m_TextDict[24]);
		yes_no_window.SetButtonText(pvr_manager.m_TextDict[25], pvr_manager.m_TextDict[99]);
		// The modal dialog deactivates itself when answered; polling each frame waits for that
		// before its result is read and the object destroyed.
		while (yes_no_obj.activeSelf)
		{
			yield return null;
		}
		bool result = yes_no_window.m_result;
		UnityEngine.Object.Destroy(yes_no_obj);
		if (result)
		{
			// The current channel field is saved as the last entered field before the map change
			// command is sent with the bar's id.
			NetManager.inst.LastEnteredFieldNo = NetManager.inst.channelFieldNo;
			GameCommandApi.RequestCommand("ChangeMapForEventPvPRoom3", room_id);
			PvRoomWindowManager.inst.Close();
		}
	}

	private void OnSubmit()
	{
		// Only a non-empty string of ASCII digits is accepted; anything else restores the current
		// page number.
		bool isDigitsOnly = false;
		char[] inputChars = m_PageInputLabel.text.ToCharArray();
		if (inputChars.Length != 0)
		{
			isDigitsOnly = true;
			for (int i = 0; i < inputChars.Length; i++)
			{
				if (inputChars[i] < '0' || '9' < inputChars[i])
				{
					isDigitsOnly = false;
					break;
				}
			}
		}
		if (isDigitsOnly)
		{
			int pageNo = int.Parse(m_PageInputLabel.text);
			// Accepts 1 to m_MaxPage. Example: "2" with three pages sets m_NowPage to 1; "0" or
			// "4" just restores the shown number.
			if (1 > pageNo)
			{
				m_PageInputLabel.text = (m_NowPage + 1).ToString();
			}
			else if (m_MaxPage < pageNo)
			{
				m_PageInputLabel.text = (m_NowPage + 1).ToString();
			}
			else
			{
				m_PageInputLabel.text = pageNo.ToString();
				m_NowPage = pageNo - 1;
				UpdatePage();
				m_PageLabel.text = m_NowPage + 1 + " / " + m_MaxPage;
				m_PageInputLabel.text = (1 + m_NowPage).ToString();
			}
		}
		else
		{
			m_PageInputLabel.text = (m_NowPage + 1).ToString();
		}
	}

	private void PushRightButton()
	{
		m_NowPage++;
		// Wraps around: forward from the last page (index 2 of 3) returns to index 0.
		if (m_MaxPage <= m_NowPage)
		{
			m_NowPage = 0;
		}
		UpdatePage();
	}

	private void PushLeftButton()
	{
		m_NowPage--;
		if (m_NowPage < 0)
		{
			// Back from page index 0 wraps to m_MaxPage - 1.
			m_NowPage = m_MaxPage - 1;
		}
		UpdatePage();
	}

	/// <summary>
	/// Requests each room's detail one after another and keeps rooms whose rule permits the current
	/// locale; rooms without detail are dropped. The callback runs once, possibly with an empty
	/// array.
	/// </summary>
	private IEnumerator GetPermitLocaleRoomList(Action<PvpRoomInfo[]> responce, params PvpRoomInfo[] roomInfo)
	{
		List<PvpRoomInfo> permitList = new List<PvpRoomInfo>();
		foreach (PvpRoomInfo info in roomInfo)
		{
			PvpRoomDetailInfo? detail_info = null;
			yield return CommonApi.PvpGetRoomDetailStart(delegate(PvpRoomDetailInfo? res)
			{
				detail_info = res;
			}, info.room_uid);
			if (detail_info.HasValue)
			{
				bool isPermit = GlobalResources.GLOBAL_RESOURCES.pvRuleData.find(detail_info.Value.any_master_id).isPermitLocale();
				if (isPermit)
				{
					permitList.Add(info);
				}
			}
		}
		responce(permitList.ToArray());
	}

	/// <summary>
	/// Appends rooms to pages from index _page, opening a new page each time a page reaches a
	/// multiple of PAGE_MAX_BAR and rooms remain; returns the last page index. Example: 23 rooms
	/// into an empty list give pages of 10, 10 and 3 and return 2; exactly 20 give two full pages
	/// and return 1, with no empty third page.
	/// </summary>
	private int CreateRoomInfoList(int _page, List<PvpRoomInfo> _room_list)
	{
		PvRoomWindowManager inst = PvRoomWindowManager.inst;
		int result = _page;
		if (m_RoomInfoList.Count <= 0)
		{
			m_RoomInfoList.Add(new List<PvpRoomInfo>());
		}
		for (int i = 0; i < _room_list.Count; i++)
		{
			m_RoomInfoList[result].Add(_room_list[i]);
			if ((m_RoomInfoList[result].Count % PAGE_MAX_BAR == 0) && i + 1 < _room_list.Count)
			{
				result++;
				m_RoomInfoList.Add(new List<PvpRoomInfo>());
			}
		}
		return result;
	}

	private PvRuleElement.TeamType GetSeachTeamType(ROOM_SEARCH_CATEGORY search_category)
	{
		// ALL and TEAM_DEATH_MATCH map to INVALID, FREE to EACH, PARTY to MULTI and GUILD to TWO.
		PvRuleElement.TeamType result = PvRuleElement.TeamType.INVALID;
		switch (search_category)
		{
		case ROOM_SEARCH_CATEGORY.ALL:
			result = PvRuleElement.TeamType.INVALID;
			break;
		case ROOM_SEARCH_CATEGORY.FREE:
			result = PvRuleElement.TeamType.EACH;
			break;
		case ROOM_SEARCH_CATEGORY.PARTY:
			result = PvRuleElement.TeamType.MULTI;
			break;
		case ROOM_SEARCH_CATEGORY.GUILD:
			result = PvRuleElement.TeamType.TWO;
			break;
		case ROOM_SEARCH_CATEGORY.TEAM_DEATH_MATCH:
			result = PvRuleElement.TeamType.INVALID;
			break;
		}
		return result;
	}

	private string GetRuleName(PvpRoomInfo info)
	{
		PvRoomWindowManager inst = PvRoomWindowManager.inst;
		string result = string.Empty;
		FieldVsRule rule = info.rule;
		switch (rule)
		{
		case FieldVsRule.GVG:
			result = inst.m_TextDict[11];
			break;
		case FieldVsRule.TEAM_DEATH_MATCH:
			// Team death match uses one text for MULTI teams and the category label text
			// otherwise; rules not listed here give an empty name.
			if (info.teamType == PvRuleElement.TeamType.MULTI)
			{
				result = StringTable.GetStringTable(StringTable.TableData.PV_Room_ListMesage_TDMatch);
			}
			else
			{
				result = inst.m_TextDict[8];
			}
			break;
		case FieldVsRule.ONESELF:
			result = inst.m_TextDict[9];
			break;
		case FieldVsRule.BOSS4_2:
			result = inst.m_TextDict[10];
			break;
		case FieldVsRule.BOSS3_1:
			result = StringTable.GetStringTable(StringTable.TableData.PV_Room_ListMesage_MedalMatch);
			break;
		case FieldVsRule.BOSS3_2:
			result = StringTable.GetStringTable(StringTable.TableData.PV_Room_ListMesage_BossRush);
			break;
		case FieldVsRule.FREE:
			result = StringTable.GetStringTable(StringTable.TableData.PV_Room_ListMesage_Free);
			break;
		case FieldVsRule.BOSS3_3:
			result = StringTable.GetStringTable(StringTable.TableData.PV_Room_ListMesage_BossGvGRush);
			break;
		case FieldVsRule.GVG_ITEM_RULE:
			result = StringTable.GetStringTable(StringTable.TableData.PV_Rule_ListMessage_GVGMatch);
			break;
		case FieldVsRule.GVG_WIN_AND_LOSE:
			result = StringTable.GetStringTable(StringTable.TableData.PV_Rule_ListMessage_GVGWinAndLose);
			break;
		case FieldVsRule.GVG_WIN_AND_LOSE_ITEM:
			result = StringTable.GetStringTable(StringTable.TableData.PV_Rule_ListMessage_GVGWinAndLoseItem);
			break;
		case FieldVsRule.BOSS3_1_ITEM_RULE:
			result = StringTable.GetStringTable(StringTable.TableData.PV_Room_ListMesage_ItemMedal);
			break;
		case FieldVsRule.BOSS3_2_ITEM_RULE:
			result = StringTable.GetStringTable(StringTable.TableData.PV_Room_ListMesage_ItemBossRush);
			break;
		case FieldVsRule.TEAM_DEATH_MATCH_ITEM:
			result = StringTable.GetStringTable(StringTable.TableData.PV_Room_ListMesage_TDMatchItem);
			break;
		case FieldVsRule.BOSS3_3_ITEM_RULE:
			result = StringTable.GetStringTable(StringTable.TableData.PV_Room_ListMesage_ItemBossGvGRush);
			break;
		case FieldVsRule.PET:
			result = StringTable.GetStringTable(StringTable.TableData.PV_Room_ListMesage_PetTulnament);
			break;
		}
		return result;
	}

	private string BarLabelCreate(PvpRoomInfo info)
	{
		PvRoomWindowManager inst = PvRoomWindowManager.inst;
		StringBuilder stringBuilder = new StringBuilder();
		string maxJoinText;
		// Example: display_no 5, rule FREE, no room name, no wait time and 3 of 8 joined give
		// "5.", the free name, an empty line, then the no-wait text and "  3/8".
		stringBuilder.Append(info.display_no);
		stringBuilder.Append(".");
		stringBuilder.AppendLine(GetRuleName(info));
		if (!string.IsNullOrEmpty(info.roomName))
		{
			stringBuilder.AppendFormat(StringTable.GetStringTable(StringTable.TableData.PvpRoomlist_RoomName), info.roomName);
		}
		// The line break is added even without a room name, so every label has the same line
		// layout.
		stringBuilder.AppendLine();
		if (0 < info.waitTime_sec)
		{
			stringBuilder.Append(inst.m_TextDict[12]);
		}
		else
		{
			stringBuilder.Append(inst.m_TextDict[13]);
		}
		stringBuilder.Append("  ");
		if (FieldVsRuleExtension.IsGvG(info.rule))
		{
			// GvG rooms show "-" instead of a maximum.
			maxJoinText = "-";
		}
		else
		{
			maxJoinText = info.maximum_join.ToString();
		}
		stringBuilder.Append(info.current_join).Append("/").Append(maxJoinText);
		return stringBuilder.ToString();
	}

	private void OnSelectionChange()
	{
		// Runs as a coroutine because the category change may wait on a reload.
		StartCoroutine(ChangeCategory());
	}

	private IEnumerator ChangeCategory()
	{
		// Sport and non-sport servers use different popup items, so the matching runs on different
		// category sets.
		if (GameConstants.IsSportServer(ServerInfo.currentServerInfo.serverGroupNo))
		{
			return ChangeCategorySport();
		}
		return ChangeCategoryCommon();
	}

	private IEnumerator ChangeCategoryCommon()
	{
		PvRoomWindowManager inst = PvRoomWindowManager.inst;
		ROOM_SEARCH_CATEGORY category = ROOM_SEARCH_CATEGORY.ALL;
		// Each check overwrites the last, so unmatched text leaves ALL.
		if (m_CategoryPopup.selection == inst.m_TextDict[6])
		{
			category = ROOM_SEARCH_CATEGORY.ALL;
		}
		if (m_CategoryPopup.selection == inst.m_TextDict[7])
		{
			category = ROOM_SEARCH_CATEGORY.GUILD;
		}
		if (m_CategoryPopup.selection == inst.m_TextDict[8])
		{
			category = ROOM_SEARCH_CATEGORY.TEAM_DEATH_MATCH;
		}
		if (m_CategoryPopup.selection == StringTable.GetStringTable(StringTable.TableData.PV_Room_ListMesage_Free))
		{
			category = ROOM_SEARCH_CATEGORY.FREE;
		}
		if (m_CategoryPopup.selection == inst.m_TextDict[45])
		{
			category = ROOM_SEARCH_CATEGORY.PARTY;
		}
		// Reloads and redraws only when the category actually changed.
		if (m_NowCategory != category)
		{
			m_NowCategory = category;
			yield return GetRoomInfoList(false, true);
			UpdatePage();
		}
	}

	private IEnumerator ChangeCategorySport()
	{
		SPORT_ROOM_SEARCH_CATEGORY category = SPORT_ROOM_SEARCH_CATEGORY.ALL;
		if (m_CategoryPopup.selection == StringTable.GetStringTable(StringTable.TableData.PV_Room_ListMesage_All))
		{
			category = SPORT_ROOM_SEARCH_CATEGORY.ALL;
		}
		if (m_CategoryPopup.selection == StringTable.GetStringTable(StringTable.TableData.PV_Room_ListMesage_Party))
		{
			category = SPORT_ROOM_SEARCH_CATEGORY.PARTY;
		}
		if (m_CategoryPopup.selection == StringTable.GetStringTable(StringTable.TableData.PV_Room_ListMesage_Guild))
		{
			category = SPORT_ROOM_SEARCH_CATEGORY.GUILD;
		}
		if (m_sport_category != category)
		{
			m_sport_category = category;
			yield return GetRoomInfoList(false, true);
			UpdatePage();
		}
	}

	private IEnumerator QuickIn()
	{
		PvRoomWindowManager pm = PvRoomWindowManager.inst;
		List<PvpRoomInfo> playNowList = new List<PvpRoomInfo>();
		// The connect dialog stays up for the whole scan, since each room may need two detail
		// requests in turn.
		CommonUtilBase.CreateConnectDialog();
		for (int i = 0; i < m_RoomInfoList.Count; i++)
		{
			for (int j = 0; j < m_RoomInfoList[i].Count; j++)
			{
				yield return QuickInJudge(m_RoomInfoList[i][j], delegate(bool res)
				{
					if (res)
					{
						playNowList.Add(m_RoomInfoList[i][j]);
					}
				});
			}
		}
		CommonUtilBase.DeleteConnectDialog();
		if (playNowList.Count != 0)
		{
			// One eligible room is chosen at random and opened in QuickIn mode.
			PvpRoomInfo pvpRoomInfo = playNowList[UnityEngine.Random.Range(0, playNowList.Count)];
			PvRoomWindowManager.inst.OpenDetailWindow(PvRoomDetailWindow.Mode.QuickIn, pvpRoomInfo.room_uid);
			yield break;
		}
		// With no eligible room, an OK dialog is shown and the back key is blocked until it
		// closes.
		m_isBackKey = false;
		GameObject okObj = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "OkWindow-PVRoom.prefab__NGUI");
		OKWindow okWindow = okObj.AddComponent<OKWindow>();
		okWindow.SetModal();
		okWindow.SetText(pm.m_TextDict[26], pm.m_TextDict[27]);
		while (okObj.activeSelf)
		{
			yield return null;
		}
		UnityEngine.Object.Destroy(okObj);
		m_isBackKey = true;
	}

	private IEnumerator QuickInJudge(PvpRoomInfo info, Action<bool> res)
	{
		// Full rooms, rooms with wait time and locked rooms are rejected without any request.
		if (info.current_join >= info.maximum_join || info.waitTime_sec > 0 || info.has_password)
		{
			res(false);
			yield break;
		}
		// TWO team rooms need the player to be in a guild.
		if (info.teamType == PvRuleElement.TeamType.TWO && string.IsNullOrEmpty(PlayerController.inst.guildName))
		{
			res(false);
			yield break;
		}
		bool isLocale = true;
		yield return GetPermitLocaleRoomList(delegate(PvpRoomInfo[] resList)
		{
			if (resList.Length <= 0)
			{
				isLocale = false;
			}
		}, info);
		if (!isLocale)
		{
			res(false);
			yield break;
		}
		// Accepts only when the detail exists and the player's level is within limit_lv_min to
		// limit_lv_max inclusive. Example: level 50 passes 40–60 and fails 51–60.
		yield return CommonApi.PvpGetRoomDetailStart(delegate(PvpRoomDetailInfo? detail_info)
		{
			if (!detail_info.HasValue)
			{
				res(false);
			}
			else
			{
				int playerLevel = PvRoomWindowManager.inst.PlayerLevel;
				if (!(detail_info.Value.limit_lv_min > playerLevel))
				{
					int num = playerLevel;
					PvpRoomDetailInfo value = detail_info.Value;
					if (num <= value.limit_lv_max)
					{
						res(true);
					}
					else
					{
						res(false);
					}
				}
				else
				{
					res(false);
				}
			}
		}, info.room_uid);
	}

	private IEnumerator ChangeCountMode()
	{
		// Reloads with the current mode and redraws the page.
		yield return GetRoomInfoList(false, true);
		UpdatePage();
	}

	private void CountModeON()
	{
		PvRoomWindowManager inst = PvRoomWindowManager.inst;
		m_roomMode = COUNT_MODE.ON;
	}

	private void CountModeOFF()
	{
		PvRoomWindowManager inst = PvRoomWindowManager.inst;
		m_roomMode = COUNT_MODE.OFF;
	}

	private void OnAvtiveKeyCheckBox(bool state)
	{
		// Reloads only when the checkbox state actually changes.
		if (m_is_lock != state)
		{
			m_is_lock = state;
			StartCoroutine(GetRoomInfoList(false, true));
		}
	}

	private void SetFocus()
	{
		// The main focus group covers the window controls; submitting on the category popup builds
		// a second group over scroll panel children that have a BoxCollider.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Key_Cancel, base.gameObject);
		m_FocusCom.onSubmitKeyAction = delegate(GameObject obj)
		{
			if (obj != null && obj.GetComponent<UIPopupList>() != null)
			{
				List<GameObject> list = new List<GameObject>();
				Transform transform = base.transform.Find("ScrollBarPanel/ScrollPanel");
				for (int i = 0; i < transform.childCount; i++)
				{
					if (transform.GetChild(i).gameObject.GetComponent<BoxCollider>() != null)
					{
						list.Add(transform.GetChild(i).gameObject);
					}
				}
				UIFocusableComponent uIFocusableComponent = UIFocusableComponent.CreateAndSetFocus(list.ToArray(), UIFocusableComponent.OperationMode.Key_Cancel, transform.gameObject);
				uIFocusableComponent.onSubmitKeyAction = delegate(GameObject obj2)
				{
					// This checks and sends OnClick to the focused bar obj2.
					if (obj2 != null)
					{
						obj2.SendMessage("OnClick");
					}
				};
			}
		};
	}

	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> list = new List<GameObject>();
		list.Add(m_CategoryPopup.gameObject);
		list.Add(m_KeyCheckbox.gameObject);
		// Buttons are reached through their labels' parent objects.
		list.Add(m_QuickInButtonLabel.gameObject.transform.parent.gameObject);
		list.AddRange(m_LevelLimitInput.GetFocusObjectList());
		list.Add(m_RoomCreateButtonLabel.gameObject.transform.parent.gameObject);
		list.Add(m_UpdateButtonLabel.gameObject.transform.parent.gameObject);
		list.Add(m_CloseButtonLabel.gameObject.transform.parent.gameObject);
		foreach (PvRoomBar roomBar in m_RoomBarList)
		{
			list.Add(roomBar.gameObject);
		}
		// These children are looked up by path, so they must exist under
		// ScrollBarPanel/ScrollPanel or the list cannot be built.
		list.Add(gameObject.transform.Find("ScrollBarPanel/ScrollPanel/back_Button").gameObject);
		list.Add(m_PageInputLabel.gameObject);
		list.Add(gameObject.transform.Find("ScrollBarPanel/ScrollPanel/pager").gameObject);
		return list;
	}
}
