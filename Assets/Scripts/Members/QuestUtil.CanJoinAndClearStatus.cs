using System;
using System.Collections;
using System.Collections.Generic;
using StatusType;

/// <summary>
/// A quest looked at for joining (Create): the quest, the items it asks to be delivered, the
/// player's bag and the party's cost limit; CanJoin answers whether the player may join it.
/// Also the clear status the quest screens record on this client.
/// </summary>
public sealed partial class QuestUtil
{
	/// <summary>Items a quest can ask for (targetItem1..3).</summary>
	public const int MAX_FINISH_ITEM = 3;

	private static readonly Dictionary<int, QUEST_CLEAR_STATUS> questStatus = new Dictionary<int, QUEST_CLEAR_STATUS>();

	private List<DeliverTable> deliverList;
	private List<InventoryListResponsePacket.Bag> bagItems;
	private int maxPartyCost;
	private int estimatedCost;

	public QuestElement QuestElement { get; private set; }

	public static QuestUtil Create(QuestElement quest, List<DeliverTable> deliverTable)
	{
		return Create(quest, deliverTable, null, 0, 0);
	}

	/// <summary>Null when there is no quest. A null bag skips the item check; a cost limit of 0 or below is no limit.</summary>
	public static QuestUtil Create(QuestElement quest, List<DeliverTable> deliverTable, List<InventoryListResponsePacket.Bag> bag, int maxPartyCost, int estimatedCost)
	{
		if (quest == null)
		{
			return null;
		}
		QuestUtil util = new QuestUtil();
		util.QuestElement = quest;
		util.deliverList = deliverTable != null ? deliverTable.FindAll(row => row.quest_id == quest.quest_id) : new List<DeliverTable>();
		util.bagItems = bag;
		util.maxPartyCost = maxPartyCost;
		util.estimatedCost = estimatedCost;
		return util;
	}

	public bool CanJoin(OpenTypeFlag openType)
	{
		return CanJoin(null, openType);
	}

	/// <summary>
	/// False when the quest can be full and the server says it has begun, when its cost passes the
	/// party's limit, or when the bag lacks an item to deliver; message null: no server answer.
	/// </summary>
	public bool CanJoin(QuestFlagMessage message, OpenTypeFlag openType)
	{
		if (message != null && message.begin && openType.IsFull())
		{
			return false;
		}
		if (maxPartyCost > 0 && estimatedCost > maxPartyCost)
		{
			return false;
		}
		if (bagItems != null)
		{
			foreach (DeliverTable row in deliverList)
			{
				int count = 0;
				foreach (InventoryListResponsePacket.Bag bag in bagItems)
				{
					if (bag.itemNo == row.item_no)
					{
						count += bag.itemCount;
					}
				}
				if (count < row.num)
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>Asks the server whether the quest has begun (its group raid started or has players) and hands the answer to dst.</summary>
	public static IEnumerator FlagCheck(QuestUtil quest, Action<GetResult> dst)
	{
		QuestFlagMessage message = new QuestFlagMessage();
		yield return CommonApi.QuestAcceptListStart(delegate(QuestAcceptListResponse response)
		{
			if (response != null && response.wld_server_infoS != null)
			{
				foreach (QuestWorldServerStatusInfo info in response.wld_server_infoS)
				{
					if (info.quest_id == quest.QuestElement.quest_id)
					{
						message.begin = info.force_start || info.graid_join_num > 0;
						message.join_num = info.graid_join_num;
					}
				}
			}
		});
		dst(new GetResult(message));
	}

	public static void SetQuestStatus(int questCode, QUEST_CLEAR_STATUS status)
	{
		questStatus[questCode] = status;
	}

	/// <summary>The status recorded for the quest; it is the same whichever order list the quest is looked at from.</summary>
	public static QUEST_CLEAR_STATUS GetStatus(int questCode, QuestUtilInfo.OrderCategory category)
	{
		QUEST_CLEAR_STATUS status;
		return questStatus.TryGetValue(questCode, out status) ? status : QUEST_CLEAR_STATUS.NONE;
	}

	/// <summary>Lifts the time limit set for the joined limited quest (QuestLimitScheduleData).</summary>
	public static void AllocationLimitDelete()
	{
		QuestLimitScheduleData.ClearBossLimitTime();
	}

	/// <summary>Whether items have already been handed in for the accepted quest.</summary>
	public static bool IsExistFinishItems(QuestAcceptInfo info)
	{
		return info.world_item1_total_col + info.world_item2_total_col + info.world_item3_total_col > 0;
	}
}

/// <summary>The server's answer about a quest (QuestUtil.FlagCheck).</summary>
public class QuestFlagMessage
{
	/// <summary>The quest has begun.</summary>
	public bool begin;
	/// <summary>Players in the quest's group raid.</summary>
	public int join_num;
}

/// <summary>Result of QuestUtil.FlagCheck.</summary>
public class GetResult
{
	public QuestFlagMessage message;

	public GetResult(QuestFlagMessage message)
	{
		this.message = message;
	}
}
