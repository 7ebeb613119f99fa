/*
 * Reads crystal case settings from the global constant table, with fixed defaults when an entry is
 * missing. It also decides whether the player may use the feature, and marks an item bar's name
 * and icon for a crystal case item.
 */
using System;
using UnityEngine;

public sealed class CrystalCaseUtil
{
	public static int GetCrystalCaseReleaseLv()
	{
		ConstElement constElement;
		int result;
		// Find returns null for an absent constant; only value[0] is parsed, and int.Parse throws
		// if it isn't an integer.
		if ((constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.CRYSTALCASE_RELEASE_LV)) != null)
		{
			result = int.Parse(constElement.value[0]);
		}
		else
		{
			result = 20;
		}
		return result;
	}

	public static int GetCrystalCaseLimitExtend()
	{
		ConstElement constElement;
		int result;
		if ((constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.CRYSTALCASE_LIMIT_EXTEND_MAX)) != null)
		{
			result = int.Parse(constElement.value[0]);
		}
		else
		{
			result = 100;
		}
		return result;
	}

	public static int GetCrystalCaseLimitEquipLv()
	{
		ConstElement constElement;
		int result;
		if ((constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.CRYSTALCASE_LIMIT_EQUIP_LV)) != null)
		{
			result = int.Parse(constElement.value[0]);
		}
		else
		{
			result = 100;
		}
		return result;
	}

	public static bool CrystalCaseEnableCheck()
	{
		// Either test passes on its own: with the fallback of 20, a level-15 player with one
		// reincarnation is still enabled.
		return PlayerController.inst.playerStatus.level >= GetCrystalCaseReleaseLv() || PlayerController.inst.playerStatus.reincarnationCount > 0;
	}

	public static void ChangeCrystallizeBar(ItemBarBase bar, CrystalCaseManager.CrystalCaseItemInfo crystalCaseItemInfo)
	{
		string markedName = string.Empty;
		string itemName = string.Empty;
		ItemElement itemElement;
		if ((itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(crystalCaseItemInfo.Bag.Value.itemNo)) != null)
		{
			itemName = itemElement.jpName;
		}
		// Without an item entry the label stays unmarked; Replace marks every occurrence of the
		// name.
		if (itemName != string.Empty)
		{
			markedName = itemName + StringTable.GetStringTable(StringTable.TableData.STR_ITEM_MARK);
			bar.NameLabel.text = bar.NameLabel.text.Replace(itemName, markedName);
		}
		AtlasResources.inst.SetItemSpriteAtlas(bar.IconSprite, ItemTable.AtlasName);
		// Runs after the icon's atlas is set, so both sprites share that atlas.
		bar.IconWaku.atlas = bar.IconSprite.atlas;
	}
}
