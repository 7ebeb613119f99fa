/// <summary>
/// Alternate special-summon request sharing WvWSpecialSummonResponsePacket.
/// </summary>
[Packet(PacketType.WV_W_SPECIAL_SUMMON_REQ2, typeof(WvWSpecialSummonResponsePacket))]
public class WvWSpecialSummonRequestPacket : RequestPacket
{
	public int field_no;
	public int owner;
	public int target;
	public int wvw_ctrl_object_id;
	public int add_crystal;
	public int arg2;

	/// <summary>
	/// Only the object id, add_crystal and arg2 are set; field_no, owner and target stay 0 until
	/// assigned.
	/// </summary>
	public WvWSpecialSummonRequestPacket(int wvw_ctrl_object_id, int add_crystal, int arg2)
	{
		this.wvw_ctrl_object_id = wvw_ctrl_object_id;
		this.add_crystal = add_crystal;
		this.arg2 = arg2;
	}

	public WvWSpecialSummonRequestPacket()
	{
	}
}
