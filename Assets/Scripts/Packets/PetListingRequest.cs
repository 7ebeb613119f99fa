[Packet(PacketType.PET_LISTING_REQ, typeof(PetListingResponse))]
public class PetListingRequest : RequestPacket
{
	public PetListingRequest()
	{
	}
}

[Packet(PacketType.PET_LISTING_RES)]
public class PetListingResponse : ResponsePacket
{
	public PetData[] pet_list;
}
