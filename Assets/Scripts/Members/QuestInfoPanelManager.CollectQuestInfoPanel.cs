public partial class QuestInfoPanelManager
{
	/// <summary>Counter word put after an item name on a collect target line.</summary>
	public static readonly string ITEM_KANJI;
}
