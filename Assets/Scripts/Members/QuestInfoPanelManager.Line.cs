public partial class QuestInfoPanelManager
{
	// Put before each target line of a quest's info label; the caller adds the line's height with AddLine.
	public const string LINE = "\n";
}
