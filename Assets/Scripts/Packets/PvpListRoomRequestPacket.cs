/// <summary>
/// A room-list request with named fields, and the response that carries room arrays. Both
/// constructors set is_inspection, serch_organize_type and pvpRoomMode, but one also sets
/// search_teamType and is_count_mode while the other sets touNo. The response holds several
/// PvpRoomInfo arrays, of which GetRoomInfo reads only roomList.
/// </summary>
[Packet(PacketType.PVP_LIST_ROOM_REQ, typeof(PvpListRoomResponsePacket))]
public class PvpListRoomRequestPacket : RequestPacket
{
	public bool is_inspection;
	public int serch_organize_type;
	public PvpRoomMode pvpRoomMode;
	public PvRuleElement.TeamType search_teamType;
	public bool is_count_mode;
	public int touNo;

	public PvpListRoomRequestPacket(bool is_inspection, int serch_organize_type, PvpRoomMode pvpRoomMode, PvRuleElement.TeamType search_teamType, bool is_count_mode)
	{
		this.is_inspection = is_inspection;
		this.serch_organize_type = serch_organize_type;
		this.pvpRoomMode = pvpRoomMode;
		this.search_teamType = search_teamType;
		this.is_count_mode = is_count_mode;
	}

	public PvpListRoomRequestPacket(bool is_inspection, int serch_organize_type, PvpRoomMode pvpRoomMode, int touNo)
	{
		this.is_inspection = is_inspection;
		this.serch_organize_type = serch_organize_type;
		this.pvpRoomMode = pvpRoomMode;
		this.touNo = touNo;
	}

	public PvpListRoomRequestPacket()
	{
	}
}

[Packet(PacketType.PVP_LIST_ROOM_RES)]
public class PvpListRoomResponsePacket : ResponsePacket
{
	public long current_room_uid;
	public long serverTime;
	public PvpRoomInfo[] roomList;
	public long damage_total;
	public PvpRoomInfo[] roomInfoList;
	public long reserve_map_uid;
	public PvpRoomInfo[] infoS;
	public long tryAccessToken;
	public PvpRoomInfo[] data;
	public long nextPageToken;
	public PvpRoomInfo[] room_info;
	public long CollDate;
	public PvpRoomInfo[] RoomInfo;

	public PvpRoomInfo[] GetRoomInfo()
	{
		// Returns an empty array instead of null when roomList is unset, so callers can loop over
		// the result without a null check; for example, a null roomList yields an array of length
		// 0.
		return roomList ?? new PvpRoomInfo[0];
	}
}
