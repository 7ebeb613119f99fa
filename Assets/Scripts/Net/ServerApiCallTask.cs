using System;
using System.Collections;
using System.Linq;

/// <summary>
/// One server API call of the task queue (CommonApi.AddServerApiTask): it builds its request when
/// its turn comes, exchanges it on the game connection and hands the reply to its callback.
/// A reply to a text command (CommandRequestPacket) reaches the callback as the reply's words
/// (CommandPacket.all_args split on spaces), any other reply as the response packet itself.
/// With CommonDialog.SHOW_CONNECTION_ERROR the exchange shows the connection dialog when it fails;
/// with a list of accepted results, a reply whose result is not in the list is dropped.
/// </summary>
public class ServerApiCallTask
{
	private readonly Func<ServerApiCallTask, RequestPacket> makeRequest;
	private Action<ResponsePacket> onResponse;
	private readonly Action<string[]> onText;
	private readonly bool showDialog;
	private readonly ServerApiResult[] accepted;

	public ServerApiCallTask(Action<dynamic> onResponse, Func<ServerApiCallTask, RequestPacket> makeRequest, CommonDialog dialog)
	{
		this.onResponse = response => onResponse(response);
		this.onText = words => onResponse(words);
		this.makeRequest = makeRequest;
		showDialog = dialog == CommonDialog.SHOW_CONNECTION_ERROR;
	}

	public ServerApiCallTask(Action<dynamic> onResponse, Func<ServerApiCallTask, RequestPacket> makeRequest, params ServerApiResult[] accepted)
	{
		this.onResponse = response => onResponse(response);
		this.onText = words => onResponse(words);
		this.makeRequest = makeRequest;
		this.accepted = accepted;
	}

	public ServerApiCallTask(Action<string[]> onText, Func<ServerApiCallTask, CommandRequestPacket> makeRequest, CommonDialog dialog)
	{
		this.onText = onText;
		this.makeRequest = makeRequest;
		showDialog = dialog == CommonDialog.SHOW_CONNECTION_ERROR;
	}

	public ServerApiCallTask(Action<string[]> onText, Func<ServerApiCallTask, CommandRequestPacket> makeRequest, params ServerApiResult[] accepted)
	{
		this.onText = onText;
		this.makeRequest = makeRequest;
		this.accepted = accepted;
	}

	/// <summary>
	/// A call whose reply is read by receive (JobModifyPacket.Receive), or by whatever handler the
	/// request builder gives the task (Receive).
	/// </summary>
	public ServerApiCallTask(Func<ServerApiCallTask, RequestPacket> makeRequest, Action<ResponsePacket> receive, bool showDialog)
	{
		this.makeRequest = makeRequest;
		onResponse = receive;
		this.showDialog = showDialog;
	}

	/// <summary>
	/// Lets the request builder name who reads the reply.
	/// </summary>
	public void Receive(Action<ResponsePacket> receive)
	{
		onResponse = receive;
	}

	/// <summary>
	/// Sends the request and waits for the reply.
	/// </summary>
	public IEnumerator Run()
	{
		RequestPacket request = makeRequest(this);
		if (request == null || NetManager.inst == null)
		{
			yield break;
		}
		CommandRequestPacket command = request as CommandRequestPacket;
		if (command != null)
		{
			Action<CommandPacket> dst = reply => HandleText(reply.all_args == null ? new string[0] : reply.all_args.Split(' '));
			if (showDialog)
			{
				yield return NetManager.inst.ExchangePacketWithTrapAndDialog<CommandPacket>(dst, delegate { }, command, reply => reply.command == command.command);
			}
			else
			{
				yield return NetManager.inst.ExchangePacketWithTrap<CommandPacket>(dst, command, reply => reply.command == command.command);
			}
			yield break;
		}
		if (showDialog)
		{
			yield return NetManager.inst.ExchangePacketWithDialog<ResponsePacket>(HandleResponse, delegate { }, request);
		}
		else
		{
			yield return NetManager.inst.ExchangePacket<ResponsePacket>(HandleResponse, request);
		}
	}

	private void HandleText(string[] words)
	{
		if (accepted != null && accepted.Length > 0)
		{
			int code;
			if (words.Length == 0 || !int.TryParse(words[0], out code) || !accepted.Contains((ServerApiResult)code))
			{
				return;
			}
		}
		if (onText != null)
		{
			onText(words);
		}
	}

	private void HandleResponse(ResponsePacket response)
	{
		if (response == null)
		{
			return;
		}
		if (accepted != null && accepted.Length > 0)
		{
			ServerApiResult? result = ResultOf(response);
			if (result != null && !accepted.Contains(result.Value))
			{
				return;
			}
		}
		if (onResponse != null)
		{
			onResponse(response);
		}
	}

	/// <summary>
	/// The result code a reply carries (its first ServerApiResult field), null when it has none.
	/// </summary>
	private static ServerApiResult? ResultOf(ResponsePacket response)
	{
		foreach (System.Reflection.FieldInfo field in response.GetType().GetFields())
		{
			if (field.FieldType == typeof(ServerApiResult))
			{
				return (ServerApiResult)field.GetValue(response);
			}
		}
		return null;
	}
}
