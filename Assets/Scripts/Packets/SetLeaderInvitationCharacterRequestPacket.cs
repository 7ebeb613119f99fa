/// <summary>
/// Request carrying one friendNo, paired with a field-less reply; the parameterless constructor
/// leaves friendNo at 0.
/// </summary>
[Packet(PacketType.SET_LEADER_INVITATION_CHARACTER_REQ, typeof(SetLeaderInvitationCharacterResponse))]
public class SetLeaderInvitationCharacterRequestPacket : RequestPacket
{
	public int friendNo;

	public SetLeaderInvitationCharacterRequestPacket()
	{
	}

	public SetLeaderInvitationCharacterRequestPacket(int friendNo)
	{
		this.friendNo = friendNo;
	}
}

[Packet(PacketType.SET_LEADER_INVITATION_CHARACTER_RES)]
public class SetLeaderInvitationCharacterResponse : ResponsePacket
{
}
