/// <summary>
/// Base of every packet the client sends. The body is the public instance fields of the derived
/// class (PacketCodec); the members here are properties or private fields, so they stay off the
/// wire. The socket layer fills responsePacket / responseAnalysisType / analysisPacketType when the
/// reply (or an error, or a close) arrives; the NetManager exchange loops poll them.
/// </summary>
public abstract partial class RequestPacket
{
	private volatile ResponsePacket _responsePacket;
	private volatile ResponseAnalysisType _responseAnalysisType;
	private volatile PacketType _analysisPacketType;
	private SocketWrapper sentOn;

	/// <summary>
	/// The type of packet this request is waiting for: its first reply type after a send,
	/// PacketType.PACKET_TYPE_ERROR once the server has refused it.
	/// </summary>
	public PacketType analysisPacketType
	{
		get { return _analysisPacketType; }
		set { _analysisPacketType = value; }
	}

	public ResponseAnalysisType responseAnalysisType
	{
		get { return _responseAnalysisType; }
		set { _responseAnalysisType = value; }
	}

	/// <summary>
	/// The reply matched to this request (an ErrorResponsePacket on the error path).
	/// </summary>
	public ResponsePacket responsePacket
	{
		get { return _responsePacket; }
		set { _responsePacket = value; }
	}

	/// <summary>
	/// How many times this request object has been sent.
	/// </summary>
	public int retryCounter { get; private set; }

	/// <summary>
	/// Wire type id of this request (the header command of the old offline path).
	/// </summary>
	public int command
	{
		get { return (int)PacketCodec.TypeOf(GetType()); }
	}

	/// <summary>
	/// Kind byte written ahead of the body on the old offline path.
	/// </summary>
	public virtual byte packet_kind
	{
		get { return 0; }
	}

	/// <summary>
	/// Sends this request. The wait state is cleared first, so a request object can be sent again.
	/// </summary>
	public void Send(SocketWrapper socket, bool flush)
	{
		Discard();
		retryCounter++;
		System.Type[] replies = PacketCodec.RepliesOf(GetType());
		analysisPacketType = replies.Length > 0 ? PacketCodec.TypeOf(replies[0]) : PacketCodec.TypeOf(GetType());
		sentOn = socket;
		socket.Write(this, flush);
	}

	/// <summary>
	/// Drops the wait: the socket no longer matches replies to this request, and the reply
	/// state is cleared.
	/// </summary>
	public void Discard()
	{
		if (sentOn != null)
		{
			sentOn.Forget(this);
			sentOn = null;
		}
		responsePacket = null;
		responseAnalysisType = ResponseAnalysisType.None;
	}

	/// <summary>
	/// Body size in bytes.
	/// </summary>
	public int GetByteSize()
	{
		return PacketCodec.Encode(this).Length;
	}

	/// <summary>
	/// Writes the body.
	/// </summary>
	public void WriteBuffer(ClientNetworkWriter writer)
	{
		writer.Write(PacketCodec.Encode(this));
	}
}
