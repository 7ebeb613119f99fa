using System;
using System.Collections.Generic;

/// <summary>Data the callers read (its fields as they use them).</summary>
public class ItemExchangeLineupData : MasterTable<ItemExchangeLineupData, ItemExchangeLineupElement>
{
	/// <summary>The items of an exchange category.</summary>
	public ItemExchangeLineupElement[] FindAll(long category_id) { return FindByColumn("category_id", category_id); }
}

public class ItemExchangeLineupElement
{
	public int category_id;
	public int cost_item_count;
	public int cost_item_id;
	public int id;
	public int item_id;
}
