[Packet(PacketType.PORTAL_TOUCH_REQ)]
public class PortalTouchRequestPacket : RequestPacket
{
	public float x;
	public float y;
	public float z;

	public PortalTouchRequestPacket()
	{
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
