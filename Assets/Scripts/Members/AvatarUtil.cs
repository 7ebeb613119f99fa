public partial class AvatarUtil
{
	/// <summary>
	/// Slots of EquipListResponsePacket.inEquipItemList, as SetAvatarTask reads them: the two
	/// weapons first, then head, tops and bottoms, then the accessories.
	/// </summary>
	public enum EquipIndex
	{
		Weapon1 = 0,
		Weapon2 = 1,
		Caps = 2,
		Tops = 3,
		Bottoms = 4,
		Accessory1 = 5,
		Accessory2 = 6,
		Accessory3 = 7,
		Accessory4 = 8,
	}
}
