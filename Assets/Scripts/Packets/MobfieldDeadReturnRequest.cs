/// <summary>
/// Return request for a mob field after death, with a force_entrance flag; the reply exposes its
/// ServerApiResult through the field and GetResult.
/// </summary>
[Packet(PacketType.MOBFIELD_DEAD_RETURN_REQ, typeof(MobfieldDeadReturnResponse))]
public class MobfieldDeadReturnRequest : RequestPacket
{
	public bool force_entrance;

	public MobfieldDeadReturnRequest()
	{
	}

	public MobfieldDeadReturnRequest(bool force_entrance)
	{
		this.force_entrance = force_entrance;
	}
}

[Packet(PacketType.MOBFIELD_DEAD_RETURN_RES)]
public class MobfieldDeadReturnResponse : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult GetResult()
	{
		return result;
	}
}
