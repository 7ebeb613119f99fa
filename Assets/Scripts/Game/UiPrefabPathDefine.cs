/// <summary>
/// Where single windows are created: the UI root they go under and their prefab paths.
/// </summary>
public static class UiPrefabPathDefine
{
	/// <summary>The UI root the windows are created under.</summary>
	public const string PanelPath = GameConstants.UI_ROOT_PATH;
	public const string WarehouseCountOnlyWindow = "UI/Prefab/WarehouseCountOnlyWindow";
	public const string VoiceChatWindowPath = "UI/Prefab/VoiceChatWindow";
}
