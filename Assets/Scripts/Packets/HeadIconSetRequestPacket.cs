/// <summary>
/// Sets the head icon with one int. No reply type is declared.
/// </summary>
[Packet(PacketType.HEAD_ICON_SET_REQ)]
public class HeadIconSetRequestPacket : RequestPacket
{
	public int arg0;

	public HeadIconSetRequestPacket()
	{
	}

	public HeadIconSetRequestPacket(int arg0)
	{
		this.arg0 = arg0;
	}
}
