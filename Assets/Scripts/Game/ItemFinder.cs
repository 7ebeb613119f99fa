/// <summary>Picks, from held items, those that meet its find rules.</summary>
public abstract class ItemFinder
{
	protected ItemFinder()
	{
	}

	/// <summary>Adds a rule the items are checked against.</summary>
	public abstract void AddItemFindRule(ItemFindRule item_find_rule);

	public abstract FullItemInfo[] FindItems(FullItemInfo[] items);
}

/// <summary>Builds an item finder step by step (ItemFinderDirector drives the steps).</summary>
public abstract class ItemFinderBuilder
{
	protected ItemFinderBuilder()
	{
	}

	public abstract void CreateInstance();

	public abstract void AddItemFindRule();

	/// <summary>The finder built; null until CreateInstance has run.</summary>
	public abstract ItemFinder item_finder { get; }
}
