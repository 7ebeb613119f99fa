/*
 * Builds and drives a scrollable list of quest bars, fed either with plain quests, map-quest
 * rooms, quests grouped into genre rows, or report quests, and wires a click on a bar to the
 * matching selection behaviour. Each public Init method converts its input into list menu items,
 * then Initialize stores them, reuses, trims or creates bar objects to match, and repositions the
 * grid and focus order. Selecting a bar fills the shared quest detail menu created in Awake and
 * remembers the bar's index, which later rebuilds use to restore the selection and the tutorial
 * finger's visibility. Genre and report selections run as coroutines that rebuild the list and
 * wait for a clear-list request before showing the detail panel.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class QuestListMenu : UiPanelControl
{
	[SerializeField]
	private UILabel m_titleLabel;

	[SerializeField]
	private UIDraggablePanel m_questBarPanel;

	[SerializeField]
	private UIGrid m_questBarGrid;

	[SerializeField]
	private UIPanel m_Panel;

	/// <summary>
	/// True only while the list holds the single non-draggable placeholder bar made for an empty
	/// list; DeleteBar checks it to throw that bar away before any rebuild.
	/// </summary>
	private bool hasEmptyBar;

	private GameObject m_barPrefab;

	private List<QuestBar> m_questBarList = new List<QuestBar>();

	private List<Game.UI.QuestMenu.QuestListMenuItem> listMenuItems;

	private List<List<Game.UI.QuestMenu.QuestListMenuItem>> genreListMenuItems = new List<List<Game.UI.QuestMenu.QuestListMenuItem>>();

	private GameObject m_questDetailObj;

	private QuestDetailMenu m_questDetailMenu;

	private QuestUtilInfo.OrderCategory m_category;

	private UIFocusableComponent m_FocusCom;

	private Vector3 m_pos_save = Vector3.zero;

	/// <summary>
	/// Local position used when the list sits beside the order category menu; QuestDetailPos is
	/// used when it sits beside the detail panel.
	/// </summary>
	private readonly Vector3 OrderCategoryPos = new Vector3(202.5f, 0f, 0f);

	private readonly Vector3 QuestDetailPos = new Vector3(-253.5f, 0f, 0f);

	private GameObject tutorialGuideFingerObject;

	/// <summary>
	/// These callbacks are built once in Awake, so each rebuild hands the same delegate instances
	/// to the bars.
	/// </summary>
	private System.Action<QuestBar> onSelectQuestCallback;

	private System.Action<QuestBar> onSelectGenreCallback;

	private System.Action<QuestBar> onSelectMapQuestCallback;

	private System.Action<QuestBar> onSelectReportQuestCallback;

	public static QuestListMenu instance { get; private set; }

	public QuestClearInfo[] QuestClearInfo { private get; set; }

	public string LastSelectedGenreName { get; private set; }

	public int LastSelectedQuestIndex { get; private set; }

	public QuestOrderCategoryMenu CategoryMenu { private get; set; }

	/// <summary>
	/// Creates the detail menu once and keeps it hidden until a selection shows it, and sets
	/// LastSelectedQuestIndex to -1, which means no selection.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		instance = this;
		m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData.STATUS_INFO02_019);
		m_barPrefab = Resources.Load(Module.gwp<string>(111583576u)) as GameObject;
		m_questDetailObj = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.gwl<string>(1057096903u));
		m_questDetailMenu = m_questDetailObj.GetComponent<QuestDetailMenu>();
		CommonUtilBase.SetActiveRecursively(m_questDetailObj, false);
		LastSelectedQuestIndex = -1;
		onSelectQuestCallback = delegate(QuestBar questBar)
		{
			SelectExec(questBar);
		};
		onSelectGenreCallback = delegate(QuestBar questBar)
		{
			StartCoroutine(SelectGenreExec(questBar));
		};
		onSelectMapQuestCallback = SelectMapQuestExec;
		onSelectReportQuestCallback = delegate(QuestBar questBar)
		{
			StartCoroutine(SelectReportExec(questBar));
		};
		// The bar list is still empty here, so the first focus set only holds category and detail
		// objects; InitInfoLayout refreshes it after bars exist.
		SetFocus();
	}

	private void OnDestroy()
	{
		instance = null;
	}

	/// <summary>
	/// Only one finger is tracked in the field, so a later matching bar replaces the reference to
	/// an earlier one.
	/// </summary>
	private void CreateTutorialGuideFinger(GameObject parent, Game.UI.QuestMenu.QuestListMenuItem listMenuItem)
	{
		if (IsTutorialQuestListMenuItem(listMenuItem))
		{
			tutorialGuideFingerObject = QuestTutorialGuideCreate.CreateQuestTapGuide(new Vector3(144f, -48f, -100f), parent);
		}
	}

	/// <summary>
	/// A genre row has no QuestElement of its own, so it counts as the tutorial item when any child
	/// quest matches the tutorial quest id.
	/// </summary>
	private bool IsTutorialQuestListMenuItem(Game.UI.QuestMenu.QuestListMenuItem listMenuItem)
	{
		switch (m_category)
		{
		case QuestUtilInfo.OrderCategory.CLEAR_ORDER:
		case QuestUtilInfo.OrderCategory.NPC_REPORT_ORDER:
			if (listMenuItem.QuestElement != null)
			{
				return listMenuItem.QuestElement.quest_id == QuestOrderCategoryMenu.instance.TutorialQuestId;
			}
			if (listMenuItem.Children == null)
			{
				return false;
			}
			return listMenuItem.Children.Exists((Game.UI.QuestMenu.QuestListMenuItem item) => item.QuestElement != null && item.QuestElement.quest_id == QuestOrderCategoryMenu.instance.TutorialQuestId);
		default:
			return false;
		}
	}

	private void DestroyTutorialGuideFinger()
	{
		if ((bool)tutorialGuideFingerObject)
		{
			Object.Destroy(tutorialGuideFingerObject);
			tutorialGuideFingerObject = null;
		}
	}

	/// <summary>
	/// Hides the finger once the last selected bar is the tutorial quest; it stays visible for any
	/// other selection or when no tutorial id is set.
	/// </summary>
	private void ResetTutorialGuideFinger()
	{
		if ((bool)tutorialGuideFingerObject && LastSelectedQuestIndex >= 0)
		{
			tutorialGuideFingerObject.SetActive(m_questBarList[LastSelectedQuestIndex].QuestElement.quest_id != QuestOrderCategoryMenu.instance.TutorialQuestId || !QuestOrderCategoryMenu.instance.TutorialQuestId.HasValue);
		}
	}

	/// <summary>
	/// Unlike the other Init methods this keeps LastSelectedQuestIndex, so a rebuild keeps the
	/// scroll position instead of resetting it.
	/// </summary>
	public void InitInfo(List<QuestElement> questElementList, QuestUtilInfo.OrderCategory category, List<QuestAcceptInfo> questAcceptInfoList, int[] achieve)
	{
		List<Game.UI.QuestMenu.QuestListMenuItem> listMenuItems = ConvertNormalQuestList(category, questElementList, questAcceptInfoList);
		Initialize(category, listMenuItems, onSelectQuestCallback);
	}

	public void InitInfoMapQuest(List<PvpRoomInfo> mapQuestEnterList)
	{
		LastSelectedQuestIndex = -1;
		List<Game.UI.QuestMenu.QuestListMenuItem> listMenuItems = ConvertMapQuestList(QuestUtilInfo.OrderCategory.MAP_QUEST_JOIN, mapQuestEnterList);
		Initialize(QuestUtilInfo.OrderCategory.MAP_QUEST_JOIN, listMenuItems, onSelectMapQuestCallback);
	}

	public void InitGenreInfo(List<QuestElement> questElementList, QuestUtilInfo.OrderCategory category, List<QuestAcceptInfo> questAcceptInfoList)
	{
		LastSelectedQuestIndex = -1;
		CreateGenreList(questElementList, category, questAcceptInfoList);
		List<Game.UI.QuestMenu.QuestListMenuItem> listMenuItems = ConvertGenreList(category, genreListMenuItems);
		Initialize(category, listMenuItems, onSelectGenreCallback);
	}

	/// <summary>
	/// Groups sorted items by genre, keeping buckets in first-seen order; for example genres A, B,
	/// A become buckets [A, A] and [B]. Every item must carry a QuestElement, since its genre is
	/// read.
	/// </summary>
	public void CreateGenreList(List<QuestElement> questElementList, QuestUtilInfo.OrderCategory category, List<QuestAcceptInfo> questAcceptInfoList)
	{
		m_category = category;
		List<Game.UI.QuestMenu.QuestListMenuItem> sortedItems = ConvertNormalQuestList(category, questElementList, questAcceptInfoList);
		sortedItems.Sort();
		ClearGenreList();
		foreach (Game.UI.QuestMenu.QuestListMenuItem item in sortedItems)
		{
			int genreIndex = 0;
			while (true)
			{
				// Adds an empty bucket when the search runs past the end; the next check then puts
				// the item in it as a new genre.
				if (genreListMenuItems.Count <= genreIndex)
				{
					genreListMenuItems.Add(new List<Game.UI.QuestMenu.QuestListMenuItem>());
				}
				if (genreIndex > genreListMenuItems.Count || genreListMenuItems[genreIndex].Count == 0)
				{
					genreListMenuItems[genreIndex].Add(item);
					break;
				}
				Game.UI.QuestMenu.QuestListMenuItem questListMenuItem = genreListMenuItems[genreIndex][0];
				if (questListMenuItem.QuestElement.genre == item.QuestElement.genre)
				{
					genreListMenuItems[genreIndex].Add(item);
					break;
				}
				genreIndex++;
			}
		}
	}

	/// <summary>
	/// Clears each inner list before dropping them, so stale buckets can't be reached through older
	/// references to the inner lists.
	/// </summary>
	private void ClearGenreList()
	{
		foreach (List<Game.UI.QuestMenu.QuestListMenuItem> genreListMenuItem in genreListMenuItems)
		{
			genreListMenuItem.Clear();
		}
		genreListMenuItems.Clear();
	}

	public void InitInfoReport(List<QuestElement> questElementList, QuestUtilInfo.OrderCategory category, List<QuestAcceptInfo> questAcceptInfoList, int[] achieve)
	{
		LastSelectedQuestIndex = -1;
		List<Game.UI.QuestMenu.QuestListMenuItem> listMenuItems = ConvertNormalQuestList(category, questElementList, questAcceptInfoList);
		Initialize(category, listMenuItems, onSelectReportQuestCallback);
	}

	private List<Game.UI.QuestMenu.QuestListMenuItem> ConvertNormalQuestList(QuestUtilInfo.OrderCategory category, List<QuestElement> questElementList, List<QuestAcceptInfo> questAcceptInfoList)
	{
		List<Game.UI.QuestMenu.QuestListMenuItem> menuItems = new List<Game.UI.QuestMenu.QuestListMenuItem>(questElementList.Count);
		foreach (QuestElement quest in questElementList)
		{
			RoutineCampaignElement campaignElement = RoutineCampaignUtil.FindActiveCampaign(quest);
			QuestAcceptInfo? acceptQuestInfo = QuestUtil.GetAcceptQuestInfo(questAcceptInfoList, quest.quest_id);
			int? questProgress = GetQuestProgress(category, quest, acceptQuestInfo);
			Game.UI.QuestMenu.QuestListMenuItem item = Game.UI.QuestMenu.QuestListMenuItem.CreateForNormalQuest(category, quest, campaignElement, acceptQuestInfo, questProgress);
			menuItems.Add(item);
		}
		return menuItems;
	}

	private List<Game.UI.QuestMenu.QuestListMenuItem> ConvertMapQuestList(QuestUtilInfo.OrderCategory category, List<PvpRoomInfo> mapQuestEnterList)
	{
		List<Game.UI.QuestMenu.QuestListMenuItem> menuItems = new List<Game.UI.QuestMenu.QuestListMenuItem>(mapQuestEnterList.Count);
		foreach (PvpRoomInfo mapQuestEnter in mapQuestEnterList)
		{
			QuestElement quest = GlobalResources.GLOBAL_RESOURCES.questData.find(mapQuestEnter.mission_no);
			RoutineCampaignElement campaignElement = RoutineCampaignUtil.FindActiveCampaign(quest);
			Game.UI.QuestMenu.QuestListMenuItem item = Game.UI.QuestMenu.QuestListMenuItem.CreateForMapQuest(category, quest, campaignElement, mapQuestEnter);
			menuItems.Add(item);
		}
		return menuItems;
	}

	private List<Game.UI.QuestMenu.QuestListMenuItem> ConvertGenreList(QuestUtilInfo.OrderCategory category, List<List<Game.UI.QuestMenu.QuestListMenuItem>> genreListMenuItems)
	{
		List<Game.UI.QuestMenu.QuestListMenuItem> menuItems = new List<Game.UI.QuestMenu.QuestListMenuItem>(genreListMenuItems.Count);
		for (int i = 0; i < genreListMenuItems.Count; i++)
		{
			Game.UI.QuestMenu.QuestListMenuItem item = Game.UI.QuestMenu.QuestListMenuItem.CreateForGenre(category, genreListMenuItems[i]);
			menuItems.Add(item);
		}
		return menuItems;
	}

	/// <summary>
	/// CLEAR_ORDER quests always show full progress; other categories get a value only when accept
	/// info exists, otherwise null.
	/// </summary>
	private int? GetQuestProgress(QuestUtilInfo.OrderCategory category, QuestElement questElement, QuestAcceptInfo? questAcceptInfo)
	{
		int? result = null;
		if (category == QuestUtilInfo.OrderCategory.CLEAR_ORDER)
		{
			result = 100;
		}
		else if (questAcceptInfo.HasValue)
		{
			QuestOrderCategoryMenu instance = QuestOrderCategoryMenu.instance;
			result = QuestUtil.GetQuestProgress(questElement, questAcceptInfo, instance.Bag, instance.EqInfo, instance.Achieve);
		}
		return result;
	}

	/// <summary>
	/// The order matters: the items must be stored before bars are built from them, and the bars
	/// must exist before layout and focus are computed.
	/// </summary>
	private void Initialize(QuestUtilInfo.OrderCategory category, List<Game.UI.QuestMenu.QuestListMenuItem> listMenuItems, System.Action<QuestBar> onClickCallback)
	{
		InitInfoCore(category, listMenuItems);
		InitBars(category, onClickCallback);
		InitInfoLayout();
	}

	private void InitInfoCore(QuestUtilInfo.OrderCategory category, List<Game.UI.QuestMenu.QuestListMenuItem> listMenuItems)
	{
		m_category = category;
		this.listMenuItems = listMenuItems;
		// The title becomes the base caption plus the category name placed between two table
		// strings.
		m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData.STATUS_INFO02_019) + Module.gwo<string>(4248492245u) + QuestUtil.GetOrderCategoryName(category) + Module.gwp<string>(1180250047u);
	}

	/// <summary>
	/// Reuses existing bars: DeleteBar trims any extra, new draggable bars fill the gap, then every
	/// bar is re-initialized. Example: 5 bars and 3 items destroy bars 3 and 4; 2 bars and 3 items
	/// add one bar.
	/// </summary>
	private void InitBars(QuestUtilInfo.OrderCategory category, System.Action<QuestBar> onClickCallback)
	{
		DeleteBar(listMenuItems.Count);
		int i = m_questBarList.Count;
		for (; i < listMenuItems.Count; i++)
		{
			QuestBar questBar2 = CreateBarCore(true);
			m_questBarList.Add(questBar2);
		}
		for (int barIndex = 0; barIndex < m_questBarList.Count; barIndex++)
		{
			Game.UI.QuestMenu.QuestListMenuItem list_menu_item = listMenuItems[barIndex];
			QuestBar questBar = m_questBarList[barIndex];
			questBar.Initialize(list_menu_item, onClickCallback);
			CreateTutorialGuideFinger(questBar.gameObject, list_menu_item);
		}
		// An empty item list leaves no bars, so a placeholder is shown instead.
		if (m_questBarList.Count == 0)
		{
			CreateDummyBar(category);
		}
	}

	/// <summary>
	/// With a remembered selection the scroll offset is kept and only the scrollbars are updated;
	/// otherwise the panel snaps back to its start.
	/// </summary>
	private void InitInfoLayout()
	{
		m_questBarGrid.Reposition();
		if (LastSelectedQuestIndex >= 0)
		{
			m_questBarPanel.UpdateScrollbars(true);
		}
		else
		{
			m_questBarPanel.ResetPosition();
		}
		m_FocusCom.SetParts(GetFocusObjList(), true);
	}

	public void WindowON()
	{
		CommonUtilBase.SetChildActiveRecursively(base.gameObject, true);
		NewLabelOFF();
		ResetTutorialGuideFinger();
	}

	public void WindowOFF()
	{
		CommonUtilBase.SetChildActiveRecursively(base.gameObject, false);
		NewLabelOFF();
	}

	/// <summary>
	/// Hides the window by moving it 1000 units up rather than deactivating it; WindowFrameIn
	/// restores the saved position, so the calls must come in pairs or the saved position is
	/// overwritten by the shifted one.
	/// </summary>
	public void WindowFrameOut()
	{
		m_pos_save = base.transform.localPosition;
		base.transform.localPosition = base.transform.localPosition + new Vector3(0f, 1000f, 0f);
	}

	public void WindowFrameIn()
	{
		base.transform.localPosition = m_pos_save;
	}

	public void WindowClose()
	{
		DeleteBar();
		Object.Destroy(base.gameObject);
		Object.Destroy(m_questDetailObj);
	}

	public void MoveOrderCategoryPos()
	{
		base.transform.localPosition = OrderCategoryPos;
	}

	/// <summary>
	/// The placeholder gets no click callback and no drag component.
	/// </summary>
	private void CreateDummyBar(QuestUtilInfo.OrderCategory category)
	{
		if (m_questBarList.Count == 0)
		{
			Game.UI.QuestMenu.QuestListMenuItem list_menu_item = Game.UI.QuestMenu.QuestListMenuItem.CreateForEmpty(category);
			QuestBar questBar = CreateBarCore(false);
			questBar.Initialize(list_menu_item, null);
			m_questBarList.Add(questBar);
			hasEmptyBar = true;
		}
	}

	private QuestBar CreateBarCore(bool canDrag)
	{
		GameObject barObj = CommonApiBase.CreatePreUI(m_barPrefab, m_questBarGrid.transform);
		QuestBar questBar = barObj.GetComponent<QuestBar>();
		if (canDrag)
		{
			UIDragPanelContents uIDragPanelContents = barObj.AddComponent<UIDragPanelContents>();
			uIDragPanelContents.draggablePanel = m_questBarPanel;
		}
		return questBar;
	}

	/// <summary>
	/// When the placeholder is present, every bar is destroyed whatever newCount is, so the caller
	/// rebuilds from zero.
	/// </summary>
	private void DeleteBar(int newCount = 0)
	{
		DestroyTutorialGuideFinger();
		if (hasEmptyBar)
		{
			hasEmptyBar = false;
			DeleteBar();
			return;
		}
		if (newCount < m_questBarList.Count)
		{
			for (int i = newCount; i < m_questBarList.Count; i++)
			{
				// DestroyImmediate removes the bars at once, so the grid repositioned later in the
				// same frame no longer counts them.
				Object.DestroyImmediate(m_questBarList[i].gameObject);
			}
			m_questBarList.RemoveRange(newCount, m_questBarList.Count - newCount);
		}
	}

	/// <summary>
	/// Highlights only the chosen bar; IndexOf gives -1 if the bar isn't in the list.
	/// </summary>
	private void SelectExec(QuestBar _select_bar)
	{
		m_questDetailMenu.InitInfo(_select_bar, QuestClearInfo);
		foreach (QuestBar m_questBar in m_questBarList)
		{
			m_questBar.ChangeColor(m_questBar == _select_bar);
		}
		LastSelectedQuestIndex = m_questBarList.IndexOf(_select_bar);
		ResetTutorialGuideFinger();
	}

	/// <summary>
	/// Map quests swap screens: the category menu and this list are hidden and the detail panel is
	/// shown alone.
	/// </summary>
	private void SelectMapQuestExec(QuestBar _select_bar)
	{
		CommonUtilBase.SetActiveRecursively(QuestOrderCategoryMenu.instance.gameObject, false);
		CommonUtilBase.SetActiveRecursively(base.gameObject, false);
		CommonUtilBase.SetActiveRecursively(m_questDetailObj, true);
		m_questDetailMenu.InitInfo(_select_bar, QuestClearInfo);
	}

	private System.Collections.IEnumerator SelectGenreExec(QuestBar _select_bar)
	{
		return SelectGenre(_select_bar.ListMenuItem.Children);
	}

	/// <summary>
	/// Picks the first genre bucket whose first item has this genre name.
	/// </summary>
	public System.Collections.IEnumerator SelectGenre(string genreName)
	{
		return SelectGenre(genreListMenuItems.Find((List<Game.UI.QuestMenu.QuestListMenuItem> list) => list[0].QuestElement.genre == genreName));
	}

	/// <summary>
	/// Replaces the list with the genre's quests and waits for the clear-list request before
	/// showing the detail panel.
	/// </summary>
	private System.Collections.IEnumerator SelectGenre(List<Game.UI.QuestMenu.QuestListMenuItem> listMenuItems)
	{
		Game.UI.QuestMenu.QuestListMenuItem questListMenuItem = listMenuItems[0];
		LastSelectedGenreName = questListMenuItem.QuestElement.genre;
		CommonUtilBase.SetActiveRecursively(QuestOrderCategoryMenu.instance.gameObject, false);
		Initialize(questListMenuItem.OrderCategory, listMenuItems, onSelectQuestCallback);
		int[] achieve = null;
		yield return CommonApi.AchieveGetClearListStart(delegate(int[] dst)
		{
			achieve = dst;
		});
		CommonUtilBase.SetActiveRecursively(m_questDetailObj, true);
		if (LastSelectedQuestIndex < 0)
		{
			SelectExec(m_questBarList[0]);
		}
		else
		{
			// Clamps a remembered index to the new list; for example index 4 with 3 bars selects
			// bar 2.
			SelectExec(m_questBarList[Mathf.Min(LastSelectedQuestIndex, m_questBarList.Count - 1)]);
		}
		WindowON();
		base.transform.localPosition = QuestDetailPos;
	}

	/// <summary>
	/// Rebuilds from the currently stored items with the plain selection callback, then selects the
	/// bar whose quest id matches the clicked one and scrolls to it.
	/// </summary>
	private System.Collections.IEnumerator SelectReportExec(QuestBar _select_bar)
	{
		int[] achieve = null;
		CommonUtilBase.SetActiveRecursively(QuestOrderCategoryMenu.instance.gameObject, false);
		Initialize(_select_bar.ListMenuItem.OrderCategory, listMenuItems, onSelectQuestCallback);
		yield return CommonApi.AchieveGetClearListStart(delegate(int[] dst)
		{
			achieve = dst;
		});
		CommonUtilBase.SetActiveRecursively(m_questDetailObj, true);
		int quest_id = _select_bar.QuestElement.quest_id;
		int i = 0;
		bool is_scroll = false;
		while (i < m_questBarList.Count)
		{
			if (m_questBarList[i].QuestElement.quest_id != quest_id)
			{
				i++;
				continue;
			}
			SelectExec(m_questBarList[i]);
			is_scroll = true;
			Vector3 localPosition = m_questBarList[i].transform.localPosition;
			// Scroll value is the matching bar's distance above the bottom of the clip range
			// divided by total content height. Example: cellHeight 100, clip height 400, 10 bars,
			// bar at y = -200 gives (-200 + 400) / 1000 = 0.2; a bar at y = -350 lies in the last
			// cell of the clip range and gives 1.
			float contentHeight = m_questBarGrid.cellHeight * (float)m_questBarList.Count;
			float setValue;
			if (localPosition.y <= -m_Panel.clipRange.w + m_questBarGrid.cellHeight)
			{
				setValue = 1f;
			}
			else
			{
				float offsetFromClipBottom = localPosition.y + m_Panel.clipRange.w;
				setValue = Mathf.Abs(offsetFromClipBottom) / contentHeight;
			}
			m_questBarPanel.verticalScrollBar.scrollValue = setValue;
			break;
		}
		// With no matching quest the first bar is selected and the list is scrolled to the top.
		if (!is_scroll)
		{
			SelectExec(m_questBarList[0]);
			m_questBarPanel.verticalScrollBar.scrollValue = 0f;
		}
		transform.localPosition = QuestDetailPos;
	}

	/// <summary>
	/// Selects the first bar after the rebuild, which may be the placeholder when the list is
	/// empty.
	/// </summary>
	public void ResetInfo(List<QuestElement> _questList, QuestUtilInfo.OrderCategory _category, List<QuestAcceptInfo> _acceptQuestInfo, int[] _achieve)
	{
		InitInfo(_questList, _category, _acceptQuestInfo, _achieve);
		SelectExec(m_questBarList[0]);
		base.transform.localPosition = QuestDetailPos;
	}

	private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Sticky_Loop, base.gameObject);
	}

	/// <summary>
	/// Focus order is category menu objects, then bars, then detail menu objects; each outer menu
	/// is added only while it is active.
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> list = new List<GameObject>();
		if (CategoryMenu != null && CategoryMenu.gameObject.activeInHierarchy)
		{
			list.AddRange(CategoryMenu.GetFocusObjList());
		}
		foreach (QuestBar m_questBar in m_questBarList)
		{
			list.Add(m_questBar.gameObject);
		}
		if (m_questDetailMenu != null && m_questDetailMenu.gameObject.activeInHierarchy)
		{
			list.AddRange(m_questDetailMenu.GetFocusObjList());
		}
		return list;
	}

	private void NewLabelOFF()
	{
		foreach (QuestBar m_questBar in m_questBarList)
		{
			m_questBar.IsNew = false;
		}
	}
}
