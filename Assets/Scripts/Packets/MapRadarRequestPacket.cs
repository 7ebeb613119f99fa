/// <summary>
/// Radar request by max_radius and min_radius, tagged MAP_RADAR_REQ2, sharing
/// MapRadarResponsePacket with MapRadarRequest.
/// </summary>
[Packet(PacketType.MAP_RADAR_REQ2, typeof(MapRadarResponsePacket))]
public class MapRadarRequestPacket : RequestPacket
{
	public float max_radius;
	public float min_radius;

	public MapRadarRequestPacket()
	{
	}

	public MapRadarRequestPacket(float max_radius, float min_radius)
	{
		this.max_radius = max_radius;
		this.min_radius = min_radius;
	}
}
