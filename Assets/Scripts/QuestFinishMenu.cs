/*
 * Runs the finishing step for a quest and then returns to the quest menus. InitStart or
 * InitUseOpenItemStart starts InitInfo, which hides the panel and chooses the items to hand in. It
 * may ask for confirmations (item choice, collect check, quest group, bound rewards), then sends
 * the finish request and shows either the reward or an error window. Any cancel restores the
 * detail and list windows and destroys the panel. After a finish, OK or the back key runs ClickOK,
 * which may auto-accept a follow-up quest or route back to a filtered quest list or the category
 * menu. m_backEventSkip blocks the back key whenever a child dialog is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuestFinishMenu : UiPanelControl
{
	[SerializeField]
	private UILabel m_titleLabel;
	[SerializeField]
	private UILabel m_finishLabel;
	[SerializeField]
	private UILabel m_okButtonLabel;
	[SerializeField]
	private UILabel m_questInfoLabel;
	[SerializeField]
	private UILabel m_rewardLabel;
	[SerializeField]
	private UIDraggablePanel m_questRewardPanel;

	/// <summary>
	/// True while a child window owns input, so OnBackKey ignores the back key; each dialog step
	/// sets it before waiting and clears it afterwards.
	/// </summary>
	private bool m_backEventSkip;
	/// <summary>
	/// Set only by InitUseOpenItemStart before InitInfo runs, which reads it to pick the open-item
	/// path and passes it to the finish request.
	/// </summary>
	private bool m_useOpenItem;
	private long m_OpenItemUID;
	private RoutineCampaignElement campaignElement { get; set; }

	/// <summary>
	/// Kept for the steps after the finish (ClickOK, OKTask), which run long after InitInfo has
	/// returned.
	/// </summary>
	private QuestElement m_Quest;

	private QuestUtilInfo.OrderCategory m_OrderCategory;

	protected override void Awake()
	{
		base.Awake();

		m_titleLabel.text = StringTable.GetStringTable((StringTable.TableData)2824);
		m_finishLabel.text = StringTable.GetStringTable((StringTable.TableData)2825);
		m_okButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)2826);
		// Only the OK button is made focusable, so keyboard or pad focus starts there.
		SetFocus();
	}

	public void InitStart(QuestElement _questElement, RoutineCampaignElement _campaignElement, QuestUtilInfo.OrderCategory _orderCategory, InventoryListResponsePacket.Bag[] _bag, EquipListResponsePacket _eqinfo, string _infoText, bool isReconfirmation = true)
	{
		StartCoroutine(InitInfo(_questElement, _campaignElement, _orderCategory, _bag, _eqinfo, _infoText, isReconfirmation));
	}

	public void InitUseOpenItemStart(QuestElement _questElement, RoutineCampaignElement _campaignElement, QuestUtilInfo.OrderCategory _orderCategory, InventoryListResponsePacket.Bag[] _bag, EquipListResponsePacket _eqinfo, string _infoText, long _openItemUID)
	{
		// These two fields must be set before the coroutine starts, because InitInfo checks
		// m_useOpenItem on its first run.
		m_useOpenItem = true;
		m_OpenItemUID = _openItemUID;
		StartCoroutine(InitInfo(_questElement, _campaignElement, _orderCategory, _bag, _eqinfo, _infoText, true));
	}

	/// <summary>
	/// Init.初期化的な物のタスク.初期化に待ちが発生する場合は待つために使用.
	/// </summary>
	/// <param name="_questElement"></param>
	/// <param name="_orderCategory"></param>
	/// <param name="_bag"></param>
	/// <param name="_infoText"></param>
	private IEnumerator InitInfo(QuestElement _questElement, RoutineCampaignElement _campaignElement, QuestUtilInfo.OrderCategory _orderCategory, InventoryListResponsePacket.Bag[] _bag, EquipListResponsePacket _eqinfo, string _infoText, bool isReconfirmation)
	{
		// The panel stays hidden through every confirmation and the server call; only the reward
		// path shows it again.
		CommonUtilBase.SetChildActiveRecursively(gameObject, false);
		m_Quest = _questElement;
		campaignElement = _campaignElement;
		m_OrderCategory = _orderCategory;

		long[] finishItemUniqueIDs = null;
		if (m_useOpenItem)
		{
			// On the open-item path the request carries a three-slot array with the open item in
			// slot 0 and the other slots left at zero.
			finishItemUniqueIDs = new long[3];
			finishItemUniqueIDs[0] = m_OpenItemUID;
		}
		else if (_questElement.isEventColQuest == false)
		{
			finishItemUniqueIDs = QuestUtil.CreateFinishItemUniqueID(_questElement, _bag, _eqinfo);
			// When the finish item could come from more than one slot, the player picks the items
			// in QuestTargetItemSelect, and this coroutine polls isEnd once per frame.
			if (QuestUtil.isFinishItemMultiSlot(_questElement, _bag, _eqinfo))
			{
				m_backEventSkip = true;
				GameObject questTargetItemSelect = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "QuestTargetItemSelect");
				QuestTargetItemSelectMenu menu = questTargetItemSelect.GetComponent<QuestTargetItemSelectMenu>();
				menu.InitStart(_questElement, _bag, _eqinfo);
				while (menu.isEnd == false)
				{
					yield return null;
				}

				m_backEventSkip = false;

				// isDecide is read before the selection menu is destroyed.
				bool isDecide = menu.isDecide;
				Destroy(questTargetItemSelect);
				if (isDecide == false)
				{
					WindowCancelClose();
					yield break;
				}

				// Only slots where the player picked an ID above zero replace the computed IDs; a
				// zero keeps the value from CreateFinishItemUniqueID.
				for (var i = 0; i < menu.FinishItemSelectUniqueID.Length; i++)
				{
					var unique = menu.FinishItemSelectUniqueID[i];
					if (unique > 0)
						finishItemUniqueIDs[i] = unique;
				}
			}

			// The collect-quest yes/no check is skipped when isReconfirmation is false; the
			// open-item and event-collection paths never reach it.
			if (isReconfirmation && QuestUtil.IsCollectQuest(_questElement))
			{
				bool _yes_no = false;
				m_backEventSkip = true;
				yield return GuildManager.CreateYesNoWindowTask((_ret) => { _yes_no = _ret; }, StringTable.GetStringTable((StringTable.TableData)2831), StringTable.GetStringTable((StringTable.TableData)2832));
				m_backEventSkip = false;
				if (_yes_no == false)
				{
					WindowCancelClose();
					yield break;
				}
			}
		}

		QuestGroupElement[] groupList = GlobalResources.GLOBAL_RESOURCES.questGroupData.findSameGroupListFromQuestID(_questElement.quest_id);
		// A group of one is just this quest, so the warning appears only when other quests share
		// the group; they are listed one per line and this quest is left out.
		if (groupList != null && groupList.Length > 1)
		{
			bool isGroupOK = false;
			string questNames = string.Empty;
			questNames += "\n";
			foreach (QuestGroupElement groupEle in groupList)
			{
				if (groupEle.questID == _questElement.quest_id)
					continue;
				QuestElement groupQuest = GlobalResources.GLOBAL_RESOURCES.questData.find(groupEle.questID);
				if (groupQuest != null)
					questNames += string.Format("{0}\n", groupQuest.quest_name);
			}

			YesNoWindowWithFrame groupWindow = YesNoWindowWithFrame.CreateWihtScroll((ok) => { isGroupOK = ok; });
			groupWindow.Msg.pivot = UIWidget.Pivot.Center;
			groupWindow.SetMsgLabel(StringTable.GetStringTable((StringTable.TableData)2824), StringTable.GetStringTable((StringTable.TableData)2843), questNames, string.Empty);
			groupWindow.SetButtonLabel(StringTable.GetStringTable((StringTable.TableData)11), StringTable.GetStringTable((StringTable.TableData)12));
			m_backEventSkip = true;
			// The window destroys itself when answered, and Unity's overloaded bool check on the
			// component turns false once it is gone, which ends the wait.
			while (groupWindow)
			{
				yield return null;
			}
			m_backEventSkip = false;
			if (isGroupOK == false)
			{
				WindowCancelClose();
				yield break;
			}
		}

		ItemElement itemEle1 = GlobalResources.GLOBAL_RESOURCES.itemData.find(_questElement.rewardItem1.id);
		ItemElement itemEle2 = GlobalResources.GLOBAL_RESOURCES.itemData.find(_questElement.rewardItem2.id);
		ItemElement itemEle3 = GlobalResources.GLOBAL_RESOURCES.itemData.find(_questElement.rewardItem3.id);
		// A reward counts for the warning only when its item exists, has an item number above zero
		// and has fixing_owner_flg set; any one of the three is enough.
		if ((itemEle1 != null && itemEle1.itemNo > 0 && itemEle1.fixing_owner_flg) ||
			(itemEle2 != null && itemEle2.itemNo > 0 && itemEle2.fixing_owner_flg) ||
			(itemEle3 != null && itemEle3.itemNo > 0 && itemEle3.fixing_owner_flg))
		{
			bool isOK = false;
			string itemName = (itemEle1 != null ? itemEle1.jpName + "x" : "") + (itemEle2 != null ? itemEle2.jpName + "x" : "") + (itemEle3 != null ? itemEle3.jpName : "");

			YesNoWindowWithFrame itemWindow = YesNoWindowWithFrame.Create((ok) => { isOK = ok; });
			itemWindow.Msg.pivot = UIWidget.Pivot.Center;
			itemWindow.SetMsgLabel(StringTable.GetStringTable((StringTable.TableData)2845), StringTable.GetStringTable((StringTable.TableData)2844), itemName, string.Empty);
			itemWindow.SetButtonLabel(StringTable.GetStringTable((StringTable.TableData)11), StringTable.GetStringTable((StringTable.TableData)12));
			m_backEventSkip = true;
			while (itemWindow)
			{
				yield return null;
			}
			m_backEventSkip = false;
			if (isOK == false)
			{
				WindowCancelClose();
				yield break;
			}
		}

		// The connect dialog covers the finish request, the half-second wait and the shortcut
		// update, and is removed before either result window is built.
		CommonUtilBase.CreateConnectDialog();

		ServerApiResult _result = (ServerApiResult)1;
		QuestRewardInfo _rewardInfo = default(QuestRewardInfo);
		// A missing campaign is sent as ID 0.
		var id = campaignElement == null ? 0 : campaignElement.id;
		yield return CommonApi.QuestFinishStart((response) =>
		{
			_result = response.result;
			_rewardInfo = response.rewardInfo;
		}, _questElement.quest_id, finishItemUniqueIDs, m_useOpenItem, id);

		yield return new WaitForSeconds(0.5f);

		// For result 16 the shortcut bar is refreshed from the handed-in item IDs and the reward
		// IDs (zeros dropped), and the quest is suspended in the info panel before the dialog goes
		// away.
		if (_result == (ServerApiResult)16)
		{
			List<long> uniqueLists = new List<long>();
			long[] rewardUniqueIDs = new long[] { _rewardInfo.reward1_unique, _rewardInfo.reward2_unique, _rewardInfo.reward3_unique };
			// On the event-collection path finishItemUniqueIDs stays null when no open item is
			// used, so an empty array stands in for it here.
			foreach (long unique in finishItemUniqueIDs ?? new long[0])
			{
				if (unique > 0)
					uniqueLists.Add(unique);
			}
			foreach (long unique in rewardUniqueIDs)
			{
				if (unique > 0)
					uniqueLists.Add(unique);
			}

			if (uniqueLists.Count > 0)
			{
				yield return ShortCutManager.m_inst.ItemShortCutUpdate(uniqueLists.ToArray());
			}

			QuestInfoPanelManager.Instance.SuspendQuest(_questElement.quest_id);
		}

		CommonUtilBase.DeleteConnectDialog();

		// The same result value then shows the reward text, makes the panel visible again, marks
		// the quest state in the field and plays the clear effect and sound; the method ends here
		// and waits for OK.
		if (_result == (ServerApiResult)16)
		{
			m_backEventSkip = false;
			m_questInfoLabel.text = _infoText;
			m_rewardLabel.text = QuestUtil.ConvertQuestRewardString(_questElement, _rewardInfo);
			CommonUtilBase.SetChildActiveRecursively(gameObject, true);
			m_questRewardPanel.ResetPosition();

			QuestUtil.DeleteNewAcceptQuest(m_Quest.quest_id);
			SceneManager.fieldObjectManager.SetQuestState(m_Quest.quest_id, true);

			EffectManager.inst.StartCompleteEffect();
			UISoundManager.PlaySound(UISoundManager.SoundType.QuestClear);

			QuestOrderCategoryMenu.OnQuestFinish(_questElement);
			yield break;
		}

		var txt = StringTable.GetStringTable((StringTable.TableData)2824);
		var txt2 = string.Empty;
		bool isScroll = false;
		// Any other result leaves the panel hidden and shows an error window whose text depends on
		// the code; unlisted codes share the default text.
		switch (_result)
		{
			case ServerApiResult.QUEST_RANKING_ERR_1:
				txt2 = StringTable.GetStringTable((StringTable.TableData)2835);
				break;
			case ServerApiResult.QUEST_RANKING_ERR_2:
				txt2 = StringTable.GetStringTable((StringTable.TableData)2830);
				break;
			case (ServerApiResult)326:
				txt2 = StringTable.GetStringTable((StringTable.TableData)2812);
				break;
			case (ServerApiResult)327:
				txt2 = StringTable.GetStringTable((StringTable.TableData)2846);
				break;
			case (ServerApiResult)20:
			case (ServerApiResult)22:
				{
					isScroll = true;
					string rewardItems = string.Empty;
					// World, world-boss and guerrilla-raid quests put the ranking reward in front
					// of the normal rewards.
					if (_questElement.isWorldQuest || _questElement.isWorldBossQuest || _questElement.isGuerrillaRaidQuest)
					{
						rewardItems = rewardItems + GlobalResources.GLOBAL_RESOURCES.itemData.find(_questElement.rankingReward.itemID).jpName + "x" + _questElement.rankingReward.num;
					}
					// A newline goes before item 2 or item 3 only when its ID is non-zero; for
					// example, item1 "Ax2", item2 ID 0 and item3 "Bx1" give "Ax2\nBx1".
					rewardItems = rewardItems + GetItemName(_questElement.rewardItem1) +
						(_questElement.rewardItem2.id != 0 ? "\n" : string.Empty) + GetItemName(_questElement.rewardItem2) +
						(_questElement.rewardItem3.id != 0 ? "\n" : string.Empty) + GetItemName(_questElement.rewardItem3);
					txt2 = StringTable.GetStringTable((StringTable.TableData)2828) + rewardItems;
				}
				break;
			case (ServerApiResult)23:
				{
					// The total weight comes from CalcRewardItemWeight and is added after its
					// label on a second line.
					string weightText = StringTable.GetStringTable((StringTable.TableData)2842) + CalcRewardItemWeight(_questElement);
					txt2 = StringTable.GetStringTable((StringTable.TableData)2829) + "\n" + weightText;
				}
				break;
			case (ServerApiResult)38:
				txt2 = StringTable.GetStringTable((StringTable.TableData)2827);
				break;
			default:
				txt2 = StringTable.GetStringTable((StringTable.TableData)2830);
				break;
		}

		// The back key stays blocked; the only way out of the error window is its OK callback,
		// which closes this panel through WindowCancelClose.
		m_backEventSkip = true;
		if (isScroll)
		{
			OkWindowExec.CreateLabelScrollMenu((_ret) =>
			{
				WindowCancelClose();
			}, txt, txt2);
		}
		else
		{
			OkWindowExec.Create((_ret) =>
			{
				WindowCancelClose();
			}, txt, txt2);
		}
	}

	/// <summary>
	/// Returns "namexcount", for example jpName "A" with num 3 gives "Ax3", and returns an empty
	/// string when the item is not found or has no name.
	/// </summary>
	private string GetItemName(QuestRewardItemInfo item)
	{
		ItemElement itemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.id);
		if (itemEle == null || string.IsNullOrEmpty(itemEle.jpName))
		{
			return string.Empty;
		}
		return itemEle.jpName + "x" + item.num;
	}

	/// <summary>
	/// Adds item weight times count over each reward with a non-zero ID, plus the ranking reward
	/// for world, world-boss and raid quests; for example, weight 2 x 3 plus weight 5 x 1 gives 11.
	/// </summary>
	private int CalcRewardItemWeight(QuestElement qEle)
	{
		int weight = 0;
		if (qEle.isWorldQuest || qEle.isWorldBossQuest || qEle.isGuerrillaRaidQuest)
			weight += GlobalResources.GLOBAL_RESOURCES.itemData.find(qEle.rankingReward.itemID).weight * qEle.rankingReward.num;

		if (qEle.rewardItem1.id != 0)
			weight += GlobalResources.GLOBAL_RESOURCES.itemData.find(qEle.rewardItem1.id).weight * qEle.rewardItem1.num;
		if (qEle.rewardItem2.id != 0)
			weight += GlobalResources.GLOBAL_RESOURCES.itemData.find(qEle.rewardItem2.id).weight * qEle.rewardItem2.num;
		if (qEle.rewardItem3.id != 0)
			weight += GlobalResources.GLOBAL_RESOURCES.itemData.find(qEle.rewardItem3.id).weight * qEle.rewardItem3.num;

		return weight;
	}

	/// <summary>
	/// Window.Off.
	/// </summary>
	public void WindowOFF()
	{
		// Only the children are hidden; the object and its state stay alive.
		CommonUtilBase.SetChildActiveRecursively(this.gameObject, false);
	}

	/// <summary>
	/// Windows.CancelClose.
	/// </summary>
	private void WindowCancelClose()
	{
		// Every cancel path in InitInfo ends here, so the detail and list windows are shown again
		// before the panel is destroyed.
		QuestDetailMenu.instance.WindowON();
		QuestListMenu.instance.WindowON();
		Destroy(this.gameObject);
	}

	/// <summary>
	/// Childs the click.
	/// </summary>
	/// <param name="component">Component.</param>
	public override void OnChildClick(GameObject component)
	{
		StartCoroutine(OnClickTask(component));
	}

	private IEnumerator OnClickTask(GameObject component)
	{
		string componentName = component.name;
		// Only the OK button is handled; a quest progress check is booked before leaving, which
		// the back key path does not do.
		if (componentName == "OKButtonImage")
		{
			SceneManager.questProgressManager.ReservationQuestProgressCheck(0, QuestProgressManager.RESERVE_TYPE.DEFAULT);
			yield return CommonUtilBase.StartCoroutine(ClickOK());
		}
	}

	public override void OnBackKey()
	{
		//再度cancelできない為.
		if (m_backEventSkip) return;
		// The back key runs the same exit as OK once no child dialog is open.
		CommonUtilBase.StartCoroutine(ClickOK());
	}

	private IEnumerator ClickOK()
	{
		if (m_Quest.AutoAcceptQuestID > 0 && (m_Quest.isNormalQuest || m_Quest.isEventQuest || m_Quest.isAccountQuest))
		{
			// The panel is hidden rather than destroyed, because the coroutine below still uses
			// this object.
			gameObject.SetActive(false);

			// The accept limit is the first value of the QUEST_ACCEPT_MAX constant, parsed as an
			// int, and the current accept count is refreshed before the two are compared.
			int acceptMax = int.Parse(GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.QUEST_ACCEPT_MAX).value[0]);

			// The panel is inactive now, so the coroutines are run through CommonUtilBase, because
			// Unity cannot start a coroutine on an inactive object.
			yield return CommonUtilBase.StartCoroutine(QuestOrderCategoryMenu.instance.AcceptOrderCount());

			// At or above the limit, or when the follow-up quest is not in the data, the
			// auto-accept is skipped and the normal OK flow runs.
			if (QuestOrderCategoryMenu.instance.AcceptQuestNum >= acceptMax)
			{
				CommonUtilBase.StartCoroutine(OKTask());
			}
			else
			{
				QuestElement questElement = GlobalResources.GLOBAL_RESOURCES.questData.find(m_Quest.AutoAcceptQuestID);
				if (questElement == null)
				{
					CommonUtilBase.StartCoroutine(OKTask());
				}
				else
				{
					RoutineCampaignElement campaignElement = RoutineCampaignUtil.FindActiveCampaign(questElement);
					// The follow-up quest is handed to QuestAutoAcceptMng with its active
					// campaign, if there is one, and this panel is then destroyed.
					QuestAutoAcceptMng.Create(questElement, campaignElement);
					Destroy(gameObject);
				}
			}
		}
		else
		{
			StartCoroutine(OKTask());
		}
	}

	/// <summary>
	/// OK押下時の挙動.
	/// </summary>
	/// <returns>The task.</returns>
	private IEnumerator OKTask()
	{
		// Only the NPC accept and NPC report categories go back to a filtered list; all others
		// return to the category menu.
		if (m_OrderCategory != QuestUtilInfo.OrderCategory.NPC_ACCEPT_ORDER && m_OrderCategory != QuestUtilInfo.OrderCategory.NPC_REPORT_ORDER)
		{
			ChangeCategoryWindow();
			yield break;
		}

		bool isEmpty = true;

		CommonUtilBase.CreateConnectDialog();

		List<QuestAcceptInfo> questAcceptInfo = new List<QuestAcceptInfo>();
		// The accepted quests, inventory, equipment and cleared achievements are fetched one after
		// another, because the filtering below needs all four.
		yield return CommonApi.QuestAcceptListStart((response) => { questAcceptInfo.AddRange(response.infoS); });

		InventoryListResponsePacket.Bag[] bag = null;
		yield return CommonApi.GetInventoryItemListStart
		((inventory) => { bag = inventory.inBag; });

		EquipListResponsePacket eqInfo = null;
		yield return CommonApi.GetEquipInfoListStart
		((equipList) => { eqInfo = equipList; });

		int[] achieves = null;
		yield return CommonApi.AchieveGetClearListStart
		((_dst) => { achieves = _dst; });

		int[] shopNo = QuestOrderCategoryMenu.instance.ShopNo;

		// When the info panel has no quest (ID below zero), the accepted world, world-boss or raid
		// quest with the lowest ID is pinned there. For example, with IDs 50 (world), 30 (normal)
		// and 40 (world boss) in that order, 50 is taken first, 30 is skipped as not special, and
		// 40 ends as the choice.
		if (QuestInfoPanelManager.Instance.QuestID < 0 && questAcceptInfo.Count > 0)
		{
			int minQuestIndex = 0;
			QuestElement minQuest = null;
			int minQuestID = int.MaxValue;

			for (int i = 0; i < questAcceptInfo.Count; ++i)
			{
				if (questAcceptInfo[i].quest_id >= minQuestID)
					continue;

				QuestElement orderQuest = GlobalResources.GLOBAL_RESOURCES.questData.find(questAcceptInfo[i].quest_id);
				if (orderQuest != null && (orderQuest.isGuerrillaRaidQuest || orderQuest.isWorldBossQuest || orderQuest.isWorldQuest))
				{
					minQuestID = questAcceptInfo[i].quest_id;
					minQuestIndex = i;
					minQuest = orderQuest;
				}
			}

			if (minQuest != null)
			{
				QuestInfoPanelManager.Instance.SetQuestData(minQuest, questAcceptInfo[minQuestIndex], bag, eqInfo, achieves);
			}
		}

		CommonUtilBase.DeleteConnectDialog();

		List<QuestElement> elements = new List<QuestElement>();

		foreach (var acceptInfo in questAcceptInfo)
		{
			var acceptedQuest = GlobalResources.GLOBAL_RESOURCES.questData.find(acceptInfo.quest_id);
			if (acceptedQuest == null)
				continue;

			// The accept category keeps accepted quests of the same genre as the finished quest,
			// leaving out world, world-boss and raid quests. The report category keeps quests that
			// are not item-use quests, whose shop number matches and whose progress is at least
			// 100.
			switch (m_OrderCategory)
			{
				case QuestUtilInfo.OrderCategory.NPC_ACCEPT_ORDER:
					if (acceptedQuest.genre == m_Quest.genre && !acceptedQuest.isWorldQuest && !acceptedQuest.isWorldBossQuest && !acceptedQuest.isGuerrillaRaidQuest)
					{
						elements.Add(acceptedQuest);
						isEmpty = false;
					}
					break;
				case QuestUtilInfo.OrderCategory.NPC_REPORT_ORDER:
					if (acceptedQuest.isItemUseQuest == false && QuestUtilBase.isEqualShopNo(acceptedQuest, shopNo))
					{
						int progress = QuestUtil.GetQuestProgress(acceptedQuest, acceptInfo, bag, eqInfo, achieves);
						if (progress >= 100)
						{
							elements.Add(acceptedQuest);
							isEmpty = false;
						}
					}
					break;
			}
		}

		// When nothing passes the filter, an empty list is not shown and the category menu is
		// used.
		if (isEmpty)
		{
			ChangeCategoryWindow();
			yield break;
		}

		yield return ChangeListWindow(elements, m_OrderCategory, questAcceptInfo, achieves);
	}

	/// <summary>
	/// List.選択画面に戻る.
	/// </summary>
	private IEnumerator ChangeListWindow(List<QuestElement> elements, QuestUtilInfo.OrderCategory category, List<QuestAcceptInfo> questAcceptInfo, int[] achieves)
	{
		// The category info is refreshed before the list is rebuilt from the filtered quests; this
		// panel is destroyed last.
		yield return QuestOrderCategoryMenu.instance.InfoUpdate();

		QuestListMenu.instance.WindowON();

		QuestListMenu.instance.ResetInfo(elements, category, questAcceptInfo, achieves);

		QuestDetailMenu.instance.QuestFinishWindowON();

		Destroy(gameObject);
	}

	private void ChangeCategoryWindow()
	{
		QuestOrderCategoryMenu.instance.gameObject.SetActive(true);
		QuestListMenu.instance.gameObject.SetActive(true);
		QuestOrderCategoryMenu.instance.InitStartAfterFinish();
		// Unity defers Destroy to the end of the frame, so the call that follows still runs.
		Destroy(gameObject);
		QuestListMenu.instance.MoveOrderCategoryPos();
	}

	/// <summary>
	/// Sets the focus.
	/// </summary>
	private void SetFocus()
	{
		List<GameObject> _object = new List<GameObject>();
		_object.Add(m_okButtonLabel.transform.parent.gameObject);
		UIFocusableComponent.CreateAndSetFocus(_object.ToArray(), UIFocusableComponent.OperationMode.HORIZONTAL, gameObject);
	}
}
