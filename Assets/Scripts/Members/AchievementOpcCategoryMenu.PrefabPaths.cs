public partial class AchievementOpcCategoryMenu
{
	// The other character's achievement list has a prefab of its own; its category bars are the own menu's
	// (AchievementCategoryMenu.Awake).
	private const string mPrefabPath = "AchievementOpcCategoryMenu";
	private const string sAssetBundleName = "AchievementOpcCategoryMenu";
	private const string mCategoryBarPrefabPath = "Achievement/AchievementCategoryBar";
}
