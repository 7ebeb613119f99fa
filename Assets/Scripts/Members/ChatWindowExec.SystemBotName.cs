public partial class ChatWindowExec
{
	/// <summary>Speaker of the system's own chat lines: none, as the other system messages are added.</summary>
	public const string SYSTEM_BOT_NAME = "";
}
