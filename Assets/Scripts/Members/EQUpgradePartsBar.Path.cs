public partial class EQUpgradePartsBar
{
	/// <summary>Folder of the shared part prefabs the bar is created from.</summary>
	private static class Path
	{
		public const string COMMON_PREFAB_PATH = "UI/Common/";
	}
}
