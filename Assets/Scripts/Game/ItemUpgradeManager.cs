/// <summary>The upgrade (build) values of the items, from the item master data.</summary>
public static class ItemUpgradeManager
{
	/// <summary>What one build level adds to an item, and how many levels it takes.</summary>
	public class ItemUpgradeDataRow
	{
		public int physicUpVal;
		public int magicUpVal;
		public int maxLv;
	}

	/// <summary>The upgrade values of an item of the master; all 0 for an item not in it.</summary>
	public static ItemUpgradeDataRow GetItemUpgradeData(ItemData master, long itemNo)
	{
		var row = new ItemUpgradeDataRow();
		ItemElement item = master != null ? master.find(itemNo) : null;
		if (item != null)
		{
			row.physicUpVal = item.upgPhysicUpVal;
			row.magicUpVal = item.upgMagicUpVal;
			row.maxLv = item.upgMaxLv;
		}
		return row;
	}
}
