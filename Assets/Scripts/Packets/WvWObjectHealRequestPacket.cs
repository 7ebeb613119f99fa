/// <summary>
/// Alternate heal request sharing WvWObjectHealResponsePacket with WV_W_OBJECT_HEAL_REQ.
/// </summary>
[Packet(PacketType.WV_W_OBJECT_HEAL_REQ2, typeof(WvWObjectHealResponsePacket))]
public class WvWObjectHealRequestPacket : RequestPacket
{
	public int field_no;
	public int id;
	public int wvw_ctrl_object_id;
	public int use_crystal;

	/// <summary>
	/// Only the object id and crystal count are set; field_no and id stay 0.
	/// </summary>
	public WvWObjectHealRequestPacket(int wvw_ctrl_object_id, int use_crystal)
	{
		this.wvw_ctrl_object_id = wvw_ctrl_object_id;
		this.use_crystal = use_crystal;
	}

	public WvWObjectHealRequestPacket()
	{
	}
}
