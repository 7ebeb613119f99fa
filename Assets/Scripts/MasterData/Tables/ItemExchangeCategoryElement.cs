using System;
using System.Collections.Generic;

/// <summary>Data the callers read (its fields as they use them).</summary>
public class ItemExchangeCategoryData : MasterTable<ItemExchangeCategoryData, ItemExchangeCategoryElement>
{
	/// <summary>The categories of an exchange shop.</summary>
	public ItemExchangeCategoryElement[] FindAll(long shop_no) { return FindByColumn("shop_no", shop_no); }
}

public class ItemExchangeCategoryElement
{
	public int shop_no;
	public string category_name;
	public int id;
	public string ui_title_name;
}
