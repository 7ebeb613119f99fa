using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// One reading job of the old offline path: reads the reply frame of a unit into its response
/// packet and hands it on (JobParam.FromUnitReader).
/// </summary>
public class JobParam
{
	private readonly NetworkUnit unit;
	private readonly Action<ResponsePacket> dst;
	private readonly Func<int, string> commonError;

	private JobParam(NetworkUnit unit, Action<ResponsePacket> dst, Func<int, string> commonError)
	{
		this.unit = unit;
		this.dst = dst;
		this.commonError = commonError;
	}

	public static JobParam FromUnitReader(NetPacketBuffer buffer, NetworkUnit unit, Action<ResponsePacket> dst, Func<int, string> commonError)
	{
		return new JobParam(unit, dst, commonError);
	}

	/// <summary>Reads the reply; one with no frame or of no known type is told as a common error and handed on as null.</summary>
	internal void Run()
	{
		ResponsePacket response = null;
		PacketType type;
		byte[] body;
		int size = Math.Min(unit.pBSize, unit.recieveData != null ? unit.recieveData.Length : 0);
		if (size > 0 && PacketCodec.ReadFrame(new MemoryStream(unit.recieveData, 0, size), out type, out body))
		{
			Type[] classes = PacketCodec.ResponseClassesOf(type);
			if (classes != null && classes.Length > 0)
			{
				response = PacketCodec.Decode(classes[0], body) as ResponsePacket;
				if (response != null)
				{
					response.packetType = type;
				}
			}
		}
		if (response == null)
		{
			Debug.LogWarning(commonError(ErrorCodeTable.E_NO_REPLY));
		}
		dst(response);
	}
}

/// <summary>Runs the old offline path's reading jobs, one per DoNetJob.</summary>
public class NetJobController
{
	private readonly Queue<JobParam> jobs = new Queue<JobParam>();

	public void AddJob(JobParam job)
	{
		jobs.Enqueue(job);
	}

	/// <summary>Runs the next job; true while jobs are left after it.</summary>
	public bool DoNetJob()
	{
		if (jobs.Count == 0)
		{
			return false;
		}
		jobs.Dequeue().Run();
		return jobs.Count > 0;
	}
}

/// <summary>Texts of the common error codes of the old offline path.</summary>
public class ErrorCodeTable
{
	public const int E_NO_REPLY = 1;

	public static readonly ErrorCodeTable inst = new ErrorCodeTable();

	public string GetCommonError(int code)
	{
		return code == E_NO_REPLY ? "offline connect: no reply" : "offline connect: error " + code;
	}
}
