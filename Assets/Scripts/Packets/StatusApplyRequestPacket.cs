/// <summary>
/// Sends five short stat values and receives an int result code.
/// </summary>
[Packet(PacketType.STATUS_APPLY_REQ, typeof(StatusApplyResponsepPacket))]
public class StatusApplyRequestPacket : RequestPacket
{
	/// <summary>
	/// Each stat is a short, so a value must lie between -32768 and 32767.
	/// </summary>
	public short DEX;
	public short STR;
	public short INT;
	public short MEN;
	public short VIT;

	public StatusApplyRequestPacket()
	{
	}

	public StatusApplyRequestPacket(short DEX, short STR, short INT, short MEN, short VIT)
	{
		this.DEX = DEX;
		this.STR = STR;
		this.INT = INT;
		this.MEN = MEN;
		this.VIT = VIT;
	}
}

[Packet(PacketType.STATUS_APPLY_RES)]
public class StatusApplyResponsepPacket : ResponsePacket
{
	public enum Result
	{
		Success,
	}

	/// <summary>
	/// Success is the enum's first member and so has the value 0, while inResult is a plain int, so
	/// compare it with (int)Result.Success.
	/// </summary>
	public int inResult;
}
