/// <summary>
/// Mob field change message carrying a map number and a character room number.
/// </summary>
[Packet(PacketType.PACKET_TYPE_MOBFIELDCHANGE)]
public class MobfieldChangeResponsePacket : ResponsePacket
{
	public int mapNo;
	public int charactor_room_no;
}
