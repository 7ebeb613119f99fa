/// <summary>
/// Second transport request, tagged MAIN_TOWER_TRANSPORT_REQ2 with named fields, sharing
/// MainTowerTransportResponsePacket with MainTowerTransportRequest.
/// </summary>
[Packet(PacketType.MAIN_TOWER_TRANSPORT_REQ2, typeof(MainTowerTransportResponsePacket))]
public class MainTowerTransportRequestPacket : RequestPacket
{
	public int transport_id;
	public long item_uid;

	public MainTowerTransportRequestPacket()
	{
	}

	public MainTowerTransportRequestPacket(int transport_id, long item_uid)
	{
		this.transport_id = transport_id;
		this.item_uid = item_uid;
	}

	/// <summary>
	/// Without an item, item_uid stays 0.
	/// </summary>
	public MainTowerTransportRequestPacket(int transport_id)
	{
		this.transport_id = transport_id;
	}
}
