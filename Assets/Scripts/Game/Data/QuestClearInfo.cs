/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public class QuestClearInfo
{
	public int quest_id;
	public int crear_flag;
	public bool clear_reserve;
	public int graid_quest_progress;
	public int publish_transport_point;
}
