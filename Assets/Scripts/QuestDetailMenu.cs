/*
 * Drives the detail panel for a quest picked from a list. It fills fixed button labels once, then
 * for each selected quest stores the quest's element, order category, accept info, room info and
 * campaign element in fields, and one coroutine picks which child group of buttons to show and
 * whether they are enabled. InitInfo(QuestBar, ...) is the usual entry: it activates the panel,
 * starts that coroutine and calls WindowON, and WindowOFF hides the panel again. Update keeps raid
 * quests fresh by polling the server for the join count, held back by a throttle in m_JoinUpdate
 * and m_JoinUpdateInterval. Awake reads the quest and DP limits from global constant data and
 * builds two hidden popups that OnDestroy removes. Bag, garage, equipment and achievement data are
 * not held here but are read on every access from QuestOrderCategoryMenu.instance, which must
 * exist while the panel is used.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public partial class QuestDetailMenu : UiPanelControl
{
	/// <summary>
	/// Root objects of the six button groups. Awake registers each one for redirect and hides them
	/// all, and InitInfo turns on the group that matches the order category.
	/// </summary>
	[Header("Parents")]
	[SerializeField]
	private GameObject m_noOrderObjectParent;

	[SerializeField]
	private GameObject m_acceptOrderObjectParent;

	[SerializeField]
	private GameObject m_clearOrderObjectParent;

	[SerializeField]
	private GameObject m_MapQuestObjectParent;

	[SerializeField]
	private GameObject m_WorldQuestObjectParent;

	[SerializeField]
	private GameObject m_guerrillaQuestObjectParent;

	[Header("No order")]
	[SerializeField]
	private UILabel m_noOrderCancelLabel;

	[SerializeField]
	private UILabel m_noOrderOKLabel;

	[SerializeField]
	private GameObject m_noOrderOKBtnObj;

	[SerializeField]
	private UISlicedSprite m_noOrderOKBtnSprite;

	[SerializeField]
	[Header("Accept order")]
	private UILabel m_accOdrCancelLabel;

	[SerializeField]
	private UILabel m_accOdrFinishLabel;

	[SerializeField]
	private UILabel m_accOdrSuspendLabel;

	[SerializeField]
	private UILabel m_accOdrEnterLabel;

	[SerializeField]
	private UILabel m_accOdrDeliverLabel;

	[SerializeField]
	private UILabel m_accOdrOpenQuestLabel;

	[SerializeField]
	private UILabel m_accOdrViewProgressLabel;

	[SerializeField]
	private UILabel m_accOdrQuestTransferLabel;

	[SerializeField]
	private UILabel m_accOdrQuestReturnLabel;

	[SerializeField]
	private UILabel m_accOdrNpcLabel;

	[SerializeField]
	private GameObject m_finishButtonObj;

	[SerializeField]
	private UISlicedSprite m_finishButtonSprite;

	[SerializeField]
	private GameObject m_enterButtonObj;

	[SerializeField]
	private UISlicedSprite m_enterButtonSprite;

	[SerializeField]
	private GameObject m_accDeliverButtonObj;

	[SerializeField]
	private GameObject m_accOdrSuspendButtonObj;

	[SerializeField]
	private GameObject m_accOdrOpenQuestButtonObj;

	[SerializeField]
	private GameObject m_accOdrViewProgressButtonObj;

	[SerializeField]
	private GameObject m_accOdrQuestTransferButtonObj;

	[SerializeField]
	private GameObject m_accOdrQuestReturnButtonObj;

	[SerializeField]
	private GameObject m_accOdrNpcLabelObj;

	[SerializeField]
	private GameObject m_ReportTransferButton;

	[SerializeField]
	private UILabel m_ReportTransferButtonLabel;

	[SerializeField]
	[Header("Clear order")]
	private UILabel m_clrOdrCancelLabel;

	[SerializeField]
	[Header("Map quest")]
	private UILabel m_mapQuestJoinLabel;

	[SerializeField]
	private UILabel m_mapQuestCancelLabel;

	[SerializeField]
	[Header("World quest")]
	private UILabel m_worldQuestDeliverLabel;

	[SerializeField]
	private UILabel m_worldQuestCancelLabel;

	[SerializeField]
	private UILabel m_worldQuestFinishLabel;

	[SerializeField]
	private GameObject m_wldDeliverButtonObj;

	[SerializeField]
	private GameObject m_wldFinishButtonObj;

	[SerializeField]
	[Header("Guerrilla quest")]
	private UILabel m_guerrillaQuestDpEnterLabel;

	[SerializeField]
	private UILabel m_guerrillaQuestDpRecoverLabel;

	[SerializeField]
	private UILabel m_guerrillaQuestCancelLabel;

	[SerializeField]
	private UILabel m_guerrillaQuestFinishLabel;

	[SerializeField]
	private UILabel m_guerrillaQuestDpInfoLabel;

	[SerializeField]
	private GameObject m_guerrillaEnterButtonObj;

	[SerializeField]
	private UISlicedSprite m_guerrillaEnterButtonSprite;

	[SerializeField]
	private GameObject m_guerrillaDpRecoverButtonObj;

	[SerializeField]
	private UISlicedSprite m_guerrillaDpRecoverButtonSprite;

	[SerializeField]
	private GameObject m_guerrillaFinishButtonObj;

	[SerializeField]
	private UISlicedSprite m_guerrillaFinishButtonSprite;

	[Header("Other")]
	[SerializeField]
	private UILabel m_titleLabel;

	[SerializeField]
	private UIDraggablePanel m_questDetailPanel;

	[SerializeField]
	private UILabel m_questDetailLabel;

	[SerializeField]
	private GameObject m_questDetailFrame;

	[SerializeField]
	private GameObject m_questDetailScrBarBack;

	[SerializeField]
	private GameObject m_questDetailScrBarFore;

	/// <summary>
	/// ON is opaque white. OFF keeps the same alpha and drops each RGB channel to 121.
	/// </summary>
	private readonly Color32 ON_BUTTON_COLOR = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);

	private readonly Color32 OFF_BUTTON_COLOR = new Color32(121, 121, 121, byte.MaxValue);

	private readonly Vector3 QuestDetailPos = new Vector3(243.5f, 0f, 0f);

	private readonly Vector3 MapJoinPos = new Vector3(0f, 0f, 0f);

	/// <summary>
	/// The selected bar. The MAP and WORLD paths read its evolution ids and clear checks to build
	/// the item buttons.
	/// </summary>
	private QuestBar m_select_bar;

	private QuestElement m_questElement;

	private QuestUtilInfo.OrderCategory m_category;

	/// <summary>
	/// Nullable. It is passed unchanged to RandomEncounterTriggerManager for the transfer, progress
	/// and suspend buttons.
	/// </summary>
	private QuestAcceptInfo? m_acceptQuestInfo;

	private PvpRoomInfo? m_roomInfo;

	private bool m_backEventSkip;

	/// <summary>
	/// maxDp and regenerationMinutesPerDp are filled from global constant data in Awake.
	/// </summary>
	private int maxDp;

	private int regenerationMinutesPerDp;

	private TimeSpan timeToFullDp;

	private float dpStatusFetchedTime;

	private bool isFetchingDpStatus;

	private GameObject m_DpRecoverObj;

	private QuestTryFailMenu m_DpRecoverMenu;

	private GameObject m_DpRecoverItemSelectObj;

	private EvolutionDungeonItemSelectMenu m_DpRecoverItemSelectMenu;

	private readonly float SYNC_TIME = 15f;

	/// <summary>
	/// Seconds that raid join polling is held off after the server reports a changed join count.
	/// </summary>
	private readonly float JOIN_SYNC_TIME = 10f;

	/// <summary>
	/// Set true when a raid join poll finishes. While it is true, UpdateGuerrillaRaidJoinNum
	/// returns at once. Update clears it on the first frame the countdown is not above zero.
	/// </summary>
	private bool m_JoinUpdate;

	/// <summary>
	/// Counts down by RealTime.deltaTime in Update while m_JoinUpdate is set.
	/// </summary>
	private float m_JoinUpdateInterval;

	/// <summary>
	/// The value 10 applies only until Awake replaces it with the QUEST_ACCEPT_MAX constant.
	/// </summary>
	private int QUEST_ACCEPTMAX = 10;

	private UIFocusableComponent m_FocusCom;

	/// <summary>
	/// Only element 0 is read, by the ACCEPTED tutorial check, and only when the quest id matches
	/// one of its two ids.
	/// </summary>
	private QuestClearInfo[] m_questClearInfo;

	private bool isYesNoSelect;

	private bool isQuestFinish;

	/// <summary>
	/// Tap-guide finger for the tutorial quest. It is null when no finger exists.
	/// </summary>
	private GameObject tutorialGuideFingerObject;
	/// <summary>
	/// Set in Awake and cleared in OnDestroy. The raid join callback reads JOIN_SYNC_TIME through
	/// it.
	/// </summary>
	public static QuestDetailMenu instance { get; private set; }

	/// <summary>
	/// Returns a new list copied from Bag on every read, so changes to the returned list never
	/// reach the category menu's array. The List constructor throws if Bag is null.
	/// </summary>
	public List<InventoryListResponsePacket.Bag> BagItemList
	{
		get
		{
			return new List<InventoryListResponsePacket.Bag>(Bag);
		}
	}

	/// <summary>
	/// Bag, Garage, EqInfo and achieve each forward to QuestOrderCategoryMenu.instance on every
	/// read. They need that menu alive and show whatever it last loaded.
	/// </summary>
	private InventoryListResponsePacket.Bag[] Bag
	{
		get
		{
			return QuestOrderCategoryMenu.instance.Bag;
		}
	}

	private InventoryListResponsePacket.Bag[] Garage
	{
		get
		{
			return QuestOrderCategoryMenu.instance.Garage;
		}
	}

	private EquipListResponsePacket EqInfo
	{
		get
		{
			return QuestOrderCategoryMenu.instance.EqInfo;
		}
	}

	private int[] achieve
	{
		get
		{
			return QuestOrderCategoryMenu.instance.Achieve;
		}
	}

	private RoutineCampaignElement campaignElement { get; set; }

	protected override void Awake()
	{
		base.Awake();
		base.AddRedirectComponentToChild(m_noOrderObjectParent);
		base.AddRedirectComponentToChild(m_acceptOrderObjectParent);
		base.AddRedirectComponentToChild(m_clearOrderObjectParent);
		base.AddRedirectComponentToChild(m_MapQuestObjectParent);
		base.AddRedirectComponentToChild(m_WorldQuestObjectParent);
		base.AddRedirectComponentToChild(m_guerrillaQuestObjectParent);
		SetFocus();
		m_noOrderCancelLabel.text = StringMaster.GetString(StringTable.TableData.MapSystemCancel);
		m_noOrderOKLabel.text = StringMaster.GetString(StringTable.TableData.MapSystemOK);
		m_accOdrCancelLabel.text = StringMaster.GetString(StringTable.TableData.MapSystemCancel);
		m_accOdrFinishLabel.text = StringMaster.GetString(StringTable.TableData.AdventureArea02);
		m_accOdrSuspendLabel.text = StringMaster.GetString(StringTable.TableData.SystemSuspend);
		m_accOdrEnterLabel.text = StringMaster.GetString(StringTable.TableData.DailyMissionMenu28);
		m_accOdrDeliverLabel.text = StringMaster.GetString(StringTable.TableData.BlackMarketPurchase);
		m_accOdrOpenQuestLabel.text = StringMaster.GetString(StringTable.TableData.SystemOpenQuest);
		m_accOdrViewProgressLabel.text = StringMaster.GetString(StringTable.TableData.QuestProgressButtonText);
		m_accOdrQuestTransferLabel.text = StringMaster.GetString(StringTable.TableData.SystemQuestTransfer);
		m_accOdrQuestReturnLabel.text = StringMaster.GetString(StringTable.TableData.SystemBack);
		m_accOdrNpcLabel.text = StringMaster.GetString(StringTable.TableData.SystemAdviserName);
		m_ReportTransferButtonLabel.text = StringMaster.GetString(StringTable.TableData.AdventureArea02);
		m_clrOdrCancelLabel.text = StringMaster.GetString(StringTable.TableData.MapSystemCancel);
		m_mapQuestJoinLabel.text = StringMaster.GetString(StringTable.TableData.SystemStandBy);
		m_mapQuestCancelLabel.text = StringMaster.GetString(StringTable.TableData.SystemCancel);
		m_worldQuestDeliverLabel.text = StringMaster.GetString(StringTable.TableData.BlackMarketPurchase);
		m_worldQuestCancelLabel.text = StringMaster.GetString(StringTable.TableData.SystemCancel);
		m_worldQuestFinishLabel.text = StringMaster.GetString(StringTable.TableData.AdventureArea02);
		m_guerrillaQuestDpEnterLabel.text = string.Empty;
		m_guerrillaQuestDpRecoverLabel.text = StringMaster.GetString(StringTable.TableData.BlackMarketButton1);
		m_guerrillaQuestCancelLabel.text = StringMaster.GetString(StringTable.TableData.SystemCancel);
		m_guerrillaQuestFinishLabel.text = StringMaster.GetString(StringTable.TableData.AdventureArea02);
		// Each constant is the first string of its entry, parsed as an int. int.Parse throws
		// FormatException on non-numeric text, which would end Awake before instance is set and
		// before the popups are built.
		QUEST_ACCEPTMAX = int.Parse(GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.QUEST_ACCEPT_MAX).value[0]);
		regenerationMinutesPerDp = int.Parse(GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.DP_REPAIR_TIME).value[0]);
		maxDp = int.Parse(GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.DP_MAX).value[0]);
		instance = this;
		// All six group roots start hidden. InitInfo shows the one that matches the category.
		ChangeActiveParent(false, false, false, false, false, false);
		// The DP-recovery popup and its item-selection window are created from prefabs under the
		// UI root path, kept inactive, and destroyed in OnDestroy.
		m_DpRecoverObj = UIUtility.CreatePrefab(GameConstants.UI_ROOT_PATH, "UI/QuestOrderCategory/QuestTryFail");
		m_DpRecoverMenu = m_DpRecoverObj.GetComponent<QuestTryFailMenu>();
		m_DpRecoverObj.SetActive(false);
		m_DpRecoverItemSelectObj = UIUtility.CreatePrefab(GameConstants.UI_ROOT_PATH, "UI/QuestOrderCategory/Common/EvolutionDungeonItemSelectWindow");
		m_DpRecoverItemSelectMenu = m_DpRecoverItemSelectObj.GetComponent<EvolutionDungeonItemSelectMenu>();
		m_DpRecoverItemSelectObj.SetActive(false);
	}

	/// <summary>
	/// Does work only while a quest element is set. Raid quests redraw the guerrilla UI every
	/// frame. Raid-join quests may start a join-count poll every frame, and the poll returns at
	/// once while m_JoinUpdate is true. For example, an interval of 10 keeps polls blocked for
	/// about ten seconds of frames, while an interval at 0 clears m_JoinUpdate on the next frame
	/// and reopens polling.
	/// </summary>
	private void Update()
	{
		if (m_questElement != null)
		{
			if (m_questElement.IsRaid())
			{
				UpdateGuerrillaUI();
			}
			if (m_questElement.IsRaidJoin())
			{
				StartCoroutine(UpdateGuerrillaRaidJoinNum());
			}
			if (m_JoinUpdate && m_JoinUpdateInterval > 0f)
			{
				m_JoinUpdateInterval -= RealTime.deltaTime;
			}
			else
			{
				m_JoinUpdate = false;
			}
		}
	}

	/// <summary>
	/// Destroys the two popups made in Awake, then clears the static instance.
	/// </summary>
	private void OnDestroy()
	{
		UnityEngine.Object.Destroy(m_DpRecoverObj);
		UnityEngine.Object.Destroy(m_DpRecoverItemSelectObj);
		instance = null;
	}

	/// <summary>
	/// Creates a finger only when the quest's id equals the category menu's tutorial quest id. Its
	/// z is fixed at -100, and the finger is parented to the given object.
	/// </summary>
	private void CreateTutorialGuideFinger(GameObject parent, Vector2 position)
	{
		if (m_questElement.quest_id == QuestOrderCategoryMenu.instance.TutorialQuestId)
		{
			tutorialGuideFingerObject = QuestTutorialGuideCreate.CreateQuestTapGuide(new Vector3(position.x, position.y, -100f), parent);
		}
	}

	/// <summary>
	/// Unity's bool test is false both for null and for an object that has already been destroyed,
	/// so repeated calls do nothing.
	/// </summary>
	private void DestroyTutorialGuideFinger()
	{
		if ((bool)tutorialGuideFingerObject)
		{
			UnityEngine.Object.Destroy(tutorialGuideFingerObject);
			tutorialGuideFingerObject = null;
		}
	}

	/// <summary>
	/// Every detail argument is taken from the bar itself. The finish callback turns on the side
	/// menu's map change button and its quest category, and it is passed on to the coroutine's
	/// display step rather than run here. StartCoroutine runs the coroutine up to its first yield
	/// before it returns, so WindowON below can run while that display step is still in progress.
	/// </summary>
	public void InitInfo(QuestBar _select_bar, QuestClearInfo[] _questClearInfo)
	{
		m_select_bar = _select_bar;
		m_questClearInfo = _questClearInfo;
		// Shown before its info loads: a report's list (QuestFinishMenu) selects a bar while the detail is hidden.
		gameObject.SetActive(true);
		StartCoroutine(InitInfo(_select_bar.QuestElement, _select_bar.OrderCategory, _select_bar.QuestAcceptInfo, _select_bar.RoomInfo, _select_bar.campaignElement, delegate
		{
			SideMenuMapChangeButton.Instance.SetBtnActive(true);
			SideMenuMapChangeButton.Instance.SetQuestCategory(true);
		}));
		// The buttons and text of the list's category for the quest shown (accept, report...).
		WindowON();
	}

	/// <summary>
	/// The quest state is stored in fields first, because Update and the other coroutines read the
	/// fields rather than these arguments.
	/// </summary>
	public IEnumerator InitInfo(QuestElement _questElement, QuestUtilInfo.OrderCategory _category, QuestAcceptInfo? _acceptQuestInfo, PvpRoomInfo? _roomInfo, RoutineCampaignElement _campaignElement, Action _finishProc)
	{
		m_questElement = _questElement;
		m_category = _category;
		m_acceptQuestInfo = _acceptQuestInfo;
		m_roomInfo = _roomInfo;
		campaignElement = _campaignElement;
		// The DP status fetch runs on its own and is not awaited. Only Display_Impl is waited on
		// before any group is shown.
		StartCoroutine(FetchDpStatus());
		yield return StartCoroutine(Display_Impl(_questElement, _category, _acceptQuestInfo, _roomInfo, _campaignElement, _finishProc));
		// Every group is hidden after the display step, so each case below starts from nothing and
		// turns on only its own root.
		ChangeActiveParent(false, false, false, false, false, false);
		// result holds the join check, and flabel_result holds a looser check that only the MAP
		// path sets. Both start false, so a category that never assigns them leaves them false.
		bool result = false;
		bool flabel_result = false;
		switch (m_category)
		{
		case QuestUtilInfo.OrderCategory.NO_ORDER:
		{
			ChangeActiveParent(true, false, false, false, false, false);
			yield break;
		}
		case QuestUtilInfo.OrderCategory.ACCEPTED:
		{
			ChangeActiveParent(false, true, false, false, false, false);
			m_accOdrNpcLabelObj.SetActive(true);
			m_accOdrQuestReturnButtonObj.SetActive(true);
			RandomEncounterTriggerManager.Instance.setTransfer_btn(m_accOdrQuestTransferButtonObj, m_acceptQuestInfo, false);
			RandomEncounterTriggerManager.Instance.setView_btn(m_accOdrViewProgressButtonObj, m_acceptQuestInfo);
			RandomEncounterTriggerManager.Instance.setCancel_btn(m_accOdrSuspendButtonObj, m_acceptQuestInfo);
			// Relabels cancel and finish and sets m_tutorial only for two fixed quest ids whose
			// first clear entry still has crear_flag 0. The && short-circuits, so
			// m_questClearInfo[0] is read only when an id matches, and in that case the array must
			// be non-null and non-empty.
			if ((Module.Id<int>(4180524261u) == m_questElement.quest_id && m_questClearInfo[0].crear_flag == 0) || (Module.Id<int>(2998589679u) == m_questElement.quest_id && m_questClearInfo[0].crear_flag == 0))
			{
				m_accOdrCancelLabel.text = StringMaster.GetString("QuestCancel");
				m_accOdrFinishLabel.text = StringMaster.GetString("SystemStandBy");
				m_tutorial = true;
			}
			break;
		}
		case QuestUtilInfo.OrderCategory.ORDER:
		{
			ChangeActiveParent(false, false, true, false, false, false);
			break;
		}
		case QuestUtilInfo.OrderCategory.MAP:
		{
			// With a campaign element, the report transfer button is shown and labelled by
			// MapReportWindow for the campaign's UniqueID, except on defend-report-rebellion
			// quests, where it is hidden again. Without a campaign element it stays hidden.
			if (campaignElement != null)
			{
				m_ReportTransferButton.SetActive(true);
				if (m_questElement.IsDefendReportRebellion())
				{
					m_ReportTransferButton.SetActive(false);
				}
				m_ReportTransferButtonLabel.text = MapReportWindow.GetTransitionMenuLabel(campaignElement.UniqueID);
			}
			else
			{
				m_ReportTransferButton.SetActive(false);
			}
			m_mapQuestCancelLabel.text = StringMaster.GetString("MapSystemCancel");
			ChangeActiveParent(m_WorldQuestObjectParent.activeSelf, false, false, true, false, false);
			bool isFull = false;
			// QuestUtil.Create may return null, and the branch below then sets result to false.
			// Quests with the Init open type are checked against the server through FlagCheck, and
			// the coroutine waits for that check. Other open types call CanJoin with no server
			// message.
			QuestUtil quest = QuestUtil.Create(m_questElement.GetQuestData(), DeliverTable.GetTableData(), BagItemList, m_Menu.maxPartyCost, m_questElement.estimatedCost);
			if (quest != null && m_questElement.IsOpenType(OpenType.Init))
			{
				yield return StartCoroutine(QuestUtil.FlagCheck(quest, delegate(GetResult x)
				{
					OpenTypeFlag openType = EnumMaster<OpenTypeFlag>.Parse(quest.QuestElement.QuestData.openType);
					// isFull needs both the open type's full flag and the begin flag in the server
					// message.
					isFull = openType.IsFull() && x.message.begin;
					result = quest.CanJoin(x.message, openType);
					// Campaign and raid quests get through here even when CanJoin fails. For
					// example, a campaign quest with CanJoin false gives result false and
					// flabel_result true, so UpdateMapUI still receives true.
					flabel_result = campaignElement != null || quest.QuestElement.IsRaid() || result;
					if (quest.QuestElement.IsRaid())
					{
						// A raid replaces both values. Once the raid is past its over time, both
						// are forced true and the cancel label reads stand-by. Otherwise both
						// follow the cast data's IsRaidJoin flag and the cancel label goes back to
						// cancel.
						if (CacheDatabase.questRaidJoinTable.CheckRaidOverTime(m_questElement.quest_id))
						{
							m_mapQuestCancelLabel.text = StringMaster.GetString("SystemStandBy");
							result = true;
							flabel_result = true;
						}
						else
						{
							result = m_questElement.castData.IsRaidJoin;
							flabel_result = result;
							m_mapQuestCancelLabel.text = StringMaster.GetString("MapSystemCancel");
						}
					}
					else if (quest.QuestElement.IsPvPRaid())
					{
						// PvP raids are set to false here, whatever CanJoin returned.
						result = false;
						flabel_result = false;
					}
				}));
			}
			else if (quest == null)
			{
				result = false;
			}
			else
			{
				OpenTypeFlag openType = EnumMaster<OpenTypeFlag>.Parse(quest.QuestElement.QuestData.openType);
				result = quest.CanJoin(null, openType);
			}
			m_mapQuestJoinLabel.text = StringMaster.GetString("SystemEnter");
			// Transform.Find returns null when a child is missing, so a renamed Submenu, ItemPos,
			// MItemPos or RecommendedItem child throws a NullReferenceException at .gameObject.
			GameObject submenu_obj = m_MapQuestObjectParent.transform.Find("Submenu").gameObject;
			GameObject item_pos_obj = submenu_obj.transform.Find("ItemPos").gameObject;
			GameObject mitem_pos_obj = submenu_obj.transform.Find("MItemPos").gameObject;
			GameObject rec_obj = m_MapQuestObjectParent.transform.Find("RecommendedItem").gameObject;
			// The join button is enabled when either the join check or the label check passed.
			UpdateMapUI(item_pos_obj, mitem_pos_obj, rec_obj, result || flabel_result, isFull);
			// The evolution button goes under ItemPos and the levolution button under MItemPos.
			// When only a levolution id exists, that button takes ItemPos instead. A zero id means
			// no button is created.
			if (m_select_bar.evolution_id != 0)
			{
				GameObject evolutionButton = UnityEngine.Object.Instantiate(BtnItemEvolutionSelect.Create(m_select_bar.evolution_id, null, true).gameObject, item_pos_obj.transform);
				((BtnItemEvolutionSelect)evolutionButton.GetComponent(typeof(BtnItemEvolutionSelect))).IsDetail = true;
				// A cleared evolution swaps the lock sprite for another icon at the button's
				// centre, dims the plate to alpha 0.8 and recolours the label. An uncleared one
				// keeps the lock icon at (37.5, -38.5) with a fully opaque plate.
				if (m_select_bar.IsEvolutionClear())
				{
					((UISprite)evolutionButton.transform.Find("ItemBase/Lock").GetComponent(typeof(UISprite))).spriteName = "ic_064.png__GUI__02_a_quest_new__02_a_new_quest_main_new__ic_064_prefab";
					((UISprite)evolutionButton.transform.Find("ItemBase/Lock").GetComponent(typeof(UISprite))).transform.localPosition = new Vector3(0f, 0f, 0f);
					((UITexture)evolutionButton.transform.Find("ItemBase/Plade").GetComponent(typeof(UITexture))).color = new Color(1f, 1f, 1f, 0.8f);
					((UILabel)evolutionButton.transform.Find("ItemBase/EvolutionItemLabel").GetComponent(typeof(UILabel))).color = new Color(0f, 195f, 255f);
				}
				else
				{
					((UISprite)evolutionButton.transform.Find("ItemBase/Lock").GetComponent(typeof(UISprite))).spriteName = "ic_019.png__GUI__common_a_system_new__ic_019_prefab";
					((UISprite)evolutionButton.transform.Find("ItemBase/Lock").GetComponent(typeof(UISprite))).transform.localPosition = new Vector3(37.5f, -38.5f, 0f);
					((UITexture)evolutionButton.transform.Find("ItemBase/Plade").GetComponent(typeof(UITexture))).color = new Color(1f, 1f, 1f, 1f);
				}
				// Every evolution button made in this coroutine gets the same local offset (-5,
				// 6), a scale of 0.87 and layer 16.
				evolutionButton.transform.localPosition = new Vector3(-5f, 6f, 0f);
				evolutionButton.transform.localScale = new Vector3(0.87f, 0.87f, 1f);
				evolutionButton.layer = 16;
				if (m_select_bar.levolution_dungeon_id != 0)
				{
					GameObject levolutionButton = UnityEngine.Object.Instantiate(BtnItemEvolutionSelect.Create(m_select_bar.levolution_dungeon_id, null, true).gameObject, mitem_pos_obj.transform);
					((BtnItemEvolutionSelect)levolutionButton.GetComponent(typeof(BtnItemEvolutionSelect))).IsDetail = true;
					if (m_select_bar.IsLEvolutionDungeonClear())
					{
						((UISprite)levolutionButton.transform.Find("ItemBase/Lock").GetComponent(typeof(UISprite))).spriteName = "ic_064.png__GUI__02_a_quest_new__02_a_new_quest_main_new__ic_064_prefab";
						((UISprite)levolutionButton.transform.Find("ItemBase/Lock").GetComponent(typeof(UISprite))).transform.localPosition = new Vector3(0f, 0f, 0f);
						((UITexture)levolutionButton.transform.Find("ItemBase/Plade").GetComponent(typeof(UITexture))).color = new Color(1f, 1f, 1f, 0.8f);
						((UILabel)levolutionButton.transform.Find("ItemBase/EvolutionItemLabel").GetComponent(typeof(UILabel))).color = new Color(0f, 195f, 255f);
					}
					else
					{
						((UISprite)levolutionButton.transform.Find("ItemBase/Lock").GetComponent(typeof(UISprite))).spriteName = "ic_019.png__GUI__common_a_system_new__ic_019_prefab";
						((UISprite)levolutionButton.transform.Find("ItemBase/Lock").GetComponent(typeof(UISprite))).transform.localPosition = new Vector3(37.5f, -38.5f, 0f);
						((UITexture)levolutionButton.transform.Find("ItemBase/Plade").GetComponent(typeof(UITexture))).color = new Color(1f, 1f, 1f, 1f);
					}
					levolutionButton.transform.localPosition = new Vector3(-5f, 6f, 0f);
					levolutionButton.transform.localScale = new Vector3(0.87f, 0.87f, 1f);
					levolutionButton.layer = 16;
				}
			}
			else if (m_select_bar.levolution_dungeon_id != 0)
			{
				GameObject levolutionButton = UnityEngine.Object.Instantiate(BtnItemEvolutionSelect.Create(m_select_bar.levolution_dungeon_id, null, true).gameObject, item_pos_obj.transform);
				((BtnItemEvolutionSelect)levolutionButton.GetComponent(typeof(BtnItemEvolutionSelect))).IsDetail = true;
				if (m_select_bar.IsLEvolutionDungeonClear())
				{
					((UISprite)levolutionButton.transform.Find("ItemBase/Lock").GetComponent(typeof(UISprite))).spriteName = "ic_064.png__GUI__02_a_quest_new__02_a_new_quest_main_new__ic_064_prefab";
					((UISprite)levolutionButton.transform.Find("ItemBase/Lock").GetComponent(typeof(UISprite))).transform.localPosition = new Vector3(0f, 0f, 0f);
					((UITexture)levolutionButton.transform.Find("ItemBase/Plade").GetComponent(typeof(UITexture))).color = new Color(1f, 1f, 1f, 0.8f);
					((UILabel)levolutionButton.transform.Find("ItemBase/EvolutionItemLabel").GetComponent(typeof(UILabel))).color = new Color(0f, 195f, 255f);
				}
				else
				{
					((UISprite)levolutionButton.transform.Find("ItemBase/Lock").GetComponent(typeof(UISprite))).spriteName = "ic_019.png__GUI__common_a_system_new__ic_019_prefab";
					((UISprite)levolutionButton.transform.Find("ItemBase/Lock").GetComponent(typeof(UISprite))).transform.localPosition = new Vector3(37.5f, -38.5f, 0f);
					((UITexture)levolutionButton.transform.Find("ItemBase/Plade").GetComponent(typeof(UITexture))).color = new Color(1f, 1f, 1f, 1f);
				}
				levolutionButton.transform.localPosition = new Vector3(-5f, 6f, 0f);
				levolutionButton.transform.localScale = new Vector3(0.87f, 0.87f, 1f);
				levolutionButton.layer = 16;
			}
			yield break;
		}
		case QuestUtilInfo.OrderCategory.WORLD:
		{
			// Shows the world group. If a MapQuestPopupFixFocus component is present and reports
			// that its focus centre has not changed, the centre is reset. Without the component,
			// nothing is reset.
			ChangeActiveParent(false, false, false, false, true, false);
			if (m_WorldQuestObjectParent.GetComponent<MapQuestPopupFixFocus>() != null && !m_WorldQuestObjectParent.GetComponent<MapQuestPopupFixFocus>().isChangeFocusRectCenter())
			{
				m_WorldQuestObjectParent.GetComponent<MapQuestPopupFixFocus>().resetFocusCenter();
			}
			GameObject submenu_obj2 = m_WorldQuestObjectParent.transform.Find("Submenu").gameObject;
			GameObject item_pos_obj2 = submenu_obj2.transform.Find("ItemPos").gameObject;
			GameObject mitem_pos_obj2 = submenu_obj2.transform.Find("MItemPos").gameObject;
			GameObject rec_obj2 = m_WorldQuestObjectParent.transform.Find("RecommendedItem").gameObject;
			BagItemList.Sort((InventoryListResponsePacket.Bag a, InventoryListResponsePacket.Bag b) => a.item_id - b.item_id);
			if (m_questElement.IsWorldBoss())
			{
				QuestUtil quest2 = QuestUtil.Create(m_questElement.GetQuestData(), DeliverTable.GetTableData());
				// The deliver button appears only when the bag holds at least one item.
				if (BagItemList.Count == 0)
				{
					m_wldDeliverButtonObj.SetActive(false);
				}
				else
				{
					m_wldDeliverButtonObj.SetActive(true);
				}
				m_worldQuestCancelLabel.text = StringMaster.GetString("SystemEnter");
				m_worldQuestDeliverLabel.text = string.Empty;
				m_wldFinishButtonObj.SetActive(false);
				// The colour changer on the deliver object is named cancelButton and the one on
				// the finish object enterButton. The default pair is deliver disabled and finish
				// normal.
				UiButtonColorChanger cancelButton = m_wldDeliverButtonObj.GetComponent<UiButtonColorChanger>();
				UiButtonColorChanger enterButton = m_wldFinishButtonObj.GetComponent<UiButtonColorChanger>();
				cancelButton.SetDisable();
				enterButton.SetNormal();
				result = quest2.CanJoin(EnumMaster<OpenTypeFlag>.Parse(quest2.QuestElement.QuestData.openType));
				// Later checks win. The server's active-boss flag is applied first, then
				// mapBossData or dailyBossData overrides it, and the end-time check below
				// overrides both.
				if (CacheDatabase.serverTable.CheckWorldBossActive(m_questElement.quest_id))
				{
					cancelButton.SetNormal();
					enterButton.SetDisable();
				}
				if (m_questElement.mapBossData != null)
				{
					// While the map boss schedule is open, a defeated badge makes the deliver side
					// normal and the finish side disabled, and any other badge does the reverse.
					// After the schedule ends, deliver is hidden, finish is shown, and both are
					// disabled.
					if (m_questElement.mapBossData.openSchedule.end_at > UpdateTime.CurrentTime)
					{
						if (m_questElement.mapBossData.badge == Constant.MapBossBadge.defeaated)
						{
							cancelButton.SetNormal();
							enterButton.SetDisable();
						}
						else
						{
							cancelButton.SetDisable();
							enterButton.SetNormal();
						}
					}
					else
					{
						m_wldDeliverButtonObj.SetActive(false);
						m_wldFinishButtonObj.SetActive(true);
						cancelButton.SetDisable();
						enterButton.SetDisable();
					}
				}
				else if (m_questElement.dailyBossData != null)
				{
					// Follows the map boss rules, but tests allTimeComplete == 0 where the map
					// boss compares its end time.
					if (m_questElement.dailyBossData.allTimeComplete == 0)
					{
						if (m_questElement.dailyBossData.badge == Constant.MapBossBadge.defeaated)
						{
							cancelButton.SetNormal();
							enterButton.SetDisable();
						}
						else
						{
							cancelButton.SetDisable();
							enterButton.SetNormal();
						}
					}
					else
					{
						m_wldDeliverButtonObj.SetActive(false);
						m_wldFinishButtonObj.SetActive(true);
						cancelButton.SetDisable();
						enterButton.SetDisable();
					}
				}
				// Server time is the original time plus the offset. Without mapBossData the end
				// time is DateTime.MaxValue, so this check cannot fire for daily bosses. For
				// example, a map boss ending at 12:00 and checked at 12:00 or later disables both
				// buttons, and finish is shown only if deliver is hidden.
				DateTime serverDateTime = UpdateTime.GetOriginalTime().Add(UpdateTime.OffsetTime);
				DateTime questEndTime = (quest2.QuestElement.mapBossData != null) ? quest2.QuestElement.mapBossData.openSchedule.end_at : DateTime.MaxValue;
				if (serverDateTime >= questEndTime)
				{
					cancelButton.SetDisable();
					enterButton.SetDisable();
					if (!m_wldDeliverButtonObj.activeSelf)
					{
						m_wldFinishButtonObj.SetActive(true);
					}
					else
					{
						m_wldFinishButtonObj.SetActive(false);
					}
				}
			}
			else
			{
				// A quest that is not a world boss shows only the finish button, in its normal
				// state.
				m_wldDeliverButtonObj.SetActive(false);
				m_wldFinishButtonObj.SetActive(true);
				UiButtonColorChanger finishButton = m_wldFinishButtonObj.GetComponent<UiButtonColorChanger>();
				finishButton.SetNormal();
			}
			UpdateWorldUI(item_pos_obj2, mitem_pos_obj2, rec_obj2);
			// Unlike the MAP path, the evolution button here gets no clear-state styling. Only the
			// levolution button is styled.
			if (m_select_bar.evolution_id != 0)
			{
				GameObject evolutionButton2 = UnityEngine.Object.Instantiate(BtnItemEvolutionSelect.Create(m_select_bar.evolution_id, null, true).gameObject, item_pos_obj2.transform);
				((BtnItemEvolutionSelect)evolutionButton2.GetComponent(typeof(BtnItemEvolutionSelect))).IsDetail = true;
				evolutionButton2.transform.localPosition = new Vector3(-5f, 6f, 0f);
				evolutionButton2.transform.localScale = new Vector3(0.87f, 0.87f, 1f);
				evolutionButton2.layer = 16;
				if (m_select_bar.levolution_dungeon_id != 0)
				{
					GameObject levolutionButton2 = UnityEngine.Object.Instantiate(BtnItemEvolutionSelect.Create(m_select_bar.levolution_dungeon_id, null, true).gameObject, mitem_pos_obj2.transform);
					((BtnItemEvolutionSelect)levolutionButton2.GetComponent(typeof(BtnItemEvolutionSelect))).IsDetail = true;
					if (m_select_bar.IsLEvolutionDungeonClear())
					{
						((UISprite)levolutionButton2.transform.Find("ItemBase/Lock").GetComponent(typeof(UISprite))).spriteName = "ic_064.png__GUI__02_a_quest_new__02_a_new_quest_main_new__ic_064_prefab";
						((UISprite)levolutionButton2.transform.Find("ItemBase/Lock").GetComponent(typeof(UISprite))).transform.localPosition = new Vector3(0f, 0f, 0f);
						((UITexture)levolutionButton2.transform.Find("ItemBase/Plade").GetComponent(typeof(UITexture))).color = new Color(1f, 1f, 1f, 0.8f);
						((UILabel)levolutionButton2.transform.Find("ItemBase/EvolutionItemLabel").GetComponent(typeof(UILabel))).color = new Color(0f, 195f, 255f);
					}
					else
					{
						((UISprite)levolutionButton2.transform.Find("ItemBase/Lock").GetComponent(typeof(UISprite))).spriteName = "ic_019.png__GUI__common_a_system_new__ic_019_prefab";
						((UISprite)levolutionButton2.transform.Find("ItemBase/Lock").GetComponent(typeof(UISprite))).transform.localPosition = new Vector3(37.5f, -38.5f, 0f);
						((UITexture)levolutionButton2.transform.Find("ItemBase/Plade").GetComponent(typeof(UITexture))).color = new Color(1f, 1f, 1f, 1f);
					}
					levolutionButton2.transform.localPosition = new Vector3(-5f, 6f, 0f);
					levolutionButton2.transform.localScale = new Vector3(0.87f, 0.87f, 1f);
					levolutionButton2.layer = 16;
				}
			}
			else if (m_select_bar.levolution_dungeon_id != 0)
			{
				GameObject levolutionButton2 = UnityEngine.Object.Instantiate(BtnItemEvolutionSelect.Create(m_select_bar.levolution_dungeon_id, null, true).gameObject, item_pos_obj2.transform);
				((BtnItemEvolutionSelect)levolutionButton2.GetComponent(typeof(BtnItemEvolutionSelect))).IsDetail = true;
				if (m_select_bar.IsLEvolutionDungeonClear())
				{
					((UISprite)levolutionButton2.transform.Find("ItemBase/Lock").GetComponent(typeof(UISprite))).spriteName = "ic_064.png__GUI__02_a_quest_new__02_a_new_quest_main_new__ic_064_prefab";
					((UISprite)levolutionButton2.transform.Find("ItemBase/Lock").GetComponent(typeof(UISprite))).transform.localPosition = new Vector3(0f, 0f, 0f);
					((UITexture)levolutionButton2.transform.Find("ItemBase/Plade").GetComponent(typeof(UITexture))).color = new Color(1f, 1f, 1f, 0.8f);
					((UILabel)levolutionButton2.transform.Find("ItemBase/EvolutionItemLabel").GetComponent(typeof(UILabel))).color = new Color(0f, 195f, 255f);
				}
				else
				{
					((UISprite)levolutionButton2.transform.Find("ItemBase/Lock").GetComponent(typeof(UISprite))).spriteName = "ic_019.png__GUI__common_a_system_new__ic_019_prefab";
					((UISprite)levolutionButton2.transform.Find("ItemBase/Lock").GetComponent(typeof(UISprite))).transform.localPosition = new Vector3(37.5f, -38.5f, 0f);
					((UITexture)levolutionButton2.transform.Find("ItemBase/Plade").GetComponent(typeof(UITexture))).color = new Color(1f, 1f, 1f, 1f);
				}
				levolutionButton2.transform.localPosition = new Vector3(-5f, 6f, 0f);
				levolutionButton2.transform.localScale = new Vector3(0.87f, 0.87f, 1f);
				levolutionButton2.layer = 16;
			}
			yield break;
		}
		case QuestUtilInfo.OrderCategory.ORDER_CLEAR:
		{
			ChangeActiveParent(false, false, false, false, false, true);
			break;
		}
		case QuestUtilInfo.OrderCategory.GUERRILLA:
		{
			// The guerrilla root is set active directly rather than through a ChangeActiveParent
			// flag.
			ChangeActiveParent(false, false, false, false, false, false);
			m_guerrillaQuestObjectParent.SetActive(true);
			GameObject submenu_obj = m_guerrillaQuestObjectParent.transform.Find("Submenu").gameObject;
			GameObject item_pos_obj = submenu_obj.transform.Find("ItemPos").gameObject;
			GameObject mitem_pos_obj = submenu_obj.transform.Find("MItemPos").gameObject;
			GameObject rec_obj = m_guerrillaQuestObjectParent.transform.Find("RecommendedItem").gameObject;
			// Runs once here, and again every frame from Update while the quest is a raid.
			UpdateGuerrillaUI();
			QuestUtil quest = QuestUtil.Create(m_questElement.GetQuestData(), DeliverTable.GetTableData());
			result = quest.CanJoin(EnumMaster<OpenTypeFlag>.Parse(quest.QuestElement.QuestData.openType));
			// guerrillaCount is the event table's variable for the quest's event id, parsed as an
			// int. List.Find returns null when no event matches, which throws at .variable, and
			// int.Parse throws on non-numeric text.
			int guerrillaCount = int.Parse(CacheDatabase.eventTable.GetData().Find((EventTable x) => x.event_id == CacheDatabase.GetQuestEventId(quest.QuestElement.quest_id)).variable);
			int totalCount = int.Parse(quest.QuestElement.GetEventQuestData().raidTotal);
			// Reaching the raid total opens the join and shows stand-by. For example, a count of 5
			// against a total of 5 gives result true even if CanJoin returned false.
			if (guerrillaCount >= totalCount)
			{
				m_guerrillaQuestCancelLabel.text = StringMaster.GetString("SystemStandBy");
				result = true;
			}
			UpdateMapUI(item_pos_obj, mitem_pos_obj, rec_obj, result);
			break;
		}
		}
	}

	/// <summary>
	/// Returns at once while the previous poll's throttle is active. Each response sets the
	/// throttle. If the stored join count for this quest differs from the response, the count is
	/// updated, and the hold-off is reset to JOIN_SYNC_TIME when it has fallen below 24 − 10 = 14
	/// seconds. Quests missing from quest_id_Dic are not added here.
	/// </summary>
	private IEnumerator UpdateGuerrillaRaidJoinNum()
	{
		if (m_JoinUpdate)
		{
			yield break;
		}
		ApiRaidNumGet api = new ApiRaidNumGet(m_questElement.quest_id);
		yield return StartCoroutine(api.Run(delegate(ApiRaidNumGet.Response response)
		{
			if (quest_id_Dic.ContainsKey(m_questElement.quest_id) && quest_id_Dic[m_questElement.quest_id] != response.raid_num)
			{
				quest_id_Dic[m_questElement.quest_id] = response.raid_num;
				// For example, a remaining interval of 3 is raised to 10, while an interval of 20
				// is left as it is.
				if (24f - JOIN_SYNC_TIME > m_JoinUpdateInterval)
				{
					m_JoinUpdateInterval = QuestDetailMenu.instance.JOIN_SYNC_TIME;
				}
			}
		}));
		m_JoinUpdate = true;
	}

	/// <summary>
	/// Polls the boss room state and animates the join label while a room is pending. It loops
	/// forever in one-second steps and does work only while pre_state is not Finish. The counter i
	/// drives both the poll timing and the label animation.
	/// </summary>
	private IEnumerator worldbossroom()
	{
		WorldBossRoomState pre_state = WorldBossRoomState.Finish;
		int initialWaitSeconds = 10;
		int normalInterval = 24;
		int dotsRollInterval = 8;
		int i = 0;
		while (true)
		{
			if (pre_state != WorldBossRoomState.Finish)
			{
				// A poll runs at i = 0 and again once i reaches 24. Each poll resets i to 10, so
				// later polls come every 14 steps, plus the time the request takes.
				if (i == 0 || i >= normalInterval)
				{
					i = initialWaitSeconds;
					ApiRoomStatusGetBoss api = new ApiRoomStatusGetBoss(m_questElement.quest_id);
					yield return StartCoroutine(api.Run(delegate(ApiRoomStatusGetBoss.Response response)
					{
						// A finished room or a missing room leaves pre_state unchanged.
						if (response.roomState == WorldBossRoomState.Finish || response.room == null)
						{
							return;
						}
						// When the room belongs to the player's own party, pre_state is set to
						// Finish, which stops both the polling and the animation.
						if (response.room.partyID == PreferenceMap.PartyId)
						{
							pre_state = WorldBossRoomState.Finish;
						}
						else
						{
							switch (response.room.state)
							{
							case WorldBossRoomState.Progress:
							{
								LogManager.Info("部隊存在しているのでボスへ");
								pre_state = WorldBossRoomState.Progress;
								if (campaignElement != null)
								{
									// With a campaign, the join label offers entry while fewer
									// than 100 parties are listed for the campaign and quest, and
									// shows stand-by otherwise. Without a campaign, the text
									// depends on whether the deliver button is visible.
									bool isJoinOpen = QuestMapPeopleMenu.PartyList(campaignElement.UniqueID, true, m_questElement.quest_id).Count < 100;
									m_mapQuestJoinLabel.text = (isJoinOpen ? StringMaster.GetString("SystemEnter").ToLower() : StringMaster.GetString("SystemStandBy"));
								}
								else
								{
									m_mapQuestJoinLabel.text = m_wldDeliverButtonObj.activeSelf ? StringMaster.GetString("SystemEnter").ToLower() : StringMaster.GetString("SystemRestart");
								}
								break;
							}
							case WorldBossRoomState.Ready:
							{
								LogManager.Info("ボスのメッセージは3秒まちで再度」ボス戦を検索");
								pre_state = WorldBossRoomState.Ready;
								break;
							}
							default:
							{
								LogManager.Info("ボスのルーム以外は4秒のまち");
								pre_state = WorldBossRoomState.Finish;
								if (campaignElement != null)
								{
									bool isJoinOpen = QuestMapPeopleMenu.PartyList(campaignElement.UniqueID, true, m_questElement.quest_id).Count < 100;
									m_mapQuestJoinLabel.text = (isJoinOpen ? StringMaster.GetString("SystemEnter").ToLower() : StringMaster.GetString("SystemStandBy"));
								}
								else
								{
									m_mapQuestJoinLabel.text = m_wldDeliverButtonObj.activeSelf ? StringMaster.GetString("SystemEnter").ToLower() : StringMaster.GetString("SystemRestart");
								}
								break;
							}
							}
						}
					}));
				}
				if (pre_state == WorldBossRoomState.Ready)
				{
					// Once i is 8 or more, the value cycles through 3, 2 and 1. For example, i =
					// 10 gives 1, 11 gives 3, 12 gives 2 and 13 gives 1, so the text repeats every
					// three steps. Below 8, the first message shows.
					switch ((i >= 8) ? (3 - (i - 8) % 3) : 3)
					{
					case 3:
						m_mapQuestJoinLabel.text = StringMaster.GetString("QuestMatchMessage00");
						break;
					case 2:
						m_mapQuestJoinLabel.text = StringMaster.GetString("QuestMatchMessage01");
						break;
					case 1:
						m_mapQuestJoinLabel.text = StringMaster.GetString("QuestMatchMessage02");
						break;
					default:
						m_mapQuestJoinLabel.text = StringMaster.GetString("QuestMatchMessage00");
						break;
					}
				}
				i++;
			}
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// Marks the back event to be skipped, hides the panel and removes any tutorial finger.
	/// Deactivating the GameObject also stops Update and every coroutine running on this component,
	/// including join polls and InitInfo.
	/// </summary>
	public void WindowOFF()
	{
		m_backEventSkip = true;
		base.gameObject.SetActive(false);
		DestroyTutorialGuideFinger();
	}

	/// <summary>
	/// Works like WindowON but sets isQuestFinish first.
	/// </summary>
	public void QuestFinishWindowON()
	{
		isQuestFinish = true;
		WindowON();
	}
}
