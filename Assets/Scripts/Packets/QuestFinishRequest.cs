/// <summary>
/// A quest-finish request holding questId, a long array, a flag and an int. It is answered by a
/// result, reward info, two names, and item and material counts. QuestPacket.QuestFinish fills it
/// with an empty array, false and 0.
/// </summary>
[Packet(PacketType.QUEST_FINISH_REQ, typeof(QuestFinishResponse))]
public class QuestFinishRequest : RequestPacket
{
	public int questId;
	public long[] values;
	public bool flag;
	public int value;

	public QuestFinishRequest()
	{
	}

	public QuestFinishRequest(int questId, long[] values, bool flag, int value)
	{
		this.questId = questId;
		this.values = values;
		this.flag = flag;
		this.value = value;
	}
}

[Packet(PacketType.QUEST_FINISH_RES)]
public class QuestFinishResponse : ResponsePacket
{
	public ServerApiResult result;
	public QuestRewardInfo rewardInfo;
	public string source_name;
	public string target_name;
	public int lst_get_item;
	public int material;
}
