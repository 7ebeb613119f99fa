/*
 * Builds the multi-line text that describes one ItemElement, and declares the ItemDescInfo struct
 * as part of the static ItemDescription class. CreateDescription starts from the item's
 * jpDescription and appends sections in a fixed order: trade or sell notes, flag notes, equip
 * level, allowed jobs, upgrade cap, weapon category, gender, kind-specific lines, weight, stack
 * size, character-unlock notes and element type. Each label comes from StringTable, and names are
 * looked up in GlobalResources data. The method shares a locally created Bag value between the
 * trade check and the unlock lookups.
 */
using System.Collections.Generic;
using UnityEngine;


public static partial class ItemDescription
{
    public partial struct ItemDescInfo
    {
        public string desc;
        public string param;
        public string name;
        public int upgradeCnt;
        public bool isEquip;
        public string iconPath;
        public string iconwakuName;
        public int itemRank;
        public ElementType attribute;
        public ElementType defaultAttribute;
        public System.TimeSpan attRemainTime;
        public string attName;
        public string attIconName;
        public int slotCap;
        public int slotCnt;
        public List<int> slotInfo;
        public int exp_per;
        /// <summary>
        /// Nullable, so "no count" can be told apart from a count of zero.
        /// </summary>
        public byte? arosalCount;
        public byte raceType;
    }

    //個別の説明構築部分
    public static string CreateDescription(ItemElement itemElement)
    {
        // Flag notes below end with a newline, while later sections start with one, so each note
        // sits on its own line.
        string desc = itemElement.jpDescription + System.Environment.NewLine;
        InventoryListResponsePacket.Bag selBagData = new InventoryListResponsePacket.Bag();

        // Slot-attach items only show a note for trade states 2 and 3; any other state adds
        // nothing.
        if(itemElement.isSlotAttachItem) {
            int slotTradeState = selBagData.tradeState;
            switch(slotTradeState) {
                case 2: desc += StringTable.GetStringTable(StringTable.TableData.ItemDescription290) + System.Environment.NewLine; break;
                case 3: desc += StringTable.GetStringTable(StringTable.TableData.ItemDescription291) + System.Environment.NewLine; break;
            }
        } else {
            // Derives a sell mode from the item's flags: 3 when it is not a trade master, 2 when
            // it is a trade master with isTrade equal to 1, otherwise 1.
            int sellModeCount = 1;
            if(!itemElement.isTradeMaster) {
                sellModeCount = 3;
            } else if(itemElement.isTrade == 1) {
                sellModeCount = 2;
            }
            // The bag's trade state wins only when it is higher than the sell mode. For example,
            // sell mode 2 and trade state 3 add the ItemDescription289 line, while trade state 2
            // falls through to the sell-mode text for mode 2. Sell mode 1 adds nothing in either
            // switch.
            if(selBagData.tradeState > sellModeCount) {
                int tradeState = selBagData.tradeState;
                switch(tradeState) {
                    case 2: desc += StringTable.GetStringTable(StringTable.TableData.ItemDescription288) + System.Environment.NewLine; break;
                    case 3: desc += StringTable.GetStringTable(StringTable.TableData.ItemDescription289) + System.Environment.NewLine; break;
                }
            } else {
                switch(sellModeCount) {
                    case 2: desc += StringTable.GetStringTable(StringTable.TableData.ItemDescription274) + System.Environment.NewLine; break;
                    case 3: desc += StringTable.GetStringTable(StringTable.TableData.ItemDescription272) + System.Environment.NewLine; break;
                }
            }
        }

        if(itemElement.isRecycle) {
            desc += StringTable.GetStringTable(StringTable.TableData.ItemDescription286) + System.Environment.NewLine;
        }
        if(itemElement.IsElementFixEquip()) {
            desc += StringTable.GetStringTable(StringTable.TableData.ItemDescription287) + System.Environment.NewLine;
        }
        if(itemElement.dualEquip) {
            desc += StringTable.GetStringTable(StringTable.TableData.ItemDescription267) + System.Environment.NewLine;
        }

		//装備情報
        if(itemElement.isEquipItem) {//装備登録可能な場合
            if(itemElement.equipLv != 0) {
                // No newline is added after the level, but the job section below starts with one.
                desc += StringTable.GetStringTable(StringTable.TableData.ItemDescription232) + itemElement.equipLv;
            }
        }

        string jobNameList = System.Environment.NewLine + StringTable.GetStringTable(StringTable.TableData.ItemDescription231);
        bool isJobFound = false;
        string jobTreeFormat = StringTable.GetStringTable(StringTable.TableData.Common268);
        string jobSeparator = StringTable.GetStringTable(StringTable.TableData.ItemDescription9);
        List<int> jobList = itemElement.GetEquipJobID();
        foreach(int jobID in jobList) {
            JobElement jobElement = GlobalResources.GLOBAL_RESOURCES.jobData.FindByJobID(jobID);
            if(jobElement != null) {
                // A job that passes CheckJobTree is wrapped with the Common268 format string; any
                // other job shows its bare short name.
                if(GlobalResources.GLOBAL_RESOURCES.jobData.CheckJobTree(jobID)) {
                    jobNameList += string.Format(jobTreeFormat, jobElement.shortname) + jobSeparator;
                } else {
                    jobNameList += jobElement.shortname + jobSeparator;
                }
                isJobFound = true;
            }
		}
		// Removes one trailing character when that character, as a string, equals jobSeparator.
		if(jobNameList.Length >= 1) {
			if(jobNameList[jobNameList.Length - 1].ToString() == jobSeparator) {
				jobNameList = jobNameList.Remove(jobNameList.Length - 1);
			}
		}
		if(isJobFound) {
			desc += jobNameList;
		}

		//説明文に強化情報を展開
        if(itemElement.upgMaxLv != 0) {
            desc += System.Environment.NewLine + StringTable.GetStringTable(StringTable.TableData.ItemDescription1613) + itemElement.upgMaxLv;
        }

		// The weapon category name is looked up by itemsubKind, the same lookup kind 6 uses below.
		if(itemElement.isWeaponCategory) {//武器の場合
											//説明文に装備カテゴリーを展開
			WeaponCategoryData weaponCategoryData = GlobalResources.GLOBAL_RESOURCES.weaponCategoryData;
			desc += System.Environment.NewLine + StringTable.GetStringTable(StringTable.TableData.ItemDescription219) + StringTable.GetStringTable(StringTable.TableData.ItemDescription220);
			desc += weaponCategoryData.find(itemElement.itemsubKind).weaponCategoryName;
		}

        // Only genders 1 and 2 add a restriction line; any other value adds nothing.
        byte gender = (byte)itemElement.gender;
        if(gender == 1) {
            desc += System.Environment.NewLine + StringTable.GetStringTable(StringTable.TableData.ItemDescription233) + StringTable.GetStringTable(StringTable.TableData.ItemDescription234);
        } else if(gender == 2) {
            desc += System.Environment.NewLine + StringTable.GetStringTable(StringTable.TableData.ItemDescription233) + StringTable.GetStringTable(StringTable.TableData.ItemDescription235);
        }

        // Kinds 1 and 4–7 add a fixed kind label, and kinds 2 and 3 add the full parameter text
        // instead. Any kind outside 1–7 adds nothing.
        switch(itemElement.itemKind) {
            case 1:
                desc += System.Environment.NewLine + StringTable.GetStringTable(StringTable.TableData.ItemDescription219) + StringTable.GetStringTable(StringTable.TableData.ItemDescription224);
                break;
            case 2:
            case 3:
                //追加効果、XX使用可能時など
                desc += CommonUtil.GetAllParamText(null, itemElement);
                break;
            case 4:
                desc += System.Environment.NewLine + StringTable.GetStringTable(StringTable.TableData.ItemDescription219) + StringTable.GetStringTable(StringTable.TableData.ItemDescription225);
                break;
            case 5:
                desc += System.Environment.NewLine + StringTable.GetStringTable(StringTable.TableData.ItemDescription219) + StringTable.GetStringTable(StringTable.TableData.ItemDescription226);
                break;
            case 6:
                desc += System.Environment.NewLine + StringTable.GetStringTable(StringTable.TableData.ItemDescription219) + StringTable.GetStringTable(StringTable.TableData.ItemDescription222);
                desc += GlobalResources.GLOBAL_RESOURCES.weaponCategoryData.find(itemElement.itemsubKind).weaponCategoryName;
                break;
            case 7:
                desc += System.Environment.NewLine + StringTable.GetStringTable(StringTable.TableData.ItemDescription219) + StringTable.GetStringTable(StringTable.TableData.ItemDescription223);
                // Only sub-kinds 1, 2 and 3 get a suffix after the kind-7 label.
                switch(itemElement.itemsubKind) {
                    case 1: desc += StringTable.GetStringTable(StringTable.TableData.Common227); break;
                    case 2: desc += StringTable.GetStringTable(StringTable.TableData.ItemDescription229); break;
                    case 3: desc += StringTable.GetStringTable(StringTable.TableData.ItemDescription228); break;
                }
                break;
        }

		// Weight is the one line added for every item, whatever its kind.
		desc += System.Environment.NewLine + StringTable.GetStringTable(StringTable.TableData.ItemDescription236) + itemElement.weight;
		//合成可能な個数
		if(1 < itemElement.maxStack) {
			int stackCount = itemElement.maxStack;
			// The course bonus applies only when the base stack is at least 99. For example, a
			// maxStack of 99 and a bonus of 50 show 149, while a maxStack of 20 shows 20 whatever
			// the course.
			if(itemElement.maxStack >= 99) {
				stackCount += MyPageCourseInfo.GetBagItemStackAddValue(AccountInfo.inst.user_course_types);
			}
			if(stackCount > itemElement.maxStack) {
				desc += System.Environment.NewLine + StringTable.GetStringTable(StringTable.TableData.ItemDescription237) + stackCount.ToString();
			} else {
				desc += System.Environment.NewLine + StringTable.GetStringTable(StringTable.TableData.ItemDescription237) + stackCount;
			}
		}

        // When a slot-base character name is found, it takes priority over the release-type name.
        // The two branches also format different character numbers from the bag.
        string slot_base_char_name = CommonUtil.GetUnlockEquipLvItemCharaName(selBagData);
        string unlock_item_char_name = CommonUtil.GetUnlockEquipLvItemCharaNameFromCharaNo(selBagData.type_release_character_no);
        if(slot_base_char_name != string.Empty) {
            string unlock_char_name = string.Format(StringTable.GetStringTable(StringTable.TableData.ItemDescription294), selBagData.released_character_no);
            string unlock_char_name3 = string.Format("{0}{1}", slot_base_char_name, unlock_char_name);
            // The suffix depends on whether the owner is fixed: ItemDescription1364 when it is,
            // ItemDescription1353 otherwise.
            if(itemElement.fixing_owner_flg) {
                desc += System.Environment.NewLine + unlock_char_name3 + StringTable.GetStringTable(StringTable.TableData.ItemDescription1364);
            } else {
                desc += System.Environment.NewLine + unlock_char_name3 + StringTable.GetStringTable(StringTable.TableData.ItemDescription1353);
            }
        } else if(unlock_item_char_name != string.Empty) {
            string unlock_char_name2 = string.Format(StringTable.GetStringTable(StringTable.TableData.ItemDescription294), selBagData.type_release_character_no);
            string unlock_char_name3 = string.Format("{0}{1}", unlock_item_char_name, unlock_char_name2);
            desc += System.Environment.NewLine + unlock_char_name3 + StringTable.GetStringTable(StringTable.TableData.ItemDescription4368);
        }

		//説明文に属性を展開
		ItemElementFixEquipElement equipElement = itemElement.GetElementFixEquipElement();
		// The element line appears only when GetElementFixEquipElement returns an element; the
		// true argument is passed through to the name lookup.
		if(equipElement != null) {
			desc += System.Environment.NewLine + StringTable.GetStringTable(StringTable.TableData.ItemDescription251) + CommonUtil.GetElementTypeName(equipElement.GetElementType(), true);
		}
		return desc;
    }
}
