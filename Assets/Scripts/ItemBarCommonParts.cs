/*
 * Drives the rank stars, jewel slots, slash label and awakening icon inside one UIGrid that shows
 * an item's rank and slots. GetRankIcon must run first: it sorts the grid's children into star and
 * slot sprite lists and hides them all. Each public setter gathers rank, slot and awakening data
 * from its own source type, then feeds InternalSetRank and InternalSetSlotIcon. Both of those end
 * in InternalLateUpdate, which shows or hides the slash label and awakening icon and repositions
 * the grid. Because this is a struct, a setter called on a copy leaves the stored value unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public struct ItemBarCommonParts {
    private const string FILL_SLOT_ICON = "Jewel_yellow";
    private const string EMPTY_SLOT_ICON = "Jewel_space";
    private const string LOCK_SLOT_ICON = "key";

    private List<UISprite> m_StarIconList;
    private List<UISprite> m_SlotIconList;
    private UIGrid m_RankRoot;
    private UILabel m_SlashLabel;
    private UISprite m_ArosalIcon;

    private int m_ItemRank;
    public int ItemRank {
        get { return m_ItemRank; }
    }
    private int m_TotalSlot;
    public int TotalSlot
    {
        get { return this.m_TotalSlot; }
    }
    private int m_ArosalCount;

    #region 武器防具での処理

    /// <summary>
    /// Same as the two-argument overload, but with no slash label, so the slash never shows.
    /// </summary>
    public void GetRankIcon(UIGrid rankRoot) {
        GetRankIcon(rankRoot, null);
    }
    /// <summary>
    /// Rebuilds both icon lists from scratch, so calling it again drops the sprites found earlier.
    /// A null rankRoot leaves both lists empty.
    /// </summary>
    public void GetRankIcon(UIGrid rankRoot, UILabel slashLabel) {
        m_SlashLabel = slashLabel;

        m_RankRoot = rankRoot;

        m_StarIconList = new List<UISprite>();
        m_SlotIconList = new List<UISprite>();

        int i_max = rankRoot != null ? rankRoot.transform.childCount : 0;
        for (int i = 0; i < i_max; ++i)
        {
            GameObject Rank = rankRoot.transform.GetChild(i).gameObject;

            // Children are classified by substring of their name, with star icons checked first. A
            // child whose name matches neither pattern is deactivated.
            if (Rank.name.Contains("Rank_icon"))
            {
                UISprite sp = Rank.GetComponent<UISprite>();
                m_StarIconList.Add(sp);
                sp.enabled = false;
                continue;
            }
            if (Rank.name.Contains("slot_icon"))
            {
                UISprite sp = Rank.GetComponent<UISprite>();
                m_SlotIconList.Add(Rank.GetComponent<UISprite>());
                sp.enabled = false;
                continue;
            }
            // Only runs when a slash label was passed in. It then replaces that label with the
            // UILabel on this unmatched child, or with null if the child has none.
            if (m_SlashLabel != null)
            {
                m_SlashLabel = Rank.GetComponent<UILabel>();
            }
            Rank.SetActive(false);
        }

        // Hides the label that was passed in, not the one found above, so the slash starts hidden
        // until InternalLateUpdate decides otherwise.
        if(slashLabel != null)
        {
            slashLabel.gameObject.SetActive(false);
            slashLabel.enabled = false;
        }
    }

    /// <summary>
    /// Tints every part this struct tracks. The awakening icon is only tinted once
    /// InternalLateUpdate has looked it up or created it.
    /// </summary>
    public void ChangeColor(Color color) {
        if (m_SlashLabel != null) {
            m_SlashLabel.color = color;
        }

        foreach(var icon in m_StarIconList) {
            icon.color = color;
        }

        foreach(var s in m_SlotIconList) {
            s.color = color; ;
        }

        if(m_ArosalIcon != null) {
            m_ArosalIcon.color = color;
        }
    }

    /// <summary>
    /// なんかややこしいボタンの表示関連パーツ表示処理
    /// </summary>
    private void InternalLateUpdate() {
        // The slash only shows when both rank and slot total are non-zero. A rank-only or
        // slot-only item therefore shows no separator.
        if(m_SlashLabel != null) {
            bool showJewel = m_ItemRank != 0 && m_TotalSlot != 0;
            m_SlashLabel.gameObject.SetActive(showJewel);
            m_SlashLabel.enabled = showJewel;
        }

        // The awakening sprite is a grid child with this name. It is looked up on every call and
        // created only when the count is positive, so it is built once and then reused.
        string arousal = "aousal";
        var rank_node = m_RankRoot.transform.Find(arousal);
        m_ArosalIcon = rank_node == null ? null : rank_node.GetComponent<UISprite>();
        if (m_ArosalCount > 0 && m_ArosalIcon == null) {
            m_ArosalIcon = UIUtil.CreateUISprite(AtlasResources.inst.main_atlas1, "sw_icon_aousal", m_RankRoot.gameObject, arousal);
            m_ArosalIcon.depth = 2;
        }

        if (m_ArosalIcon != null) {
            m_ArosalIcon.gameObject.SetActive(m_ArosalCount > 0);
            m_ArosalIcon.enabled = m_ArosalCount > 0;

            if (m_RankRoot != null) {
                // Scales the icon to the grid's cell size so it lines up with the star and slot
                // cells.
                m_ArosalIcon.transform.localScale = new Vector3(m_RankRoot.cellWidth, m_RankRoot.cellHeight, 1f);
            }
        }

        if (m_RankRoot != null) {
            // Sorting is set before Reposition so the grid lays out its children in sorted order,
            // including any newly created awakening sprite.
            m_RankRoot.sorted = true;
            m_RankRoot.Reposition();
        }
    }

    /// <summary>
    /// アイテムの星マークとかの表示用
    /// </summary>
    /// <param name="rank"></param>
    private void InternalSetRank(int rank) {
        m_ItemRank = rank;
        // Ranks are shown in tiers. The tier index picks the icon name, and only the remainder
        // within that tier is drawn as stars. For example, with a tier index of 1 and a display
        // max of 5, rank 7 lights two stars using the tier-1 icon.
        var rankCount = ItemData.CalcRankIconIndex(rank);

        var count = rank - (ItemData.LankDispMax * rankCount);
        for (int i = 0; i < m_StarIconList.Count; ++i) {
            if (i < count) {
                m_StarIconList[i].spriteName = ItemData.LankIconName[rankCount];
                m_StarIconList[i].enabled = true;
            } else {
                m_StarIconList[i].enabled = false;
            }
            // The GameObject's active state follows the sprite's enabled flag, so hidden stars
            // take no grid cell after Reposition.
            m_StarIconList[i].gameObject.SetActive(m_StarIconList[i].enabled);
        }
        InternalLateUpdate();
    }

    /// <summary>
    /// 説明用
    /// </summary>
    /// <param name="dec"></param>
    public void SetSlotIcon(ItemDescription.ItemDescInfo dec) {
        // A null slot list is passed on as null, which makes every slot below slotCnt show as
        // filled.
        InternalSetSlotIcon(dec.slotCap, dec.slotCnt, dec.slotInfo != null ? dec.slotInfo.ToArray() : null,dec.raceType);
    }

    public void SetSlotIcon(ItemInfoClothingResponsePacket data, int raceType, int slotCap) {
        InternalSetSlotIcon(slotCap, data.slot_cnt, data.slot_item_no,raceType);
    }

    public void SetSlotIcon(ItemInfoWeaponResponsePacket data, int raceType, int slotCap) {
        InternalSetSlotIcon(slotCap, data.slot_cnt, data.slot_item_no,raceType);
    }

    /// <summary>
    /// slot表示用
    /// </summary>
    /// <param name="weapon"></param>
    public void SetSlotIcon(CommonUtilBase.WeaponUniqueInfos weapon) {
        // When the master item has a slot capacity of 0, the total stays 0. Otherwise the packet's
        // capacity is used.
        int total_slot = 0;

        ItemElement i = GlobalResources.GLOBAL_RESOURCES.itemData.find(weapon.BagItem.itemNo);
        if (i != null && i.slot_cap == 0) {
            total_slot = i.slot_cap;
        } else {
            total_slot = weapon.wepPacket.slot_cap;
        }

        InternalSetSlotIcon(total_slot, weapon.wepPacket.slot_cnt, weapon.wepPacket.slot_item_no, weapon.BagItem.monster_type);
    }

    public void SetSlotIcon(CommonUtilBase.ClothUniqueInfos cloth) {
        ItemElement i = GlobalResources.GLOBAL_RESOURCES.itemData.find(cloth.BagItem.itemNo);
        int total_slot = 0;
        if (i != null && i.slot_cap == 0) {
            total_slot = i.slot_cap;
        } else {
            total_slot = cloth.clothPacket.slot_cap;
        }

        InternalSetSlotIcon(total_slot, cloth.clothPacket.slot_cnt, cloth.clothPacket.slot_item_no, cloth.BagItem.monster_type);
    }

    public void SetSlotIcon(int slotCap, int slotCnt) {
        // A zero-filled array of length slotCnt makes the first slotCnt slots show as empty and
        // the rest up to slotCap as locked.
        InternalSetSlotIcon(slotCap, slotCnt, new int[slotCnt]);
    }

    /// <summary>
    /// A non-zero race type adds one extra cell after the regular slots for the race icon. The loop
    /// below still uses slotCap, so that cell is set afterwards.
    /// </summary>
    private void InternalSetSlotIcon(int slotCap, int slotCnt = 0, int[] slotInfo = null, int raceType = 0) {
        m_TotalSlot = slotCap;
        if (raceType != 0) {
            m_TotalSlot++;
        }

        for (int i = 0; i < m_SlotIconList.Count; ++i) {
            if (i < slotCap) {
                m_SlotIconList[i].gameObject.SetActive(true);
                m_SlotIconList[i].enabled = true;
                if (slotInfo == null) {
                    m_SlotIconList[i].spriteName = i >= slotCnt ? EMPTY_SLOT_ICON : FILL_SLOT_ICON;
                } else {
                    // Slots at or past slotCnt show a lock. Slots below it show filled when
                    // slotInfo has a non-zero entry and empty otherwise. For example, slotCap 3,
                    // slotCnt 2 and slotInfo {5,0} give filled, empty, lock.
                    m_SlotIconList[i].spriteName = i >= slotCnt ? LOCK_SLOT_ICON : (slotInfo[i] != 0 ? FILL_SLOT_ICON : EMPTY_SLOT_ICON);
                }
            } else {
                m_SlotIconList[i].gameObject.SetActive(false);
                m_SlotIconList[i].enabled = false;
            }
        }

        // Continuing the example with a non-zero race type, m_TotalSlot becomes 4, and cell index
        // 3 gets the race icon picked from RaceIconPash by race type.
        if (m_TotalSlot != 0 && raceType != 0) {
            m_SlotIconList[m_TotalSlot - 1].gameObject.SetActive(true);
            m_SlotIconList[m_TotalSlot - 1].enabled = true;
            m_SlotIconList[m_TotalSlot - 1].spriteName = DispItemBarBase.RaceIconPash[raceType];
        }

        InternalLateUpdate();
    }
    #endregion

    /// <summary>
    /// Clears the awakening count first so that InternalLateUpdate hides the awakening icon. It
    /// then zeroes the rank and hides every slot.
    /// </summary>
    public void Reset() {
        m_ArosalCount = 0;
        InternalSetRank(0);
        InternalSetSlotIcon(0,0,null);
    }

    #region 所持アイテムから。
    public void SetInfoEx(FullItemInfo info ,int raceType = 0)
    {
        m_ArosalCount = info.arousal_count ?? 0;

        // 覚醒の何ランク目かも出すので
        ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(info.item_no);
        InternalSetRank((item != null && item.isEquipUniqueInfo) ? item.itemLv : 0);

        // A master item whose slot capacity is 0 forces the total to 0, whatever the owned item
        // reports.
        int total_slot = info.slot_capcity;
        if (item != null && item.slot_cap == 0) {
            total_slot = 0;
        }

        InternalSetSlotIcon(total_slot, info.slot_amount, info.extend_item_noS,raceType);
    }

    /// <summary>
    /// Impl
    /// </summary>
    /// <param name="info"></param>
    public void SetInfoEx(InventoryListResponsePacket.Bag? info, int slotCap, int slotCnt, int[] slotInfo) {
        // An empty Bag gives no awakening count, no master item and race type 0.
        m_ArosalCount = 0;
        ItemElement item = null;
        int raceType = 0;
        if (info.HasValue)
        {
            m_ArosalCount = info.Value.arousal_count ?? 0;

            // 覚醒の何ランク目かも出すので
            item = GlobalResources.GLOBAL_RESOURCES.itemData.find(info.Value.itemNo);
            raceType = info.Value.monster_type;
        }
        InternalSetRank((item != null && item.isEquipUniqueInfo) ? item.itemLv : 0);

        if (item != null && item.slot_cap == 0) {
            slotCap = 0;
        }

        InternalSetSlotIcon(slotCap, slotCnt, slotInfo,raceType);
    }

    /// <summary>
    /// The Bag value converts to a nullable and reaches the overload above with no slot data, so
    /// only rank, awakening and race are set.
    /// </summary>
    public void SetInfoEx(InventoryListResponsePacket.Bag info) {
        SetInfoEx(info, 0, 0, null);
    }

    public void SetInfoEx(CommonUtilBase.WeaponUniqueInfos weapon) {
        SetInfoEx(weapon.BagItem, weapon.wepPacket.slot_cap, weapon.wepPacket.slot_cnt, weapon.wepPacket.slot_item_no);
    }

    public void SetInfoEx(CommonUtilBase.ClothUniqueInfos cloth) {
        SetInfoEx(cloth.BagItem, cloth.clothPacket.slot_cap, cloth.clothPacket.slot_cnt, cloth.clothPacket.slot_item_no);
    }

    public void SetInfoEx(EquipEvolutionMenu.EvolutionRecipeInfo info) {
        SetInfoEx(info.item, info.slotCap, info.slotCnt, info.slotList.ToArray());
    }

    public void SetInfoEx(EquipLvUnlimitWindow.LvUnlimitInitInfo info) {
        SetInfoEx(info.bag, info.slotCap, info.slotCnt, info.slotInfo);
    }

    public void SetInfoEx(QuestUtilInfo.FinishItemMultiSlotInfo.BagUniqueInfo info) {
        SetInfoEx(info.BagItem, info.SlotCap, info.SlotCnt, info.SlotItemNo);
    }
    #endregion

    #region 詳細ウィンドウから
    public void SetDescription(ItemDescription.ItemDescInfo dec) {
        m_ArosalCount = dec.arosalCount ?? 0;
        // The rank is used directly from the description, without a master-data lookup.
        InternalSetRank(dec.itemRank);
        InternalSetSlotIcon(dec.slotCap, dec.slotCnt, dec.slotInfo != null ? dec.slotInfo.ToArray() : null,dec.raceType);
    }

    #endregion

    #region マスターデーターから
    /// <summary>
    /// マスターデーターからsetする。
    /// </summary>
    /// <param name="m_Element"></param>
    /// <param name="enable_pet_special"></param>
    public void SetInfo(ItemElement m_Element, bool enable_pet_special = false) {
        m_ArosalCount = 0;
        // Clears any awakening icon and hides all slots, since master data carries no per-item
        // slot state.
        InternalSetRank(m_Element.isEquipUniqueInfo ? m_Element.itemLv : 0);
        InternalSetSlotIcon(0,0,null);
        if(enable_pet_special) {
            if (m_Element.isPet) {
                PetsElement pets = GlobalResources.GLOBAL_RESOURCES.petsData.find(m_Element.generalValue1);
                if (pets != null) {
                    // For pets, the pet's own rank replaces the item-level rank that was set just
                    // above. The second call runs the layout pass again.
                    InternalSetRank(pets.rank);
                }
            }
        }
    }

    public void SetInfo(ItemElement m_Element, int slotCap, int slotCnt) {
        // Runs the plain master-data path first, which zeroes the slots, then redraws the slots
        // with the given capacity and count.
        SetInfo(m_Element);
        InternalSetSlotIcon(slotCap, slotCnt, new int[slotCnt]);
    }

    public void SetInfo(ItemElement m_Element, int total_slot) {
        SetInfo(m_Element);
        // A null slot list with a count of 0 shows every slot up to total_slot as empty.
        InternalSetSlotIcon(total_slot, 0, null);
    }

    #endregion
}
