/// <summary>
/// Argument-less request to leave the mob field; the reply, tagged PACKET_TYPE_MOBFIELDOUT, carries
/// a seat id.
/// </summary>
[Packet(PacketType.MOBFIELD_OUT_REQ, typeof(MobfieldOutResponse))]
public class MobfieldOutRequest : RequestPacket
{
	public MobfieldOutRequest()
	{
	}
}

[Packet(PacketType.PACKET_TYPE_MOBFIELDOUT)]
public class MobfieldOutResponse : ResponsePacket
{
	public SeatNo seatId;
}
