/*
 * Opens the quest detail window and, for accepted or reportable orders, picks the detail view and
 * which action buttons to show. WindowON activates the window and picks the category's parent
 * object through ChangeActiveParent. It then hides every accept-order button and turns back on
 * only those that the quest's kind, completion, shop match and enabled state allow. A quest counts
 * as complete when its progress is 100 or more. The private helpers read an operation switch from
 * constant data, set the progress label, and check whether a transfer map's unlock quests are
 * cleared.
 */
using System.Linq;
using UnityEngine;

public partial class QuestDetailMenu : UiPanelControl
{
	public void WindowON()
	{
		m_backEventSkip = false;
		gameObject.SetActive(true);
		switch (m_category)
		{
		case QuestUtilInfo.OrderCategory.NO_ORDER:
			ChangeActiveParent(noOrder: true);
			ChangeNormalDetailView();
			CreateTutorialGuideFinger(m_noOrderOKBtnObj, new Vector2(96f, -48f));
			break;
		case QuestUtilInfo.OrderCategory.CLEAR_ORDER:
			ChangeActiveParent(clearOrder: true);
			ChangeNormalDetailView();
			break;
		case QuestUtilInfo.OrderCategory.MAP_QUEST_JOIN:
			ChangeActiveParent(mapQuest: true);
			ChangeNormalDetailView();
			break;
		case QuestUtilInfo.OrderCategory.NPC_ACCEPT_ORDER:
		case QuestUtilInfo.OrderCategory.PC_ACCEPT_ORDER:
		case QuestUtilInfo.OrderCategory.NPC_REPORT_ORDER:
		case QuestUtilInfo.OrderCategory.PC_REPORT_OREDR:
		{
			// isEqualShop is false when m_questElement is null, so isOpenQuest short-circuits
			// before it dereferences the element.
			bool isEqualShop = m_questElement != null && QuestUtilBase.isEqualShopNo(m_questElement, QuestOrderCategoryMenu.instance.ShopNo);
			bool isNpcOrder = m_category == QuestUtilInfo.OrderCategory.NPC_ACCEPT_ORDER || m_category == QuestUtilInfo.OrderCategory.NPC_REPORT_ORDER;
			bool isOpenQuest = isNpcOrder && isEqualShop && m_questElement.isEnableOpenQuest;
			// With no quest element, progress is 0, so isComplete is false and the later
			// accept_npc checks short-circuit before they touch the null element.
			int progress = m_questElement != null ? QuestUtil.GetQuestProgress(m_questElement, m_acceptQuestInfo, Bag, EqInfo, achieve) : 0;
			bool isComplete = progress >= 100;

			// The view is chosen in a fixed order: guerrilla raid first, then open quest, then a
			// completed NPC order from another shop, then the normal view.
			if (m_questElement != null && m_questElement.isGuerrillaRaidQuest)
			{
				ChangeGuerrillaDetailView();
			}
			else if (isOpenQuest)
			{
				ChangeOpenQuestDetailView();
			}
			else if (isNpcOrder && !isEqualShop && isComplete && m_questElement.accept_npc > 0)
			{
				ChangeNotMatchNpcDetailView();
			}
			else
			{
				ChangeNormalDetailView();
			}

			ChangeActiveParent(acceptOrder: true);
			// Every button is hidden first, so each early return below leaves only the buttons
			// enabled so far, and no buttons stay on from a quest shown earlier.
			m_accOdrNpcLabelObj.SetActive(false);
			m_accOdrSuspendButtonObj.SetActive(false);
			m_finishButtonObj.SetActive(false);
			m_ReportTransferButton.SetActive(false);
			m_accOdrQuestTransferButtonObj.SetActive(false);
			m_accOdrQuestReturnButtonObj.SetActive(false);
			m_enterButtonObj.SetActive(false);
			m_accDeliverButtonObj.SetActive(false);
			m_accOdrOpenQuestButtonObj.SetActive(false);
			m_accOdrViewProgressButtonObj.SetActive(false);

			// With no quest element the window stays open with all action buttons hidden.
			if (m_questElement == null)
			{
				return;
			}
			if (m_questElement.CanSuspendManually)
			{
				m_accOdrSuspendButtonObj.SetActive(true);
			}

			// Without accept info, or when the quest is not enabled at the menu's server time,
			// only the suspend button can appear.
			bool isEnableQuest = m_acceptQuestInfo.HasValue && m_acceptQuestInfo.Value.IsEnableQuest(QuestOrderCategoryMenu.instance.ServerTime);
			if (!isEnableQuest)
			{
				return;
			}
			// The progress button appears only when the first-display preference is nonzero and
			// the info display setting is on, but its label state is still updated on the next
			// line.
			if (PlayerPrefs.GetInt(QuestInfoPanelManager.FIRST_DISP_KEY) != 0 && CommonApi.LoadQuestInfoDispEnbale())
			{
				m_accOdrViewProgressButtonObj.SetActive(true);
			}
			ChangeViewProgressButtonState(m_questElement.quest_id == QuestInfoPanelManager.Instance.QuestID);
			if (isOpenQuest)
			{
				m_accOdrOpenQuestButtonObj.SetActive(true);
			}
			if (isNpcOrder && !isEqualShop && isComplete && m_questElement.accept_npc > 0)
			{
				m_accOdrNpcLabelObj.SetActive(true);
			}

			// Special-defeat and world-boss quests act only through NPC orders. When incomplete at
			// the matching shop they get the enter button, but a world boss also needs accept_cnt
			// to reach world_start_num, so 3 accepted against a start number of 4 shows nothing.
			// When complete they get finish at the matching shop, otherwise report transfer if a
			// map change is available.
			if (m_questElement.isSpecialDefeatKind || m_questElement.isWorldBossQuest)
			{
				if (!isNpcOrder)
				{
					return;
				}
				if (!isComplete)
				{
					if (!isEqualShop)
					{
						return;
					}
					if (m_questElement.isWorldBossQuest)
					{
						if (m_acceptQuestInfo.HasValue && m_acceptQuestInfo.Value.world_accept_info.accept_cnt >= m_questElement.world_start_num)
						{
							m_enterButtonObj.SetActive(true);
						}
					}
					else
					{
						m_enterButtonObj.SetActive(true);
					}
				}
				else if (isEqualShop)
				{
					m_finishButtonObj.SetActive(true);
				}
				else if (QuestUtil.CheckEnableReportmapChange(m_questElement.accept_npc) != null)
				{
					m_ReportTransferButton.SetActive(true);
				}
				return;
			}

			if (m_questElement.isWorldQuest)
			{
				// This call also turns off the accept-order parent that was enabled above, because
				// every flag not given defaults to false.
				ChangeActiveParent(worldQuest: true);
				m_wldFinishButtonObj.SetActive(false);
				m_wldDeliverButtonObj.SetActive(false);
				if (isNpcOrder && isEqualShop)
				{
					if (isComplete)
					{
						m_wldFinishButtonObj.SetActive(true);
					}
					else if (m_acceptQuestInfo.HasValue && m_acceptQuestInfo.Value.world_accept_info.accept_cnt >= m_questElement.world_start_num)
					{
						m_wldDeliverButtonObj.SetActive(true);
					}
				}
				return;
			}

			if (m_questElement.isGuerrillaRaidQuest)
			{
				ChangeActiveParent(guerrillaQuest: true);
				m_guerrillaDpRecoverButtonObj.SetActive(false);
				m_guerrillaFinishButtonObj.SetActive(false);
				m_guerrillaEnterButtonObj.SetActive(false);
				if (isNpcOrder && isEqualShop)
				{
					if (isComplete)
					{
						m_guerrillaFinishButtonObj.SetActive(true);
					}
					else
					{
						m_guerrillaEnterButtonObj.SetActive(true);
						m_guerrillaDpRecoverButtonObj.SetActive(true);
					}
				}
				return;
			}

			// Completed NPC orders of ordinary quests either finish at the matching shop, with a
			// tutorial finger, or offer a report transfer.
			if (isNpcOrder && isComplete)
			{
				if (isEqualShop)
				{
					m_finishButtonObj.SetActive(true);
					CreateTutorialGuideFinger(m_finishButtonObj, new Vector2(48f, -48f));
				}
				else if (QuestUtil.CheckEnableReportmapChange(m_questElement.accept_npc) != null)
				{
					m_ReportTransferButton.SetActive(true);
				}
				return;
			}

			if (m_questElement.isEventColQuest)
			{
				if (isNpcOrder && isEqualShop)
				{
					m_accDeliverButtonObj.SetActive(true);
				}
			}
			else if (isNpcOrder)
			{
				if (m_questElement.HasTransferMap && CheckUnlockQuestClear(m_questElement.transferMap))
				{
					m_accOdrQuestTransferButtonObj.SetActive(true);
				}
			}
			else if (isComplete)
			{
				// Return requires that return was not used yet, that a return map exists, and that
				// the current channel field equals the quest's transfer map.
				if (!LoadReturnUsedFlag() && m_questElement.HasReturnMap && NetManager.inst.channelFieldNo == m_questElement.transferMap)
				{
					m_accOdrQuestReturnButtonObj.SetActive(true);
				}
			}
			else if (AllowsJournalTransferSystem() && !LoadTransferUsedFlag() && m_questElement.HasTransferMap && CheckUnlockQuestClear(m_questElement.transferMap))
			{
				m_accOdrQuestTransferButtonObj.SetActive(true);
			}
			break;
		}
		}
	}

	private static bool AllowsJournalTransferSystem()
	{
		// A missing constant gives false, and otherwise the first value must parse to exactly 1.
		// int.Parse throws on a non-numeric value.
		ConstElement constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find("Operation_can_move_transfer_point");
		bool result;
		if (constElement != null)
		{
			result = (int.Parse(constElement.value[0]) == 1);
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Each call turns on only the parents passed as true and turns off all the others.
	/// </summary>
	private void ChangeActiveParent(bool noOrder = false, bool acceptOrder = false, bool clearOrder = false, bool mapQuest = false, bool worldQuest = false, bool guerrillaQuest = false)
	{
		m_noOrderObjectParent.SetActive(noOrder);
		m_acceptOrderObjectParent.SetActive(acceptOrder);
		m_clearOrderObjectParent.SetActive(clearOrder);
		m_MapQuestObjectParent.SetActive(mapQuest);
		m_WorldQuestObjectParent.SetActive(worldQuest);
		m_guerrillaQuestObjectParent.SetActive(guerrillaQuest);
	}
	
	/// <summary>
	/// The label is green "on" when this quest is the one that QuestInfoPanelManager currently
	/// holds, and white "off" otherwise.
	/// </summary>
	private void ChangeViewProgressButtonState(bool isSelected)
	{
		if (isSelected)
		{
			m_accOdrViewProgressLabel.text = StringMaster.GetString(StringTable.TableData.QuestViewProgressOn);
			m_accOdrViewProgressLabel.color = Color.green;
		}
		else
		{
			m_accOdrViewProgressLabel.text = StringMaster.GetString(StringTable.TableData.QuestViewProgressOff);
			m_accOdrViewProgressLabel.color = Color.white;
		}
	}

	private bool CheckUnlockQuestClear(int transferMap)
	{
		if (m_questClearInfo == null)
		{
			return false;
		}
		// Collects every transport element that publishes a point equal to transferMap.
		var source = from v in GlobalResources.GLOBAL_RESOURCES.mainTowerTransportData.elements
		             where v.publish_transport_point == transferMap
		             select v;
		if (source == null)
		{
			return true;
		}
		// The first matching element whose positive unlock quest ids are all in the clear list
		// unlocks the map. For example, ids 10 and 0 with quest 10 cleared gives true. If no
		// element matches, the result is false.
		foreach (MainTowerTransportElement targetField in source)
		{
			// An element with no unlock quests unlocks the map at once.
			if (targetField.unlock_quest_id1 <= 0 && targetField.unlock_quest_id2 <= 0)
			{
				return true;
			}
			bool entryFlag = true;
			if (targetField.unlock_quest_id1 > 0)
			{
				entryFlag &= m_questClearInfo.Any((QuestClearInfo v) => v.quest_id == targetField.unlock_quest_id1);
			}
			if (targetField.unlock_quest_id2 > 0)
			{
				entryFlag &= m_questClearInfo.Any((QuestClearInfo v) => v.quest_id == targetField.unlock_quest_id2);
			}
			if (entryFlag)
			{
				return true;
			}
		}
		return false;
	}
}
