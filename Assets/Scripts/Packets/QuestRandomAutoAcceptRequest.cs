[Packet(PacketType.QUEST_RANDOM_AUTO_ACCEPT_REQ, typeof(QuestRandomAutoAcceptResponse))]
public class QuestRandomAutoAcceptRequest : RequestPacket
{
	public int questId;
	public bool flag;

	public QuestRandomAutoAcceptRequest()
	{
	}

	public QuestRandomAutoAcceptRequest(int questId, bool flag)
	{
		this.questId = questId;
		this.flag = flag;
	}
}

[Packet(PacketType.QUEST_RANDOM_AUTO_ACCEPT_RES)]
public class QuestRandomAutoAcceptResponse : ResponsePacket
{
	/// <summary>What the accepted quest gave: its result code and the items and materials got.</summary>
	public class Result
	{
		public ServerApiResult result;
		public int lst_get_item;
		public int material;
	}

	public Result result = new Result();
}
