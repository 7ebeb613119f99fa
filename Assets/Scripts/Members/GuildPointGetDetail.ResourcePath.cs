public partial class GuildPointGetDetail
{
	/// <summary>The window's prefab and the folder it is in (passed to CreateUi by Create).</summary>
	public const string ResourceFileName = "GuildPointGetDetail";
	public const string ResourceFolderPath = "UI/Guild/";
}
