/// <summary>Resource paths of prefabs the windows load themselves.</summary>
public static class PrefabFilePathManager
{
	/// <summary>A bar of the guild garage's item lists (the bag item bar, as GuildGarageDrawerExec loads it).</summary>
	public const string GuildGarageScrollBarPrefabPath = "Prefabs/UI/XL02/BagUI/ItemBar";
}
