/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public class QuestWorldAcceptInfo
{
	public int quest_id;
	public int accept_cnt;
}
