/// <summary>
/// Sends isEnabled, which stays false unless assigned after construction, and expects an empty
/// reply.
/// </summary>
[Packet(PacketType.INSPECTION_DISPLAY_REQ, typeof(InspectionDisplayResponsePacket))]
public class InspectionDisplayRequestPacket : RequestPacket
{
	public bool isEnabled;

	public InspectionDisplayRequestPacket()
	{
	}
}

[Packet(PacketType.INSPECTION_DISPLAY_RES)]
public class InspectionDisplayResponsePacket : ResponsePacket
{
}
