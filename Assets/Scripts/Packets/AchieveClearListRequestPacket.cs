/// <summary>
/// A second clear-list request, keyed by character_no and answered by the same reply class as
/// AchieveClearListRequest.
/// </summary>
[Packet(PacketType.ACHIEVE_CLEAR_LIST_REQ2, typeof(AchieveClearListResponsePacket))]
public class AchieveClearListRequestPacket : RequestPacket
{
	public int character_no;

	public AchieveClearListRequestPacket(int character_no)
	{
		this.character_no = character_no;
	}

	public AchieveClearListRequestPacket()
	{
	}
}
