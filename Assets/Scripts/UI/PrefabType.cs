/// <summary>Which UI root a prefab made by CommonApiBase.CreateUi goes under.</summary>
public enum PrefabType
{
	/// <summary>The game's UI root (GameConstants.UI_ROOT_PATH).</summary>
	GameUi,
}
