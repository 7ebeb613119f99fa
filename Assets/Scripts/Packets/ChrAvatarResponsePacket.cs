/// <summary>
/// An incoming avatar packet with the same appearance and avatar slot numbers as
/// ChrAvatar2ResponsePacket. It has no character number or name and adds the seat number instead.
/// </summary>
[Packet(PacketType.PACKET_TYPE_CHRAVATAR)]
public class ChrAvatarResponsePacket : ResponsePacket
{
	public int inSex_no;
	public int inFace_no;
	public int inHair_no;
	public int inHair_color_no;
	public int inBody_color_no;
	public int avatarHead_no;
	public int inHead_no;
	public int avatarTops_no;
	public int inTops_no;
	public int avatarLeftweapon_no;
	public int inLeftweapon_no;
	public int avatarRightweapon_no;
	public int inRightweapon_no;
	public int avatarBottoms_no;
	public int inBottoms_no;
	public int avatarAccessoryA_no;
	public int avatarAccessoryB_no;
	public int avatarAccessoryC_no;
	public int avatarAccessoryD_no;
	public SeatNo inSeatNumber;
}
