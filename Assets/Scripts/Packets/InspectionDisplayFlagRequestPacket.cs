/// <summary>
/// Carries no fields. Its reply returns two flags, IsRelease and display.
/// </summary>
[Packet(PacketType.INSPECTION_DISPLAY_FLAG_REQ, typeof(InspectionDisplayFlagResponsePacket))]
public class InspectionDisplayFlagRequestPacket : RequestPacket
{
	public InspectionDisplayFlagRequestPacket()
	{
	}
}

[Packet(PacketType.INSPECTION_DISPLAY_FLAG_RES)]
public class InspectionDisplayFlagResponsePacket : ResponsePacket
{
	public bool IsRelease;
	public bool display;
}
