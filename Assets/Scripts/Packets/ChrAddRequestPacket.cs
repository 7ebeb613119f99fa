/// <summary>
/// Sends a new character's name and seven int appearance and job choices under CHR_ADD_REQ. The
/// reply returns a byte inResult and the new CharacterNo.
/// </summary>
[Packet(PacketType.CHR_ADD_REQ, typeof(ChrAddResponsePacket))]
public class ChrAddRequestPacket : RequestPacket
{
	public string name;
	public int sexNo;
	public int hairType;
	public int hairColorNo;
	public int bodyColorNo;
	public int jobNo;
	public int faceNo;
	public int setNo;

	public ChrAddRequestPacket()
	{
	}

	/// <summary>
	/// Every argument is stored as given, and no range or null checks are made.
	/// </summary>
	public ChrAddRequestPacket(string name, int sexNo, int hairType, int hairColorNo, int bodyColorNo, int jobNo, int faceNo, int setNo)
	{
		this.name = name;
		this.sexNo = sexNo;
		this.hairType = hairType;
		this.hairColorNo = hairColorNo;
		this.bodyColorNo = bodyColorNo;
		this.jobNo = jobNo;
		this.faceNo = faceNo;
		this.setNo = setNo;
	}
}

[Packet(PacketType.CHR_ADD_RES)]
public class ChrAddResponsePacket : ResponsePacket
{
	/// <summary>
	/// A raw byte rather than a ServerApiResult.
	/// </summary>
	public byte inResult;
	public int CharacterNo;
}
