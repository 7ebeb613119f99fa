public partial class ItemShortcutData
{
	/// <summary>The slot's item is being used (set by ShortCutManager when it starts the item's use).</summary>
	public bool useWait;
}
