/// <summary>
/// A REQ2 request with eight fields that shares its reply type with WvWObjectAddStatus2Request.
/// </summary>
[Packet(PacketType.WV_W_OBJECT_ADD_STATUS2_REQ2, typeof(WvWObjectAddStatus2ResponsePacket))]
public class WvWObjectAddStatus2RequestPacket : RequestPacket
{
	public int field_no;
	public int target;
	public int forceType;
	public int buffId;
	public int wvw_ctrl_object_id;
	public int add_crystal;
	public int arg2;
	public bool arg3;

	/// <summary>
	/// Sets four of the eight fields, so field_no, target, forceType and buffId stay 0.
	/// </summary>
	public WvWObjectAddStatus2RequestPacket(int wvw_ctrl_object_id, int add_crystal, int arg2, bool arg3)
	{
		this.wvw_ctrl_object_id = wvw_ctrl_object_id;
		this.add_crystal = add_crystal;
		this.arg2 = arg2;
		this.arg3 = arg3;
	}

	public WvWObjectAddStatus2RequestPacket()
	{
	}
}
