/// <summary>
/// Special-summon request with three integers, paired with a response holding only a
/// ServerApiResult that converts to it implicitly.
/// </summary>
[Packet(PacketType.WV_W_SPECIAL_SUMMON_REQ, typeof(WvWSpecialSummonResponsePacket))]
public class WvWSpecialSummonRequest : RequestPacket
{
	public int value1;
	public int value2;
	public int value3;

	public WvWSpecialSummonRequest()
	{
	}

	/// <summary>
	/// All three values are stored unchanged with no range check.
	/// </summary>
	public WvWSpecialSummonRequest(int value1, int value2, int value3)
	{
		this.value1 = value1;
		this.value2 = value2;
		this.value3 = value3;
	}
}

[Packet(PacketType.WV_W_SPECIAL_SUMMON_RES)]
public class WvWSpecialSummonResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(WvWSpecialSummonResponsePacket packet)
	{
		// A null response throws NullReferenceException on conversion.
		return packet.result;
	}
}
