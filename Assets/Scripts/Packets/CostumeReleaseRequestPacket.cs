/// <summary>
/// Releases one costume for one character, both given as unsigned ints. The reply declares no
/// fields, so only inherited ResponsePacket members come back.
/// </summary>
[Packet(PacketType.COSTUME_RELEASE_REQ, typeof(CostumeReleaseResponse))]
public class CostumeReleaseRequestPacket : RequestPacket
{
	public uint characterNo;
	public uint costumeNo;

	public CostumeReleaseRequestPacket()
	{
	}

	public CostumeReleaseRequestPacket(uint characterNo, uint costumeNo)
	{
		this.characterNo = characterNo;
		this.costumeNo = costumeNo;
	}
}

[Packet(PacketType.COSTUME_RELEASE_RES)]
public class CostumeReleaseResponse : ResponsePacket
{
}
