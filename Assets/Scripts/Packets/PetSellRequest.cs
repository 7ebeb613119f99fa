[Packet(PacketType.PET_SELL_REQ, typeof(PetSellResponse))]
public class PetSellRequest : RequestPacket
{
	public long[] petUid;

	public PetSellRequest()
	{
	}

	public PetSellRequest(long petUid) : this(new long[] { petUid })
	{
	}

	public PetSellRequest(long[] petUid)
	{
		this.petUid = petUid;
	}
}

[Packet(PacketType.PET_SELL_RES)]
public class PetSellResponse : ResponsePacket
{
	public ServerApiResult result;
	public int itemPrice;

	public ServerApiResult apiResult { get { return result; } }

	/// <summary>What the pets sold for in all (the price the reply carries).</summary>
	public int sum_price { get { return itemPrice; } }
}
