/*
 * Reads the element case settings from the constant table, decides whether the player may use the
 * element case, and relabels an item bar for it. The two getters look up a constant entry and
 * parse its first value as an int. When the entry is absent they fall back to fixed numbers.
 * ElementCaseEnableCheck compares the player against the release level, and ChangeElementBar adds
 * an element suffix to a bar's name and switches its icon atlas.
 */
using System;
using UnityEngine;

public sealed class ElementCaseUtil
{
	public static int GetElementCaseReleaseLv()
	{
		ConstElement constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.ELEMENTCASE_RELEASE_LV);
		int result;
		if (constElement != null)
		{
			// Only the first value of the entry counts, and int.Parse throws when it is not an
			// integer.
			result = int.Parse(constElement.value[0]);
		}
		else
		{
			// Fallback used when the constant table has no release-level entry.
			result = 20;
		}
		return result;
	}

	public static int GetElementCaseLimitExtend()
	{
		ConstElement constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.ELEMENTCASE_LIMIT_EXTEND_MAX);
		int result;
		if (constElement != null)
		{
			result = int.Parse(constElement.value[0]);
		}
		else
		{
			result = 50;
		}
		return result;
	}

	public static bool ElementCaseEnableCheck()
	{
		// A player who has reincarnated at least once passes at any level. Otherwise the level
		// must reach the release level: with the release level at 20, level 20 passes and level 19
		// fails.
		return PlayerController.inst.playerStatus.level >= ElementCaseUtil.GetElementCaseReleaseLv() || PlayerController.inst.playerStatus.reincarnationCount > 0;
	}

	public static void ChangeElementBar(ItemBarBase bar, ElementCaseManager.ElementCaseItemInfo elementCaseItemInfo)
	{
		string itemName = string.Empty;
		ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(elementCaseItemInfo.Bag.Value.itemNo);
		if (itemElement != null)
		{
			itemName = itemElement.jpName;
		}
		ItemElementFixEquipElement elementFixEquipElement = itemElement.GetElementFixEquipElement();
		ElementType elementType;
		if (elementFixEquipElement != null)
		{
			elementType = elementFixEquipElement.GetElementType();
		}
		else
		{
			elementType = default(ElementType);
		}
		string elementSuffix = string.Empty;
		// Only the last decimal digit of the element value picks the suffix, so values ten apart
		// share a suffix. A value that matches no case, such as the default element type, leaves
		// the suffix empty.
		switch ((ElementType)((int)elementType % 10))
		{
		case ElementType.FIRE:
			elementSuffix = StringTable.GetStringTable(StringTable.TableData.TEXT_5431);
			break;
		case ElementType.WATER:
			elementSuffix = StringTable.GetStringTable(StringTable.TableData.TEXT_5432);
			break;
		case ElementType.WIND:
			elementSuffix = StringTable.GetStringTable(StringTable.TableData.TEXT_5433);
			break;
		case ElementType.THUNDER:
			elementSuffix = StringTable.GetStringTable(StringTable.TableData.TEXT_5434);
			break;
		case ElementType.EARTH:
			elementSuffix = StringTable.GetStringTable(StringTable.TableData.TEXT_5435);
			break;
		case ElementType.WOOD:
			elementSuffix = StringTable.GetStringTable(StringTable.TableData.TEXT_5436);
			break;
		}
		if (itemName != string.Empty)
		{
			string nameWithSuffix = itemName + elementSuffix;
			// Replace swaps the item name wherever it appears in the label's current text, so the
			// bar must already show the name. If the name is absent, the label stays unchanged.
			bar.NameLabel.text = bar.NameLabel.text.Replace(itemName, nameWithSuffix);
		}
		AtlasResources.inst.SetItemSpriteAtlas(bar.IconSprite, Module.gwl<string>(686440239u));
		// The frame shares the icon's atlas, so this line must follow the atlas change above.
		bar.IconWaku.atlas = bar.IconSprite.atlas;
	}
}
