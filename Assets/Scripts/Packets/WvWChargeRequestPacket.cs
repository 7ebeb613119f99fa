/// <summary>
/// A REQ2 request that shares WvWChargeResponsePacket with WvWChargeRequest.
/// </summary>
[Packet(PacketType.WV_W_CHARGE_REQ2, typeof(WvWChargeResponsePacket))]
public class WvWChargeRequestPacket : RequestPacket
{
	public int field_no;
	public int atkType;
	public int wvw_ctrl_object_id;

	/// <summary>
	/// Sets only wvw_ctrl_object_id, so field_no and atkType stay 0.
	/// </summary>
	public WvWChargeRequestPacket(int wvw_ctrl_object_id)
	{
		this.wvw_ctrl_object_id = wvw_ctrl_object_id;
	}

	public WvWChargeRequestPacket()
	{
	}
}
