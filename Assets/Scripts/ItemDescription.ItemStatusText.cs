/*
 * Builds the tooltip text, display name and flags for one inventory item and writes them into the
 * caller's ItemDescInfo. It reads the item master row, the bag entry, optional equipment details
 * and optional awakening status. The description is built up in a local string in a fixed order:
 * trade state, equip level, jobs, gender, kind-specific text, weight, stack size, race, character
 * binding and awakening. It then copies that string and the other results into info. Slot effects
 * are added last, straight onto info.desc.
 */
using System;
using System.Collections.Generic;

public static partial class ItemDescription
{
	/// <summary>
	/// info is read for its incoming desc and slotInfo and is then overwritten field by field, so
	/// the caller's seed description becomes the prefix of the result.
	/// </summary>
	public static void ItemStatusText(ItemElement item_ele, int pl_level, int pl_job, ItemDescription.EQItemDesc? eq_desc, InventoryListResponsePacket.Bag bag, ref ItemDescription.ItemDescInfo info, GetItemStatusResponse itemStatus)
	{
		string desc = info.desc;
		bool canEquip = true;
		string param = string.Empty;
		int upgradeCount = 0;
		ElementType attribute = ElementType.NORMAL;
		string attName = string.Empty;
		string attIconName = string.Empty;
		string jobMark = StringTable.Get(StringTable.TableData.TEXT_268);
		string jobSeparator = StringTable.Get(StringTable.TableData.TEXT_9);
		// The item master sets a floor on the trade level: 3 when the item is not tradable at all,
		// 2 when isTrade is 1, otherwise 1.
		int tradeLimit;
		if (!item_ele.isTradeMaster)
		{
			tradeLimit = 3;
		}
		else if (item_ele.isTrade == 1)
		{
			tradeLimit = 2;
		}
		else
		{
			tradeLimit = 1;
		}
		// The shown trade level is the higher of the bag's own state and that floor. For example,
		// a non-tradable item shows level 3 whatever the bag says, and a tradable item (floor 1)
		// whose bag state is 2 shows level 2.
		int tradeState = (bag.tradeState > tradeLimit) ? bag.tradeState : tradeLimit;
		if (tradeState == 3)
		{
			desc = desc + "" + StringTable.Get(StringTable.TableData.TEXT_272) + StringTable.Get(STRING_CATEGORY.CHARACTER_SKILL, 10U);
		}
		else if (tradeState == 2)
		{
			desc = desc + "" + StringTable.Get(StringTable.TableData.TEXT_274) + "";
		}
		else
		{
			desc = desc + "" + StringTable.Get(StringTable.TableData.TEXT_290) + StringTable.Get(STRING_CATEGORY.CHARACTER_SKILL, 10U);
		}
		if (CommonUtil.IsNeedEarthEquipName(item_ele))
		{
			desc = desc + "" + StringTable.Get(StringTable.TableData.TEXT_288) + StringTable.Get(STRING_CATEGORY.CHARACTER_SKILL, 10U);
		}
		// This check uses the raw bag state, not the combined level, so it can add a line beside
		// the one chosen above.
		if (bag.tradeState == 3)
		{
			desc = desc + "" + StringTable.Get(StringTable.TableData.TEXT_287) + StringTable.Get(STRING_CATEGORY.CHARACTER_SKILL, 10U);
		}
		else if (bag.tradeState == 2)
		{
			desc = desc + "" + StringTable.Get(StringTable.TableData.TEXT_291) + StringTable.Get(STRING_CATEGORY.CHARACTER_SKILL, 10U);
		}
		if (item_ele.isRecycle)
		{
			desc = desc + "" + StringTable.Get(StringTable.TableData.TEXT_286) + StringTable.Get(STRING_CATEGORY.CHARACTER_SKILL, 10U);
			if (item_ele.dualEquip)
			{
				desc = desc + StringTable.Get(StringTable.TableData.TEXT_267) + "";
			}
		}
		else if (CommonUtil.IsNeedEquipMaterialName(item_ele))
		{
			desc = desc + "" + StringTable.Get(StringTable.TableData.TEXT_289) + StringTable.Get(STRING_CATEGORY.CHARACTER_SKILL, 10U);
		}
		// An equipLv of 0 means no level requirement and no level line. Both branches write the
		// same text; only canEquip differs, and it goes false when the player is below the level.
		if (item_ele.equipLv != 0)
		{
			if (pl_level < item_ele.equipLv)
			{
				desc = string.Concat(new object[]
				{
					desc,
					StringTable.Get(StringTable.TableData.TEXT_232),
					StringMaster.GetString("ItemEquipLevelName"),
					item_ele.equipLv,
					""
				});
				canEquip = false;
			}
			else
			{
				desc = string.Concat(new object[]
				{
					desc,
					StringTable.Get(StringTable.TableData.TEXT_232),
					StringMaster.GetString("ItemEquipLevelName"),
					item_ele.equipLv,
					""
				});
			}
		}
		string jobListText = "" + StringTable.Get(StringTable.TableData.TEXT_231);
		bool hasJobName = false;
		bool noJobMatches = true;
		// Two passes over the same job list. The first builds the visible list of job short names
		// and marks upper jobs with a prefix. The second only checks whether the player's job is
		// among them.
		List<int> jobIds = CommonUtil.GetJobFromItemId(item_ele);
		foreach (int jobId in jobIds)
		{
			JobElement jobElement = GlobalResources.GLOBAL_RESOURCES.jobData.Get(jobId);
			if (jobElement != null)
			{
				if (GlobalResources.GLOBAL_RESOURCES.jobData.IsUpperJob(jobId))
				{
					jobListText = jobListText + (jobMark + jobElement.shortname) + jobSeparator;
				}
				else
				{
					jobListText = jobListText + jobElement.shortname + jobSeparator;
				}
				hasJobName = true;
			}
		}
		// Strips every trailing separator left by the job loop. The comparison is against the
		// whole separator string, so it only matches when that string is a single character. An
		// empty jobListText would fail the indexing, which is why the length check comes first.
		if (jobListText.Length > 0)
		{
			for (;;)
			{
				char c = jobListText[jobListText.Length - 1];
				if (!c.ToString().Equals(jobSeparator))
				{
					break;
				}
				jobListText = jobListText.Remove(jobListText.Length - 1);
			}
		}
		foreach (int jobId in jobIds)
		{
			JobElement jobElement2 = GlobalResources.GLOBAL_RESOURCES.jobData.Get(jobId);
			if (jobElement2 != null && jobElement2.id == pl_job)
			{
				noJobMatches = false;
			}
		}
		// If the job list is empty, nothing ever matches, so such an item is always marked as not
		// equippable.
		if (noJobMatches)
		{
			canEquip = false;
		}
		jobListText += "";
		if (hasJobName)
		{
			desc += jobListText;
		}
		// item gender 0 means no restriction. Otherwise gender - 1 is compared with the avatar's
		// sex_no, so gender 1 matches sex_no 0 and gender 2 matches sex_no 1. Text is added only
		// for values 1 and 2.
		int sexNo = NetManager.inst.mainPlayer.FieldPlayerCtrl.GetAvatar.sex_no;
		if (item_ele.gender != 0)
		{
			if (sexNo != item_ele.gender - 1)
			{
				canEquip = false;
			}
			byte gender = (byte)item_ele.gender;
			if (gender == 1)
			{
				desc += string.Format("", StringTable.Get(StringTable.TableData.TEXT_233), StringTable.Get(StringTable.TableData.TEXT_234));
			}
			else if (gender == 2)
			{
				desc += string.Format("", StringTable.Get(StringTable.TableData.TEXT_233), StringTable.Get(StringTable.TableData.TEXT_235));
			}
		}
		// Kinds outside 1 to 7 add no kind text. Kinds 2 and 3 are the only ones that copy
		// equipment details.
		switch (item_ele.itemKind)
		{
		case 1:
			desc += string.Format("", StringTable.Get(StringTable.TableData.TEXT_219), StringTable.Get(StringTable.TableData.TEXT_224));
			break;
		case 2:
		case 3:
			if (eq_desc.HasValue)
			{
				EQItemDesc value = eq_desc.Value;
				desc += value.desc;
				param = value.param;
				attribute = value.attribute;
				attName = value.attName;
				attIconName = value.attIconName;
				info.slotInfo = value.slotInfo;
				upgradeCount = value.upg_cnt;
				info.slotCnt = value.slotCnt;
				// An item whose master slot_cap is 0 reports a cap of 0 even when eq_desc carries
				// a value.
				info.slotCap = ((item_ele.slot_cap == 0) ? 0 : value.slotCap);
				info.exp_per = value.exp_per;
			}
			else
			{
				// Without eq_desc, the parameter text comes from the master row alone. param,
				// attribute and upgradeCount keep their defaults, and info.slotInfo keeps whatever
				// the caller passed in.
				desc += CommonUtil.GetAllParamText(null, item_ele);
			}
			break;
		case 4:
			desc += string.Format("", StringTable.Get(StringTable.TableData.TEXT_219), StringTable.Get(StringTable.TableData.TEXT_225));
			break;
		case 5:
			desc += string.Format("", StringTable.Get(StringTable.TableData.TEXT_219), StringTable.Get(StringTable.TableData.TEXT_226));
			break;
		case 6:
			desc += string.Format("", StringTable.Get(StringTable.TableData.TEXT_219), StringTable.Get(StringTable.TableData.TEXT_222));
			desc = desc + GlobalResources.GLOBAL_RESOURCES.weaponCategoryData.Get(item_ele.itemsubKind).weaponCategoryName + "";
			break;
		case 7:
			desc += string.Format("", StringTable.Get(StringTable.TableData.TEXT_219), StringTable.Get(StringTable.TableData.TEXT_223));
			if (item_ele.itemsubKind == 1)
			{
				desc += StringTable.Get(StringTable.TableData.TEXT_227);
			}
			else if (item_ele.itemsubKind == 2)
			{
				desc += StringTable.Get(StringTable.TableData.TEXT_229);
			}
			else if (item_ele.itemsubKind == 3)
			{
				desc += StringTable.Get(StringTable.TableData.TEXT_228);
			}
			desc += "";
			break;
		}
		desc += string.Format("", StringTable.Get(StringTable.TableData.TEXT_236), item_ele.weight);
		// Only stackable items show a stack line. Items whose base stack is 99 or more gain the
		// account-course bonus. For example, 99 plus a bonus of 50 gives 149, which takes the
		// second format. With a bonus of 0, the limit equals maxStack and takes the first.
		if (item_ele.maxStack > 1)
		{
			int stackLimit = item_ele.maxStack;
			if (item_ele.maxStack >= 99)
			{
				stackLimit += MyPageCourseInfo.GetBagItemStackAddValue(AccountInfo.inst.user_course_types);
			}
			if (stackLimit <= item_ele.maxStack)
			{
				desc += string.Format("", StringTable.Get(StringTable.TableData.TEXT_237), stackLimit);
			}
			else
			{
				desc += string.Format("", StringTable.Get(StringTable.TableData.TEXT_237), "" + stackLimit.ToString());
			}
		}
		if (CommonUtil.IsWeaponTypeItem(item_ele))
		{
			string typeName = string.Empty;
			if (bag.uneven_reduce == 1)
			{
				WeaponTypeElement weaponTypeElement = GlobalResources.GLOBAL_RESOURCES.wepTypeData.Get(bag.uneven_reduce);
				typeName = weaponTypeElement.name;
			}
			// upgradeCount is non-zero only when kind 2 or 3 supplied eq_desc, so other items
			// format their name with 0.
			info.name = string.Format("", item_ele.jpName, typeName, upgradeCount);
		}
		else if (CommonUtil.IsEquipItem(item_ele) && CommonUtil.IsUpgradeItem(item_ele))
		{
			info.name = string.Format("", item_ele.jpName, upgradeCount);
		}
		else
		{
			info.name = "" + item_ele.jpName;
		}
		// The monster race is looked up from the bag's monster_type. It also sets info.raceType,
		// but only when the lookup finds a row.
		if (CommonUtil.GetItemTypeEnhanced(bag))
		{
			MonsterRaceElement monsterRaceElement = GlobalResources.GLOBAL_RESOURCES.monsterRaceData.Get((byte)bag.monster_type);
			if (monsterRaceElement != null)
			{
				info.raceType = monsterRaceElement.id;
				desc = string.Concat(new string[]
				{
					desc,
					StringTable.Get(StringTable.TableData.TEXT_273),
					"",
					monsterRaceElement.name,
					""
				});
			}
		}
		string charaName = CommonUtil.GetUnlockEquipLvItemCharaName(bag);
		string itemCharaNameFromCharaNo = CommonUtil.GetUnlockEquipLvItemCharaNameFromCharaNo(bag.type_release_character_no);
		// charaText stays null when the item is not bound to a character. string.Format renders a
		// null argument as empty, so the awakening text below still formats.
		string charaText = null;
		if (charaName != string.Empty)
		{
			string charaNoText = StringTable.Get(StringTable.TableData.TEXT_294) + bag.released_character_no;
			charaText = string.Format("", charaName, charaNoText);
			// Items with fixing_owner_flg use a different suffix text from other bound items.
			if (item_ele.fixing_owner_flg)
			{
				info.name = "" + info.name + "";
				desc += string.Format("", charaText, StringTable.Get(StringTable.TableData.TEXT_1364));
			}
			else
			{
				info.name = "" + info.name + "";
				desc += string.Format("", charaText, StringTable.Get(StringTable.TableData.TEXT_1353));
			}
		}
		// arosalCount is null, not 0, when no status response was given, so the caller can tell
		// "unknown" from "never awakened".
		info.arosalCount = ((itemStatus != null) ? ((byte?)itemStatus.arosal_count) : null);
		if (itemStatus != null && itemStatus.arosal_count > 0)
		{
			info.name = "" + info.name + "";
			// Each status-up entry is added to the accumulator amount times. An entry with amount
			// 3 therefore counts three times toward its types' totals.
			StatusUpDefsElement statusUp = new StatusUpDefsElement();
			ItemStatusInfo[] statusInfos = itemStatus.statusup_infoS;
			for (int j = 0; j < statusInfos.Length; j++)
			{
				ItemStatusInfo statusInfo = statusInfos[j];
				StatusUpDefsElement statusUpDefs = GlobalResources.GLOBAL_RESOURCES.statusUpDefsData.Get(statusInfo.statusup_no);
				for (int k = 0; k < statusInfo.amount; k++)
				{
					statusUp.Add(statusUpDefs);
				}
			}
			string statusText = string.Empty;
			// Every status type up to MAX is checked, and only types with a positive total are
			// listed, in enum order.
			for (StatusUpDefsElement.StatusUpType type = 0; type < StatusUpDefsElement.StatusUpType.MAX; type++)
			{
				int statusValue = statusUp.GetValue(type);
				if (statusValue > 0)
				{
					statusText = string.Concat(new object[]
					{
						statusText,
						CommonUtil.GetStatusUpTypeName(type),
						statusValue,
						""
					});
				}
			}
			string countText = StringTable.Get(StringTable.TableData.TEXT_4359) + itemStatus.arosal_count;
			desc += string.Format("", charaText, countText, statusText);
		}
		if (itemCharaNameFromCharaNo != string.Empty)
		{
			string typeCharaNoText = StringTable.Get(StringTable.TableData.TEXT_294) + bag.type_release_character_no;
			string typeCharaText = string.Format("", itemCharaNameFromCharaNo, typeCharaNoText);
			desc += string.Format("", typeCharaText, StringTable.Get(StringTable.TableData.TEXT_4368));
		}
		if (CommonUtil.GetItemTypeEnhanced(bag))
		{
			info.name = "" + info.name + "";
		}
		// The accumulated results are written back here. Later steps may only append to info.desc
		// or set fields not assigned above.
		info.desc = desc;
		info.param = param;
		info.upgradeCnt = upgradeCount;
		info.isEquip = canEquip;
		info.iconPath = item_ele.iconPath;
		info.attName = attName;
		info.attIconName = attIconName;
		info.attribute = attribute;
		// When the item has a fixed-equip row, that row's default attribute is used instead of the
		// one derived from the attribute.
		ItemElementFixEquipElement fixEquip = GetEquipExtraStatus(item_ele);
		if (fixEquip == null)
		{
			info.defaultAttribute = CommonUtil.GetElementLevel1(attribute);
		}
		else
		{
			info.defaultAttribute = CommonUtil.GetFixEquipDefaultAttribute(fixEquip);
		}
		// When neither icon check matches, iconwakuName keeps the value the caller passed in.
		if (CommonUtil.IsRareIconItem(item_ele))
		{
			info.iconwakuName = "";
		}
		else if (CommonUtil.IsLimitedIconItem(item_ele))
		{
			info.iconwakuName = "";
		}
		// Only weapon-type items and upgradable equipment report a rank; everything else reports
		// 0.
		if (CommonUtil.IsWeaponTypeItem(item_ele))
		{
			info.itemRank = item_ele.itemLv;
		}
		else if (CommonUtil.IsEquipItem(item_ele) && CommonUtil.IsUpgradeItem(item_ele))
		{
			info.itemRank = item_ele.itemLv;
		}
		else
		{
			info.itemRank = 0;
		}
		// slotInfo holds one item id per slot, and 0 means an empty slot. The slot's effect comes
		// from the slot buff named by the socketed item's generalValue1. Slot numbers are shown
		// counting from 1.
		for (int i = 0; i < info.slotInfo.Count; i++)
		{
			int slotItemId = info.slotInfo[i];
			if (slotItemId != 0)
			{
				ItemElement slotItem = GlobalResources.GLOBAL_RESOURCES.itemData.Get(slotItemId);
				SlotBuffElement slotBuff = GlobalResources.GLOBAL_RESOURCES.slotBuffData.Get(slotItem.generalValue1);
				if (slotBuff != null)
				{
					info.desc += string.Format("", StringTable.Get(StringTable.TableData.TEXT_265), i + 1, string.Format("", slotItem.jpName, slotBuff.GetEffectText()));
				}
			}
		}
	}
}
