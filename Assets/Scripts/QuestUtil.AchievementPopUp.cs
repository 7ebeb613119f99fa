using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public sealed partial class QuestUtil : QuestUtilBase
{
	private static CompactDictionary<int, List<int>> m_NewAcceptQuestDic = new CompactDictionary<int, List<int>>();

	/// <summary>
	/// Shows the quest-achievement popup once per player and quest: the PlayerPrefs flag read at
	/// the start is set to 1 only at the end, after the window and any tutorial have been
	/// triggered.
	/// </summary>
	public static void CheckQuestAchievementPopUp(QuestElement targetQuest)
	{
		string reward_item_name = "";
		string msg = "";

		//報告済みのクエストならポップアップを出さない
		if (PlayerPrefs.GetInt(GameConstants.GetPrefsKey_ReportableQuest(NetManager.inst.mainPlayer.playerNo, targetQuest.quest_id), 0) != 0)
		{
			// A missing key reads as 0, so only a quest already flagged for this player skips the
			// popup.
			return;
		}

		reward_item_name = NGUITools.StripSymbols(targetQuest.quest_name, "");

		msg = string.Format(StringTable.GetStringTable(StringTable.TableData.TUTORIAL_QUEST_1), reward_item_name);

		NPCElement ne = null;
		if(targetQuest.accept_npc > 0)
		{
			ne = GlobalResources.GLOBAL_RESOURCES.npcData.find(targetQuest.accept_npc);
			if (ne != null)
			{
				// The second line is added only when accept_npc is positive and the NPC lookup
				// finds an entry.
				msg += "" + StringTable.GetStringTable(StringTable.TableData.TUTORIAL_QUEST_2);
			}
		}

		//GainItemWindowを表示
		GainItemWindow.ShowGainItemWindow(msg, false);
		
		if (TutorialFlowManager.instance)
		{
			// A null result means no tutorial is tied to this quest, so nothing is called.
			int? call_tutorial_id = TutorialFlowManager.instance.CheckQuestAchievementPopUp(targetQuest.quest_id);
			if(call_tutorial_id.HasValue)
			{
				TutorialFlowManager.instance.Call(null, call_tutorial_id.Value);
			}
		}

		//「報告対象クエスト」を報告済みにする
		PlayerPrefs.SetInt(GameConstants.GetPrefsKey_ReportableQuest(NetManager.inst.mainPlayer.playerNo, targetQuest.quest_id), 1);
	}

	private class ProgressInfo
	{
		public QuestTargetInfo target;
		public int cnt;

		public ProgressInfo(QuestTargetInfo _target, int _cnt)
		{
			target = _target;
			cnt = _cnt;
		}
	}

	private class RewardItemGetInfo
	{
		public QuestRewardItemInfo reward;
		public bool @get;
		public bool send_bag;

		public RewardItemGetInfo(QuestRewardItemInfo _reward, bool _get, bool _send_bag)
		{
			reward = _reward;
			@get = _get;
			send_bag = _send_bag;
		}
	}
}
