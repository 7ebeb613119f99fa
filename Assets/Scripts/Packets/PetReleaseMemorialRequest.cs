/// <summary>Releases the pets kept in the memorial.</summary>
[Packet(PacketType.PET_RELEASE_MEMORIAL_REQ, typeof(PetReleaseMemorialResponse))]
public class PetReleaseMemorialRequest : RequestPacket
{
	public PetReleaseMemorialRequest()
	{
	}
}

[Packet(PacketType.PET_RELEASE_MEMORIAL_RES)]
public class PetReleaseMemorialResponse : ResponsePacket
{
	public ServerApiResult result;
}
