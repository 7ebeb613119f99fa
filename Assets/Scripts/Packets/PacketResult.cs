/// <summary>
/// Reply to the character delete request. Callers hold it both as the reply packet and as a result
/// code (PacketResult x = 0; res == PacketResult.OK), so it converts from an int code and compares by
/// code. 0 is "no reply yet"; OK is 1 so that a request that never got an answer does not read as OK.
/// </summary>
[Packet(PacketType.PACKET_RESULT_RES)]
public class PacketResult : ResponsePacket
{
	public static readonly PacketResult OK = new PacketResult(1);

	public int code;

	public PacketResult()
	{
	}

	public PacketResult(int code)
	{
		this.code = code;
	}

	public static implicit operator PacketResult(int code)
	{
		return new PacketResult(code);
	}

	public static bool operator ==(PacketResult a, PacketResult b)
	{
		if (ReferenceEquals(a, b))
		{
			return true;
		}
		if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
		{
			return false;
		}
		return a.code == b.code;
	}

	public static bool operator !=(PacketResult a, PacketResult b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		return this == (obj as PacketResult);
	}

	public override int GetHashCode()
	{
		return code;
	}
}
