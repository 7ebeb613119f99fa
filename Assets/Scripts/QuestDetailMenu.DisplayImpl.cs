/*
 * Fills and shows the quest detail window for a chosen quest, clears saved per-player flags for
 * it, and refreshes raid data from the server. Display_Impl stores the quest, category and
 * optional accept, room and campaign data in fields that UpdateJoinNum and
 * DeleteTransferReturnUsedFlags reuse later. For guerrilla raid quests it waits on FetchDpStatus
 * behind a connect dialog before showing the window. For limited raid quests it arms a join-count
 * refresh timer through m_JoinUpdate and m_JoinUpdateInterval.
 */
using System;
using System.Collections;
using UnityEngine;

public partial class QuestDetailMenu : UiPanelControl
{
	/// <summary>
	/// Keys are built from the main player's number and m_questElement's quest id, so Display_Impl
	/// must have set m_questElement first.
	/// </summary>
	private void DeleteTransferReturnUsedFlags()
	{
		if (PlayerPrefs.HasKey(TransferPrefsKey))
		{
			PlayerPrefs.DeleteKey(TransferPrefsKey);
		}
		if (PlayerPrefs.HasKey(ReturnPrefsKey))
		{
			PlayerPrefs.DeleteKey(ReturnPrefsKey);
		}
		if (PlayerPrefs.HasKey(string.Concat(new object[]
		{
			"qft_",
			NetManager.inst.mainPlayer.playerNo,
			"_",
			m_questElement.quest_id
		})))
		{
			PlayerPrefs.DeleteKey(string.Concat(new object[]
			{
				"qft_",
				NetManager.inst.mainPlayer.playerNo,
				"_",
				m_questElement.quest_id
			}));
		}
		if (PlayerPrefs.HasKey(GameConstants.GetPrefsKey_ReportableQuest(NetManager.inst.mainPlayer.playerNo, m_questElement.quest_id)))
		{
			PlayerPrefs.DeleteKey(GameConstants.GetPrefsKey_ReportableQuest(NetManager.inst.mainPlayer.playerNo, m_questElement.quest_id));
		}
		// The quest and field numbers are zeroed only when a quest icon existed and was removed.
		if (MenuIconExec.IsExistsIcon(MenuIconDatas.IconKind.Quest))
		{
			MenuIconExec.DeleteIcon(MenuIconDatas.IconKind.Quest);
			GameSystem.inst.menuIconDatas.questNo = 0;
			GameSystem.inst.menuIconDatas.fieldNo = 0;
		}
	}

	private IEnumerator Display_Impl(QuestElement _questElement, QuestUtilInfo.OrderCategory _category, QuestAcceptInfo? _acceptQuestInfo, PvpRoomInfo? _roomInfo, RoutineCampaignElement _campaignElement, Action _finishProc)
	{
		// The window stays hidden while the text is built and any DP fetch runs, and is shown
		// again only after that.
		WindowOFF();
		m_questElement = _questElement;
		m_category = _category;
		m_acceptQuestInfo = _acceptQuestInfo;
		m_roomInfo = _roomInfo;
		campaignElement = _campaignElement;
		// The title label is only written when there is no select bar.
		if (m_select_bar == null)
		{
			m_titleLabel.text = QuestUtil.ConvertQuestSimpleString(m_questElement, m_category, m_acceptQuestInfo, Bag, EqInfo, m_roomInfo, achieve);
		}
		m_questDetailLabel.text = QuestUtil.ConvertQuestDetailString(m_questElement, m_category, m_acceptQuestInfo, Bag, EqInfo, m_roomInfo, campaignElement);
		if (m_questElement.isGuerrillaRaidQuest)
		{
			CommonUtilBase.CreateConnectDialog();
			yield return FetchDpStatus();
			CommonUtilBase.DeleteConnectDialog();
		}
		WindowON();
		m_questDetailPanel.ResetPosition();
		if (_category == QuestUtilInfo.OrderCategory.MAP_QUEST_JOIN)
		{
			transform.localPosition = MapJoinPos;
			m_FocusCom.SetParts(GetFocusObjList(), true);
		}
		else
		{
			transform.localPosition = QuestDetailPos;
		}
		// The caller's callback runs once the window is shown and placed, before the join timer is
		// armed.
		_finishProc();
		if (m_questElement != null && m_questElement.isGuerrillaRaidLimitQuest)
		{
			m_JoinUpdate = true;
			m_JoinUpdateInterval = JOIN_SYNC_TIME;
		}
		isQuestFinish = false;
		yield return null;
	}

	private IEnumerator FetchDpStatus()
	{
		isFetchingDpStatus = true;
		yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>(delegate(ChrStatResponsePacket response)
		{
			QuestOrderCategoryMenu.instance.ChrStatus = response;
			// Example: maxDp 5, 3 points now, 10 minutes per point gives (5-3-1)*10 = 10 extra
			// minutes after the next heal; at full DP the negative result is clamped to 0.
			int extraMinutes = (maxDp - response.inAdventurePoint - 1) * regenerationMinutesPerDp;
			if (extraMinutes < 0)
			{
				extraMinutes = 0;
			}
			timeToFullDp = response.inAdventureHealTime + TimeSpan.FromMinutes((double)extraMinutes);
			dpStatusFetchedTime = Time.unscaledTime;
			isFetchingDpStatus = false;
		}, new ChrStatRequestPacket());
	}

	private IEnumerator UpdateJoinNum()
	{
		yield return CommonApi.QuestAcceptListStart(delegate(QuestAcceptListResponse _obj)
		{
			// FindIndex returns -1 when no server entry has this quest id, and the update is then
			// skipped.
			int serverIndex = Array.FindIndex<QuestWorldServerStatusInfo>(_obj.wld_server_infoS, (QuestWorldServerStatusInfo _svr_info) => _svr_info.quest_id == m_questElement.quest_id);
			if (m_acceptQuestInfo.HasValue && serverIndex >= 0)
			{
				// The nullable struct's Value is a copy, so it is edited and written back.
				QuestAcceptInfo acceptInfo = m_acceptQuestInfo.Value;
				acceptInfo.world_server_info.graid_join_num = _obj.wld_server_infoS[serverIndex].graid_join_num;
				m_acceptQuestInfo = acceptInfo;
			}
		});
		// The text is rebuilt after the request even when nothing matched, then the timer is armed
		// again.
		m_questDetailLabel.text = QuestUtil.ConvertQuestDetailString(m_questElement, m_category, m_acceptQuestInfo, Bag, EqInfo, m_roomInfo, campaignElement);
		m_JoinUpdate = true;
		m_JoinUpdateInterval = JOIN_SYNC_TIME;
	}
}
