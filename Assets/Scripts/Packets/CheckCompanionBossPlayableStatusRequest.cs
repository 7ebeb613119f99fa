/// <summary>
/// Sends one companion boss id under CHECK_COMPANION_BOSS_PLAYABLE_STATUS_REQ. The reply type
/// declares no fields.
/// </summary>
[Packet(PacketType.CHECK_COMPANION_BOSS_PLAYABLE_STATUS_REQ, typeof(CheckCompanionBossPlayableStatusResponse))]
public class CheckCompanionBossPlayableStatusRequest : RequestPacket
{
	public int companion_boss_id;

	public CheckCompanionBossPlayableStatusRequest()
	{
	}

	public CheckCompanionBossPlayableStatusRequest(int companion_boss_id)
	{
		this.companion_boss_id = companion_boss_id;
	}
}

[Packet(PacketType.CHECK_COMPANION_BOSS_PLAYABLE_STATUS_RES)]
public class CheckCompanionBossPlayableStatusResponse : ResponsePacket
{
}
