/// <summary>
/// Carries a seat and the item numbers for each slot: tops, bottoms, caps and two weapons, on both
/// the equipment and avatar sides, plus four avatar accessories.
/// </summary>
[Packet(PacketType.PACKET_TYPE_EQUIP_RELOAD)]
public class EquipReloadResponse : ResponsePacket
{
	public SeatNo seatId;
	public int avatarTopsItemNo;
	public int TopsItemNo;
	public int avatarBottomsItemNo;
	public int BottomsItemNo;
	public int avatarAccessory1ItemNo;
	public int avatarAccessory2ItemNo;
	public int avatarAccessory3ItemNo;
	public int avatarAccessory4ItemNo;
	public int avatarCapsItemNo;
	public int CapsItemNo;
	public int Weapon1ItemNo;
	public int avatarWeapon1ItemNo;
	public int avatarWeapon2ItemNo;
	public int Weapon2ItemNo;
}
