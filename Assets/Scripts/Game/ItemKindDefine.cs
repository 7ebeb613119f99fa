/// <summary>
/// Item kind numbers (ItemElement.itemKind) under the names the dungeon reward bag sorts by; the
/// numbers are those of ItemElementBase.NewItemKind, paired in the order of the bag's categories
/// (use, weapon, armour, avatar weapon, avatar armour, collected): rings and decorations are the
/// avatar kinds (the bag matches them against the avatar list), brooches the collected kind.
/// </summary>
public static class ItemKindDefine
{
	public const int POISON = (int)ItemElementBase.NewItemKind.CONSUMPTION;
	public const int WEAPON = (int)ItemElementBase.NewItemKind.WEAPON;
	public const int CLOTH = (int)ItemElementBase.NewItemKind.ARMOR;
	public const int BROOCH = (int)ItemElementBase.NewItemKind.MATERIAL;
	public const int RING = (int)ItemElementBase.NewItemKind.AVATER_WEAPON;
	public const int DECORATION = (int)ItemElementBase.NewItemKind.AVATER_CLOATH;
}
