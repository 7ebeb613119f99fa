/// <summary>
/// Job change to job_id; the reply carries an API result, returned by GetResult, plus the int
/// fields takeOff and release_num.
/// </summary>
[Packet(PacketType.JOB_CHANGE_REQ, typeof(JobChangeRespons))]
public class JobChangeRequest : RequestPacket
{
	public int job_id;

	public JobChangeRequest()
	{
	}

	public JobChangeRequest(int job_id)
	{
		this.job_id = job_id;
	}
}

[Packet(PacketType.JOB_CHANGE_RES)]
public class JobChangeRespons : ResponsePacket
{
	public ServerApiResult result;
	public int takeOff;
	public int release_num;

	public ServerApiResult GetResult()
	{
		return result;
	}
}
