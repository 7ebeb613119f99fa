using System;

/// <summary>
/// The job change request of the server API tasks: built once, sent, and its reply read against
/// the same request.
/// </summary>
public static class JobModifyPacket
{
	/// <summary>
	/// The job and its level (JobModifyRequest value1 / value2); the experience and the skill
	/// lists are kept by the server from the job's play and do not go out.
	/// </summary>
	public static JobModifyRequest Request(int job_id, int level, int exp, int[] get_skill_s, int[] leave_skill_s, int[] stock_skill_s)
	{
		return new JobModifyRequest(job_id, level);
	}

	public static RequestPacket Send(ServerApiCallTask task, JobModifyRequest request)
	{
		return request;
	}

	public static void Receive(ResponsePacket response, Action<ServerApiResult> dst, JobModifyRequest request)
	{
		JobModifyResponse reply = response as JobModifyResponse;
		if (reply != null && dst != null)
		{
			dst(reply.result);
		}
	}
}
