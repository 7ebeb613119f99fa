/// <summary>
/// A field-less request answered by a ServerApiResult and an array of QuestClearInfo entries.
/// </summary>
[Packet(PacketType.QUEST_CLEAR_LIST_REQ, typeof(QuestClearListResponse))]
public class QuestClearListRequest : RequestPacket
{
	public QuestClearListRequest()
	{
	}
}

[Packet(PacketType.QUEST_CLEAR_LIST_RES)]
public class QuestClearListResponse : ResponsePacket
{
	public ServerApiResult result;
	public QuestClearInfo[] infoS;
}
