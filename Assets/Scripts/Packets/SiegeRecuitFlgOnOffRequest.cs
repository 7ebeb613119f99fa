/// <summary>
/// Parameterless request: the class has no fields, so no flag value is sent, and the reply holds
/// only a ServerApiResult.
/// </summary>
[Packet(PacketType.SIEGE_RECUIT_FLG_ON_OFF_REQ, typeof(SiegeRecuitFlgOnOffResponse))]
public class SiegeRecuitFlgOnOffRequest : RequestPacket
{
	public SiegeRecuitFlgOnOffRequest()
	{
	}
}

[Packet(PacketType.SIEGE_RECUIT_FLG_ON_OFF_RES)]
public class SiegeRecuitFlgOnOffResponse : ResponsePacket
{
	public ServerApiResult result;
}
