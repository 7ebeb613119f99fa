/// <summary>
/// Claims the reward of one achievement by its id with a bool flag; the reply carries the result
/// and an InventoryType.
/// </summary>
[Packet(PacketType.ACHIEVE_GAIN_REQ, typeof(AchieveGainResponsePacket))]
public class AchieveGainRequest : RequestPacket
{
	public int achieveId;
	public bool flag;

	public AchieveGainRequest()
	{
	}

	public AchieveGainRequest(int achieveId, bool flag)
	{
		this.achieveId = achieveId;
		this.flag = flag;
	}
}

[Packet(PacketType.ACHIEVE_GAIN_RES)]
public class AchieveGainResponsePacket : ResponsePacket
{
	public ServerApiResult result;
	public InventoryType GainInventoryType;
}
