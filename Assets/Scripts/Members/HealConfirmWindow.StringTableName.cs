namespace WvWConsole
{
	public partial class HealConfirmWindow
	{
		/// <summary>String table key of the heal amount's name.</summary>
		private const string STRING_TABLE_NAME = "WVW_CONSOLE_HEAL_POINT";
	}
}
