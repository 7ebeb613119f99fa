/// <summary>
/// Item kinds and sub-kinds as the equipment code tests them (ItemElement.itemKind and
/// itemsubKind). Weapon, clothing and accessory are the numbers of ItemElementBase.NewItemKind;
/// the kinds that numbering lacks take the first free numbers after it.
/// </summary>
public static class ItemDefine
{
	public enum ItemKind
	{
		Weapon = ItemElementBase.NewItemKind.WEAPON,
		Clothing = ItemElementBase.NewItemKind.ARMOR,
		Accessory = ItemElementBase.NewItemKind.ACCESSORY,
		/// <summary>A toy tag, worn in the weapon slot.</summary>
		Toytag = 30,
		/// <summary>A gem, worn in the clothing slot.</summary>
		Gem = 31,
		/// <summary>Red pad items (panzer dragon, pet).</summary>
		Red = 32,
	}

	/// <summary>Where an accessory is worn.</summary>
	public enum ItemSubKindAccessory
	{
		AccessoryUpperBody = 1,
		AccessoryLowerArm = 2,
	}

	/// <summary>Kinds of red pad item.</summary>
	public enum ItemSubKindRed
	{
		PanzerDragon = 1,
		Pet = 2,
	}
}
