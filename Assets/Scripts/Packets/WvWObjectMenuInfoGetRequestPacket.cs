/// <summary>
/// Alternate menu-info request whose four integers start at 0, as no constructor sets them.
/// </summary>
[Packet(PacketType.WV_W_OBJECT_MENU_INFO_GET_REQ2, typeof(WvWObjectMenuInfoGetResponsePacket))]
public class WvWObjectMenuInfoGetRequestPacket : RequestPacket
{
	public int field_no;
	public int no;
	public int itemid;
	public int menutype;

	public WvWObjectMenuInfoGetRequestPacket()
	{
	}
}
