/// <summary>
/// Asks for the info of one field number; the reply MobfieldInfoRespons holds MobfieldInfo arrays
/// in both infoS and info.
/// </summary>
[Packet(PacketType.MOBFIELD_INFO_REQ, typeof(MobfieldInfoRespons))]
public class MobfieldInfoRequest : RequestPacket
{
	public int field_no;

	public MobfieldInfoRequest()
	{
	}

	public MobfieldInfoRequest(int field_no)
	{
		this.field_no = field_no;
	}
}

[Packet(PacketType.MOBFIELD_INFO_RES)]
public class MobfieldInfoRespons : ResponsePacket
{
	public MobfieldInfo[] infoS;
	public MobfieldInfo[] info;
}
