/// <summary>Builds the PvP room request packets.</summary>
public static class PvpScene
{
	/// <summary>A room list request (for watching when isInspection is set).</summary>
	public static PvpListRoomRequestPacket CreateListRoomRequestPacket(bool isInspection, int serchOrganizeType, PvpRoomMode pvpRoomMode, PvRuleElement.TeamType searchTeamType, bool isCountMode)
	{
		return new PvpListRoomRequestPacket(isInspection, serchOrganizeType, pvpRoomMode, searchTeamType, isCountMode);
	}
}
