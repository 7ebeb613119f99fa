/// <summary>
/// Alternate add-status request that shares WvWObjectAddStatusResponsePacket with
/// WV_W_OBJECT_ADD_STATUS_REQ.
/// </summary>
[Packet(PacketType.WV_W_OBJECT_ADD_STATUS_REQ2, typeof(WvWObjectAddStatusResponsePacket))]
public class WvWObjectAddStatusRequestPacket : RequestPacket
{
	public int field_no;
	public int id;
	public int wvw_ctrl_object_id;
	public int add_crystal;
	public bool arg2;

	/// <summary>
	/// field_no and id are not set here and stay 0 unless assigned afterwards.
	/// </summary>
	public WvWObjectAddStatusRequestPacket(int wvw_ctrl_object_id, int add_crystal, bool arg2)
	{
		this.wvw_ctrl_object_id = wvw_ctrl_object_id;
		this.add_crystal = add_crystal;
		this.arg2 = arg2;
	}

	public WvWObjectAddStatusRequestPacket()
	{
	}
}
