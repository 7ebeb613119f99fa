/// <summary>
/// Request carrying a single int value; its attribute names OTPvPGetBattleInfoListResponse, not
/// OTPvPGetNextBattleInfoResponse, as the reply.
/// </summary>
[Packet(PacketType.OT_PV_P_GET_NEXT_BATTLE_INFO_REQUEST_TEAM_OUTSIDE_REQ, typeof(OTPvPGetBattleInfoListResponse))]
public class OTPvPGetNextBattleInfoRequestTeamOutside : RequestPacket
{
	public int value;

	public OTPvPGetNextBattleInfoRequestTeamOutside()
	{
	}

	public OTPvPGetNextBattleInfoRequestTeamOutside(int value)
	{
		this.value = value;
	}
}
