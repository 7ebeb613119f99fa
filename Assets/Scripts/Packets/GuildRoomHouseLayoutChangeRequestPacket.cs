/*
 * Sends one house layout change: an item, a change type, a position, a direction, a parent item
 * and an attach point. The reply's result converts implicitly to ServerApiResult. UnityEngine is
 * imported for the Vector3 that the argument constructor takes.
 */
using UnityEngine;

[Packet(PacketType.GUILD_ROOM_HOUSE_LAYOUT_CHANGE_REQ, typeof(GuildRoomHouseLayoutChangeResponsePacket))]
public class GuildRoomHouseLayoutChangeRequestPacket : RequestPacket
{
	public long item_no;
	public int change_type;
	public float pos_x;
	public float pos_y;
	public float pos_z;
	public int direction;
	public long parent_item_no;
	public int attach_point;
	public int position_1;
	public int position_2;
	public long arg0;
	public int arg1;
	public Vector3 vector3;
	public int arg3;
	public long arg4;
	public int arg5;
	public int arg6;
	public int arg7;

	/// <summary>
	/// Stores the position whole in vector3. pos_x, pos_y, pos_z and the other named fields keep
	/// their defaults.
	/// </summary>
	public GuildRoomHouseLayoutChangeRequestPacket(long arg0, int arg1, Vector3 vector3, int arg3, long arg4, int arg5, int arg6, int arg7)
	{
		this.arg0 = arg0;
		this.arg1 = arg1;
		this.vector3 = vector3;
		this.arg3 = arg3;
		this.arg4 = arg4;
		this.arg5 = arg5;
		this.arg6 = arg6;
		this.arg7 = arg7;
	}

	public GuildRoomHouseLayoutChangeRequestPacket()
	{
	}
}

[Packet(PacketType.GUILD_ROOM_HOUSE_LAYOUT_CHANGE_RES)]
public class GuildRoomHouseLayoutChangeResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(GuildRoomHouseLayoutChangeResponsePacket packet)
	{
		return packet.result;
	}
}
