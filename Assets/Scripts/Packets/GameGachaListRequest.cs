/// <summary>
/// Request carrying one int value; its attribute names no reply type.
/// </summary>
[Packet(PacketType.GAME_GACHA_LIST_REQ)]
public class GameGachaListRequest : RequestPacket
{
	public int value;

	public GameGachaListRequest()
	{
	}

	public GameGachaListRequest(int value)
	{
		this.value = value;
	}
}
