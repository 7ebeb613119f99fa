/// <summary>One condition an item finder checks held items against (rarity, build level, slots...).</summary>
public abstract class ItemFindRule
{
	protected ItemFindRule()
	{
	}

	/// <summary>Whether the item meets the condition.</summary>
	public abstract bool IsOK(FullItemInfo item);
}
