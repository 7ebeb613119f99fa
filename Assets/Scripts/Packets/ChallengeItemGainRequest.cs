/// <summary>
/// Sends an int, a flag, a CatalogItemInfo and a short under CHALLENGE_ITEM_GAIN_REQ. The reply
/// returns only an int err_code.
/// </summary>
[Packet(PacketType.CHALLENGE_ITEM_GAIN_REQ, typeof(ChallengeItemGainResponse))]
public class ChallengeItemGainRequest : RequestPacket
{
	public int value1;
	public bool flag;
	public CatalogItemInfo catalogItem;
	public short value2;

	public ChallengeItemGainRequest()
	{
	}

	/// <summary>
	/// Holds catalogItem by reference, so the object is not copied.
	/// </summary>
	public ChallengeItemGainRequest(int value1, bool flag, CatalogItemInfo catalogItem, short value2)
	{
		this.value1 = value1;
		this.flag = flag;
		this.catalogItem = catalogItem;
		this.value2 = value2;
	}
}

[Packet(PacketType.CHALLENGE_ITEM_GAIN_RES)]
public class ChallengeItemGainResponse : ResponsePacket
{
	public int err_code;
}
