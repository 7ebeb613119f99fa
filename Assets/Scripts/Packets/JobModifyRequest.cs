/// <summary>
/// Job modify request with two plain ints; JobModifyPacket.Request puts the job id in value1 and
/// the level in value2. The reply holds one API result.
/// </summary>
[Packet(PacketType.JOB_MODIFY_REQ, typeof(JobModifyResponse))]
public class JobModifyRequest : RequestPacket
{
	public int value1;
	public int value2;

	public JobModifyRequest()
	{
	}

	public JobModifyRequest(int value1, int value2)
	{
		this.value1 = value1;
		this.value2 = value2;
	}
}

[Packet(PacketType.JOB_MODIFY_RES)]
public class JobModifyResponse : ResponsePacket
{
	public ServerApiResult result;
}
