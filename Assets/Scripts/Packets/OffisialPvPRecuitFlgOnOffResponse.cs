/// <summary>
/// Reply to OfficialPvPRecruitOnOffRequestPacket, holding only the call's ServerApiResult.
/// </summary>
[Packet(PacketType.OFFISIAL_PV_P_RECUIT_FLG_ON_OFF_RES)]
public class OffisialPvPRecuitFlgOnOffResponse : ResponsePacket
{
	public ServerApiResult result;
}
