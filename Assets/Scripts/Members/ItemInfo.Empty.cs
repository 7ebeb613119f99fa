public partial class ItemInfo
{
	/// <summary>An empty info whose fields the caller fills in one by one (locked, as by default).</summary>
	public ItemInfo()
	{
	}
}
