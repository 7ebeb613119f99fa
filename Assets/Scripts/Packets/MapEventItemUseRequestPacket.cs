[Packet(PacketType.MAP_EVENT_ITEM_USE_REQ, typeof(MapEventItemUseResponse))]
public class MapEventItemUseRequestPacket<T> : RequestPacket
{
	public uint itemid;
	/// <summary>What the map event needs to know of the use (NyudobiItemUseRequestData ...).</summary>
	public T data;

	public MapEventItemUseRequestPacket()
	{
	}

	public MapEventItemUseRequestPacket(uint itemid, T data)
	{
		this.itemid = itemid;
		this.data = data;
	}
}

[Packet(PacketType.MAP_EVENT_ITEM_USE_RES)]
public class MapEventItemUseResponse : ResponsePacket
{
}
