/*
 * Sends a move id and receives a result, a Vector3 position from UnityEngine and an int Y
 * rotation.
 */
using UnityEngine;

[Packet(PacketType.WV_W_MOVE_REQ, typeof(WvWMoveResponsePacket))]
public class WvWMoveRequestPacket : RequestPacket
{
	public int wvw_move_id;

	public WvWMoveRequestPacket()
	{
	}

	public WvWMoveRequestPacket(int wvw_move_id)
	{
		this.wvw_move_id = wvw_move_id;
	}
}

[Packet(PacketType.WV_W_MOVE_RES)]
public class WvWMoveResponsePacket : ResponsePacket
{
	public ServerApiResult result;
	public Vector3 Position;
	public int RotY;

	/// <summary>
	/// Returns the same field as result.
	/// </summary>
	public ServerApiResult Result { get { return result; } }
}
