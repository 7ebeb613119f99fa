/// <summary>
/// Empty request whose reply wraps a single DefenseResult in info.
/// </summary>
[Packet(PacketType.DEFENSE_RESULT_REQ, typeof(DefenseResultResponsePacket))]
public class DefenseResultRequestPacket : RequestPacket
{
	public DefenseResultRequestPacket()
	{
	}
}

[Packet(PacketType.DEFENSE_RESULT_RES)]
public class DefenseResultResponsePacket : ResponsePacket
{
	public DefenseResult info;
}
