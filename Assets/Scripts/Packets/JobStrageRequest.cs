/*
 * Job storage request and reply. The request has no data fields, and the reply holds JobStrageInfo
 * entries in two arrays. PacketAdaptor carries the callback that JobStrageRequestPacket ties to a
 * request and calls with the reply.
 */
using System;

[Packet(PacketType.JOB_STRAGE_REQ, typeof(JobStrageRespons))]
public class JobStrageRequest : RequestPacket
{
	/// <summary>
	/// Declares no members, so only a cast number or the default 0 can fill it.
	/// </summary>
	public enum TransferType
	{
	}


	public JobStrageRequest()
	{
	}
}

[Packet(PacketType.JOB_STRAGE_RES)]
public class JobStrageRespons : ResponsePacket
{
	public class JobStrageInfo
	{
		public int job_no;
		public int master_skillitem_no;
		public int job_exp;
		public bool is_skill_complete;

		public JobStrageInfo()
		{
		}
	}

	/// <summary>
	/// Carries the handler of the storage reply along with the request.
	/// </summary>
	public class PacketAdaptor
	{
		public readonly Action<JobStrageRespons> onReceive;

		public PacketAdaptor(Action<JobStrageRespons> onReceive)
		{
			this.onReceive = onReceive;
		}
	}

	public JobStrageRespons.JobStrageInfo[] jobStrageInfo;
	public JobStrageRespons.JobStrageInfo[] infoS;
}
