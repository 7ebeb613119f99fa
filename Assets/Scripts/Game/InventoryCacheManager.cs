using System.Collections.Generic;

/// <summary>
/// Client copy of the inventories' items, kept in step with what the server reports as gone
/// (sold items are taken out here after a sale).
/// </summary>
public class InventoryCacheManager
{
	/// <summary>The cache of the real (server side) inventories.</summary>
	public static readonly InventoryCacheManager REAL_INVENTORY_CACHE_MANAGER = new InventoryCacheManager();

	private readonly Dictionary<InventoryType, List<InventoryListResponsePacket.Bag>> m_Elements = new Dictionary<InventoryType, List<InventoryListResponsePacket.Bag>>();

	/// <summary>Takes count pieces of the stacked item itemNo out; a stack that reaches zero is removed.</summary>
	public void RemoveElement(InventoryType type, int itemNo, int count)
	{
		List<InventoryListResponsePacket.Bag> list;
		if (!m_Elements.TryGetValue(type, out list))
		{
			return;
		}
		for (int i = list.Count - 1; i >= 0 && count > 0; i--)
		{
			InventoryListResponsePacket.Bag bag = list[i];
			if (bag.itemNo != itemNo)
			{
				continue;
			}
			int taken = System.Math.Min(bag.itemCount, count);
			bag.itemCount -= taken;
			count -= taken;
			if (bag.itemCount <= 0)
			{
				list.RemoveAt(i);
			}
			else
			{
				list[i] = bag;
			}
		}
	}

	/// <summary>Removes the item with the unique number.</summary>
	public void RemoveElement(InventoryType type, long uniqueNo)
	{
		List<InventoryListResponsePacket.Bag> list;
		if (m_Elements.TryGetValue(type, out list))
		{
			list.RemoveAll(bag => bag.itemUniqueNo == uniqueNo);
		}
	}
}
