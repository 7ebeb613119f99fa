/// <summary>Numbers shared by the item tables.</summary>
public static class TableCommonInfo
{
	/// <summary>Item sub-kinds (ItemElement.itemsubKind) by use.</summary>
	public enum ItemSubKind
	{
		/// <summary>Food (the meat sub-kind, ItemElementBase.NewItemSubKind.KIND_MEAT).</summary>
		Food = ItemElementBase.NewItemSubKind.KIND_MEAT
	}
}
