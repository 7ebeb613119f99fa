/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public class GuildRoomMaterialInfo
{
	public int item_count;
	public int item_id;
}
