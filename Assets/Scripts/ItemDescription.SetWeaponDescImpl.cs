/*
 * Builds the display description of a weapon and passes it to the dst callback instead of
 * returning it. One text is built in a fixed order: weapon type (skipped when type is 1), upgrade
 * experience percent, upgrade limit, category, attack and magic attack ranges colored against the
 * compared packet, defence and hit lines through SetNormalParam, then extra status through
 * SetAddStatusDesc. A second, uncolored param string holds only the attack ranges. When selectItem
 * is present, its packet supplies stats, element and slots; otherwise item_ele's catalog stats are
 * adjusted by the WEP_TYPE_WEAK entry and the slots are left empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class ItemDescription
{
			/// <summary>
			/// item_ele and the category entry for its itemsubKind are used without null checks, so
			/// both must exist; selectItem, compare and compare_wep_packet may be null.
			/// </summary>
			public static void SetWeaponDescImpl(Action<ItemDescription.EQItemDesc> dst, ItemInfoWeaponResponsePacket selectItem, ItemElement item_ele, int type, ItemElement compare, ItemInfoWeaponResponsePacket compare_wep_packet, byte arousalCount)
			{
				ItemDescription.EQItemDesc eqitemDesc = new ItemDescription.EQItemDesc();
				string text = string.Empty;
				string param = string.Empty;
				int upgCount = 0;
				WeaponCategoryData categoryData = GlobalResources.GLOBAL_RESOURCES.weaponCategoryData;
				// upgCount stays 0 without a packet; it feeds SetAddStatusDesc and upg_cnt.
				if (selectItem != null && selectItem.inUpgradeCount != 0)
				{
					upgCount = selectItem.inUpgradeCount;
				}
				int compareUpgCount = 0;
				if (compare_wep_packet != null && compare_wep_packet.inUpgradeCount != 0)
				{
					compareUpgCount = compare_wep_packet.inUpgradeCount;
				}
				// Type 1 gets no weapon type line; any other value must exist in wepTypeData.
				if (type != 1)
				{
					WeaponTypeElement wepTypeData = GlobalResources.GLOBAL_RESOURCES.wepTypeData.Get(type);
					text = text + string.Format(StringTable.Get(StringTable.TableData.WEAPON_TYPE) + Module.gwo<string>(1283031023u), wepTypeData.name);
				}
				// The experience line appears only for a packet item with at least one upgrade.
				if (selectItem != null && selectItem.inUpgradeCount != 0)
				{
					int expPer = 0;
					ItemLevelElement nextLevel = GlobalResources.GLOBAL_RESOURCES.itemLevelData.Get(selectItem.inUpgradeCount + 1);
					if (nextLevel != null)
					{
						// Experience needed is the gap between the current and next level
						// thresholds, e.g. thresholds 100 and 250 give 150.
						int needExp = GlobalResources.GLOBAL_RESOURCES.itemLevelData.Get(selectItem.inUpgradeCount + 1).exp - GlobalResources.GLOBAL_RESOURCES.itemLevelData.Get(selectItem.inUpgradeCount).exp;
						if (arousalCount > 0)
						{
							// Each arousal multiplies the requirement by 1.2, truncated: 150 with
							// arousalCount 2 becomes 216.
							needExp = (int)(needExp * Mathf.Pow(1.2f, (float)arousalCount));
						}
						// Floored percentage, e.g. exp 108 against 216 gives 50. If no next level
						// exists, expPer stays 0.
						expPer = Mathf.FloorToInt((float)selectItem.exp / (float)needExp * 100f);
					}
					// At or above the upgrade cap, Astra items take their percent from the stock
					// exp table, replacing the value computed above.
					if (selectItem.inUpgradeCount >= item_ele.upgMaxLv && item_ele.isAstra)
					{
						expPer = GlobalResources.GLOBAL_RESOURCES.itemAstraStockExpData.GetExpPercent(item_ele.itemLv, selectItem.exp);
					}
					eqitemDesc.exp_per = expPer;
					text = text + string.Format(Module.gwl<string>(896277633u), StringTable.Get(StringTable.TableData.UPGRADE_EXP), expPer);
				}
				// An upgMaxLv of 0 shows that upgrading is impossible instead of a maximum level.
				if (item_ele.upgMaxLv == 0)
				{
					text = text + string.Format(Module.gwl<string>(1517794978u), StringTable.Get(StringTable.TableData.UPGRADE), StringTable.Get(StringTable.TableData.UPGRADE_IMPOSSIBLE));
				}
				else
				{
					text = text + string.Format(Module.gwl<string>(55693557u), StringTable.Get(StringTable.TableData.UPGRADE_MAX), (object)item_ele.upgMaxLv);
				}
				text = text + categoryData.Get(item_ele.itemsubKind).weaponCategoryName + Module.gwl<string>(2839202155u);
				string paramText = null;
				int minAtk;
				int maxAtk;
				int minMatk;
				int maxMatk;
				// Server packet stats win over catalog stats and get no weak-type adjustment.
				if (selectItem != null)
				{
					minAtk = selectItem.inMinATK;
					maxAtk = selectItem.inMaxATK;
					minMatk = selectItem.inMinMATK;
					maxMatk = selectItem.inMaxMATK;
				}
				else
				{
					minAtk = item_ele.minATK;
					maxAtk = item_ele.maxATK;
					minMatk = item_ele.minMATK;
					maxMatk = item_ele.maxMATK;
					// Each bound moves by a percentage of its own range, truncated toward zero:
					// min 100, max 200, minATKAdj -10 gives min 90.
					WeaponTypeElement weakType = GlobalResources.GLOBAL_RESOURCES.wepTypeData.Get(WEP_TYPE_WEAK);
					int range = maxAtk - minAtk;
					minAtk += (int)(range * (weakType.minATKAdj / 100d));
					maxAtk += (int)(range * (weakType.maxATKAdj / 100d));
					range = maxMatk - minMatk;
					minMatk += (int)(range * (weakType.minMATKAdj / 100d));
					maxMatk += (int)(range * (weakType.maxMATKAdj / 100d));
				}
				// With no compare packet, the compare values are 0.
				int compareMinAtk = (compare_wep_packet != null) ? compare_wep_packet.inMinATK : 0;
				int compareMaxAtk = (compare_wep_packet != null) ? compare_wep_packet.inMaxATK : 0;
				int compareMinMatk = (compare_wep_packet != null) ? compare_wep_packet.inMinMATK : 0;
				int compareMaxMatk = (compare_wep_packet != null) ? compare_wep_packet.inMaxMATK : 0;
				// The attack line is added only when maxAtk is nonzero; paramText gets the colored
				// form and param the uncolored one.
				if (maxAtk != 0)
				{
					string minAtkColor = GetCompareParamColor(minAtk, compareMinAtk);
					string maxAtkColor = GetCompareParamColor(maxAtk, compareMaxAtk);
					string atkLabel = StringTable.Get(StringTable.TableData.PARAM_ATK) + Module.gwm<string>(4097245284u);
					paramText = string.Concat(new object[]
					{
						paramText,
						atkLabel,
						minAtkColor,
						minAtk,
						Module.gwo<string>(1530149921u),
						maxAtkColor,
						maxAtk,
						Module.gwn<string>(2492105663u)
					});
					param = string.Concat(new object[]
					{
						param,
						atkLabel,
						minAtk,
						Module.gwm<string>(2816686097u),
						maxAtk,
						Module.gwp<string>(1975004718u)
					});
				}
				if (maxMatk != 0)
				{
					string minMatkColor = GetCompareParamColor(minMatk, compareMinMatk);
					string maxMatkColor = GetCompareParamColor(maxMatk, compareMaxMatk);
					string matkLabel = StringTable.Get(StringTable.TableData.PARAM_MATK) + Module.gwl<string>(1608236598u);
					paramText = string.Concat(new object[]
					{
						paramText,
						matkLabel,
						minMatkColor,
						minMatk,
						Module.gwm<string>(2551206421u),
						maxMatkColor,
						maxMatk,
						Module.gwn<string>(2492105663u)
					});
					param = string.Concat(new object[]
					{
						param,
						matkLabel,
						minMatk,
						Module.gwm<string>(2816686097u),
						maxMatk,
						Module.gwp<string>(1975004718u)
					});
				}
				// DEF, MDEF and HIT are always passed on, while the additional defences are passed
				// only when nonzero; their compare values come from the compare element, not the
				// compare packet.
				SetNormalParam(item_ele.DEF, (compare != null) ? compare.DEF : 0, StringTable.Get(StringTable.TableData.PARAM_DEF) + Module.gwp<string>(377303431u), ref paramText);
				if (item_ele.adddef != 0)
				{
					SetNormalParam(item_ele.adddef, (compare != null) ? compare.adddef : 0, StringTable.Get(StringTable.TableData.PARAM_ADD_DEF) + Module.gwl<string>(1608236598u), ref paramText);
				}
				SetNormalParam(item_ele.MDEF, (compare != null) ? compare.MDEF : 0, StringTable.Get(StringTable.TableData.PARAM_MDEF) + Module.gwl<string>(1608236598u), ref paramText);
				if (item_ele.addmagdef != 0)
				{
					SetNormalParam(item_ele.addmagdef, (compare != null) ? compare.addmagdef : 0, StringTable.Get(StringTable.TableData.PARAM_ADD_MDEF) + Module.gwp<string>(377303431u), ref paramText);
				}
				SetNormalParam(item_ele.HIT, (compare != null) ? compare.HIT : 0, StringTable.Get(StringTable.TableData.PARAM_HIT) + Module.gwn<string>(1671494968u), ref paramText);
				// paramText may still be null here; concatenating null leaves text unchanged.
				text = text + paramText;
				SetAddStatusDesc(item_ele, compare, upgCount, compareUpgCount, ref text);
				eqitemDesc.desc = text;
				eqitemDesc.param = param;
				eqitemDesc.upg_cnt = upgCount;
				if (selectItem != null)
				{
					// A fixed-equip element below overrides the packet element's attribute and
					// name, but replaces the icon only when the item supplies a non-empty icon
					// name.
					ElementType elemntType = CommonUtil.GetElemntType(selectItem.element_no);
					if (elemntType == ElementType.EL_NONE)
					{
						eqitemDesc.attribute = ElementType.EL_NONE;
						eqitemDesc.attIconName = string.Empty;
						eqitemDesc.attName = CommonUtil.GetElementTypeName(eqitemDesc.attribute, true);
					}
					else
					{
						eqitemDesc.attribute = CommonUtil.GetElemntType(selectItem.element_no);
						eqitemDesc.attIconName = CommonUtil.GetElementIconName(eqitemDesc.attribute);
						eqitemDesc.attName = CommonUtil.GetElementTypeName(eqitemDesc.attribute, true);
					}
					ItemElementFixEquipElement itemElementFixEquipElement = item_ele.GetFixEquipElement();
					if (itemElementFixEquipElement != null)
					{
						eqitemDesc.attribute = itemElementFixEquipElement.elementType;
						eqitemDesc.attName = CommonUtil.GetElementTypeName(eqitemDesc.attribute, true);
						string iconName = item_ele.GetElementIconName();
						if (!string.IsNullOrEmpty(iconName))
						{
							eqitemDesc.attIconName = iconName;
						}
					}
					eqitemDesc.slotInfo = new List<int>();
					// Slot item numbers are copied only when slot_cap is positive; the list length
					// follows the slot_item_no array, not slot_cnt.
					if (0 < selectItem.slot_cap)
					{
						int[] slotItems = selectItem.slot_item_no;
						for (int i = 0; i < slotItems.Length; i++)
						{
							eqitemDesc.slotInfo.Add(slotItems[i]);
						}
					}
					eqitemDesc.slotCnt = selectItem.slot_cnt;
					eqitemDesc.slotCap = selectItem.slot_cap;
				}
				else
				{
					// Without a packet the slot data is empty.
					eqitemDesc.slotInfo = new List<int>();
					eqitemDesc.slotCnt = 0;
					eqitemDesc.slotCap = 0;
				}
				// The finished description reaches the caller only through this callback.
				dst(eqitemDesc);
			}
}
