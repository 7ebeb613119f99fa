/// <summary>Item kind numbers of equipment (ItemElement.itemKind, as ItemElementBase.NewItemKind numbers them).</summary>
public static class EQUIPMENT_ITEM_KIND
{
	public const int WEAPON = (int)ItemElementBase.NewItemKind.WEAPON;
	public const int ARMOR = (int)ItemElementBase.NewItemKind.ARMOR;
}
