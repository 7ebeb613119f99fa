/// <summary>
/// A request carrying a float position and two back values, plus an empty response registered
/// separately under PACKET_TYPE_PORTALTOUCH, since the request's attribute names no response type.
/// The five-argument constructor chains to the three-argument one, so the position is set before
/// the back values.
/// </summary>
[Packet(PacketType.PORTAL_TOUCH_REQ)]
public class PortalTouchRequestPacket : RequestPacket
{
	public float x;
	public float y;
	public float z;
	/// <summary>Values the player kept on leaving the quest-dungeon reception for the lobby (0 otherwise).</summary>
	public int back_value1;
	public int back_value2;

	public PortalTouchRequestPacket()
	{
	}

	public PortalTouchRequestPacket(float x, float y, float z, int back_value1, int back_value2)
		: this(x, y, z)
	{
		this.back_value1 = back_value1;
		this.back_value2 = back_value2;
	}

	public PortalTouchRequestPacket(float x, float y, float z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}
}

[Packet(PacketType.PACKET_TYPE_PORTALTOUCH)]
public class PortalTouchResposePacket : ResponsePacket
{
}
