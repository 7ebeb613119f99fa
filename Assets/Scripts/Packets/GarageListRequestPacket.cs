[Packet(PacketType.GARAGE_LIST_REQ, typeof(GarageListResponsePacket))]
public class GarageListRequestPacket : RequestPacket
{
	public InventoryType type;

	public GarageListRequestPacket()
	{
	}

	public GarageListRequestPacket(InventoryType type)
	{
		this.type = type;
	}
}

[Packet(PacketType.GARAGE_LIST_RES)]
public class GarageListResponsePacket : ResponsePacket
{
	public enum Result
	{
		Success,
	}

	public InventoryListResponsePacket.Bag[] dataS;
	public InventoryListResponsePacket.Bag[] bagList;
	public int max;
	public int capacity;
	public GarageListResponsePacket.Result result;
	public InventoryListResponsePacket.Bag[] bags;
	public int max_bags;
	public int arg1;
	public int arg2;

	public GarageListResponsePacket(InventoryListResponsePacket.Bag[] bags, int arg1, int arg2)
	{
		this.bags = bags;
		this.arg1 = arg1;
		this.arg2 = arg2;
	}

	public GarageListResponsePacket()
	{
	}
}
