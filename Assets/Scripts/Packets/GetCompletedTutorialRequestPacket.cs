/// <summary>
/// An empty request and an empty reply for completed tutorials; each carries only what its base
/// packet class defines.
/// </summary>
[Packet(PacketType.GET_COMPLETED_TUTORIAL_REQ, typeof(GetCompletedTutorialResponsePacket))]
public class GetCompletedTutorialRequestPacket : RequestPacket
{
	public GetCompletedTutorialRequestPacket()
	{
	}
}

[Packet(PacketType.GET_COMPLETED_TUTORIAL_RES)]
public class GetCompletedTutorialResponsePacket : ResponsePacket
{
}
