/*
 * Sorts and filters item lists for several inventory-style screens, and saves each screen's filter
 * and sort choices in PlayerPrefs. GetItemSortFilterUIString maps a screen to a key prefix that
 * both LoadItemSortFilterSettings and SaveItemSortFilterSettings use, so the two stay in step.
 * ExecFilterSort first drops the entries the settings exclude and then calls ExecItemSort. The
 * ExecSortItem overloads sort raw bag entries or upgrade containers with the private SortExec_
 * comparers. The upgrade comparers fall back to the bag category comparer and then to upgrade
 * count and unique number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class SortFilterUtil
{
	/// <summary>
	/// Wraps one list entry for ExecFilterSort and ExecItemSort. index is the fallback order and
	/// tie-breaker, element supplies the names, kinds and elements that are compared, and metaData
	/// is only read by the Older sort when it holds an InventoryListResponsePacket.Bag.
	/// </summary>
	public class SortItemInfo
	{
		public int index;

		public ItemElement element;

		public object metaData;

		public SortItemInfo()
		{
			index = 0;
			element = null;
			metaData = null;
		}

		public SortItemInfo(int index, ItemElement element, object metaData)
		{
			this.index = index;
			this.element = element;
			this.metaData = metaData;
		}
	}

	public enum ItemSortFilterUI
	{
		None,
		ShopBox,
		Bag,
		GarageDrawer,
		CrystalCase_Crystallize,
		CrystalCase_CostBag,
		ElementCase_Element,
		ElementCase_CostBag
	}

	public enum SortKind
	{
		OLDER,
		CATEGORY,
		ALPHABET_ASC,
		RARITY
	}

	public enum UpgradeSortKind
	{
		OLDER,
		CATEGORY,
		RANK_ASC,
		RANK_DESC,
		LEVEL_ASC,
		LEVEL_DESC,
		SETTING
	}

	/// <summary>
	/// Reads the first value of the named constant as an integer and treats any positive value as
	/// enabled. A missing constant counts as 0, so it returns false.
	/// </summary>
	public static bool IsEnableUseNewFilterSort(string constString)
	{
		ConstElement constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find(constString);
		int settingValue;
		if (constElement != null)
		{
			settingValue = int.Parse(constElement.value[0]);
		}
		else
		{
			settingValue = 0;
		}
		return 0 < settingValue;
	}

	/// <summary>
	/// Returns the PlayerPrefs key prefix for a screen. None, and any value not listed, give an
	/// empty string, which the load and save methods take to mean the settings are not persisted.
	/// </summary>
	private static string GetItemSortFilterUIString(ItemSortFilterUI ui)
	{
		string result = string.Empty;
		switch (ui)
		{
		case ItemSortFilterUI.ShopBox:
			result = "ShopBox";
			break;
		case ItemSortFilterUI.Bag:
			result = "Bag";
			break;
		case ItemSortFilterUI.GarageDrawer:
			result = "GarageDrawer";
			break;
		case ItemSortFilterUI.CrystalCase_Crystallize:
			result = "CrystalCase_Crystallize";
			break;
		case ItemSortFilterUI.CrystalCase_CostBag:
			result = "CrystalCase_CostBag";
			break;
		case ItemSortFilterUI.ElementCase_Element:
			result = "ElementCase_Element";
			break;
		case ItemSortFilterUI.ElementCase_CostBag:
			result = "ElementCase_CostBag";
			break;
		}
		return result;
	}

	/// <summary>
	/// For a screen without a prefix, it returns freshly constructed settings and reads nothing.
	/// Keys are prefix plus field name: for Bag, the weapon flag is "BagWeaponFilterFlg".
	/// </summary>
	public static ItemSortFilterWindow.SortFilterSettings LoadItemSortFilterSettings(ItemSortFilterUI ui)
	{
		string itemSortFilterUIString = GetItemSortFilterUIString(ui);
		ItemSortFilterWindow.SortFilterSettings sortFilterSettings = new ItemSortFilterWindow.SortFilterSettings();
		if (itemSortFilterUIString != string.Empty)
		{
			// Each flag defaults to 1 when it was never saved, so every kind filter starts
			// switched on.
			sortFilterSettings.CollectFilterFlg = (1 <= PlayerPrefs.GetInt(itemSortFilterUIString + "CollectFilterFlg", 1));
			sortFilterSettings.ClothFilterFlg = (1 <= PlayerPrefs.GetInt(itemSortFilterUIString + "ClothFilterFlg", 1));
			sortFilterSettings.WeaponFilterFlg = (1 <= PlayerPrefs.GetInt(itemSortFilterUIString + "WeaponFilterFlg", 1));
			sortFilterSettings.AvaClothFilterFlg = (1 <= PlayerPrefs.GetInt(itemSortFilterUIString + "AvaClothFilterFlg", 1));
			sortFilterSettings.AvaWeaponFilterFlg = (1 <= PlayerPrefs.GetInt(itemSortFilterUIString + "AvaWeaponFilterFlg", 1));
			sortFilterSettings.UseFilterFlg = (1 <= PlayerPrefs.GetInt(itemSortFilterUIString + "UseFilterFlg", 1));
			int @int = PlayerPrefs.GetInt(itemSortFilterUIString + "SortMode", 0);
			ItemSortFilterWindow.SortFilterSettings sortFilterSettings2 = sortFilterSettings;
			int sortMode;
			// A stored number that is not a defined SortKind falls back to the enum's zero value
			// rather than becoming an undefined sort mode.
			if (Enum.IsDefined(typeof(ItemSortFilterWindow.SortFilterSettings.SortKind), @int))
			{
				sortMode = @int;
			}
			else
			{
				sortMode = 0;
			}
			sortFilterSettings2.SortMode = (ItemSortFilterWindow.SortFilterSettings.SortKind)sortMode;
		}
		return sortFilterSettings;
	}

	/// <summary>
	/// Writes the same keys that LoadItemSortFilterSettings reads, with booleans stored as 1 or 0
	/// and the sort mode as its integer value. Screens without a prefix are not saved.
	/// </summary>
	public static void SaveItemSortFilterSettings(ItemSortFilterWindow.SortFilterSettings settings, ItemSortFilterUI ui)
	{
		string itemSortFilterUIString = GetItemSortFilterUIString(ui);
		if (itemSortFilterUIString != string.Empty)
		{
			PlayerPrefs.SetInt(itemSortFilterUIString + "CollectFilterFlg", settings.CollectFilterFlg ? 1 : 0);
			PlayerPrefs.SetInt(itemSortFilterUIString + "ClothFilterFlg", settings.ClothFilterFlg ? 1 : 0);
			PlayerPrefs.SetInt(itemSortFilterUIString + "WeaponFilterFlg", settings.WeaponFilterFlg ? 1 : 0);
			PlayerPrefs.SetInt(itemSortFilterUIString + "AvaClothFilterFlg", settings.AvaClothFilterFlg ? 1 : 0);
			PlayerPrefs.SetInt(itemSortFilterUIString + "AvaWeaponFilterFlg", settings.AvaWeaponFilterFlg ? 1 : 0);
			PlayerPrefs.SetInt(itemSortFilterUIString + "UseFilterFlg", settings.UseFilterFlg ? 1 : 0);
			PlayerPrefs.SetInt(itemSortFilterUIString + "SortMode", (int)settings.SortMode);
		}
	}

	/// <summary>
	/// Changes the caller's list in place. Filtering runs before sorting, so excluded items are
	/// never compared.
	/// </summary>
	public static void ExecFilterSort(ref List<SortItemInfo> sortWorkList, ItemSortFilterWindow.SortFilterSettings settings)
	{
		sortWorkList.RemoveAll(delegate(SortItemInfo info)
		{
			return !settings.isEnableItemKindFilter(info.element);
		});
		ExecItemSort(ref sortWorkList, settings.SortMode);
	}

	/// <summary>
	/// List.Sort is not stable, so the comparers that can tie fall back to index to keep equal
	/// items in their original order. Sort kinds without a case leave the list unchanged.
	/// </summary>
	public static void ExecItemSort(ref List<SortItemInfo> list, ItemSortFilterWindow.SortFilterSettings.SortKind sortKind)
	{
		switch (sortKind)
		{
		case ItemSortFilterWindow.SortFilterSettings.SortKind.FixElement_Asc:
			list.Sort((SortItemInfo x, SortItemInfo y) =>
			{
				// An item with no fixed equip element is compared as the zero value of
				// ElementType.
				ItemElementFixEquipElement fixElement1 = x.element.GetElementFixEquipElement();
				ItemElementFixEquipElement fixElement2 = y.element.GetElementFixEquipElement();
				ElementType elementType1 = (fixElement1 != null) ? fixElement1.GetElementType() : default(ElementType);
				ElementType elementType2 = (fixElement2 != null) ? fixElement2.GetElementType() : default(ElementType);
				return (int)elementType1 - (int)elementType2;
			});
			break;
		case ItemSortFilterWindow.SortFilterSettings.SortKind.None:
			list.Sort((SortItemInfo x, SortItemInfo y) => x.index.CompareTo(y.index));
			break;
		case ItemSortFilterWindow.SortFilterSettings.SortKind.Older:
			list.Sort((SortItemInfo x, SortItemInfo y) =>
			{
				// Bag order is used only when both entries carry a Bag. If either entry does not,
				// both are compared by their list index.
				if (x.metaData is InventoryListResponsePacket.Bag && y.metaData is InventoryListResponsePacket.Bag)
				{
					return ((InventoryListResponsePacket.Bag)x.metaData).index - ((InventoryListResponsePacket.Bag)y.metaData).index;
				}
				return x.index.CompareTo(y.index);
			});
			break;
		case ItemSortFilterWindow.SortFilterSettings.SortKind.Category:
			list.Sort((SortItemInfo x, SortItemInfo y) =>
			{
				// Kind 4 always sorts after every other kind. With kinds 5, 4 and 1 the order
				// becomes 1, 5, 4. Items of the same kind are ordered by itemNo.
				if (x.element.itemKind != y.element.itemKind)
				{
					if (x.element.itemKind == 4)
					{
						return 1;
					}
					if (y.element.itemKind == 4)
					{
						return -1;
					}
					return x.element.itemKind - y.element.itemKind;
				}
				return x.element.itemNo - y.element.itemNo;
			});
			break;
		case ItemSortFilterWindow.SortFilterSettings.SortKind.Alphabet_Asc:
			list.Sort((SortItemInfo x, SortItemInfo y) =>
			{
				// hurigana is used when it is not empty, and jpName otherwise. string.Compare
				// without options uses the current culture.
				string destinationString = (x.element.hurigana != string.Empty) ? x.element.hurigana : x.element.jpName;
				string sourceString = (y.element.hurigana != string.Empty) ? y.element.hurigana : y.element.jpName;
				int order = string.Compare(destinationString, sourceString);
				if (order == 0)
				{
					order = x.index.CompareTo(y.index);
				}
				return order;
			});
			break;
		case ItemSortFilterWindow.SortFilterSettings.SortKind.Alphabet_Desc:
			list.Sort(delegate(SortItemInfo x, SortItemInfo y)
			{
				// The two names are passed to Compare in reverse order, which gives descending
				// order. The index tie-break is still ascending, so equal names keep their
				// original order.
				string sourceString = (x.element.hurigana != string.Empty) ? x.element.hurigana : x.element.jpName;
				string destinationString = (y.element.hurigana != string.Empty) ? y.element.hurigana : y.element.jpName;
				int order = string.Compare(destinationString, sourceString);
				if (order == 0)
				{
					order = x.index.CompareTo(y.index);
				}
				return order;
			});
			break;
		}
	}

	/// <summary>
	/// Bag overload. Only ALPHABET_ASC, CATEGORY and OLDER sort. Any other kind, including RARITY,
	/// leaves the list as it is.
	/// </summary>
	public static void ExecSortItem(ref List<InventoryListResponsePacket.Bag> itemList, SortFilterUtil.SortKind sortType)
	{
		if (sortType == SortFilterUtil.SortKind.ALPHABET_ASC)
		{
			itemList.Sort((InventoryListResponsePacket.Bag x, InventoryListResponsePacket.Bag y) => SortFilterUtil.SortExec_ALPHABET_ASC(ref x, ref y));
		}
		else
		{
			if (sortType != SortFilterUtil.SortKind.CATEGORY)
			{
				if (sortType == SortFilterUtil.SortKind.OLDER)
				{
					itemList.Sort((InventoryListResponsePacket.Bag x, InventoryListResponsePacket.Bag y) => SortFilterUtil.SortExec_OLDER(ref x, ref y));
				}
			}
			else
			{
				itemList.Sort((InventoryListResponsePacket.Bag x, InventoryListResponsePacket.Bag y) => SortFilterUtil.SortExec_CATEGORY(ref x, ref y));
			}
		}
	}

	/// <summary>
	/// Chooses the filter label when FilterAllON is set, and the sort label otherwise.
	/// </summary>
	public static string GetCategoryLabelText(ItemSortFilterWindow.SortFilterSettings sortFilterSettings)
	{
		string result = string.Empty;
		if (sortFilterSettings.FilterAllON)
		{
			result = StringTable.GetStringTable(StringTable.TableData.ST_ID_SORT_FILTER_II_FILTER);
		}
		else
		{
			result = StringTable.GetStringTable(StringTable.TableData.ST_ID_SORT_FILTER_II_SORT);
		}
		return result;
	}

	/// <summary>
	/// An entry with a null itemElement goes before the other entry. The x check comes first, so x
	/// is placed first even when both are null.
	/// </summary>
	private static int SortExec_ALPHABET_ASC(ref InventoryListResponsePacket.Bag x, ref InventoryListResponsePacket.Bag y)
	{
		if (x.itemElement == null)
		{
			return -1;
		}
		if (y.itemElement == null)
		{
			return 1;
		}
		string a = (x.itemElement.hurigana != string.Empty) ? x.itemElement.hurigana : x.itemElement.jpName;
		string b = (y.itemElement.hurigana != string.Empty) ? y.itemElement.hurigana : y.itemElement.jpName;
		return string.Compare(a, b, StringComparison.CurrentCulture);
	}

	private static int SortExec_CATEGORY(ref InventoryListResponsePacket.Bag x, ref InventoryListResponsePacket.Bag y)
	{
		if (x.itemElement == null)
		{
			return -1;
		}
		if (y.itemElement == null)
		{
			return 1;
		}
		// Between different kinds, collect items go last and the other kinds go in ascending kind
		// order.
		if (x.itemElement.itemKind != y.itemElement.itemKind)
		{
			if (x.itemElement.isCollectItem)
			{
				return 1;
			}
			if (y.itemElement.isCollectItem)
			{
				return -1;
			}
			return x.itemElement.itemKind - y.itemElement.itemKind;
		}
		// Sub-kind only splits items of the same kind when x is a weapon, armor or avatar. Every
		// other kind goes straight to the bag's itemNo.
		if (x.itemElement.itemsubKind != y.itemElement.itemsubKind && (x.itemElement.isWeapon || x.itemElement.isArmor || x.itemElement.isAvatar))
		{
			return x.itemElement.itemsubKind - y.itemElement.itemsubKind;
		}
		return x.itemNo - y.itemNo;
	}

	/// <summary>
	/// Orders by the bag's index field, which the Older mode treats as acquisition order.
	/// </summary>
	private static int SortExec_OLDER(ref InventoryListResponsePacket.Bag x, ref InventoryListResponsePacket.Bag y)
	{
		return x.index - y.index;
	}

	/// <summary>
	/// OLDER and CATEGORY reuse the bag comparers on each container's itemInfo. SETTING and any
	/// other kind that is not listed leave the list unsorted.
	/// </summary>
	public static void ExecSortItem(ref List<UpgradeItemContainer> itemList, UpgradeSortKind kind)
	{
		switch (kind)
		{
		case UpgradeSortKind.OLDER:
			itemList.Sort((UpgradeItemContainer x, UpgradeItemContainer y) => SortExec_OLDER(ref x.itemInfo, ref y.itemInfo));
			break;
		case UpgradeSortKind.CATEGORY:
			itemList.Sort((UpgradeItemContainer x, UpgradeItemContainer y) => SortExec_CATEGORY(ref x.itemInfo, ref y.itemInfo));
			break;
		case UpgradeSortKind.RANK_ASC:
			itemList.Sort((UpgradeItemContainer x, UpgradeItemContainer y) => SortExec_Rank_ASC(ref x, ref y));
			break;
		case UpgradeSortKind.RANK_DESC:
			itemList.Sort((UpgradeItemContainer x, UpgradeItemContainer y) => SortExec_Rank_DESC(ref x, ref y));
			break;
		case UpgradeSortKind.LEVEL_ASC:
			itemList.Sort((UpgradeItemContainer x, UpgradeItemContainer y) => SortExec_LEVEL_ASC(ref x, ref y));
			break;
		case UpgradeSortKind.LEVEL_DESC:
			itemList.Sort((UpgradeItemContainer x, UpgradeItemContainer y) => SortExec_LEVEL_DESC(ref x, ref y));
			break;
		}
	}

	/// <summary>
	/// Shared tie-break for the rank and level sorts: category order first, then upgrade count
	/// ascending, then UniqueNo ascending.
	/// </summary>
	private static int SortExec_Upgrade_Common(ref UpgradeItemContainer x, ref UpgradeItemContainer y)
	{
		int categoryOrder = SortExec_CATEGORY(ref x.itemInfo, ref y.itemInfo);
		if (categoryOrder != 0)
		{
			return categoryOrder;
		}
		if (x.UpgradeCnt != y.UpgradeCnt)
		{
			return x.UpgradeCnt - y.UpgradeCnt;
		}
		return (int)(x.UniqueNo - y.UniqueNo);
	}

	/// <summary>
	/// Orders by itemLv ascending. Equal levels fall through to the shared tie-break.
	/// </summary>
	private static int SortExec_Rank_ASC(ref UpgradeItemContainer x, ref UpgradeItemContainer y)
	{
		if (x.itemElement.itemLv != y.itemElement.itemLv)
		{
			return x.itemElement.itemLv - y.itemElement.itemLv;
		}
		return SortExec_Upgrade_Common(ref x, ref y);
	}

	/// <summary>
	/// Same as the ascending rank sort with the operands swapped. Ties still use the ascending
	/// shared order.
	/// </summary>
	private static int SortExec_Rank_DESC(ref UpgradeItemContainer x, ref UpgradeItemContainer y)
	{
		if (x.itemElement.itemLv != y.itemElement.itemLv)
		{
			return y.itemElement.itemLv - x.itemElement.itemLv;
		}
		return SortExec_Upgrade_Common(ref x, ref y);
	}

	/// <summary>
	/// Orders by UpgradeCnt ascending. On a tie, the upgrade count comparison in the shared
	/// comparer is also equal, so the order ends up decided by category and then UniqueNo.
	/// </summary>
	private static int SortExec_LEVEL_ASC(ref UpgradeItemContainer x, ref UpgradeItemContainer y)
	{
		if (x.UpgradeCnt != y.UpgradeCnt)
		{
			return x.UpgradeCnt - y.UpgradeCnt;
		}
		return SortExec_Upgrade_Common(ref x, ref y);
	}

	/// <summary>
	/// Orders by UpgradeCnt descending. Ties are resolved the same way as in the ascending level
	/// sort.
	/// </summary>
	private static int SortExec_LEVEL_DESC(ref UpgradeItemContainer x, ref UpgradeItemContainer y)
	{
		if (x.UpgradeCnt != y.UpgradeCnt)
		{
			return y.UpgradeCnt - x.UpgradeCnt;
		}
		return SortExec_Upgrade_Common(ref x, ref y);
	}
}
