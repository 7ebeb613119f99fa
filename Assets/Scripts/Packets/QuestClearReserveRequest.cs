/// <summary>
/// A request carrying one questId, built by QuestPacket.QuestClearReserve and paired with an empty
/// response type.
/// </summary>
[Packet(PacketType.QUEST_CLEAR_RESERVE_REQ, typeof(QuestClearReserveResponse))]
public class QuestClearReserveRequest : RequestPacket
{
	public int questId;

	public QuestClearReserveRequest()
	{
	}

	public QuestClearReserveRequest(int questId)
	{
		this.questId = questId;
	}
}

[Packet(PacketType.QUEST_CLEAR_RESERVE_RES)]
public class QuestClearReserveResponse : ResponsePacket
{
}
