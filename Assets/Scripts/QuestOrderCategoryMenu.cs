/*
 * Builds a quest menu opened either at an NPC shop or from the player's own menu. A chain of
 * coroutines loads accepted quests, server time, optional bag and garage contents, achievements,
 * character stats, clear records and equipment. The quest catalogue is then sorted into category
 * lists: offered, accepted, cleared, ready to report and joinable map rooms. Button clicks pick a
 * category and pass its list to the companion QuestListMenu window, which shows genres and
 * details. The last category is kept so it can be reopened after a detail view or the shop closes.
 * A static instance lets other code report finished quests, and a tutorial finger points at the
 * category holding a matching tutorial quest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public partial class QuestOrderCategoryMenu : UiPanelControl
{
	private static readonly string TUTORIAL_JOBCHANGE_KEY = "TUTORIAL_JOBCHANGE_";

	[SerializeField]
	private UILabel m_titleLabel;

	[SerializeField]
	private UILabel m_closeBtnLabel;

	[SerializeField]
	private UILabel m_npcNoOrderLabel;

	[SerializeField]
	private UILabel m_npcInOrderLabel;

	[SerializeField]
	private UILabel m_npcMapQuestLabel;

	[SerializeField]
	private UILabel m_pcInOrderLabel;

	[SerializeField]
	private UILabel m_pcClearOrderLabel;

	[SerializeField]
	private GameObject m_npcObjectParent;

	[SerializeField]
	private GameObject m_pcObjectParent;

	[SerializeField]
	private GameObject m_npcMapQuestBtnObj;

	[SerializeField]
	private GameObject m_helpBookButton;

	/// <summary>
	/// Looked up once by SetHelpBookElement. Null means no help entry exists for this window, and
	/// the help button stays hidden.
	/// </summary>
	private HelpBookElement m_helpBookElement;

	[SerializeField]
	private UIGrid m_npcDispGrid;

	[SerializeField]
	private GameObject m_npcReportBtnObj;

	[SerializeField]
	private UILabel m_npcReportBtnLabel;

	[SerializeField]
	private GameObject m_pcReportBtnObj;

	[SerializeField]
	private UILabel m_pcReportBtnLabel;

	/// <summary>
	/// When set, InitInfo also hides the main UI for NPC menus, and InfoUpdate also builds the PC
	/// accepted-order genre list.
	/// </summary>
	private bool m_protoDebug;

	/// <summary>
	/// Decides which button group WindowON shows and which category InitInfo opens by default.
	/// </summary>
	private MenuType m_menuType = MenuType.NPC;

	/// <summary>
	/// Shop numbers a quest must match through QuestUtilBase.isEqualShopNo. InitInfo replaces it,
	/// and the refresh entry points reuse it.
	/// </summary>
	private int[] m_shopNo = new int[1];

	/// <summary>
	/// Filled in place by GetQuestAcceptList and also handed to QuestListMenu, so it is cleared and
	/// refilled rather than replaced.
	/// </summary>
	private List<QuestAcceptInfo> m_questAcceptInfo = new List<QuestAcceptInfo>();

	private List<QuestWorldAcceptInfo> m_questWorldAcceptInfo;

	private List<QuestWorldServerStatusInfo> m_questWorldServerStatusInfo;

	/// <summary>
	/// After QuestClearListStart's callback this is never null, because a null response becomes an
	/// empty array; the filters loop over it directly.
	/// </summary>
	private QuestClearInfo[] m_questClearInfo;

	private InventoryListResponsePacket.Bag[] m_bag;

	private InventoryListResponsePacket.Bag[] m_garage;

	private ChrStatResponsePacket m_chrStatus;

	private EquipListResponsePacket m_EqInfo;

	private PvpRoomInfo[] m_roomInfoS;

	private int[] m_achieve;

	private List<QuestElement> m_noOrderQuestList;

	private List<QuestElement> m_acceptOrderQuestList;

	private List<QuestElement> m_clearOrderQuestList;

	private List<PvpRoomInfo> m_mapQuestEnterList;

	/// <summary>
	/// Accepted quests for this shop whose progress has reached 100. A non-empty list turns on the
	/// report buttons.
	/// </summary>
	private List<QuestElement> m_reportQuestList;

	/// <summary>
	/// True while the panel is moved off-screen for the shop, so OnBackKey does not close the
	/// hidden menu.
	/// </summary>
	private bool m_backEventSkip;

	/// <summary>
	/// Position saved before WindowFrameOut moves the panel, restored by WindowFrameIn.
	/// </summary>
	private Vector3 m_pos_save = Vector3.zero;

	/// <summary>
	/// Shop window opened from this menu. Update polls it, and once Unity has destroyed it the menu
	/// is restored and reloaded.
	/// </summary>
	private GameObject m_AcShopObj;

	private bool m_acShopActive;

	private bool m_equipInfoGet;

	/// <summary>
	/// Number of accepted quests, minus world, world boss, guerrilla raid and item-use quests, as
	/// computed by AcceptOrderCount.
	/// </summary>
	private int m_acceptOrderCount;

	/// <summary>
	/// Set by SelectCategoryCore and used by LastSelectCategoryList to reopen the same view.
	/// InitInfo resets it to null together with a NO_ORDER category.
	/// </summary>
	private List<QuestElement> m_lastQuestList;

	private QuestUtilInfo.OrderCategory m_lastCategory;

	private DateTime m_serverTime;

	/// <summary>
	/// Set by InitStartAfterAccept and cleared by InitInfo, which then tries to reopen the genre
	/// the player was browsing.
	/// </summary>
	private bool m_isAfterAccept;

	/// <summary>
	/// Set by InitStartAfterStop and cleared by InitInfo, which then tries to reopen the accepted
	/// list at the same genre.
	/// </summary>
	private bool m_isAfterStop;

	private QuestListMenu questListWindow;

	private GameObject tutorialGuideFingerObject;

	private bool isExistReportQuest;

	/// <summary>
	/// Quests finished while the menu is open, added by OnQuestFinish. WindowClose passes them to
	/// the tutorial flow, and WindowCloseTask empties the list.
	/// </summary>
	private List<QuestElement> m_reportedQuestList;

	/// <summary>
	/// Category where the tutorial quest was found. ResetTutorialGuideFinger hides the finger while
	/// that category is shown, except for the accepted category.
	/// </summary>
	private QuestUtilInfo.OrderCategory tutorialQuestOrderCategory = QuestUtilInfo.OrderCategory.NPC_REPORT_ORDER;

	public int[] ShopNo => m_shopNo;

	public ChrStatResponsePacket ChrStatus
	{
		get
		{
			return m_chrStatus;
		}
		set
		{
			m_chrStatus = value;
		}
	}

	/// <summary>
	/// Reads the stat packet, which stays null until InfoUpdate's stat request has answered.
	/// </summary>
	public int DP => m_chrStatus.inAdventurePoint;

	public int AcceptQuestNum => m_acceptOrderCount;

	public InventoryListResponsePacket.Bag[] Bag
	{
		get
		{
			return m_bag;
		}
		set
		{
			m_bag = value;
		}
	}

	public InventoryListResponsePacket.Bag[] Garage
	{
		get
		{
			return m_garage;
		}
		set
		{
			m_garage = value;
		}
	}

	public EquipListResponsePacket EqInfo => m_EqInfo;

	public int[] Achieve => m_achieve;

	public DateTime ServerTime => m_serverTime;

	public bool ProtoDebug
	{
		set
		{
			m_protoDebug = value;
		}
	}

	public static QuestOrderCategoryMenu instance
	{
		get;
		private set;
	}

	/// <summary>
	/// Set whenever a guide finger is created and cleared when that finger is destroyed.
	/// </summary>
	public int? TutorialQuestId
	{
		get;
		private set;
	}

	protected override void Awake()
	{
		base.Awake();
		// The list window is created before instance is set, and is linked back through
		// CategoryMenu so the two panels can drive each other.
		GameObject questListObj = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "prefab/ui/Menu/QuestOrderListUi");
		base.AddRedirectComponentToChild(m_npcObjectParent);
		base.AddRedirectComponentToChild(m_pcObjectParent);
		instance = this;
		m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData.qtMenu_MenuButtonLabel_quest);
		m_closeBtnLabel.text = StringTable.GetStringTable(StringTable.TableData.qtMenu_MenuCloseButtonLabel_back);
		m_npcNoOrderLabel.text = StringTable.GetStringTable(StringTable.TableData.qtMenu_CategoryLabel_noReceptionOrder);
		m_npcInOrderLabel.text = StringTable.GetStringTable(StringTable.TableData.qtMenu_CategoryLabel_receptedOrder);
		m_pcInOrderLabel.text = StringTable.GetStringTable(StringTable.TableData.qtMenu_CategoryLabel_receptedOrder);
		m_pcClearOrderLabel.text = StringTable.GetStringTable(StringTable.TableData.qtMenu_CategoryLabel_clear);
		m_npcMapQuestLabel.text = StringTable.GetStringTable(StringTable.TableData.qtMenu_CategoryLabel_mapQuestJoin);
		m_questWorldAcceptInfo = new List<QuestWorldAcceptInfo>();
		m_questWorldServerStatusInfo = new List<QuestWorldServerStatusInfo>();
		m_noOrderQuestList = new List<QuestElement>();
		m_acceptOrderQuestList = new List<QuestElement>();
		m_clearOrderQuestList = new List<QuestElement>();
		m_mapQuestEnterList = new List<PvpRoomInfo>();
		m_reportQuestList = new List<QuestElement>();
		m_reportedQuestList = new List<QuestElement>();
		questListWindow = questListObj.GetComponent<QuestListMenu>();
		questListWindow.CategoryMenu = this;
		// Turned back to false in WindowCloseTask, so it stays true for the whole time the menu
		// exists.
		SingletonMonoBehaviour<PlayerController>.inst.IsLvEffectBuildStop = true;
	}

	private void OnDestroy()
	{
		instance = null;
	}

	/// <summary>
	/// Runs its lookup only once per menu, because of the early return. NPC menus look up the
	/// NpcMenu entry and PC menus the PlayerMenu entry. The button is hidden when the entry is
	/// disabled or no help book is found, and this method never shows it again.
	/// </summary>
	private void SetHelpBookElement()
	{
		if (m_helpBookElement != null)
		{
			return;
		}
		UiWindowNameEnum windowName = UiWindowNameEnum.PlayerMenu;
		if (m_menuType == MenuType.NPC)
		{
			windowName = UiWindowNameEnum.NpcMenu;
		}
		GlobalResources instance = GlobalResources.GLOBAL_RESOURCES;
		ContentInviteData contentInviteData = instance.contentInviteData;
		ContentInviteElement? contentInviteElement = contentInviteData.Find(windowName);
		if (contentInviteElement.HasValue)
		{
			ContentInviteElement value = contentInviteElement.Value;
			m_helpBookElement = instance.helpBookData.find(contentInviteElement.Value.help_book_id);
			if (!value.isEnable)
			{
				m_helpBookButton.SetActive(false);
			}
		}
		if (m_helpBookElement == null)
		{
			m_helpBookButton.SetActive(false);
		}
	}

	/// <summary>
	/// Polls every frame while the shop is open. When the shop object compares equal to null, the
	/// frame comes back, the main UI is hidden and InitStart reloads all data with the same type
	/// and shop numbers.
	/// </summary>
	private void Update()
	{
		if (m_acShopActive && m_AcShopObj == null)
		{
			WindowFrameIn();
			m_acShopActive = false;
			UIManager.MainUIVisible = false;
			InitStart(m_menuType, m_shopNo);
		}
	}

	/// <summary>
	/// Only NPC menus get a finger. The lists are searched in a fixed order: accepted, then
	/// offered, then ready to report. The first tutorial quest found decides the category, the
	/// stored id and the button the finger is attached to. All three fingers use the same local
	/// offset.
	/// </summary>
	private void CreateTutorialGuideFinger()
	{
		if (m_menuType != MenuType.NPC)
		{
			return;
		}
		QuestElement questElement2;
		if ((questElement2 = m_acceptOrderQuestList.Find(delegate(QuestElement questElement)
		{
			return IsTutorialQuest(questElement);
		})) != null)
		{
			tutorialQuestOrderCategory = QuestUtilInfo.OrderCategory.NPC_ACCEPT_ORDER;
			TutorialQuestId = questElement2.quest_id;
			tutorialGuideFingerObject = QuestTutorialGuideCreate.CreateQuestTapGuide(new Vector3(120f, -48f, -100f), m_closeBtnLabel.transform.parent.gameObject);
			return;
		}
		if ((questElement2 = m_noOrderQuestList.Find(delegate(QuestElement questElement)
		{
			return IsTutorialQuest(questElement);
		})) != null)
		{
			tutorialQuestOrderCategory = QuestUtilInfo.OrderCategory.NO_ORDER;
			TutorialQuestId = questElement2.quest_id;
			tutorialGuideFingerObject = QuestTutorialGuideCreate.CreateQuestTapGuide(new Vector3(120f, -48f, -100f), m_npcNoOrderLabel.transform.parent.gameObject);
			return;
		}
		if ((questElement2 = m_reportQuestList.Find(delegate(QuestElement questElement)
		{
			return IsTutorialQuest(questElement);
		})) != null)
		{
			tutorialQuestOrderCategory = QuestUtilInfo.OrderCategory.NPC_REPORT_ORDER;
			TutorialQuestId = questElement2.quest_id;
			tutorialGuideFingerObject = QuestTutorialGuideCreate.CreateQuestTapGuide(new Vector3(120f, -48f, -100f), m_npcReportBtnObj);
		}
	}

	private void DestroyTutorialGuideFinger()
	{
		// TutorialQuestId is cleared only together with an existing finger object.
		if ((bool)tutorialGuideFingerObject)
		{
			UnityEngine.Object.Destroy(tutorialGuideFingerObject);
			tutorialGuideFingerObject = null;
			TutorialQuestId = null;
		}
	}

	private void ResetTutorialGuideFinger()
	{
		if ((bool)tutorialGuideFingerObject)
		{
			// Example: the finger was placed on the offered button. Opening the offered category
			// makes m_lastCategory equal NO_ORDER, so the finger hides; picking any other category
			// shows it again. A finger on the accepted button stays visible in every category.
			tutorialGuideFingerObject.SetActive(tutorialQuestOrderCategory == QuestUtilInfo.OrderCategory.NPC_ACCEPT_ORDER || !(m_lastCategory == tutorialQuestOrderCategory));
		}
	}

	/// <summary>
	/// Full open: it waits for pending asset downloads and fetches bag and garage.
	/// </summary>
	public void InitStart(MenuType _type, params int[] _shop_no)
	{
		StartCoroutine(InitInfo(_type, _shop_no, true, true));
	}

	/// <summary>
	/// Skips the asset wait and the inventory fetch, so bag and garage keep their earlier contents.
	/// </summary>
	public void InitStartAfterAccept()
	{
		m_isAfterAccept = true;
		StartCoroutine(InitInfo(m_menuType, m_shopNo, false, false));
	}

	public void InitStartAfterStop()
	{
		m_isAfterStop = true;
		StartCoroutine(InitInfo(m_menuType, m_shopNo, false, false));
	}

	/// <summary>
	/// Skips the asset wait but fetches bag and garage again.
	/// </summary>
	public void InitStartAfterFinish()
	{
		StartCoroutine(InitInfo(m_menuType, m_shopNo, false, true));
	}

	/// <summary>
	/// Waits for assets but keeps the earlier bag and garage contents.
	/// </summary>
	private void InitStartAfterWorldAcceptReserve()
	{
		StartCoroutine(InitInfo(m_menuType, m_shopNo, true, false));
	}

	/// <summary>
	/// The panel's children stay hidden while InfoUpdate loads. InfoUpdate must finish before the
	/// finger is created, because the finger search reads the rebuilt lists.
	/// </summary>
	private IEnumerator InitInfo(MenuType _type, int[] _shop_no, bool _wait_skip, bool _inventory_req)
	{
		if (_type == MenuType.PC || m_protoDebug)
		{
			UIManager.MainUIVisible = false;
		}
		m_menuType = _type;
		m_shopNo = _shop_no;
		m_pos_save = transform.localPosition;
		m_lastQuestList = null;
		m_lastCategory = QuestUtilInfo.OrderCategory.NO_ORDER;
		DestroyTutorialGuideFinger();
		CommonUtilBase.SetChildActiveRecursively(gameObject, false);
		yield return InfoUpdate(_type, _shop_no, _wait_skip, _inventory_req, true);
		CreateTutorialGuideFinger();
		if (m_isAfterAccept)
		{
			m_isAfterAccept = false;
			// If the offered list still holds a quest in the genre last picked in QuestListMenu,
			// that genre is reopened directly and the default category is skipped. Otherwise the
			// code falls through to the normal path.
			if (m_noOrderQuestList.Exists((QuestElement q) => q.genre == QuestListMenu.instance.LastSelectedGenreName))
			{
				SelectCategoryCore(m_noOrderQuestList, QuestUtilInfo.OrderCategory.NO_ORDER);
				QuestListMenu.instance.CreateGenreList(m_noOrderQuestList, QuestUtilInfo.OrderCategory.NO_ORDER, m_questAcceptInfo);
				CommonUtilBase.StartCoroutine(QuestListMenu.instance.SelectGenre(QuestListMenu.instance.LastSelectedGenreName));
				CommonUtilBase.SetChildActiveRecursively(QuestListMenu.instance.gameObject, false);
				SetHelpBookElement();
				WindowON();
				yield break;
			}
		}
		if (m_isAfterStop)
		{
			m_isAfterStop = false;
			if (m_acceptOrderQuestList.Exists((QuestElement q) => q.genre == QuestListMenu.instance.LastSelectedGenreName))
			{
				SelectCategoryCore(m_acceptOrderQuestList, QuestUtilInfo.OrderCategory.NPC_ACCEPT_ORDER);
				QuestListMenu.instance.CreateGenreList(m_acceptOrderQuestList, QuestUtilInfo.OrderCategory.NPC_ACCEPT_ORDER, m_questAcceptInfo);
				CommonUtilBase.StartCoroutine(QuestListMenu.instance.SelectGenre(QuestListMenu.instance.LastSelectedGenreName));
				CommonUtilBase.SetChildActiveRecursively(QuestListMenu.instance.gameObject, false);
				SetHelpBookElement();
				WindowON();
				yield break;
			}
		}
		// Default path: both windows are made visible and the menu type's main category is opened.
		// This runs after each InfoUpdate call, so it overrides the category InfoUpdate left
		// recorded.
		CommonUtilBase.SetChildActiveRecursively(QuestListMenu.instance.gameObject, true);
		CommonUtilBase.SetChildActiveRecursively(gameObject, true);
		switch (m_menuType)
		{
		case MenuType.NPC:
			SelectCategory(m_noOrderQuestList, QuestUtilInfo.OrderCategory.NO_ORDER);
			break;
		case MenuType.PC:
			SelectCategory(m_acceptOrderQuestList, QuestUtilInfo.OrderCategory.PC_ACCEPT_ORDER);
			break;
		}
		SetHelpBookElement();
		WindowON();
	}

	public IEnumerator InfoUpdate()
	{
		// Refresh that skips the asset wait, fetches inventory and passes isReInit as false to
		// CreateGenreList.
		yield return InfoUpdate(m_menuType, m_shopNo, false, true, false);
	}

	/// <summary>
	/// The requests run in sequence, and their order matters. Server time, stats, clear records,
	/// bag and garage must be loaded before the filter loop, because isEnableAcceptOrderQuest and
	/// isQuestTriggerClear read them. AcceptOrderCount fetches the accepted list again and rebuilds
	/// the accepted list and count.
	/// </summary>
	public IEnumerator InfoUpdate(MenuType _type, int[] _shop_no, bool _wait_skip, bool _inventory_req, bool isReInit = true)
	{
		if (_wait_skip && !InitialAsset.SkipAssetDl)
		{
			// Shows a connecting dialog and waits half a second before checking the download flag
			// again and waiting for all asset downloads.
			SingletonMonoBehaviour<PopupMessageQueManager>.inst.ActiveHeightMessage = true;
			CommonUtilBase.CreateConnectDialog();
			yield return new WaitForSeconds(0.5f);
			if (!InitialAsset.SkipAssetDl)
			{
				yield return StartCoroutine(WaitAssetListClass.DownloadAssetWaitAll());
			}
			CommonUtilBase.DeleteConnectDialog();
			SingletonMonoBehaviour<PopupMessageQueManager>.inst.ActiveHeightMessage = false;
		}
		yield return GetQuestAcceptList();
		ServerDateTimeRequestPacket reqPacket = new ServerDateTimeRequestPacket();
		yield return CommonApi.ServerDateTimeStart(reqPacket, delegate(DateTime t)
		{
			m_serverTime = t;
		});
		if (_inventory_req)
		{
			yield return GetBagInfo(delegate(InventoryListResponsePacket.Bag[] bag)
			{
				m_bag = bag;
			});
			yield return GetGarageInfo(delegate(InventoryListResponsePacket.Bag[] garage)
			{
				m_garage = garage;
			});
		}
		// Kept in a local as well, because the same array is passed to each CreateGenreList call
		// below.
		int[] achieve = null;
		yield return CommonApi.AchieveGetClearListStart(delegate(int[] dst)
		{
			achieve = dst;
		});
		m_achieve = achieve;
		yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>(delegate(ChrStatResponsePacket response)
		{
			m_chrStatus = response;
		}, new ChrStatRequestPacket());
		yield return CommonApi.QuestClearListStart(delegate(QuestClearListResponse _obj)
		{
			m_questClearInfo = _obj.infoS ?? new QuestClearInfo[0];
		});
		yield return CommonApi.GetEquipInfoListStart(delegate(EquipListResponsePacket _obj)
		{
			m_EqInfo = _obj;
		});
		yield return AcceptOrderCount();
		// The lists each category shows: quests offered here, cleared ones, accepted ones ready to report.
		m_noOrderQuestList.Clear();
		m_clearOrderQuestList.Clear();
		m_reportQuestList.Clear();
		foreach (KeyValuePair<int, QuestElement> pair in GlobalResources.GLOBAL_RESOURCES.questData.GetEnumerable())
		{
			if (isEnableNoOrderQuest(pair.Value))
			{
				m_noOrderQuestList.Add(pair.Value);
			}
			if (IsQuestClear(pair.Key))
			{
				m_clearOrderQuestList.Add(pair.Value);
			}
		}
		foreach (QuestAcceptInfo item in m_questAcceptInfo)
		{
			QuestElement quest = GlobalResources.GLOBAL_RESOURCES.questData.find(item.quest_id);
			// A quest is reportable when it is known, not an item-use quest, belongs to this shop
			// and has progress of at least 100.
			if (quest != null && !quest.isItemUseQuest && QuestUtilBase.isEqualShopNo(quest, m_shopNo) && QuestUtil.GetQuestProgress(quest, item, m_bag, m_EqInfo, m_achieve) >= 100)
			{
				m_reportQuestList.Add(quest);
			}
		}
		// Genre lists are built for each category up front. Each SelectCategoryCore call
		// overwrites the last one, so for NPC menus the accepted category ends up recorded.
		switch (m_menuType)
		{
		case MenuType.NPC:
			SelectCategoryCore(m_noOrderQuestList, QuestUtilInfo.OrderCategory.NO_ORDER);
			QuestListMenu.instance.CreateGenreList(m_noOrderQuestList, QuestUtilInfo.OrderCategory.NO_ORDER, m_questAcceptInfo, achieve, isReInit);
			SelectCategoryCore(m_acceptOrderQuestList, QuestUtilInfo.OrderCategory.NPC_ACCEPT_ORDER);
			QuestListMenu.instance.CreateGenreList(m_acceptOrderQuestList, QuestUtilInfo.OrderCategory.NPC_ACCEPT_ORDER, m_questAcceptInfo, achieve, isReInit);
			break;
		case MenuType.PC:
			SelectCategoryCore(m_noOrderQuestList, QuestUtilInfo.OrderCategory.NO_ORDER);
			QuestListMenu.instance.CreateGenreList(m_noOrderQuestList, QuestUtilInfo.OrderCategory.NO_ORDER, m_questAcceptInfo, achieve, isReInit);
			if (m_protoDebug)
			{
				SelectCategoryCore(m_acceptOrderQuestList, QuestUtilInfo.OrderCategory.PC_ACCEPT_ORDER);
				QuestListMenu.instance.CreateGenreList(m_acceptOrderQuestList, QuestUtilInfo.OrderCategory.PC_ACCEPT_ORDER, m_questAcceptInfo, achieve, isReInit);
			}
			break;
		}
	}

	public void QuestDetailBackWindowON()
	{
		StartCoroutine(__QuestDetailBackWindowON());
	}

	/// <summary>
	/// Hides the panel while the map room list is refreshed behind a connecting dialog, then shows
	/// it and reopens the last category.
	/// </summary>
	private IEnumerator __QuestDetailBackWindowON()
	{
		WindowOFF();
		CommonUtilBase.CreateConnectDialog();
		yield return GetSpecialDefeatRoomList();
		CommonUtilBase.DeleteConnectDialog();
		WindowON();
		yield return LastSelectCategoryList();
	}

	public void WindowOFF()
	{
		CommonUtilBase.SetChildActiveRecursively(gameObject, false);
	}

	/// <summary>
	/// NPC menus show the NPC group, show the map-quest button only when rooms were found, and
	/// reposition the grid. PC menus show the PC group and show their report button when reports
	/// exist. The help button stays hidden if no help entry was found.
	/// </summary>
	public void WindowON()
	{
		QuestListMenu.instance.WindowON();
		CommonUtilBase.SetChildActiveRecursively(gameObject, true);
		switch (m_menuType)
		{
		case MenuType.NPC:
			CommonUtilBase.SetChildActiveRecursively(m_pcObjectParent, false);
			CommonUtilBase.SetChildActiveRecursively(m_npcObjectParent, true);
			CommonUtilBase.SetActiveRecursively(m_npcMapQuestBtnObj, m_mapQuestEnterList.Count > 0);
			m_npcDispGrid.Reposition();
			break;
		case MenuType.PC:
			CommonUtilBase.SetChildActiveRecursively(m_pcObjectParent, true);
			CommonUtilBase.SetChildActiveRecursively(m_npcObjectParent, false);
			CommonUtilBase.SetActiveRecursively(m_npcMapQuestBtnObj, false);
			CommonUtilBase.SetActiveRecursively(m_pcReportBtnObj, m_reportQuestList.Count > 0);
			break;
		}
		if (m_helpBookElement == null)
		{
			m_helpBookButton.SetActive(false);
		}
		CommonUtilBase.SetActiveRecursively(m_npcReportBtnObj, m_reportQuestList.Count > 0);
		ResetTutorialGuideFinger();
	}

	/// <summary>
	/// The tutorial flow is asked first for a tutorial tied to accepted quests, then for one tied
	/// to quests reported this session. If it returns a number, both windows are hidden and
	/// WindowCloseTask is handed to TutorialFlowManager.Call instead of running now.
	/// </summary>
	public void WindowClose()
	{
		if ((bool)TutorialFlowManager.instance)
		{
			int? tutorialNo = TutorialFlowManager.instance.QuestAcceptOrder(m_acceptOrderQuestList);
			if (!tutorialNo.HasValue)
			{
				tutorialNo = TutorialFlowManager.instance.AfterQuestReport(m_reportedQuestList);
			}
			if (tutorialNo.HasValue)
			{
				WindowOFF();
				QuestListMenu.instance.WindowOFF();
				TutorialFlowManager.instance.Call(WindowCloseTask, tutorialNo.Value);
				return;
			}
		}
		WindowCloseTask();
	}

	/// <summary>
	/// Clears the session's reported quests and the finger, lifts the level-effect stop set in
	/// Awake, and queues a quest progress check with zero delay. It then destroys this panel,
	/// closes the list window and shows the main UI again.
	/// </summary>
	private void WindowCloseTask()
	{
		m_reportedQuestList.Clear();
		DestroyTutorialGuideFinger();
		SingletonMonoBehaviour<PlayerController>.inst.IsLvEffectBuildStop = false;
		SceneManager.questProgressManager.ReservationQuestProgressCheck(0f, QuestProgressManager.RESERVE_TYPE.DEFAULT);
		UnityEngine.Object.Destroy(gameObject);
		QuestListMenu.instance.WindowClose();
		UIManager.MainUIVisible = true;
	}

	/// <summary>
	/// Hides the panel by shifting it rather than deactivating it. Example: a panel at (0, 0, 0)
	/// moves to (0, 1000, 0), and WindowFrameIn moves it back to the saved (0, 0, 0). The list
	/// window moves the same way.
	/// </summary>
	public void WindowFrameOut()
	{
		m_backEventSkip = true;
		m_pos_save = transform.localPosition;
		transform.localPosition = transform.localPosition + new Vector3(0f, 1000f, 0f);
		QuestListMenu.instance.WindowFrameOut();
	}

	public void WindowFrameIn()
	{
		m_backEventSkip = false;
		transform.localPosition = m_pos_save;
		QuestListMenu.instance.WindowFrameIn();
	}

	/// <summary>
	/// A map category falls back to offered quests when no rooms remain. The report categories
	/// fetch achievements again. Other categories reuse the stored list.
	/// </summary>
	public IEnumerator LastSelectCategoryList()
	{
		if (m_lastCategory == QuestUtilInfo.OrderCategory.MAP_QUEST_JOIN)
		{
			if (m_mapQuestEnterList.Count > 0)
			{
				MapQuestCategory();
			}
			else
			{
				SelectCategory(m_noOrderQuestList, QuestUtilInfo.OrderCategory.NO_ORDER);
			}
		}
		else if (m_lastCategory == QuestUtilInfo.OrderCategory.NPC_REPORT_ORDER || m_lastCategory == QuestUtilInfo.OrderCategory.PC_REPORT_OREDR)
		{
			yield return SelectReportCategory(m_lastCategory);
		}
		else
		{
			SelectCategory(m_lastQuestList, m_lastCategory);
		}
	}

	private IEnumerator GetQuestAcceptList()
	{
		// All three lists are cleared before the request, so earlier entries do not remain. The
		// world lists are filled only when the response includes them.
		m_questAcceptInfo.Clear();
		m_questWorldAcceptInfo.Clear();
		m_questWorldServerStatusInfo.Clear();
		yield return CommonApi.QuestAcceptListStart(delegate(QuestAcceptListResponse _obj)
		{
			m_questAcceptInfo.AddRange(_obj.infoS);
			if (_obj.world_infoS != null)
			{
				m_questWorldAcceptInfo.AddRange(_obj.world_infoS);
			}
			if (_obj.wld_server_infoS != null)
			{
				m_questWorldServerStatusInfo.AddRange(_obj.wld_server_infoS);
			}
		});
	}

	/// <summary>
	/// Keeps only rooms whose mission quest has its prerequisites met. m_roomInfoS keeps the raw
	/// response between calls.
	/// </summary>
	private IEnumerator GetSpecialDefeatRoomList()
	{
		m_mapQuestEnterList.Clear();
		yield return CommonApi.SpecialDefeatQuestListRoomStart(delegate(long _reserve_map_uid, PvpRoomInfo[] _infoS)
		{
			m_roomInfoS = _infoS;
		}, 2);
		PvpRoomInfo[] roomInfoS = m_roomInfoS;
		for (int i = 0; i < roomInfoS.Length; i++)
		{
			PvpRoomInfo roomInfo = roomInfoS[i];
			QuestElement questElement = GlobalResources.GLOBAL_RESOURCES.questData.find(roomInfo.mission_no);
			if (isQuestTriggerClear(questElement))
			{
				m_mapQuestEnterList.Add(roomInfo);
			}
		}
	}

	/// <summary>
	/// Records the category with no list, because reports are shown from m_reportQuestList together
	/// with freshly fetched achievements.
	/// </summary>
	private IEnumerator SelectReportCategory(QuestUtilInfo.OrderCategory category)
	{
		int[] achieve = null;
		yield return CommonApi.AchieveGetClearListStart(delegate(int[] dst)
		{
			achieve = dst;
		});
		SelectCategoryCore(null, category);
		QuestListMenu.instance.InitInfoReport(m_reportQuestList, category, m_questAcceptInfo, achieve);
	}

	/// <summary>
	/// Passes only the bag part of the inventory response. A null callback is ignored.
	/// </summary>
	public IEnumerator GetBagInfo(Action<InventoryListResponsePacket.Bag[]> res)
	{
		yield return CommonApi.GetInventoryItemListStart(delegate(InventoryListResponsePacket _obj)
		{
			if (res != null)
			{
				res(_obj.inBag);
			}
		});
	}

	/// <summary>
	/// Passes the garage entries; the second callback value is discarded.
	/// </summary>
	public IEnumerator GetGarageInfo(Action<InventoryListResponsePacket.Bag[]> res)
	{
		yield return CommonApi.ListupGarageStart(delegate(InventoryListResponsePacket.Bag[] _arg1, int _arg2)
		{
			if (res != null)
			{
				res(_arg1);
			}
		});
	}

	/// <summary>
	/// The count starts at the full accepted total, and each excluded quest type takes one off.
	/// Unknown ids are skipped without lowering it. Example: five accepted quests, one a world
	/// quest and one missing from questData, give a count of 4 and a list of 3.
	/// </summary>
	public IEnumerator AcceptOrderCount()
	{
		yield return CommonUtilBase.StartCoroutine(GetQuestAcceptList());
		m_acceptOrderCount = m_questAcceptInfo.Count;
		m_acceptOrderQuestList.Clear();
		foreach (QuestAcceptInfo item in m_questAcceptInfo)
		{
			QuestElement questElement = GlobalResources.GLOBAL_RESOURCES.questData.find(item.quest_id);
			if (questElement == null)
			{
				continue;
			}
			if (questElement.isWorldQuest || questElement.isWorldBossQuest || questElement.isGuerrillaRaidQuest || questElement.isItemUseQuest)
			{
				m_acceptOrderCount--;
				continue;
			}
			m_acceptOrderQuestList.Add(questElement);
		}
	}

	private bool IsTutorialQuest(QuestElement questElement)
	{
		return QuestTutorialGuideCreate.IsMatchTutorialQuest(questElement);
	}

	private bool isEnableNoOrderQuest(QuestElement _target_quest)
	{
		return isEnableAcceptOrderQuest(_target_quest, AccpetOrderType.NO_ORDER);
	}

	private bool isEnableWorldQuest(QuestElement _target_quest)
	{
		return isEnableAcceptOrderQuest(_target_quest, AccpetOrderType.WORLD_AUTO_ACCEPT);
	}

	/// <summary>
	/// Each check rejects the quest; it is offered only if all of them pass. Already accepted
	/// quests are rejected first, and world quests are kept in or out according to the order type.
	/// </summary>
	private bool isEnableAcceptOrderQuest(QuestElement _target_quest, AccpetOrderType _orderType)
	{
		if (!QuestUtilBase.isEqualShopNo(_target_quest, m_shopNo))
		{
			return false;
		}
		foreach (QuestAcceptInfo item in m_questAcceptInfo)
		{
			if (item.quest_id == _target_quest.quest_id)
			{
				return false;
			}
		}
		switch (_orderType)
		{
		case AccpetOrderType.WORLD_AUTO_ACCEPT:
			if (!_target_quest.isWorldQuest)
			{
				return false;
			}
			break;
		case AccpetOrderType.NO_ORDER:
			if (_target_quest.isWorldQuest)
			{
				return false;
			}
			break;
		}
		if (_target_quest.isWorldBossQuest)
		{
			return false;
		}
		if (_target_quest.isGuerrillaRaidQuest)
		{
			return false;
		}
		if (!_target_quest.disp_flg)
		{
			return false;
		}
		// The display window is inclusive at both ends. Timed and event quests must also fall
		// within their start and end times.
		if (m_serverTime < _target_quest.dispStartDate || m_serverTime > _target_quest.dispEndDate)
		{
			return false;
		}
		if (_target_quest.isTimeLimitSet && (m_serverTime < _target_quest.startDateTime || m_serverTime > _target_quest.endDateTime))
		{
			return false;
		}
		if (_target_quest.isEventQuest && (m_serverTime < _target_quest.startDateTime || m_serverTime > _target_quest.endDateTime))
		{
			return false;
		}
		// special_trigger minus one is compared with DayOfWeek, where Sunday is 0. Example: a
		// value of 3 shows the quest only when DayOfWeek is 2, Tuesday. A value of 0 or less shows
		// it every day.
		if (_target_quest.isDailyQuest && _target_quest.special_trigger > 0 && _target_quest.special_trigger - 1 != (int)m_serverTime.DayOfWeek)
		{
			return false;
		}
		if (_target_quest.isFeatureCheck && !_target_quest.checkFeature(m_chrStatus.inJobNo))
		{
			return false;
		}
		if (m_chrStatus.inReincarnationCount < _target_quest.limit_reincarnation_count_min)
		{
			return false;
		}
		// Bounds of zero or less mean no limit. Example: min 0 and max 0 give a range of 0 to
		// 9999, so any level passes.
		int minLv = ((_target_quest.graid_min_lv > 0) ? _target_quest.graid_min_lv : 0);
		int maxLv = ((_target_quest.graid_max_lv <= 0) ? 9999 : _target_quest.graid_max_lv);
		if (m_chrStatus.inBaseLv < minLv)
		{
			return false;
		}
		if (m_chrStatus.inBaseLv > maxLv)
		{
			return false;
		}
		// Non-repeatable quests disappear once any clear record has their id.
		if (!_target_quest.isRepeatType)
		{
			QuestClearInfo[] questClearInfo = m_questClearInfo;
			for (int i = 0; i < questClearInfo.Length; i++)
			{
				if (questClearInfo[i].quest_id == _target_quest.quest_id)
				{
					return false;
				}
			}
		}
		if (_target_quest.isWorldQuest)
		{
			QuestWorldServerStatusInfo? questWorldServerStatusInfo = QuestUtil.GetWorldQuestServerInfo(m_questWorldServerStatusInfo, _target_quest.quest_id);
			bool isForceStarted = questWorldServerStatusInfo.HasValue && questWorldServerStatusInfo.Value.force_start;
			// A world quest is hidden while the server has force-started it and the time lies
			// within its start, inclusive, and end, exclusive.
			if (m_serverTime >= _target_quest.startDateTime && m_serverTime < _target_quest.endDateTime && isForceStarted)
			{
				return false;
			}
		}
		if (!isQuestTriggerClear(_target_quest))
		{
			return false;
		}
		if (!isEnableAcceptGroupQuest(_target_quest))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Guerrilla raids always count as started. For world and world boss quests, the last matching
	/// accept entry decides whether the accept count has reached world_start_num; with no entry the
	/// result is false.
	/// </summary>
	private bool isStartWorldQuest(QuestElement _target_quest)
	{
		if (_target_quest.isGuerrillaRaidQuest)
		{
			return true;
		}
		if (!_target_quest.isWorldQuest && !_target_quest.isWorldBossQuest)
		{
			return false;
		}
		bool result = false;
		foreach (QuestWorldAcceptInfo item in m_questWorldAcceptInfo)
		{
			if (item.quest_id == _target_quest.quest_id)
			{
				result = item.accept_cnt >= _target_quest.world_start_num;
			}
		}
		return result;
	}

	/// <summary>
	/// Once any member of a group with two or more quests is cleared, every quest of that group is
	/// refused. Example: in group {A, B}, clearing A blocks B. A group of one never blocks.
	/// </summary>
	private bool isEnableAcceptGroupQuest(QuestElement _target_quest)
	{
		QuestGroupElement[] groupElements = GlobalResources.GLOBAL_RESOURCES.questGroupData.findSameGroupListFromQuestID(_target_quest.quest_id);
		if (groupElements != null)
		{
			bool anyCleared = false;
			for (int i = 0; i < groupElements.Length; i++)
			{
				QuestGroupElement ele = groupElements[i];
				int clearIndex = Array.FindIndex(m_questClearInfo, (QuestClearInfo clear) => clear.quest_id == ele.questID);
				if (clearIndex >= 0)
				{
					anyCleared = true;
					break;
				}
			}
			if (anyCleared && groupElements.Length > 1)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Up to three prerequisite ids are checked. Ids with no quest entry are skipped, and every
	/// known prerequisite must appear among the clear records.
	/// </summary>
	private bool isQuestTriggerClear(QuestElement _target_quest)
	{
		int[] trigQuestIds = new int[3]
		{
			_target_quest.trig_quest_id1,
			_target_quest.trig_quest_id2,
			_target_quest.trig_quest_id3
		};
		foreach (int trigQuestId in trigQuestIds)
		{
			QuestElement questElement = GlobalResources.GLOBAL_RESOURCES.questData.find(trigQuestId);
			if (questElement == null)
			{
				continue;
			}
			bool isCleared = false;
			QuestClearInfo[] questClearInfo = m_questClearInfo;
			foreach (QuestClearInfo questClearInfo2 in questClearInfo)
			{
				if (questClearInfo2.quest_id == trigQuestId)
				{
					isCleared = true;
					break;
				}
			}
			if (!isCleared)
			{
				return false;
			}
		}
		if (_target_quest.isItemUseQuest)
		{
			// One unlocked stack in the bag or the garage must hold the full amount by itself.
			// Example: with 5 needed, two stacks of 3 fail, while one stack of 5 passes.
			bool hasTrigItem = Array.FindIndex(m_bag, (InventoryListResponsePacket.Bag _info) => !_info.locked && _info.itemNo == _target_quest.trig_item_id && _info.itemCount >= _target_quest.trig_item_num) >= 0;
			int garageIndex = Array.FindIndex(m_garage, (InventoryListResponsePacket.Bag _info) => !_info.locked && _info.itemNo == _target_quest.trig_item_id && _info.itemCount >= _target_quest.trig_item_num);
			hasTrigItem = ((garageIndex >= 0) ? true : hasTrigItem);
			if (!hasTrigItem)
			{
				return false;
			}
		}
		// The character's base level must lie between trig_lv and level_upper_limit, both
		// inclusive.
		if (m_chrStatus.inBaseLv < _target_quest.trig_lv)
		{
			return false;
		}
		if (m_chrStatus.inBaseLv > _target_quest.level_upper_limit)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Records the selection before handing the list to QuestListMenu, so the finger visibility is
	/// updated first.
	/// </summary>
	private void SelectCategory(List<QuestElement> questList, QuestUtilInfo.OrderCategory category)
	{
		SelectCategoryCore(questList, category);
		QuestListMenu.instance.InitGenreInfo(questList, category, m_questAcceptInfo);
	}

	private void MapQuestCategory()
	{
		SelectCategoryCore(null, QuestUtilInfo.OrderCategory.MAP_QUEST_JOIN);
		QuestListMenu.instance.InitInfoMapQuest(m_mapQuestEnterList);
	}

	/// <summary>
	/// Every category change passes through here, which keeps the last category and the finger
	/// visibility in step.
	/// </summary>
	private void SelectCategoryCore(List<QuestElement> questList, QuestUtilInfo.OrderCategory category)
	{
		m_lastQuestList = questList;
		m_lastCategory = category;
		ResetTutorialGuideFinger();
	}

	public override void OnChildClick(GameObject component)
	{
		StartCoroutine(OnClickTask(component));
	}

	/// <summary>
	/// Buttons are matched by GameObject name, so renaming a button in the prefab silently stops
	/// its action. The report buttons wait for the achievement fetch before finishing.
	/// </summary>
	private IEnumerator OnClickTask(GameObject component)
	{
		string componentName = component.name;
		switch (componentName)
		{
		case "CloseBtn":
			WindowClose();
			break;
		case "NpcNoOrderBtn":
			SelectCategory(m_noOrderQuestList, QuestUtilInfo.OrderCategory.NO_ORDER);
			break;
		case "NpcInOrderBtn":
			SelectCategory(m_acceptOrderQuestList, QuestUtilInfo.OrderCategory.NPC_ACCEPT_ORDER);
			break;
		case "PcInOrderBtn":
			SelectCategory(m_acceptOrderQuestList, QuestUtilInfo.OrderCategory.PC_ACCEPT_ORDER);
			break;
		case "PcClearOrderBtn":
			SelectCategory(m_clearOrderQuestList, QuestUtilInfo.OrderCategory.CLEAR_ORDER);
			break;
		case "NpcMapQuestBtn":
			MapQuestCategory();
			break;
		case "NpcReportBtn":
			yield return SelectReportCategory(QuestUtilInfo.OrderCategory.NPC_REPORT_ORDER);
			break;
		case "PcReportBtn":
			yield return SelectReportCategory(QuestUtilInfo.OrderCategory.PC_REPORT_OREDR);
			break;
		case "AcShopBtn":
		case "AcShopBtn2":
			// The shop opens only when neither the platform setting nor AcShopManager disables it.
			// AcShopBtn uses the first item id and AcShopBtn2 the second. The result callback is
			// empty, because Update restores the menu once the shop object is gone.
			if (!AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop && !AcShopManager.ignore_ac_shop)
			{
				WindowFrameOut();
				int itemId = (componentName == "AcShopBtn") ? AvabelSetting.Instance.GetDataOnPlatform().ACShopItemIdQuest : AvabelSetting.Instance.GetDataOnPlatform().ACShopItemIdQuest2;
				m_acShopActive = true;
				m_AcShopObj = AcShopManager.Create(delegate(GameConstants.WindowResult res)
				{
				}, AcShopTopWindow.AcShopCategory.RECOMMEND_ID, itemId);
			}
			break;
		case "HelpBookBtn":
			OnClickHelpBook();
			break;
		}
		yield return null;
	}

	/// <summary>
	/// Both windows are hidden while the help content runs and are shown again whatever result the
	/// callback receives.
	/// </summary>
	private void OnClickHelpBook()
	{
		if (m_helpBookElement != null)
		{
			questListWindow.gameObject.SetActive(false);
			gameObject.SetActive(false);
			HelpContentExec.Create(delegate(bool res)
			{
				questListWindow.gameObject.SetActive(true);
				gameObject.SetActive(true);
			}, m_helpBookElement);
		}
	}

	public override void OnBackKey()
	{
		// The back key is ignored while the panel is shifted off-screen for the shop.
		if (!m_backEventSkip)
		{
			WindowClose();
		}
	}

	/// <summary>
	/// Returns seven objects in a fixed order: the five category buttons reached through their
	/// labels' parents, the NPC report button, and the close button.
	/// </summary>
	public List<GameObject> GetFocusObjList()
	{
		List<GameObject> list = new List<GameObject>();
		list.Add(m_npcNoOrderLabel.transform.parent.gameObject);
		list.Add(m_npcInOrderLabel.transform.parent.gameObject);
		list.Add(m_npcMapQuestLabel.transform.parent.gameObject);
		list.Add(m_npcReportBtnObj);
		list.Add(m_pcInOrderLabel.transform.parent.gameObject);
		list.Add(m_pcClearOrderLabel.transform.parent.gameObject);
		list.Add(m_closeBtnLabel.transform.parent.gameObject);
		return list;
	}

	/// <summary>
	/// Static entry point. A finished quest is dropped when no menu instance exists.
	/// </summary>
	public static void OnQuestFinish(QuestElement questEle)
	{
		if (instance != null)
		{
			instance.m_reportedQuestList.Add(questEle);
		}
	}

	private enum AccpetOrderType
	{
		NO_ORDER,
		WORLD_AUTO_ACCEPT
	}

	public enum MenuType
	{
		NPC,
		PC
	}
}
