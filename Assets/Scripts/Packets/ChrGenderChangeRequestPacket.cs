/// <summary>
/// Sends a selected item unique number under CHR_GENDER_CHANGE_REQ. The reply returns a
/// ServerApiResult plus the gender, hair type and face type as ints.
/// </summary>
[Packet(PacketType.CHR_GENDER_CHANGE_REQ, typeof(ChrGenderChangeResponse))]
public class ChrGenderChangeRequestPacket : RequestPacket
{
	public long selectItemUID;

	public ChrGenderChangeRequestPacket()
	{
	}

	public ChrGenderChangeRequestPacket(long selectItemUID)
	{
		this.selectItemUID = selectItemUID;
	}
}

[Packet(PacketType.CHR_GENDER_CHANGE_RES)]
public class ChrGenderChangeResponse : ResponsePacket
{
	public ServerApiResult result;
	public int gender;
	public int hair_type;
	public int face_type;
}
