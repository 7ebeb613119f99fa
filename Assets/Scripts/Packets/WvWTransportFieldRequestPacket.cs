/// <summary>
/// Alternate field-transport request sharing WvWTransportFieldResponsePacket.
/// </summary>
[Packet(PacketType.WV_W_TRANSPORT_FIELD_REQ2, typeof(WvWTransportFieldResponsePacket))]
public class WvWTransportFieldRequestPacket : RequestPacket
{
	public int field_no;
	public int target;
	public int trans_field_no;

	/// <summary>
	/// Only trans_field_no is set; field_no and target stay 0.
	/// </summary>
	public WvWTransportFieldRequestPacket(int trans_field_no)
	{
		this.trans_field_no = trans_field_no;
	}

	public WvWTransportFieldRequestPacket()
	{
	}
}
