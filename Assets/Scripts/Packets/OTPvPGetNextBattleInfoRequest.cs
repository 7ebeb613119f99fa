/// <summary>
/// Request carrying value1 and value2; its reply holds a single TournamentData in info, with no
/// result code.
/// </summary>
[Packet(PacketType.OT_PV_P_GET_NEXT_BATTLE_INFO_REQ, typeof(OTPvPGetNextBattleInfoResponse))]
public class OTPvPGetNextBattleInfoRequest : RequestPacket
{
	public int value1;
	public int value2;

	public OTPvPGetNextBattleInfoRequest()
	{
	}

	public OTPvPGetNextBattleInfoRequest(int value1, int value2)
	{
		this.value1 = value1;
		this.value2 = value2;
	}
}

[Packet(PacketType.OT_PV_P_GET_NEXT_BATTLE_INFO_RES)]
public class OTPvPGetNextBattleInfoResponse : ResponsePacket
{
	public TournamentData info;
}
