using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static helpers that filter and order the item lists of the inventory, shop, storage and upgrade
/// screens, and keep each screen's filter and sort choices in PlayerPrefs.
/// </summary>
public sealed class SortFilterUtil
{
	/// <summary>
	/// One row of a list being sorted. index is the row's starting position, which the None sort
	/// restores and the name sorts use to break ties.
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
	/// Reads the first value of the named constant as an integer. Only a value above zero turns the
	/// feature on. A missing constant turns it off.
	/// </summary>
	public static bool IsEnableUseNewFilterSort(string constString)
	{
		ConstElement constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find(constString);
		int result;
		if (constElement != null)
		{
			result = int.Parse(constElement.value[0]);
		}
		else
		{
			result = 0;
		}
		return 0 < result;
	}

	private static string GetItemSortFilterUIString(ItemSortFilterUI ui)
	{
		// None has no case here, so it maps to the empty string, and load and save then skip all
		// PlayerPrefs access for it.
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
	/// Returns new default settings for None. For other screens, keys are the screen string plus
	/// the field name, e.g. "Bag" + "SortMode" gives "BagSortMode".
	/// </summary>
	public static ItemSortFilterWindow.SortFilterSettings LoadItemSortFilterSettings(ItemSortFilterUI ui)
	{
		string itemSortFilterUIString = GetItemSortFilterUIString(ui);
		ItemSortFilterWindow.SortFilterSettings sortFilterSettings = new ItemSortFilterWindow.SortFilterSettings();
		if (itemSortFilterUIString != string.Empty)
		{
			// The default of 1 means a filter that was never saved starts on. Any stored value of
			// 1 or more counts as on.
			sortFilterSettings.CollectFilterFlg = (1 <= PlayerPrefs.GetInt(itemSortFilterUIString + "CollectFilterFlg", 1));
			sortFilterSettings.ClothFilterFlg = (1 <= PlayerPrefs.GetInt(itemSortFilterUIString + "ClothFilterFlg", 1));
			sortFilterSettings.WeaponFilterFlg = (1 <= PlayerPrefs.GetInt(itemSortFilterUIString + "WeaponFilterFlg", 1));
			sortFilterSettings.AvaClothFilterFlg = (1 <= PlayerPrefs.GetInt(itemSortFilterUIString + "AvaClothFilterFlg", 1));
			sortFilterSettings.AvaWeaponFilterFlg = (1 <= PlayerPrefs.GetInt(itemSortFilterUIString + "AvaWeaponFilterFlg", 1));
			sortFilterSettings.UseFilterFlg = (1 <= PlayerPrefs.GetInt(itemSortFilterUIString + "UseFilterFlg", 1));
			int @int = PlayerPrefs.GetInt(itemSortFilterUIString + "SortMode", 0);
			ItemSortFilterWindow.SortFilterSettings sortFilterSettings2 = sortFilterSettings;
			int sortMode;
			// A stored mode that is no longer a defined SortKind falls back to 0, so an
			// out-of-range saved int never reaches the enum.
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

	public static void SaveItemSortFilterSettings(ItemSortFilterWindow.SortFilterSettings settings, ItemSortFilterUI ui)
	{
		string itemSortFilterUIString = GetItemSortFilterUIString(ui);
		if (itemSortFilterUIString != string.Empty)
		{
			// These key suffixes must stay identical to the ones in LoadItemSortFilterSettings, or
			// saved choices will not be found.
			PlayerPrefs.SetInt(itemSortFilterUIString + "CollectFilterFlg", settings.CollectFilterFlg ? 1 : 0);
			PlayerPrefs.SetInt(itemSortFilterUIString + "ClothFilterFlg", settings.ClothFilterFlg ? 1 : 0);
			PlayerPrefs.SetInt(itemSortFilterUIString + "WeaponFilterFlg", settings.WeaponFilterFlg ? 1 : 0);
			PlayerPrefs.SetInt(itemSortFilterUIString + "AvaClothFilterFlg", settings.AvaClothFilterFlg ? 1 : 0);
			PlayerPrefs.SetInt(itemSortFilterUIString + "AvaWeaponFilterFlg", settings.AvaWeaponFilterFlg ? 1 : 0);
			PlayerPrefs.SetInt(itemSortFilterUIString + "UseFilterFlg", settings.UseFilterFlg ? 1 : 0);
			PlayerPrefs.SetInt(itemSortFilterUIString + "SortMode", (int)settings.SortMode);
		}
	}

	public static void ExecFilterSort(ref List<SortItemInfo> sortWorkList, ItemSortFilterWindow.SortFilterSettings settings)
	{
		// Filtering runs first, so the sort only handles rows that are kept.
		sortWorkList.RemoveAll(delegate(SortItemInfo info)
		{
			return !settings.isEnableItemKindFilter(info.element);
		});
		ExecItemSort(ref sortWorkList, settings.SortMode);
	}

	public static void ExecItemSort(ref List<SortItemInfo> list, ItemSortFilterWindow.SortFilterSettings.SortKind sortKind)
	{
		switch (sortKind)
		{
		case ItemSortFilterWindow.SortFilterSettings.SortKind.FixElement_Asc:
			list.Sort((SortItemInfo obj1, SortItemInfo obj2) =>
			{
				ItemElementFixEquipElement fixElement1 = obj1.element.GetElementFixEquipElement();
				ItemElementFixEquipElement fixElement2 = obj2.element.GetElementFixEquipElement();
				// An item without a fixed equip element sorts as default(ElementType), so it
				// groups with the enum's zero value.
				ElementType elementType1 = (fixElement1 != null) ? fixElement1.GetElementType() : default(ElementType);
				ElementType elementType2 = (fixElement2 != null) ? fixElement2.GetElementType() : default(ElementType);
				return (int)elementType1 - (int)elementType2;
			});
			break;
		case ItemSortFilterWindow.SortFilterSettings.SortKind.None:
			// Restores the order in which the rows were built.
			list.Sort((SortItemInfo obj1, SortItemInfo obj2) => obj1.index.CompareTo(obj2.index));
			break;
		case ItemSortFilterWindow.SortFilterSettings.SortKind.Older:
			list.Sort((SortItemInfo obj1, SortItemInfo obj2) =>
			{
				if (obj1.metaData is InventoryListResponsePacket.Bag && obj2.metaData is InventoryListResponsePacket.Bag)
				{
					return ((InventoryListResponsePacket.Bag)obj1.metaData).index - ((InventoryListResponsePacket.Bag)obj2.metaData).index;
				}
				return obj1.index.CompareTo(obj2.index);
			});
			break;
		case ItemSortFilterWindow.SortFilterSettings.SortKind.Category:
			list.Sort((SortItemInfo obj1, SortItemInfo obj2) =>
			{
				if (obj1.element.itemKind != obj2.element.itemKind)
				{
					// itemKind 4 always goes after every other kind. Other kinds go in ascending
					// number.
					if (obj1.element.itemKind == 4)
					{
						return 1;
					}
					if (obj2.element.itemKind == 4)
					{
						return -1;
					}
					return obj1.element.itemKind - obj2.element.itemKind;
				}
				// Within one kind, items go by itemNo.
				return obj1.element.itemNo - obj2.element.itemNo;
			});
			break;
		case ItemSortFilterWindow.SortFilterSettings.SortKind.Alphabet_Asc:
			list.Sort((SortItemInfo obj1, SortItemInfo obj2) =>
			{
				// Uses the hurigana reading when it is not empty, otherwise jpName.
				string destinationString = (obj1.element.hurigana != string.Empty) ? obj1.element.hurigana : obj1.element.jpName;
				string sourceString = (obj2.element.hurigana != string.Empty) ? obj2.element.hurigana : obj2.element.jpName;
				int num = string.Compare(destinationString, sourceString);
				if (num == 0)
				{
					// Equal names fall back to index, so the order stays fixed even though
					// List.Sort is not stable.
					num = obj1.index.CompareTo(obj2.index);
				}
				return num;
			});
			break;
		case ItemSortFilterWindow.SortFilterSettings.SortKind.Alphabet_Desc:
			list.Sort(delegate(SortItemInfo obj1, SortItemInfo obj2)
			{
				string sourceString = (obj1.element.hurigana != string.Empty) ? obj1.element.hurigana : obj1.element.jpName;
				string destinationString = (obj2.element.hurigana != string.Empty) ? obj2.element.hurigana : obj2.element.jpName;
				// Swapping the operands reverses the name order. Ties still go by ascending index.
				int num = string.Compare(destinationString, sourceString);
				if (num == 0)
				{
					num = obj1.index.CompareTo(obj2.index);
				}
				return num;
			});
			break;
		}
	}

	public static void ExecSortItem(ref List<InventoryListResponsePacket.Bag> itemList, SortFilterUtil.SortKind sortType)
	{
		// Only the three defined kinds are handled. Any other value leaves the list unchanged.
		if (sortType == SortFilterUtil.SortKind.ALPHABET_ASC)
		{
			itemList.Sort((InventoryListResponsePacket.Bag obj1, InventoryListResponsePacket.Bag obj2) => SortFilterUtil.SortExec_ALPHABET_ASC(ref obj1, ref obj2));
		}
		else
		{
			if (sortType != SortFilterUtil.SortKind.CATEGORY)
			{
				if (sortType == SortFilterUtil.SortKind.OLDER)
				{
					itemList.Sort((InventoryListResponsePacket.Bag obj1, InventoryListResponsePacket.Bag obj2) => SortFilterUtil.SortExec_OLDER(ref obj1, ref obj2));
				}
			}
			else
			{
				itemList.Sort((InventoryListResponsePacket.Bag obj1, InventoryListResponsePacket.Bag obj2) => SortFilterUtil.SortExec_CATEGORY(ref obj1, ref obj2));
			}
		}
	}

	public static string GetCategoryLabelText(ItemSortFilterWindow.SortFilterSettings sortFilterSettings)
	{
		string result = string.Empty;
		// The label reads "filter" when all filters are on, and "sort" otherwise.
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

	private static int SortExec_ALPHABET_ASC(ref InventoryListResponsePacket.Bag obj1, ref InventoryListResponsePacket.Bag obj2)
	{
		// Entries with no itemElement go first.
		if (obj1.itemElement == null)
		{
			return -1;
		}
		if (obj2.itemElement == null)
		{
			return 1;
		}
		string a = (obj1.itemElement.hurigana != string.Empty) ? obj1.itemElement.hurigana : obj1.itemElement.jpName;
		string b = (obj2.itemElement.hurigana != string.Empty) ? obj2.itemElement.hurigana : obj2.itemElement.jpName;
		return string.Compare(a, b, StringComparison.CurrentCulture);
	}

	private static int SortExec_CATEGORY(ref InventoryListResponsePacket.Bag obj1, ref InventoryListResponsePacket.Bag obj2)
	{
		if (obj1.itemElement == null)
		{
			return -1;
		}
		if (obj2.itemElement == null)
		{
			return 1;
		}
		if (obj1.itemElement.itemKind != obj2.itemElement.itemKind)
		{
			// Collect items go after all other kinds, whichever side they are on.
			if (obj1.itemElement.isCollectItem)
			{
				return 1;
			}
			if (obj2.itemElement.isCollectItem)
			{
				return -1;
			}
			return obj1.itemElement.itemKind - obj2.itemElement.itemKind;
		}
		// Subkind is used only for weapons, armor and avatars. Other items of the same kind go
		// straight to itemNo.
		if (obj1.itemElement.itemsubKind != obj2.itemElement.itemsubKind && (obj1.itemElement.isWeapon || obj1.itemElement.isArmor || obj1.itemElement.isAvatar))
		{
			return obj1.itemElement.itemsubKind - obj2.itemElement.itemsubKind;
		}
		return obj1.itemNo - obj2.itemNo;
	}

	private static int SortExec_OLDER(ref InventoryListResponsePacket.Bag obj1, ref InventoryListResponsePacket.Bag obj2)
	{
		return obj1.index - obj2.index;
	}

	public static void ExecSortItem(ref List<UpgradeItemContainer> itemList, UpgradeSortKind kind)
	{
		// SETTING has no case, so the list is left as it is.
		switch (kind)
		{
		case UpgradeSortKind.OLDER:
			// OLDER and CATEGORY compare the inner bag entries, so they match the inventory
			// screen's order.
			itemList.Sort((UpgradeItemContainer obj1, UpgradeItemContainer obj2) => SortExec_OLDER(ref obj1.itemInfo, ref obj2.itemInfo));
			break;
		case UpgradeSortKind.CATEGORY:
			itemList.Sort((UpgradeItemContainer obj1, UpgradeItemContainer obj2) => SortExec_CATEGORY(ref obj1.itemInfo, ref obj2.itemInfo));
			break;
		case UpgradeSortKind.RANK_ASC:
			itemList.Sort((UpgradeItemContainer obj1, UpgradeItemContainer obj2) => SortExec_Rank_ASC(ref obj1, ref obj2));
			break;
		case UpgradeSortKind.RANK_DESC:
			itemList.Sort((UpgradeItemContainer obj1, UpgradeItemContainer obj2) => SortExec_Rank_DESC(ref obj1, ref obj2));
			break;
		case UpgradeSortKind.LEVEL_ASC:
			itemList.Sort((UpgradeItemContainer obj1, UpgradeItemContainer obj2) => SortExec_LEVEL_ASC(ref obj1, ref obj2));
			break;
		case UpgradeSortKind.LEVEL_DESC:
			itemList.Sort((UpgradeItemContainer obj1, UpgradeItemContainer obj2) => SortExec_LEVEL_DESC(ref obj1, ref obj2));
			break;
		}
	}

	/// <summary>
	/// Shared tie-break for the upgrade sorts: category, then ascending upgrade count, then
	/// UniqueNo.
	/// </summary>
	private static int SortExec_Upgrade_Common(ref UpgradeItemContainer obj1, ref UpgradeItemContainer obj2)
	{
		int num = SortExec_CATEGORY(ref obj1.itemInfo, ref obj2.itemInfo);
		if (num != 0)
		{
			return num;
		}
		if (obj1.UpgradeCnt != obj2.UpgradeCnt)
		{
			return obj1.UpgradeCnt - obj2.UpgradeCnt;
		}
		return (int)(obj1.UniqueNo - obj2.UniqueNo);
	}

	private static int SortExec_Rank_ASC(ref UpgradeItemContainer obj1, ref UpgradeItemContainer obj2)
	{
		// Rank here is itemElement.itemLv. Equal ranks fall through to the shared tie-break.
		if (obj1.itemElement.itemLv != obj2.itemElement.itemLv)
		{
			return obj1.itemElement.itemLv - obj2.itemElement.itemLv;
		}
		return SortExec_Upgrade_Common(ref obj1, ref obj2);
	}

	private static int SortExec_Rank_DESC(ref UpgradeItemContainer obj1, ref UpgradeItemContainer obj2)
	{
		if (obj1.itemElement.itemLv != obj2.itemElement.itemLv)
		{
			return obj2.itemElement.itemLv - obj1.itemElement.itemLv;
		}
		return SortExec_Upgrade_Common(ref obj1, ref obj2);
	}

	private static int SortExec_LEVEL_ASC(ref UpgradeItemContainer obj1, ref UpgradeItemContainer obj2)
	{
		// Level here is the upgrade count. For equal counts, the shared tie-break compares it
		// again and then moves on to UniqueNo.
		if (obj1.UpgradeCnt != obj2.UpgradeCnt)
		{
			return obj1.UpgradeCnt - obj2.UpgradeCnt;
		}
		return SortExec_Upgrade_Common(ref obj1, ref obj2);
	}

	private static int SortExec_LEVEL_DESC(ref UpgradeItemContainer obj1, ref UpgradeItemContainer obj2)
	{
		if (obj1.UpgradeCnt != obj2.UpgradeCnt)
		{
			return obj2.UpgradeCnt - obj1.UpgradeCnt;
		}
		return SortExec_Upgrade_Common(ref obj1, ref obj2);
	}
}
