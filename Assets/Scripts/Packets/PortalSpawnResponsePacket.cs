/// <summary>
/// Response under PACKET_TYPE_PORTAL_SPAWN holding three integer coordinates, inX, inY and inZ.
/// </summary>
[Packet(PacketType.PACKET_TYPE_PORTAL_SPAWN)]
public class PortalSpawnResponsePacket : ResponsePacket
{
	public int inX;
	public int inY;
	public int inZ;
}
