/// <summary>
/// One placed piece of a guild room's layout as the server sends it. client_position_1 is the slot
/// of a ceiling or wall piece and the x of a floor piece, client_position_2 the z of a floor piece;
/// a positive parent_item_id marks an accessory attached at attach_point of that parent.
/// </summary>
public class GuildRoomLayoutInfo
{
	public int item_no;
	public long item_unique_id;
	public long parent_item_id;
	public int attach_point;
	public int client_position_1;
	public int client_position_2;
	public int direction;
}
