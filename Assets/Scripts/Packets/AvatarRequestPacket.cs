/// <summary>
/// Tagged AVATAR_REQ with no reply type named. It carries one weapon flag, set by
/// setAvatarWeaponFlag or directly through the public field.
/// </summary>
[Packet(PacketType.AVATAR_REQ)]
public class AvatarRequestPacket : RequestPacket
{
	public bool avatar_weapon_flag;

	public AvatarRequestPacket()
	{
	}

	public void setAvatarWeaponFlag(bool flag)
	{
		avatar_weapon_flag = flag;
	}
}
