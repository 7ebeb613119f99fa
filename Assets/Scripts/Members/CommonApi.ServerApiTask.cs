using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The queue of server API tasks: calls run one after another on the NetManager, in the order
/// they were added, so each reply is read before the next request goes out.
/// </summary>
public partial class CommonApi
{
	private static readonly Queue<ServerApiCallTask> serverApiTasks = new Queue<ServerApiCallTask>();
	private static bool isServerApiTaskRunning;

	private static AppsFlyerService appsFlyerService
	{
		get { return Avabel.Services.appsFlyerService; }
	}

	public static void AddServerApiTask(ServerApiCallTask task)
	{
		serverApiTasks.Enqueue(task);
		if (!isServerApiTaskRunning && NetManager.inst != null)
		{
			isServerApiTaskRunning = true;
			NetManager.inst.StartCoroutine(RunServerApiTasks());
		}
	}

	/// <summary>
	/// A call whose reply receive reads.
	/// </summary>
	public static void AddServerApiTask(Func<ServerApiCallTask, RequestPacket> send, Action<ResponsePacket> receive, CommonDialog dialog)
	{
		AddServerApiTask(new ServerApiCallTask(send, receive, dialog == CommonDialog.SHOW_CONNECTION_ERROR));
	}

	/// <summary>
	/// A call whose request builder names the reader of the reply (ServerApiCallTask.Receive).
	/// </summary>
	public static void AddServerApiTask(Func<ServerApiCallTask, RequestPacket> send)
	{
		AddServerApiTask(new ServerApiCallTask(send, null, false));
	}

	private static IEnumerator RunServerApiTasks()
	{
		while (serverApiTasks.Count > 0)
		{
			ServerApiCallTask task = serverApiTasks.Dequeue();
			IEnumerator run = task.Run();
			while (true)
			{
				bool more;
				try
				{
					more = run.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					break;
				}
				if (!more)
				{
					break;
				}
				yield return run.Current;
			}
		}
		isServerApiTaskRunning = false;
	}
}
