/// <summary>
/// A second block-list change request under BLACK_LIST_CHANGE_REQ2. It uses character_no and enable
/// in place of playerId and flag, and shares the same reply type.
/// </summary>
[Packet(PacketType.BLACK_LIST_CHANGE_REQ2, typeof(BlackListChangeResponsePacket))]
public class BlackListChangeRequestPacket : RequestPacket
{
	public int character_no;
	public bool enable;

	public BlackListChangeRequestPacket()
	{
	}

	public BlackListChangeRequestPacket(int character_no, bool enable)
	{
		this.character_no = character_no;
		this.enable = enable;
	}
}
