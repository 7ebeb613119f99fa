/// <summary>
/// Empty request for defense status; the reply gives stamina and its maximum, plus an item use
/// count and its maximum.
/// </summary>
[Packet(PacketType.DEFENSE_STATUS_GET_REQ, typeof(DefenseStatusGetResponse))]
public class DefenseStatusGetRequest : RequestPacket
{
	public DefenseStatusGetRequest()
	{
	}
}

[Packet(PacketType.DEFENSE_STATUS_GET_RES)]
public class DefenseStatusGetResponse : ResponsePacket
{
	public int stamina;
	public int item_use_count;
	public int item_use_count_max;
	public int stamina_max;
}
