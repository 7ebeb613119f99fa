/// <summary>
/// Item kind numbers (ItemElement.itemKind) as the stall windows name them.
/// </summary>
public static class CommonItemKind
{
	/// <summary>
	/// Weapons: their listings carry a build count, shown after the item's bundle title and
	/// counted in pieces.
	/// </summary>
	public const int CONTINUATION = (int)ItemElementBase.NewItemKind.WEAPON;
}
