/// <summary>
/// One item a farm plot yielded, as the harvest reply lists it: the item, how many, and its
/// index in the harvest (the key the item is accepted by).
/// </summary>
public class GuildRoomHarvestInfo
{
	public int item_id;
	public int item_count;
	public int harvest_index;
}
