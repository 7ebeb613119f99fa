/*
 * Radar request at point x, y; the reply lists elements with team, seat number and Vector3
 * position.
 */
using UnityEngine;

[Packet(PacketType.MAP_RADAR_REQ, typeof(MapRadarResponsePacket))]
public class MapRadarRequest : RequestPacket
{
	public float x;
	public float y;

	public MapRadarRequest()
	{
	}

	public MapRadarRequest(float x, float y)
	{
		this.x = x;
		this.y = y;
	}
}

[Packet(PacketType.MAP_RADAR_RES)]
public class MapRadarResponsePacket : ResponsePacket
{
	public class MapRadarElement
	{
		public GameConstants.TeamType teamType;
		public SeatNo seatNo;
		public Vector3 pos;
	}

	public MapRadarElement[] radar_list;


	/// <summary>
	/// A missing radar_list comes back as an empty array, so callers can loop without a null check.
	/// </summary>
	public MapRadarElement[] GetRadarList()
	{
		return radar_list ?? new MapRadarElement[0];
	}
}
