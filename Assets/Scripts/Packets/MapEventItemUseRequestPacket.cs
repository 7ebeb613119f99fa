[Packet(PacketType.MAP_EVENT_ITEM_USE_REQ, typeof(MapEventItemUseResponse))]
public class MapEventItemUseRequestPacket : RequestPacket
{
	public uint itemid;
	public NyudobiItemUseRequestData nyudobiItemUseRequestData;

	public MapEventItemUseRequestPacket()
	{
	}

	public MapEventItemUseRequestPacket(uint itemid, NyudobiItemUseRequestData nyudobiItemUseRequestData)
	{
		this.itemid = itemid;
		this.nyudobiItemUseRequestData = nyudobiItemUseRequestData;
	}
}

[Packet(PacketType.MAP_EVENT_ITEM_USE_RES)]
public class MapEventItemUseResponse : ResponsePacket
{
}
