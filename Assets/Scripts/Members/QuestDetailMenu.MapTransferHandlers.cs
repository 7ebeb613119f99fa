using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class QuestDetailMenu
{
	/// <summary>Click table of the child buttons (OnClickTask): button name to handler number, built on first click.</summary>
	private static Dictionary<string, int> bqaz;

	/// <summary>Raid join counts last read per quest (UpdateGuerrillaRaidJoinNum).</summary>
	private readonly Dictionary<int, int> quest_id_Dic = new Dictionary<int, int>();

	/// <summary>Set while the detail shows one of the tutorial quests.</summary>
	private bool m_tutorial;

	/// <summary>The quest menu this detail belongs to.</summary>
	private QuestOrderCategoryMenu m_Menu
	{
		get { return QuestOrderCategoryMenu.instance; }
	}

	private void JoinGuerrillaRequest(int questCode, int mapCode)
	{
		GuerrillaPeriodInstance.JoinGuerrillaRequest(questCode, mapCode);
	}

	/// <summary>Shows the quest in the progress panel, or takes it off when it is already shown.</summary>
	private IEnumerator OnClickViewProgress()
	{
		QuestInfoPanelManager panel = QuestInfoPanelManager.Instance;
		if (panel.QuestID == m_questElement.quest_id)
		{
			panel.SuspendQuest(m_questElement.quest_id);
		}
		else
		{
			yield return StartCoroutine(panel.SetQuestData(delegate(bool ok)
			{
			}, m_questElement, m_acceptQuestInfo, Bag, EqInfo, achieve));
		}
		ChangeViewProgressButtonState(m_questElement.quest_id == panel.QuestID);
	}

	/// <summary>Map quest: the join button follows canJoin; a full quest says so on it.</summary>
	private void UpdateMapUI(GameObject itemPos, GameObject mItemPos, GameObject recommended, bool canJoin, bool isFull = false)
	{
		UiButtonColorChanger joinButton = m_mapQuestJoinLabel.transform.parent.GetComponent<UiButtonColorChanger>();
		if (joinButton != null)
		{
			if (canJoin && !isFull)
			{
				joinButton.SetNormal();
			}
			else
			{
				joinButton.SetDisable();
			}
		}
		m_mapQuestJoinLabel.transform.parent.GetComponent<Collider>().enabled = canJoin && !isFull;
		if (isFull)
		{
			m_mapQuestJoinLabel.text = StringMaster.GetString("SystemStandBy");
		}
		UpdateRecommendedItem(itemPos, mItemPos, recommended);
	}

	/// <summary>World quest: the item slots and the recommended item.</summary>
	private void UpdateWorldUI(GameObject itemPos, GameObject mItemPos, GameObject recommended)
	{
		UpdateRecommendedItem(itemPos, mItemPos, recommended);
	}

	/// <summary>The slots are emptied of earlier buttons; the recommended item shows only when the quest has an evolution item.</summary>
	private void UpdateRecommendedItem(GameObject itemPos, GameObject mItemPos, GameObject recommended)
	{
		foreach (GameObject pos in new GameObject[] { itemPos, mItemPos })
		{
			for (int i = pos.transform.childCount - 1; i >= 0; i--)
			{
				Object.Destroy(pos.transform.GetChild(i).gameObject);
			}
		}
		recommended.SetActive(m_select_bar != null && (m_select_bar.evolution_id != 0 || m_select_bar.levolution_dungeon_id != 0));
	}

	private void ReopenWindows()
	{
		WindowON();
		QuestListMenu.instance.WindowON();
	}

	/// <summary>Yes: the transfer is used up and the player moves to the map; No: the windows open again.</summary>
	private void OnTransferDialogClosed(bool isYes, int mapId)
	{
		if (isYes)
		{
			SaveTransferUsedFlag();
			QuestUtil.ForceAllDeleteQuestMenu();
			CommonApi.MapChange(mapId);
		}
		else
		{
			ReopenWindows();
		}
	}

	private void OnTransferUnavailableDialogClosed()
	{
		ReopenWindows();
	}

	/// <summary>Yes: the return is used up and the player moves back to the map; No: the windows open again.</summary>
	private void OnReturnDialogClosed(bool isYes, int mapId)
	{
		if (isYes)
		{
			SaveReturnUsedFlag();
			QuestUtil.ForceAllDeleteQuestMenu();
			CommonApi.MapChange(mapId);
		}
		else
		{
			ReopenWindows();
		}
	}

	/// <summary>Yes: the player moves to the NPC the quest is reported at; No: the hidden windows show again.</summary>
	private void OnReportTransferDialogClosed(bool isYes, NPCElement acceptNpc)
	{
		if (isYes)
		{
			QuestUtil.ForceAllDeleteQuestMenu();
			QuestUtil.QuestReportMapChange(acceptNpc);
		}
		else
		{
			gameObject.SetActive(true);
			QuestListMenu.instance.gameObject.SetActive(true);
		}
	}

	/// <summary>Reads the room's players, then reserves a place in the room and enters it.</summary>
	private IEnumerator CheckParticipants()
	{
		yield return CheckParticipantsNum(null);
		yield return StartCoroutine(ReserveCancelStart());
	}

	/// <summary>The match dialog of a limited raid closed: an unmatched player gets the windows back.</summary>
	private static void OnGraidLimitMapMatchDialogClosed(bool matched)
	{
		if (!matched && instance != null)
		{
			instance.ReopenWindows();
		}
	}

	private bool IsGraidLimitInstanceMap(QuestElement quest)
	{
		return quest.isGuerrillaRaidLimitQuest;
	}

	/// <summary>Every quest map but a world boss's is a normal instance map.</summary>
	private bool IsNormalInstanceMap(QuestElement quest)
	{
		return !quest.isWorldBossQuest;
	}

	private bool IsQuestOpenItemExist(QuestElement quest)
	{
		return QuestUtil.GetQuestOpenItemID(quest) > 0;
	}

	private bool IsAccountWideQuest(QuestElement quest)
	{
		return quest.isAccountQuest;
	}
}
