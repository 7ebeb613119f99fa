/// <summary>Resource paths of NGUI prefabs loaded by name.</summary>
public static class UIPrefabPath
{
	public const string OFFICIAL_PV_BAR = "OfficialPvResultBar";
	/// <summary>The UI root the result window is made under, and its prefab.</summary>
	public const string OFFICIAL_PV_RESULT_WINDOW = GameConstants.UI_ROOT_PATH;
	public const string OFFICIAL_PV_RESULT_WINDOW_NAME = "OfficialPvResultWindow";
}
