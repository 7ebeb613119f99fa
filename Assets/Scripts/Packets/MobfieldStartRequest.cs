/// <summary>
/// Starts a mob field named by a string id; the reply MobfieldStartResponse has no fields of its
/// own.
/// </summary>
[Packet(PacketType.MOBFIELD_START_REQ, typeof(MobfieldStartResponse))]
public class MobfieldStartRequest : RequestPacket
{
	public string mobfieldId;

	public MobfieldStartRequest()
	{
	}

	public MobfieldStartRequest(string mobfieldId)
	{
		this.mobfieldId = mobfieldId;
	}
}

[Packet(PacketType.MOBFIELD_START_RES)]
public class MobfieldStartResponse : ResponsePacket
{
}
