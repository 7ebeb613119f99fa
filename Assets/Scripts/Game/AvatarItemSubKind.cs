/// <summary>
/// Sub-kinds of an avatar item (ItemElement.itemsubKind of an avatar item) as the bag tells its
/// equip site from them: an avatar weapon, or another part worn as an accessory
/// (ItemElementBase.NewItemSubKind.AVATAR_ACCESSORY).
/// </summary>
public enum AvatarItemSubKind
{
	OTHER = ItemElementBase.NewItemSubKind.AVATAR_ACCESSORY,
	WEAPON = 49,
}
