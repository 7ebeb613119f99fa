/// <summary>
/// Codes of the capsule sets of the free gacha, as the draw request sends them (the plain free
/// draw is "free_gacha").
/// </summary>
public static class GachaCapsulSetData
{
	/// <summary>The gold capsule set.</summary>
	public const string CODE_CAPS_GOLD = "caps_gold";
}
