public partial class Chat
{
	/// <summary>Sender names of system lines drawn in red and in blue (NGUI color tags).</summary>
	public const string strColor_Red = "<color=red>System</color>";
	public const string strColor_Blue = "<color=blue>System</color>";

	/// <summary>A system chat line under the sender name in_name.</summary>
	public static void AddMessage(string in_name, string in_message)
	{
		Chat.AddMessage(in_name, in_message, (int)ChatType.SYSTEM);
	}
}
