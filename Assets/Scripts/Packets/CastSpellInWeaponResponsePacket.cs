/// <summary>
/// An incoming packet under PACKET_TYPE_CASTSPELL_WEAPON_KBN. It holds integer caster and target
/// coordinates, a seat number, a skill id and a target-chosen flag.
/// </summary>
[Packet(PacketType.PACKET_TYPE_CASTSPELL_WEAPON_KBN)]
public class CastSpellInWeaponResponsePacket : ResponsePacket
{
	public int inX;
	public int inY;
	public int inZ;
	public int inTargetX;
	public int inTargetY;
	public int inTargetZ;
	public SeatNo inSeatNumber;
	public int inSkillID;
	public bool targetPostSelected;
}
