/// <summary>
/// Sends one id string, garnorexId, and pairs with the empty UniqIdExistsResponse.
/// </summary>
[Packet(PacketType.UNIQ_ID_EXISTS_REQ, typeof(UniqIdExistsResponse))]
public class UniqIdExistsRequest : RequestPacket
{
	public string garnorexId;

	/// <summary>
	/// Leaves garnorexId null.
	/// </summary>
	public UniqIdExistsRequest()
	{
	}

	public UniqIdExistsRequest(string garnorexId)
	{
		this.garnorexId = garnorexId;
	}
}

[Packet(PacketType.UNIQ_ID_EXISTS_RES)]
public class UniqIdExistsResponse : ResponsePacket
{
}
