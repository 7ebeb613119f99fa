using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The queue of the old offline path's units (NetManager.netPacketBuffer). Each time memberCheck is
/// raised the buffer sends the next queued unit on the connection NetAuthManager signed in, and
/// marks it end once its reply frame is in.
/// </summary>
public class NetPacketBuffer
{
	private const float REPLY_TIMEOUT = 15f;

	public readonly Queue<NetworkUnit> commandQueue = new Queue<NetworkUnit>();
	/// <summary>Header of the last unit answered.</summary>
	public NetworkUnit.Header headerBack;
	private bool sending;

	public bool memberCheck
	{
		get { return sending; }
		set
		{
			if (value && !sending && commandQueue.Count > 0 && NetManager.inst != null)
			{
				sending = true;
				NetManager.inst.StartCoroutine(SendNext(commandQueue.Dequeue()));
			}
		}
	}

	/// <summary>Forgets the last header, and with dropQueued the units not sent yet.</summary>
	public void ClearBuffer(bool dropQueued)
	{
		headerBack = null;
		if (dropQueued)
		{
			commandQueue.Clear();
		}
	}

	private IEnumerator SendNext(NetworkUnit unit)
	{
		ResponsePacket reply = null;
		TcpSocketWrapper socket = NetAuthManager.inst.socket;
		RequestPacket request = DecodeRequest(unit);
		if (socket != null && request != null)
		{
			yield return socket.exchangePaketTask<ResponsePacket>((response, error) => reply = response, request, REPLY_TIMEOUT);
		}
		unit.recieveData = reply != null ? PacketCodec.Frame(reply.packetType, PacketCodec.Encode(reply)) : new byte[0];
		headerBack = unit.head;
		unit.end = true;
		sending = false;
	}

	/// <summary>The request a unit carries (its bytes after the kind byte), null when its type is unknown.</summary>
	private static RequestPacket DecodeRequest(NetworkUnit unit)
	{
		System.Type[] classes = PacketCodec.RequestClassesOf((PacketType)unit.head.command);
		if (classes == null || classes.Length == 0 || unit.sendData == null || unit.sendData.Length < 1)
		{
			return null;
		}
		byte[] body = new byte[unit.sendData.Length - 1];
		System.Array.Copy(unit.sendData, 1, body, 0, body.Length);
		return PacketCodec.Decode(classes[0], body) as RequestPacket;
	}
}
