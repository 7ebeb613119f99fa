/// <summary>
/// Item kind number of the item master (ItemElement.itemKind, the bag's m_itemKind), under the
/// names the bag, warehouse, garage and material screens test it by; the numbers are those of
/// ItemElementBase.NewItemKind. A value holds one kind number ((ItemKind)itemKind) and reads back
/// as that int, so it compares and switches against the named kinds.
/// </summary>
public struct ItemKind
{
	public const int USE = (int)ItemElementBase.NewItemKind.CONSUMPTION;
	public const int WEAPON = (int)ItemElementBase.NewItemKind.WEAPON;
	public const int ItemClass_Weapon = WEAPON;
	/// <summary>Equipment the shortcut bar can hold (weapons).</summary>
	public const int Equip = WEAPON;
	public const int ARMOR = (int)ItemElementBase.NewItemKind.ARMOR;
	public const int ItemClass_Body = ARMOR;
	public const int CLOTH = ARMOR;
	public const int CLOTTHING = ARMOR;
	public const int COLLECT = (int)ItemElementBase.NewItemKind.MATERIAL;
	public const int AVA_WEAPON = (int)ItemElementBase.NewItemKind.AVATER_WEAPON;
	public const int AVA_CLOTH = (int)ItemElementBase.NewItemKind.AVATER_CLOATH;
	public const int AVATAR = (int)ItemElementBase.NewItemKind.AVATAR;
	/// <summary>Kinds a gacha prize of an avatar set can have (the avatar weapon, cloth, avatar and accessory kinds).</summary>
	public const int ITEM_KIND_REWARD_B = AVA_WEAPON;
	public const int ITEM_KIND_REWARD_C = AVA_CLOTH;
	public const int ITEM_KIND_REWARD_F = AVATAR;
	public const int ITEM_KIND_REWARD_G = (int)ItemElementBase.NewItemKind.ACCESSORY;

	private readonly int kind;

	private ItemKind(int kind)
	{
		this.kind = kind;
	}

	public static explicit operator ItemKind(int kind)
	{
		return new ItemKind(kind);
	}

	public static implicit operator int(ItemKind kind)
	{
		return kind.kind;
	}
}
