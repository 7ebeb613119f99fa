using System;
using System.Collections.Generic;

/// <summary>
/// GlobalResources.npcShopData: the goods of the NPC shops, one row per shop and item, found by the
/// shop number (NPCElement.shopNo / shopNos). ShopWindowManager fills its buy lists from it.
/// </summary>
public class NpcShopData : MasterTable<NpcShopData, NpcShopElement>
{
	/// <summary>The item numbers a shop sells, in the order of the file.</summary>
	public List<int> FindItemNos(long shopNo)
	{
		return FindKeyList(shopNo).ConvertAll(element => element.itemNo);
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class NpcShopElement
{
	public int shopNo;
	public int itemNo;
}
