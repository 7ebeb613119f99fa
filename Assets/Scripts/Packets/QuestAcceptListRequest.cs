/// <summary>
/// A field-less request answered by three arrays: quest accept infos, world server status infos and
/// world accept infos.
/// </summary>
[Packet(PacketType.QUEST_ACCEPT_LIST_REQ, typeof(QuestAcceptListResponse))]
public class QuestAcceptListRequest : RequestPacket
{
	public QuestAcceptListRequest()
	{
	}
}

[Packet(PacketType.QUEST_ACCEPT_LIST_RES)]
public class QuestAcceptListResponse : ResponsePacket
{
	public QuestAcceptInfo[] infoS;
	public QuestWorldServerStatusInfo[] wld_server_infoS;
	public QuestWorldAcceptInfo[] world_infoS;
}
