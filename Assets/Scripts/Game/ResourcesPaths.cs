/// <summary>
/// Resources paths of prefabs loaded by path, grouped by what they belong to.
/// </summary>
public static class ResourcesPaths
{
	public static class UI
	{
		/// <summary>The UI effect holder (UIEffect).</summary>
		public const string PREFAB_UI_EFFECT = "UI/Prefab/UIEffect";
	}
}
