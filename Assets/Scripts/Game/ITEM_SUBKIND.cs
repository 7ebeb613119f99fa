/// <summary>
/// Item sub-kinds (ItemElement.itemsubKind) the equipment bar tests; numbered after
/// ItemElementBase.NewItemSubKind, whose numbering lacks them.
/// </summary>
public enum ITEM_SUBKIND
{
	/// <summary>A wall piece (keeps its icon and has no jewel timer).</summary>
	WALL_PIECE = 50,
}
