/// <summary>
/// Entry request with a sportno and two int arrays of player numbers, mainPlayerNoS and
/// subPlayerNoS. The arrays are stored by reference, and the reply has no fields.
/// </summary>
[Packet(PacketType.SPORT_ENTRY_REQ, typeof(SportEntryResponse))]
public class SportEntryRequest : RequestPacket
{
	public int sportno;
	public int[] mainPlayerNoS;
	public int[] subPlayerNoS;

	public SportEntryRequest()
	{
	}

	public SportEntryRequest(int sportno, int[] mainPlayerNoS, int[] subPlayerNoS)
	{
		this.sportno = sportno;
		this.mainPlayerNoS = mainPlayerNoS;
		this.subPlayerNoS = subPlayerNoS;
	}
}

[Packet(PacketType.SPORT_ENTRY_RES)]
public class SportEntryResponse : ResponsePacket
{
}
