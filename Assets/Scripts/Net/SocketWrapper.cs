using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

/// <summary>
/// A connection to a game server, seen as packets. The transport (TcpSocketWrapper) hands whole
/// frames to OnFrame; each becomes a ResponsePacket of the class its [Packet] attribute names.
/// A reply goes to the oldest request still waiting for that type (an error frame to the oldest
/// waiting request of all), which gets responsePacket / responseAnalysisType set; every packet is
/// also queued for _Receive and raised on packetRecieveEvent.
/// </summary>
public abstract class SocketWrapper
{
	/// <summary>
	/// Seconds exchangePaketStart waits for a reply.
	/// </summary>
	private const float exchangeTimeOut = 15f;

	private readonly ConcurrentQueue<ResponsePacket> received = new ConcurrentQueue<ResponsePacket>();
	private readonly List<RequestPacket> waiting = new List<RequestPacket>();

	/// <summary>
	/// Raised for every packet received, on the receiving thread.
	/// </summary>
	public event PacketRecieveHandler packetRecieveEvent;

	public abstract bool Connected { get; }

	public bool IsConnected
	{
		get { return Connected; }
	}

	public abstract void Close();

	/// <summary>
	/// Requests sent whose reply has not come yet.
	/// </summary>
	public int WaitingCount
	{
		get
		{
			lock (waiting)
			{
				return waiting.Count;
			}
		}
	}

	/// <summary>
	/// Sends a whole frame, or holds it until flush (or until the connection opens).
	/// </summary>
	protected abstract void WriteFrame(byte[] frame, bool flush);

	public void Write(RequestPacket request, bool flush)
	{
		if (PacketCodec.RepliesOf(request.GetType()).Length > 0)
		{
			lock (waiting)
			{
				waiting.Add(request);
			}
		}
		WriteFrame(PacketCodec.Frame(PacketCodec.TypeOf(request.GetType()), PacketCodec.Encode(request)), flush);
	}

	/// <summary>
	/// Stops matching replies to a request.
	/// </summary>
	public void Forget(RequestPacket request)
	{
		lock (waiting)
		{
			waiting.Remove(request);
		}
	}

	/// <summary>
	/// Takes the next received packet; null when there is none.
	/// </summary>
	public ResponsePacket _Receive(out PacketType type)
	{
		ResponsePacket packet;
		if (received.TryDequeue(out packet))
		{
			type = packet.packetType;
			return packet;
		}
		type = default(PacketType);
		return null;
	}

	/// <summary>
	/// One frame has arrived.
	/// </summary>
	protected void OnFrame(PacketType type, byte[] body)
	{
		bool isError = type == PacketType.PACKET_TYPE_ERROR;
		RequestPacket owner = null;
		Type packetClass = null;
		lock (waiting)
		{
			foreach (RequestPacket request in waiting)
			{
				packetClass = isError ? null : Array.Find(PacketCodec.RepliesOf(request.GetType()), reply => PacketCodec.TypeOf(reply) == type);
				if (isError || packetClass != null)
				{
					owner = request;
					break;
				}
			}
			if (owner != null)
			{
				waiting.Remove(owner);
			}
		}
		if (packetClass == null)
		{
			Type[] classes = PacketCodec.ResponseClassesOf(type);
			packetClass = classes.Length > 0 ? classes[0] : null;
		}

		ResponsePacket packet = null;
		if (packetClass == null)
		{
			UnityEngine.Debug.LogError("no response class for packet type " + type);
		}
		else
		{
			try
			{
				packet = (ResponsePacket)PacketCodec.Decode(packetClass, body);
				packet.packetType = type;
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogError("cannot read " + packetClass.Name + ": " + e.Message);
			}
		}

		if (owner != null)
		{
			owner.responsePacket = packet;
			if (packet == null && !isError)
			{
				owner.responseAnalysisType = ResponseAnalysisType.SetGox;
			}
			else if (isError)
			{
				owner.analysisPacketType = type;
				owner.responseAnalysisType = ResponseAnalysisType.SetGox;
			}
			else
			{
				packet.responseAnalysisType = ResponseAnalysisType.Set;
				owner.responseAnalysisType = ResponseAnalysisType.Set;
			}
		}

		if (packet != null)
		{
			received.Enqueue(packet);
			PacketRecieveHandler handler = packetRecieveEvent;
			if (handler != null)
			{
				handler(type, packet);
			}
		}
	}

	/// <summary>
	/// The connection has ended: every waiting request is cut off.
	/// </summary>
	protected void OnClosed()
	{
		RequestPacket[] cut;
		lock (waiting)
		{
			cut = waiting.ToArray();
			waiting.Clear();
		}
		foreach (RequestPacket request in cut)
		{
			request.responseAnalysisType = ResponseAnalysisType.SetGox;
		}
	}

	/// <summary>
	/// Sends a request and waits (one frame at a time) for its reply, at most timeOut seconds; dst
	/// gets the reply, or null and the reason.
	/// </summary>
	public IEnumerator exchangePaketTask<T>(Action<T, Exception> dst, RequestPacket requestPaket, float timeOut) where T : ResponsePacket
	{
		Stopwatch clock = Stopwatch.StartNew();
		requestPaket.Send(this, true);
		while (true)
		{
			if (requestPaket.analysisPacketType == PacketType.PACKET_TYPE_ERROR)
			{
				dst(null, new InvalidOperationException("the server refused " + requestPaket.GetType().Name));
				yield break;
			}
			if (requestPaket.responseAnalysisType == ResponseAnalysisType.Set)
			{
				T response = requestPaket.responsePacket as T;
				dst(response, response != null ? null : new InvalidCastException(requestPaket.responsePacket.GetType().Name + " is not " + typeof(T).Name));
				yield break;
			}
			if (requestPaket.responseAnalysisType == ResponseAnalysisType.SetGox)
			{
				dst(null, new IOException("connection closed"));
				yield break;
			}
			if (clock.Elapsed.TotalSeconds > timeOut)
			{
				requestPaket.Discard();
				dst(null, new TimeoutException(requestPaket.GetType().Name));
				yield break;
			}
			yield return null;
		}
	}

	public IEnumerator exchangePaketStart<T>(Action<T, Exception> dst, RequestPacket requestPaket) where T : ResponsePacket
	{
		return exchangePaketTask(dst, requestPaket, exchangeTimeOut);
	}
}
