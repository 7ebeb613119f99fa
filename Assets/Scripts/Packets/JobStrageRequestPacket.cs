using System.Runtime.CompilerServices;

/// <summary>
/// The job storage request of the server API tasks. The reply's reader (the packet adaptor) goes
/// with the request and is given to the task when it is sent.
/// </summary>
public static class JobStrageRequestPacket
{
	private static readonly ConditionalWeakTable<JobStrageRequest, JobStrageRespons.PacketAdaptor> adaptors = new ConditionalWeakTable<JobStrageRequest, JobStrageRespons.PacketAdaptor>();

	public static JobStrageRequest JobStrageGetStorage(CommonDialog dialog, JobStrageRespons.PacketAdaptor adaptor, JobStrageRequest.TransferType transfer)
	{
		JobStrageRequest request = new JobStrageRequest();
		adaptors.AddOrUpdate(request, adaptor);
		return request;
	}

	public static RequestPacket Send(ServerApiCallTask task, JobStrageRequest request)
	{
		JobStrageRespons.PacketAdaptor adaptor;
		if (adaptors.TryGetValue(request, out adaptor) && adaptor != null)
		{
			task.Receive(response =>
			{
				JobStrageRespons reply = response as JobStrageRespons;
				if (reply != null && adaptor.onReceive != null)
				{
					adaptor.onReceive(reply);
				}
			});
		}
		return request;
	}
}
