public partial class ItemInfo
{
	/// <summary>One item of a number, to show its details.</summary>
	public ItemInfo(long in_itemUniqueID, int in_itemNo) : this(in_itemUniqueID, in_itemNo, 1)
	{
	}
}
