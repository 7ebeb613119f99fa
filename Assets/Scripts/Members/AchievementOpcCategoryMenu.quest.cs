public partial class AchievementOpcCategoryMenu
{
	// The other character's achievement list reuses the prefabs of the own achievement menu
	// (AchievementCategoryMenu.Create and Awake).
	private const string mPrefabPath = "AchievementCategoryMenu";
	private const string sAssetBundleName = "AchievementCategoryMenu";
	private const string mCategoryBarPrefabPath = "Achievement/AchievementCategoryBar";
}
