/// <summary>
/// Sub-kinds of armour (ItemElement.itemsubKind of an armour item), numbered as
/// ItemElementBase.NewItemSubKind; the accessory takes the first number after the weapon types.
/// </summary>
public enum ItemSubKind
{
	ARMOR = ItemElementBase.NewItemSubKind.KIND_BODY,
	HELMET = ItemElementBase.NewItemSubKind.KIND_HELMET,
	GLOVES = ItemElementBase.NewItemSubKind.GLOVE,
	SHOES = ItemElementBase.NewItemSubKind.SHOES,
	ACCESSORY = 48,
}
