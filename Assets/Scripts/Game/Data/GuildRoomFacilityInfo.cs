/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public class GuildRoomFacilityInfo
{
	public int farm_kind;
	public int farm_index;
	public int seed_item_id;
	public int time_left;
	public bool harvest_flg;
	public int bonus_value;
}
