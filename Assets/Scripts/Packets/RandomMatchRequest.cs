/// <summary>
/// A random-match request with pvpMode and sportNo, answered by PvpRandomMatchResponsePacket; the
/// empty constructor leaves both at defaults.
/// </summary>
[Packet(PacketType.RANDOM_MATCH_REQ, typeof(PvpRandomMatchResponsePacket))]
public class RandomMatchRequest : RequestPacket
{
	public PvpRoomMode pvpMode;
	public int sportNo;

	public RandomMatchRequest()
	{
	}

	public RandomMatchRequest(PvpRoomMode pvpMode, int sportNo)
	{
		this.pvpMode = pvpMode;
		this.sportNo = sportNo;
	}
}
