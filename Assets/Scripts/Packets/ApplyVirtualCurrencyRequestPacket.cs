/// <summary>
/// Applies to a virtual currency event by sending the event number, an item uid held as a long, and
/// a lot value; the reply returns a ServerApiResult that can be read through Result.
/// </summary>
[Packet(PacketType.APPLY_VIRTUAL_CURRENCY_REQ, typeof(ApplyVirtualCurrencyResponsePacket))]
public class ApplyVirtualCurrencyRequestPacket : RequestPacket
{
	public int eventNo;
	public long itemUid;
	public int lot;

	public ApplyVirtualCurrencyRequestPacket()
	{
	}

	public ApplyVirtualCurrencyRequestPacket(int eventNo, long itemUid, int lot)
	{
		this.eventNo = eventNo;
		this.itemUid = itemUid;
		this.lot = lot;
	}
}

[Packet(PacketType.APPLY_VIRTUAL_CURRENCY_RES)]
public class ApplyVirtualCurrencyResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult Result { get { return result; } }
}
