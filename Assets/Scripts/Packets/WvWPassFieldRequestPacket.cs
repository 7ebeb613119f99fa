/// <summary>
/// Field-pass request holding field_no and nextField_no, which start at 0.
/// </summary>
[Packet(PacketType.WV_W_PASS_FIELD_REQ2, typeof(WvWPassFieldResponsePacket))]
public class WvWPassFieldRequestPacket : RequestPacket
{
	public int field_no;
	public int nextField_no;

	public WvWPassFieldRequestPacket()
	{
	}
}
