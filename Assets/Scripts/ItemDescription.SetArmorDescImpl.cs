/*
 * Builds the text and fields of an armor item's description and hands the finished EQItemDesc to
 * the dst callback. It works out upgrade counts for the shown and the compared item, then an
 * experience percentage and upgrade cap, a stat-kind label, and ATK, MATK, DEF, MDEF,
 * added-defence and HIT lines coloured against the compared item. HP, SP and stat bonuses are
 * appended through SetAddStatusDesc, which scales HP and SP with upgrade level. Element attribute
 * and slot data are filled last, and a fixed-equip element overrides the packet's element.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class ItemDescription
{
	/// <summary>
	/// selectItem, compare and compare_cloth_packet may each be null; compare supplies table stats
	/// while compare_cloth_packet supplies the compared DEF, MDEF and upgrade count.
	/// </summary>
	public static void SetArmorDescImpl(Action<EQItemDesc> dst, ItemInfoClothingResponsePacket selectItem, ItemElement item_ele, int type, ItemElement compare, ItemInfoClothingResponsePacket compare_cloth_packet, byte arousalCount)
	{
		EQItemDesc desc = new EQItemDesc ();
		string eff = String.Empty;
		string base_desc = String.Empty;
		int upg_cnt = 0;

		// upg_cnt stays 0 for accessories, talismans or when there is no packet, so
		// SetAddStatusDesc then adds no upgrade scaling.
		if (selectItem != null && selectItem.inUpgradeCount != 0 && !IsAccessoryItem (item_ele) && !IsTalismanItem (item_ele)) {
			upg_cnt = selectItem.inUpgradeCount;
		}

		int compare_upg_cnt = 0;
		// The compared upgrade count needs both the compared table entry and its packet; if either
		// is missing it stays 0.
		if (compare_cloth_packet != null && compare_cloth_packet.inUpgradeCount != 0 && compare != null && !IsAccessoryItem (compare) && !IsTalismanItem (compare)) {
			compare_upg_cnt = compare_cloth_packet.inUpgradeCount;
		}

		if (!IsAccessoryItem (item_ele) && !IsTalismanItem (item_ele)) {
			if (selectItem != null && selectItem.inUpgradeCount != 0) {
				int exp_bonus = 0;
				// The exp needed for the next level is the gap between the table rows for n+1 and
				// n. For example, rows of 300 and 500 give 200; arousalCount 2 makes it 200 × 1.2²
				// = 288; item exp 144 then gives floor(144 / 288 × 100) = 50. With no row for n+1,
				// exp_bonus stays 0.
				ItemLevelElement item_nextorder_level_data = FindItemLevel (GlobalResources.GLOBAL_RESOURCES.itemLevelData, selectItem.inUpgradeCount + 1);
				if (item_nextorder_level_data != null) {
					int next_exp = FindItemLevel (GlobalResources.GLOBAL_RESOURCES.itemLevelData, selectItem.inUpgradeCount + 1).exp
						- FindItemLevel (GlobalResources.GLOBAL_RESOURCES.itemLevelData, selectItem.inUpgradeCount).exp;

					if (arousalCount > 0) {
						next_exp = (int)(next_exp * Math.Pow (1.2f, arousalCount));
					}

					exp_bonus = Mathf.FloorToInt ((float)GetItemExp (selectItem) / next_exp * 100f);
				}

				// Astra items at or past their upgrade cap show a stock percentage instead, even
				// when a next-level row exists.
				if (selectItem.inUpgradeCount >= item_ele.upgMaxLv && item_ele.isAstra) {
					exp_bonus = CalcAstraStockExpPer (GlobalResources.GLOBAL_RESOURCES.itemAstraStockExpData, item_ele.itemLv, GetItemExp (selectItem));
				}

				desc.exp_per = exp_bonus;
				// The percentage line is written whenever the packet has upgrades, including a
				// value of 0.
				eff += StringTable.GetText (StringTable.TableData.EXP_PER) + exp_bonus + CInventoryPacketData.CLIENT_LF;
			}

			if (item_ele.upgMaxLv != 0) {
				eff += StringTable.GetText (StringTable.TableData.UPGRADE_MAX_LEVEL) + item_ele.upgMaxLv + CInventoryPacketData.CLIENT_LF;
			}
		}

		// The header ends with a colour reset and no line break, so the kind label below shares
		// its line.
		eff += StringTable.GetText (StringTable.TableData.BASIS_STATUS_EFFECT_TITLE) + StringTable.GetText (StringTable.TableData.TOTAL_ABILITY_TITLE) + CInventoryPacketData.CLIENT_COLOR_RESET;

		byte status = item_ele.itemsubKind;

		// Sub-kinds 1 to 4 get a stat label and 42 and 52 get note labels. Any other value adds no
		// label and no line break.
		switch (status) {
		case 1:
			eff += StringTable.GetText (StringTable.TableData.KIND_STR) + CInventoryPacketData.CLIENT_LF;
			break;
		case 2:
			eff += StringTable.GetText (StringTable.TableData.KIND_VIT) + CInventoryPacketData.CLIENT_LF;
			break;
		case 3:
			eff += StringTable.GetText (StringTable.TableData.KIND_DEX) + CInventoryPacketData.CLIENT_LF;
			break;
		case 4:
			eff += StringTable.GetText (StringTable.TableData.KIND_INT) + CInventoryPacketData.CLIENT_LF;
			break;
		default:
			if (status == 42) {
				eff += StringTable.GetText (StringTable.TableData.KIND_NOTE_ORNAMENT) + CInventoryPacketData.CLIENT_LF;
			} else if (status == 52) {
				eff += StringTable.GetText (StringTable.TableData.KIND_NOTE_SHIELD) + CInventoryPacketData.CLIENT_LF;
			}
			break;
		}

		string compared_str = null;

		int compare_min_atk = (compare != null) ? compare.minATK : 0;
		int compare_max_atk = (compare != null) ? compare.maxATK : 0;
		int compare_min_matk = (compare != null) ? compare.minMATK : 0;
		int compare_max_matk = (compare != null) ? compare.maxMATK : 0;

		// A line appears if either item has nonzero attack, so an item with no ATK still shows 0 ～
		// 0 coloured against the compared item.
		if (item_ele.minATK != 0 || item_ele.maxATK != 0 || compare_min_atk != 0 || compare_max_atk != 0) {
			// Sub-kind 52, the one labelled as a shield above, never shows attack lines.
			if (item_ele.itemsubKind != 52) {
				string min_atk_str = GetCompareParamColor (item_ele.minATK, compare_min_atk);
				string max_atk_str = GetCompareParamColor (item_ele.maxATK, compare_max_atk);

				// The displayed ATK range is this item's own, coloured by the comparison made just
				// above.
				// compared_str starts out null. Appending to it gives a string, and if nothing is
				// ever appended, eff gains nothing.
				compared_str +=
					StringTable.GetText (StringTable.TableData.ATK) + " " + min_atk_str + item_ele.minATK + " ～ " + max_atk_str + item_ele.maxATK + CInventoryPacketData.CLIENT_COLOR_WHITE + CInventoryPacketData.CLIENT_LF;
			}
		}

		if (item_ele.minMATK != 0 || item_ele.maxMATK != 0 || compare_min_matk != 0 || compare_max_matk != 0) {
			if (item_ele.itemsubKind != 52) {
				string min_matk_str = GetCompareParamColor (item_ele.minMATK, compare_min_matk);
				string max_matk_str = GetCompareParamColor (item_ele.maxMATK, compare_max_matk);

				compared_str +=
					StringTable.GetText (StringTable.TableData.MATK) + " " + min_matk_str + item_ele.minMATK + " ～ " + max_matk_str + item_ele.maxMATK + CInventoryPacketData.CLIENT_COLOR_WHITE + CInventoryPacketData.CLIENT_LF;
			}
		}

		// With a packet, DEF and MDEF come from it, otherwise from the table entry. The compared
		// values fall back to 0 when there is no compared packet, even if compare is set.
		int def = (selectItem != null) ? selectItem.inDEF : item_ele.DEF;
		int mdef = (selectItem != null) ? selectItem.inMDEF : item_ele.MDEF;
		int compare_def = (compare_cloth_packet != null) ? compare_cloth_packet.inDEF : 0;
		int compare_mdef = (compare_cloth_packet != null) ? compare_cloth_packet.inMDEF : 0;

		if (def != 0) {
			string def_str = GetCompareParamColor (def, compare_def);
			string def_name = StringTable.GetText (StringTable.TableData.DEF) + " ";
			compared_str += def_name + def_str + def + CInventoryPacketData.CLIENT_COLOR_WHITE + CInventoryPacketData.CLIENT_LF;
			// base_desc keeps uncoloured DEF and MDEF lines and is stored as desc.param.
			base_desc += def_name + def + CInventoryPacketData.CLIENT_LF;
		}

		if (item_ele.adddef != 0) {
			SetNormalParam (item_ele.adddef, (compare != null) ? compare.adddef : 0, StringTable.GetText (StringTable.TableData.ADD_DEF), ref compared_str);
		}

		if (mdef != 0) {
			string mdef_str = GetCompareParamColor (mdef, compare_mdef);
			string mdef_name = StringTable.GetText (StringTable.TableData.MDEF) + " ";
			compared_str += mdef_name + mdef_str + mdef + CInventoryPacketData.CLIENT_COLOR_WHITE + CInventoryPacketData.CLIENT_LF;
			base_desc += mdef_name + mdef + CInventoryPacketData.CLIENT_LF;
		}

		if (item_ele.addmagdef != 0) {
			SetNormalParam (item_ele.addmagdef, (compare != null) ? compare.addmagdef : 0, StringTable.GetText (StringTable.TableData.ADD_MDEF), ref compared_str);
		}

		// Unlike the added defences, HIT is passed without a zero check here.
		SetNormalParam (item_ele.HIT, (compare != null) ? compare.HIT : 0, StringTable.GetText (StringTable.TableData.HIT), ref compared_str);

		eff += compared_str;
		// Bonus stats come after the comparison block in the final text.
		SetAddStatusDesc (item_ele, compare, upg_cnt, compare_upg_cnt, ref eff);
		desc.desc = eff;

		desc.param = base_desc;
		desc.upg_cnt = upg_cnt;

		// A real element gets its icon and name; ElementType.Non keeps a name but no icon; with no
		// packet both stay empty.
		if (selectItem != null) {
			ElementType attr_type = CommonUtil.GetElemntType (selectItem.element_no);
			if (attr_type != ElementType.Non) {
				desc.attribute = attr_type;
				desc.attIconName = CommonUtil.GetElementIconName (selectItem.element_no);
				desc.attName = CommonUtil.GetElementTypeName (desc.attribute, true);
			} else {
				desc.attribute = ElementType.Non;
				desc.attIconName = string.Empty;
				desc.attName = CommonUtil.GetElementTypeName (desc.attribute, true);
			}
		} else {
			desc.attribute = ElementType.Non;
			desc.attIconName = string.Empty;
			desc.attName = string.Empty;
		}

		// A fixed-equip element replaces whatever the packet gave. The icon is replaced only when
		// a non-empty name comes back, otherwise the earlier icon stays.
		ItemElementFixEquipElement fix_equip = GetFixEquipElement (item_ele);
		if (fix_equip != null) {
			desc.attribute = GetFixEquipElementType (fix_equip);
			desc.attName = CommonUtil.GetElementTypeName (desc.attribute, true);

			string attIconName = GetFixEquipIconName (item_ele);
			if (!string.IsNullOrEmpty (attIconName)) {
				desc.attIconName = attIconName;
			}
		}

		if (selectItem != null) {
			desc.slotInfo = new List<int> ();

			// Slot contents are copied only when the capacity is positive, but slotCnt and slotCap
			// are copied either way. slotInfo is always a new non-null list.
			if (0 < selectItem.slot_cap) {
				var slots = selectItem.slot_item_no;
				for (int cnt = 0; cnt < slots.Length; cnt++) {
					var value = slots [cnt];
					desc.slotInfo.Add (value);
				}
			}

			desc.slotCnt = selectItem.slot_cnt;
			desc.slotCap = selectItem.slot_cap;
		} else {
			desc.slotInfo = new List<int> ();
			desc.slotCnt = 0;
			desc.slotCap = 0;
		}

		// The callback runs once, after every field is set.
		dst (desc);
	}

	/// <summary>
	/// Appends HP, SP and five stat bonuses to desc. Upgrade scaling uses lv - 1, floored at 0:
	/// adjustHP 100, upgHpUpVal 12.5 and lv 4 give 100 + (int)37.5 = 137. Levels 0 and 1 add
	/// nothing.
	/// </summary>
	private static void SetAddStatusDesc (ItemElement item_ele, ItemElement compare, int lv, int compare_lv, ref string desc)
	{
		string add_desc = string.Empty;

		int upg_lv = Mathf.Max (lv - 1, 0);
		int item_hp_val = item_ele.adjustHP + (int)(item_ele.upgHpUpVal * upg_lv);
		int item_sp_val = item_ele.adjustSP + (int)(item_ele.upgSpUpVal * upg_lv);

		int compare_upg_lv = Mathf.Max (compare_lv - 1, 0);
		int compare_hp_val = (compare != null) ? compare.adjustHP + (int)(compare.upgHpUpVal * compare_upg_lv) : 0;
		int compare_sp_val = (compare != null) ? compare.adjustSP + (int)(compare.upgSpUpVal * compare_upg_lv) : 0;

		SetNormalParam (item_hp_val, compare_hp_val, StringTable.GetText (StringTable.TableData.HP_MAX), ref add_desc);
		SetNormalParam (item_sp_val, compare_sp_val, StringTable.GetText (StringTable.TableData.SP_MAX), ref add_desc);
		SetNormalParam (item_ele.adjustSTR, (compare != null) ? compare.adjustSTR : 0, StringTable.GetText (StringTable.TableData.STR), ref add_desc);
		SetNormalParam (item_ele.adjustVIT, (compare != null) ? compare.adjustVIT : 0, StringTable.GetText (StringTable.TableData.VIT), ref add_desc);
		SetNormalParam (item_ele.adjustINT, (compare != null) ? compare.adjustINT : 0, StringTable.GetText (StringTable.TableData.INT), ref add_desc);
		SetNormalParam (item_ele.adjustMEN, (compare != null) ? compare.adjustMEN : 0, StringTable.GetText (StringTable.TableData.MEN), ref add_desc);
		SetNormalParam (item_ele.adjustDEX, (compare != null) ? compare.adjustDEX : 0, StringTable.GetText (StringTable.TableData.DEX), ref add_desc);

		// Lines are collected in add_desc first and appended to desc in one step.
		desc += add_desc;
	}
}
