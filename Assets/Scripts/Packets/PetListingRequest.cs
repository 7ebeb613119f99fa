[Packet(PacketType.PET_LISTING_REQ, typeof(PetListingResponse))]
public class PetListingRequest : RequestPacket
{
	/// <summary>Which pets the call is about (the web API passes 2).</summary>
	public int kind;

	public PetListingRequest(int kind)
	{
		this.kind = kind;
	}

	public PetListingRequest()
	{
	}
}

[Packet(PacketType.PET_LISTING_RES)]
public class PetListingResponse : ResponsePacket
{
	public PetData[] pet_list;

	/// <summary>The same list (the web API's name for it).</summary>
	public PetData[] infoS { get { return pet_list; } }
}
