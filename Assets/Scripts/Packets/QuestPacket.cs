/// <summary>
/// Quest (mission) requests of the server API tasks.
/// </summary>
public static class QuestPacket
{
	/// <summary>The running random mission, accepting one when none runs.</summary>
	public static RequestPacket QuestRandomAutoAccept(ServerApiCallTask task)
	{
		return new QuestRandomAutoAcceptRequest(0, true);
	}

	public static RequestPacket QuestFinish(ServerApiCallTask task, int quest_id)
	{
		return new QuestFinishRequest(quest_id, new long[0], false, 0);
	}

	public static RequestPacket QuestClearReserve(ServerApiCallTask task, int quest_id)
	{
		return new QuestClearReserveRequest(quest_id);
	}

	/// <summary>Sends number of the item to the world quest.</summary>
	public static RequestPacket QuestWorldItemSend(ServerApiCallTask task, int item_id, int number)
	{
		QuestUtilInfo.WorldItemSendInfo item = new QuestUtilInfo.WorldItemSendInfo();
		item.uniqueID = item_id;
		item.itemCount = number;
		return new QuestWorldItemSendRequest(0, new QuestUtilInfo.WorldItemSendInfo[] { item });
	}

	public static RequestPacket QuestAcceptList(ServerApiCallTask task)
	{
		return new QuestAcceptListRequest();
	}

	public static RequestPacket QuestClearList(ServerApiCallTask task)
	{
		return new QuestClearListRequest();
	}
}
