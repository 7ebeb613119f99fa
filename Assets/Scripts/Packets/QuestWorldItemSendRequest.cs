/// <summary>
/// Sends a questId with an array of WorldItemSendInfo entries and reads back a ServerApiResult.
/// QuestPacket.QuestWorldItemSend builds it with questId 0 and a one-item array.
/// </summary>
[Packet(PacketType.QUEST_WORLD_ITEM_SEND_REQ, typeof(QuestWorldItemSendResponse))]
public class QuestWorldItemSendRequest : RequestPacket
{
	public int questId;
	public QuestUtilInfo.WorldItemSendInfo[] items;

	public QuestWorldItemSendRequest()
	{
	}

	public QuestWorldItemSendRequest(int questId, QuestUtilInfo.WorldItemSendInfo[] items)
	{
		this.questId = questId;
		this.items = items;
	}
}

[Packet(PacketType.QUEST_WORLD_ITEM_SEND_RES)]
public class QuestWorldItemSendResponse : ResponsePacket
{
	public ServerApiResult result;
}
