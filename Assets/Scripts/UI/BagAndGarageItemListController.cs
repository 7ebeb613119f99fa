using System.Collections;
using System.Collections.Generic;

/// <summary>Kinds of item list filters.</summary>
public class FilterItemList
{
	public enum FilterType
	{
		/// <summary>No narrowing: every item.</summary>
		CEREry,
	}
}

/// <summary>The items of the bag and of the storage, read from the server (CommonUtil.GetInventoryItemList).</summary>
public class BagAndGarageItemListController
{
	FilterItemList.FilterType bagFilter;
	FilterItemList.FilterType garageFilter;
	bool isLockItem;
	List<InventoryListResponsePacket.Bag> bagItems = new List<InventoryListResponsePacket.Bag>();
	List<InventoryListResponsePacket.Bag> garageItems = new List<InventoryListResponsePacket.Bag>();

	/// <summary>Sets the filters of the two lists and empties them.</summary>
	public IEnumerator Init(FilterItemList.FilterType bagFilter, FilterItemList.FilterType garageFilter, bool isLockItem, bool isReload)
	{
		this.bagFilter = bagFilter;
		this.garageFilter = garageFilter;
		this.isLockItem = isLockItem;
		bagItems.Clear();
		garageItems.Clear();
		yield break;
	}

	/// <summary>Whether locked items are left out of the lists.</summary>
	public void SetIsLockItem(bool isLockItem)
	{
		this.isLockItem = isLockItem;
	}

	public IEnumerator GetAllItemList()
	{
		yield return CommonUtil.GetInventoryItemList(isLockItem, (bag, garage) =>
		{
			bagItems = bag;
			garageItems = garage;
		});
	}

	public List<InventoryListResponsePacket.Bag> GetBagItemListInfo()
	{
		return bagItems;
	}

	public List<InventoryListResponsePacket.Bag> GetGarageItemListInfo()
	{
		return garageItems;
	}
}
