/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public class GuildRoomHouseSlotInfo
{
	public int state;
	public int slot_index;
	public int recipe_no;
	public int left_time;
}
