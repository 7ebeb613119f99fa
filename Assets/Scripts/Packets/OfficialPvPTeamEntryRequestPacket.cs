/// <summary>
/// Request carrying a teamName and an int value, answered by OffisialPvPMakeTeamResponse with its
/// ServerApiResult.
/// </summary>
[Packet(PacketType.OFFICIAL_PV_P_TEAM_ENTRY_REQ, typeof(OffisialPvPMakeTeamResponse))]
public class OfficialPvPTeamEntryRequestPacket : RequestPacket
{
	public string teamName;
	public int value;

	public OfficialPvPTeamEntryRequestPacket()
	{
	}

	public OfficialPvPTeamEntryRequestPacket(string teamName, int value)
	{
		this.teamName = teamName;
		this.value = value;
	}
}
