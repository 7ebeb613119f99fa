/// <summary>
/// Request carrying a single int value, answered by OffisialPvPRecuitFlgOnOffResponse, which holds
/// only a ServerApiResult.
/// </summary>
[Packet(PacketType.OFFICIAL_PV_P_RECRUIT_ON_OFF_REQ, typeof(OffisialPvPRecuitFlgOnOffResponse))]
public class OfficialPvPRecruitOnOffRequestPacket : RequestPacket
{
	public int value;

	public OfficialPvPRecruitOnOffRequestPacket()
	{
	}

	public OfficialPvPRecruitOnOffRequestPacket(int value)
	{
		this.value = value;
	}
}
