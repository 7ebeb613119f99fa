/*
 * Tracks a quest's item collection targets for the quest info panel, comparing held counts against
 * required counts and raising or cancelling the clear state. Init works out how many of each of up
 * to three target items are held, using bag and equip data only when acceptance info is present.
 * For event collection quests, it also takes the amounts already collected from that info.
 * SetTargetInfo then updates the held counts one slot at a time. The clear check, the
 * held-plus-collected totals and the label text all read the same per-slot arrays, with -1 marking
 * a slot whose item could not be found.
 */
using UnityEngine;

public class CollectQuestInfoPanel : IQuestInfoPanel
{
	private string[] m_sTargetItemName = new string[QuestInfoPanelManager.TARGET_MAX];
	private int[] m_iTargetItemMax = new int[QuestInfoPanelManager.TARGET_MAX];
	private int[] m_iCurrentBagItemCnt = new int[QuestInfoPanelManager.TARGET_MAX];
	/// <summary>
	/// Amount already collected for an event collection quest; it is added to the held count in
	/// both the clear check and the label.
	/// </summary>
	private int[] m_iAlreadyCollectItemCnt = new int[QuestInfoPanelManager.TARGET_MAX];

	public void Init(QuestElement _qe, QuestAcceptInfo? _qai, InventoryListResponsePacket.Bag[] _bag = null, EquipListResponsePacket _equip = null, int[] _achieve = null)
	{
		// Without acceptance info every held count is 0, so only a target with a required amount
		// of 0 or less can count as met.
		int[] nums = _qai.HasValue ?
			new int[]
			{
				QuestUtil.GetCollectItemCnt(_qe.targetItem1, _bag, _equip),
				QuestUtil.GetCollectItemCnt(_qe.targetItem2, _bag, _equip),
				QuestUtil.GetCollectItemCnt(_qe.targetItem3, _bag, _equip)
			} : new int[3] { 0, 0, 0 };

		// 変数の事前計算
		int targetCount = QuestInfoPanelManager.TARGET_MAX;
		
		QuestTargetInfo[] targetInfo = new QuestTargetInfo[]
		{
			_qe.targetItem1,
			_qe.targetItem2,
			_qe.targetItem3
		};

		//既に収集した数をReception情報から取得する．
		if (_qe.isEventColQuest && _qai.HasValue)
		{
			m_iAlreadyCollectItemCnt[0] = _qai.Value.world_item1_total_col;
			m_iAlreadyCollectItemCnt[1] = _qai.Value.world_item2_total_col;
			m_iAlreadyCollectItemCnt[2] = _qai.Value.world_item3_total_col;
		}
         	
		//しまう必要のあるアイテム名を取得する
		for (int i = 0; i < targetCount; i++)
		{
			ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(targetInfo[i].id);
			if (item == null)
			{
				//情報を破棄しておく
				m_sTargetItemName[i] = string.Empty;
				// Every field of a missing item is set to -1; GetTargetLabel and isQuestClear skip
				// the slot because its required amount is negative.
				m_iCurrentBagItemCnt[i] = -1;
				m_iTargetItemMax[i] = -1;
				m_iAlreadyCollectItemCnt[i] = -1;
				continue;
			}

			// setItemInfo ignores a blank name or a negative count and leaves that slot at its
			// defaults, yet AddLine is still called here for the slot.
			setItemInfo(i, item.jpName, nums[i], targetInfo[i].num);
			QuestInfoPanelManager.Instance.AddLine();
		}
			
		// 全て集まっていればクリアにする
		if (isQuestClear())
		{
			QuestInfoPanelManager.Instance.QuestClear();
		}
	}
	public void SetTargetInfo(int _idx, int _info)
	{
		// Only indices from TARGET_MAX up to twice TARGET_MAX carry held counts, so TARGET_MAX + 1
		// updates slot 1; any other index changes nothing but still re-checks the clear state.
		if (QuestInfoPanelManager.TARGET_MAX <= _idx) 
		{
			if (_idx < QuestInfoPanelManager.TARGET_MAX * 2)
			{
				m_iCurrentBagItemCnt[_idx - QuestInfoPanelManager.TARGET_MAX] = _info;
			}
		}

		// 全て集まっていればクリア、そうでなければクリアを解除する
		if (isQuestClear())
		{
			QuestInfoPanelManager.Instance.QuestClear();
		}
		else
		{
			// Held counts can drop, so the clear state is cancelled whenever the targets are no
			// longer all met.
			QuestInfoPanelManager.Instance.CancelClear();
		}
	}
	public int GetTargetInfo(int _idx)
	{
		if (QuestInfoPanelManager.TARGET_MAX <= _idx && _idx < QuestInfoPanelManager.TARGET_MAX * 2)
		{
			return m_iCurrentBagItemCnt[_idx - QuestInfoPanelManager.TARGET_MAX];
		}
		else
		{
			return -1;
		}
	}
	public string GetTargetLabel()
	{
		string target_label = string.Empty;
			
		int targetCount = QuestInfoPanelManager.TARGET_MAX;
		for (int i = 0; i < targetCount; i++) 
		{
			if (m_iTargetItemMax[i] < 0)
				continue;

			if (string.IsNullOrEmpty(m_sTargetItemName[i]))
				continue;

			if (m_iCurrentBagItemCnt[i] < 0)
				continue;
				
			// The shown count is held plus already collected; e.g. 3 held, 2 collected and 5
			// required shows (5/5) in the clear color.
			int cur = m_iCurrentBagItemCnt[i] + m_iAlreadyCollectItemCnt[i];
			target_label += QuestInfoPanelManager.LINE + $"{(cur >= m_iTargetItemMax[i] ? QuestInfoPanelManager.CLEAR_COLOR : QuestInfoPanelManager.NORMAL_COLOR)}"
			                                           + $"{m_sTargetItemName[i]}{QuestInfoPanelManager.ITEM_KANJI}"
			                                           + $"({cur}/{m_iTargetItemMax[i]})";
			QuestInfoPanelManager.Instance.AddLine();
		}

		return target_label;
	}
		
	private void setItemInfo(int _idx, string _targetName, int _current, int _max)
	{
		if (_idx >= 0 && !string.IsNullOrEmpty(_targetName) && _current >= 0 && _max >= 0)
		{
			m_sTargetItemName[_idx] = _targetName;
			m_iCurrentBagItemCnt[_idx] = _current;
			m_iTargetItemMax[_idx] = _max;
		}
	}
		
	public bool isQuestClear()
	{
		int cnt = 0;

		int targetCount = QuestInfoPanelManager.TARGET_MAX;
		for (int i = 0; i < targetCount; i++)
		{
			if (m_iTargetItemMax[i] <= 0)
				continue;

			// A slot adds 1 when its total is short of the required amount; slots needing 0 or
			// less are ignored, so the quest is clear only when no slot is short.
			cnt += (m_iCurrentBagItemCnt[i] + m_iAlreadyCollectItemCnt[i]) >= m_iTargetItemMax[i] ? 0 : 1;
		}
		return cnt == 0;
	}
}
