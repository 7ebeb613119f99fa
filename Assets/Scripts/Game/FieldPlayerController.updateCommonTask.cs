public partial class FieldPlayerController
{
	/// <summary>
	/// Per-frame work common to every kind of field player, run after the frame's input has been
	/// handled. The field player itself has none; the player's own character (PlayerController)
	/// extends it to keep its skill chain and target up to date.
	/// </summary>
	protected virtual void updateCommonTask()
	{
	}
}
