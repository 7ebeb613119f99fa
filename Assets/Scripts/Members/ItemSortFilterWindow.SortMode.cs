public partial class ItemSortFilterWindow
{
	/// <summary>Sort modes of the settings a window reads back from the sort/filter window.</summary>
	public static class SortMode
	{
		/// <summary>No sort kind chosen: the window keeps its own order (the upgrade materials sort by experience).</summary>
		public const SortFilterSettings.SortKind SORT = SortFilterSettings.SortKind.None;
	}
}
