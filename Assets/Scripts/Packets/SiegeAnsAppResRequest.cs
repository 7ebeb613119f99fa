/// <summary>
/// Same shape as SiegeAllianceReleaseRequest: two ints, value1 and value2, go out, and a
/// ServerApiResult comes back.
/// </summary>
[Packet(PacketType.SIEGE_ANS_APP_RES_REQ, typeof(SiegeAnsAppResResponse))]
public class SiegeAnsAppResRequest : RequestPacket
{
	public int value1;
	public int value2;

	public SiegeAnsAppResRequest()
	{
	}

	public SiegeAnsAppResRequest(int value1, int value2)
	{
		this.value1 = value1;
		this.value2 = value2;
	}
}

[Packet(PacketType.SIEGE_ANS_APP_RES_RES)]
public class SiegeAnsAppResResponse : ResponsePacket
{
	public ServerApiResult result;
}
