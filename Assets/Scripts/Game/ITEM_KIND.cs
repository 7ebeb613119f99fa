/// <summary>
/// Item kinds (ItemElement.itemKind) as the equipment bar and the recycle point lists test them,
/// numbered as ItemElementBase.NewItemKind; element crystals, which that numbering lacks, take the
/// first free number after it.
/// </summary>
public enum ITEM_KIND
{
	USE_ITEM = ItemElementBase.NewItemKind.CONSUMPTION,
	WEAPON = ItemElementBase.NewItemKind.WEAPON,
	CLOTH = ItemElementBase.NewItemKind.ARMOR,
	COLLECTION = ItemElementBase.NewItemKind.MATERIAL,
	AVATAR = ItemElementBase.NewItemKind.AVATAR,
	ACCESSORY = ItemElementBase.NewItemKind.ACCESSORY,
	ELEMENT = 29,
}
