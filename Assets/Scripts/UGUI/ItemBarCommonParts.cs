/*
 * Draws an item bar's rank stars, equipment slot icons, slash label and arousal star from item
 * data. GetRankIcon must run first: it sorts the children of a grid root into star and slot lists
 * by name and hides them all. The SetInfo, SetInfoEx, SetSlotIcon and SetDescription overloads
 * gather rank, slot capacity, used slots, slot contents, race type and arousal count from packets
 * or master records. They pass these to InternalSetRank and InternalSetSlotIcon. Both of those end
 * in InternalLateUpdate, which sets the slash label's visibility and finds, creates or hides the
 * arousal icon.
 */
namespace UGUI {
	using System;
	using System.Linq;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// Because this is a struct, copies made after GetRankIcon share the same icon lists but keep
	/// their own rank, slot and arousal values.
	/// </summary>
	public struct ItemBarCommonParts {
		static readonly string STAR_ICON = "icon_star_64";
		static readonly string FILL_SLOT_ICON = "icon_slot_fill";
		static readonly string EMPTY_SLOT_ICON = "icon_slot_empty";
		static readonly string LOCK_SLOT_ICON = "icon_slot_close";

		private List<AtlasImage> starIconList;
		private List<AtlasImage> slotIconList;
		private GridLayoutGroup rankRoot;
		private Text slashText;
		/// <summary>
		/// Looked up again by name on every InternalLateUpdate, so it follows the current children
		/// of rankRoot.
		/// </summary>
		private AtlasImage arosalIcon;

		// Toltalランク
		private int itemRank;
		public int ItemRank => itemRank;
		// Toltalスロット数 (解放された総スロット数)
		private int totalSlot;
		public int TotalSlot => totalSlot;
		// 限界突破回数
		private int arosalCount;

		// ランクアイコンを設定する
		// rank_rootは4つアイコンのroot
		public void GetRankIcon(GridLayoutGroup rankRoot) {
			GetRankIcon(rankRoot, null);
		}

		// ランクアイコンを設定する
		// rank_rootは4つアイコンのroot
		public void GetRankIcon(GridLayoutGroup rankRoot, Text slashText) {
			this.slashText = slashText;
			this.rankRoot = rankRoot;

			starIconList = new List<AtlasImage>();
			slotIconList = new List<AtlasImage>();

			// Without a rankRoot the loop is skipped and both lists stay empty, so every later
			// icon loop does nothing.
			int length = 0;
			if (this.rankRoot) {
				length = this.rankRoot.transform.childCount;
			}

			int index = 0;
			while (index < length) {
				GameObject child_root = this.rankRoot.transform.GetChild(index).gameObject;
				// A name holding both Star and Slot goes to the star list. A child that matches
				// neither fills slashText only while it is still null, so if it has no Text
				// component the next such child is tried.
				if (child_root.name.Contains("Star")) {
					// star icon
					AtlasImage child_icon = child_root.GetComponent<AtlasImage>();
					starIconList.Add(child_icon);
					AtlasResources.inst.SetMainSpriteAtlas(child_icon, STAR_ICON);
					child_icon.enabled = false;
				} else if (child_root.name.Contains("Slot")) {
					// slot icon
					AtlasImage icon = child_root.GetComponent<AtlasImage>();
					slotIconList.Add(icon);
					AtlasResources.inst.SetMainSpriteAtlas(icon, FILL_SLOT_ICON);
					icon.enabled = false;
				} else if (this.slashText == null) {
					this.slashText = child_root.GetComponent<Text>();
				}

				// no rank
				child_root.SetActive(false);

				// 次へ
				index++;
			}

			// This checks the parameter, not the field; a label picked up from the children is
			// already hidden by the SetActive(false) in the loop.
			if (slashText != null) {
				slashText.gameObject.SetActive(false);
				slashText.enabled = false;
			}
		}

		// 各表示部分の色を変更する
		public void ChangeColor(Color color) {
			// The star and slot lists exist only after GetRankIcon. The arousal icon is recolored
			// only if InternalLateUpdate has already found or created it.
			if (slashText != null) {
				slashText.color = color;
			}
			// starIcon
			foreach (AtlasImage icon in starIconList) {
				icon.color = color;
			}
			// slotIcon
			foreach (AtlasImage icon in slotIconList) {
				icon.color = color;
			}
			// arosalIcon
			if (arosalIcon != null) {
				arosalIcon.color = color;
			}
		}

		// 表示内容を適用する
		// (基本的に情報変更を行った際には必ず呼ぶ。ラベルを有効化する)
		private void InternalLateUpdate() {
			if (slashText != null) {
				// For example, rank 3 with 0 slots hides the slash; rank 3 with 2 slots shows it.
				bool isEnabled = itemRank != 0 && totalSlot != 0;
				slashText.gameObject.SetActive(isEnabled);
				slashText.enabled = isEnabled;
			}

			// Arosalの画像を取得
			string objName = "Arousal";
			// Without a rankRoot there is no Arosal image to look up.
			Transform child = rankRoot != null ? rankRoot.transform.Find(objName) : null;
			if (child != null)
				arosalIcon = child.GetComponent<AtlasImage>();
			else
				arosalIcon = null;

			// 覚醒していてArosalの画像が生成されていない場合には生成
			if (arosalCount > 0 && arosalIcon == null && rankRoot != null) {
				// Once created under the name Arousal, later calls find it through Find rather
				// than creating a second one.
				arosalIcon = CreateAtlasImage(AtlasResources.inst.main_atlas1, "icon_star_64", rankRoot.gameObject, objName);
				AtlasResources.inst.SetMainSpriteAtlas(arosalIcon, "arousal_star_1");
			}
			if (arosalIcon != null) {
				// 覚醒している場合には表示する
				// 覚醒状況を表示 (rank0でも表示する)
				arosalIcon.enabled = (arosalCount > 0);
				arosalIcon.gameObject.SetActive(arosalCount > 0);
			}
		}

		private AtlasImage CreateAtlasImage(UIAtlas atlas, string spriteName, GameObject parent, string objName) {
			AtlasImage image = null;

			GameObject go = new GameObject(objName);
            // AvabelのUILayerを設定
            go.layer = AvabelLayerMask.inst.UI;
			go.name = objName;
			image = go.AddComponent<AtlasImage>();
			// Left disabled here; InternalLateUpdate enables it when arosalCount is above zero.
			image.enabled = false;
			AtlasResources.inst.SetMainSpriteAtlas(arosalIcon, spriteName);
			// Passing false keeps the new icon in the grid's local layout instead of preserving
			// world placement.
			go.transform.SetParent(parent.transform, false);

			return image;
		}

		// ランクを表示に反映させる
		private void InternalSetRank(int rank) {
			itemRank = rank;

			int servrKind = ItemData.CalcRankIconIndex(rank);

			// star Icon
			{
				// Rank is offset by whole tiers of LankDispMax, so only the stars within the
				// current tier are counted, all drawn with that tier's sprite.
				int t_rank = itemRank - ItemData.LankDispMax * servrKind;
				int index = 0;
				// Stars beyond the list's length are not drawn; a t_rank of zero or less skips
				// this loop.
				while (index < t_rank && index < starIconList.Count) {
					starIconList[index].spriteName = ItemData.LankIconName[servrKind];
					starIconList[index].enabled = true;
					starIconList[index].gameObject.SetActive(true);
					// 次へ
					index++;
				}

				// Every star past the shown count is hidden, so lowering the rank clears stale
				// stars.
				while (index < starIconList.Count) {
					starIconList[index].enabled = false;
					starIconList[index].gameObject.SetActive(false);
					// 次へ
					index++;
				}
			}

			// Runs with the previous totalSlot. Callers that also set slots call
			// InternalSetSlotIcon next, which refreshes again with both values current.
			InternalLateUpdate();
		}

		public void SetSlotIcon(ItemDescription.ItemDescInfo dec) {
			InternalSetSlotIcon(dec.slotCap, dec.slotCnt, dec.slotInfo == null ? null : dec.slotInfo.ToArray(), dec.raceType);
		}

		public void SetSlotIcon(ItemInfoClothingResponsePacket data, int raceType, int slotCap) {
			InternalSetSlotIcon(slotCap, data.slot_cnt, data.slot_item_no, raceType);
		}

		public void SetSlotIcon(ItemInfoWeaponResponsePacket data, int raceType, int slotCap) {
			InternalSetSlotIcon(slotCap, data.slot_cnt, data.slot_item_no, raceType);
		}

		public void SetSlotIcon(CommonUtilBase.WeaponUniqueInfos weapon) {
			//-----------------------------------------
			// スロット追加情報を記録したマスターから
			// マスター上のスロット上限を取得
			//-----------------------------------------
			ItemElement m_Element = GlobalResources.GLOBAL_RESOURCES.itemData.find(weapon.BagItem.itemNo);
			int slotCap;
			if (m_Element != null) {
				// マスタを正とする
				slotCap = m_Element.slot_cap;
			} else {
				// 万が一アイテムマスタが見れない場合にはサーバ返却値を使用
				slotCap = weapon.wepPacket.slot_cap;
			}

			// The race slot comes from the bag item's monster_type.
			InternalSetSlotIcon(slotCap, weapon.wepPacket.slot_cnt, weapon.wepPacket.slot_item_no, weapon.BagItem.monster_type);
		}

		public void SetSlotIcon(CommonUtilBase.ClothUniqueInfos cloth) {
			//-----------------------------------------
			// スロット追加情報を記録したマスターから
			// マスター上のスロット上限を取得
			//-----------------------------------------
			int slotCap;
			ItemElement m_Element = GlobalResources.GLOBAL_RESOURCES.itemData.find(cloth.BagItem.itemNo);
			if (m_Element != null) {
				// マスタを正とする
				slotCap = m_Element.slot_cap;
			} else {
				// 万が一アイテムマスタが見れない場合にはサーバ返却値を使用
				slotCap = cloth.clothPacket.slot_cap;
			}

			InternalSetSlotIcon(slotCap, cloth.clothPacket.slot_cnt, cloth.clothPacket.slot_item_no, cloth.BagItem.monster_type);
		}

		// スロット個数を直接指定して生成する
		public void SetSlotIcon(int slotCap, int slotCnt) {
			// A zero-filled array makes every usable slot show the empty sprite, never the filled
			// one.
			InternalSetSlotIcon(slotCap, slotCnt, new int[slotCnt]);
		}

		// スロットアイコンを表示に反映させる
		private void InternalSetSlotIcon(int slotCap, int slotCnt = 0, int[] slotInfo = null, int raceType = 0) {
			// The race slot counts toward totalSlot but not toward slotCap. For example, slotCap 3
			// with a race type gives totalSlot 4.
			totalSlot = slotCap;

			// 種族スロットの分を加算する
			if (raceType != 0) {
				totalSlot++;
			}

			// Totalスロット
			// スロットチェック
			int index = 0;
			// Worked case: slotCap 3, slotCnt 2, slotInfo {5, 0} gives filled, empty, then locked,
			// and all later icons are hidden. A non-null slotInfo must hold at least as many
			// entries as the smaller of slotCnt and slotCap.
			while (index < slotCap && index < slotIconList.Count) {
				slotIconList[index].spriteName = EMPTY_SLOT_ICON;

				// 空白か素材の入った状態かを判定
				if (index < slotCnt) {
					// 素材があれば記入スロットを適用する
					if (slotInfo != null && slotInfo[index] != 0)
						slotIconList[index].spriteName = FILL_SLOT_ICON;
				} else {
					// 記入可能なスロット数を超えたものは予約スロット
					slotIconList[index].spriteName = LOCK_SLOT_ICON;
				}

				slotIconList[index].enabled = true;
				slotIconList[index].gameObject.SetActive(true);
				// 次へ
				index++;
			}

			// スロット上限を超える分は非表示にする
			while (index < slotIconList.Count) {
				slotIconList[index].enabled = false;
				slotIconList[index].gameObject.SetActive(false);
				// 次へ
				index++;
			}

			// 種族アイコンを表示する
			// 装備外の際には以下の判定をしない
			if (totalSlot != 0 && raceType != 0) {
				// The race icon sits in the position right after the capped slots, at index
				// slotCap, so the slot list must hold more icons than slotCap. It replaces any
				// sprite set there by the loops above.
				slotIconList[totalSlot - 1].enabled = true;
				slotIconList[totalSlot - 1].gameObject.SetActive(true);
				slotIconList[totalSlot - 1].spriteName = DispItemBarBase.RaceIconPash[raceType];
			}

			InternalLateUpdate();
		}

		// 表示をリセットする
		public void Reset() {
			// 限界突破回数
			arosalCount = 0;

			// rankアイコンを生成
			InternalSetRank(0);
			// slotアイコンを生成
			InternalSetSlotIcon(0, 0, null);
		}

		// ----------------------------------------------
		public void SetInfoEx(FullItemInfo info, int raceType = 0) {
			// arosalCount is set before InternalSetRank because that call already runs
			// InternalLateUpdate, which reads it.
			arosalCount = info.arousal_count == null ? (byte)0 : (byte)info.arousal_count;
			ItemElement m_Element = GlobalResources.GLOBAL_RESOURCES.itemData.find(info.item_no);
			// A master capacity of zero forces no slots even if the record reports some. A missing
			// master entry falls back to the record's capacity.
			int slot_cap = m_Element != null && m_Element.slot_cap == 0 ? 0 : info.slot_capcity;
			// Only items flagged isEquipUniqueInfo show their itemLv as rank; all others show rank
			// 0.
			InternalSetRank(m_Element != null && m_Element.isEquipUniqueInfo ? m_Element.itemLv : 0);
			InternalSetSlotIcon(slot_cap, info.slot_amount, info.extend_item_noS, raceType);
		}
		public void SetInfoEx(InventoryListResponsePacket.Bag? info, int slotCap, int slotCnt, int[] slotInfo) {
			InventoryListResponsePacket.Bag item = info.Value;
			arosalCount = item.arousal_count == null ? (byte)0 : (byte)item.arousal_count;
			ItemElement m_Element = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);
			int slot_cap = m_Element != null && m_Element.slot_cap == 0 ? 0 : slotCap;
			int raceType = info == null ? 0 : item.monster_type;
			InternalSetRank(m_Element != null && m_Element.isEquipUniqueInfo ? m_Element.itemLv : 0);
			InternalSetSlotIcon(slot_cap, slotCnt, slotInfo, raceType);
		}

		public void SetInfoEx(InventoryListResponsePacket.Bag info) {
			// The bag converts to the nullable form, and zero capacity and count clear the slot
			// icons.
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


		public void SetDescription(ItemDescription.ItemDescInfo dec) {
			this.arosalCount = dec.arosalCount == null ? (byte)0 : (byte)dec.arosalCount;
			InternalSetRank(dec.itemRank);
			this.InternalSetSlotIcon(dec.slotCap, dec.slotCnt, dec.slotInfo == null ? null : dec.slotInfo.ToArray(), dec.raceType);
		}

		// ----------------------------------------------
		// Elementから直接生成。スロットはマスター情報のみ
		public void SetInfo(ItemElement m_Element, bool enable_pet_special = false) {
			// Master-only display: no arousal and no slots.
			arosalCount = 0;
			InternalSetRank(m_Element.isEquipUniqueInfo ? m_Element.itemLv : 0);
			InternalSetSlotIcon(0, 0);
			// For pets, the rank from the pet record found through generalValue1 replaces the item
			// rank set above.
			if (enable_pet_special && m_Element.isPet) {
				PetsElement pe = GlobalResources.GLOBAL_RESOURCES.petsData.find(m_Element.generalValue1);
				if (pe != null) {
					InternalSetRank(pe.rank);
				}
			}
		}
		public void SetInfo(ItemElement m_Element, int slotCap, int slotCnt) {
			SetInfo(m_Element, false);
			// The zero-filled array shows every usable slot as empty.
			InternalSetSlotIcon(slotCap, slotCnt, new int[slotCnt]);
		}

		public void SetInfo(ItemElement m_Element, int total_slot) {
			SetInfo(m_Element);
			// With slotCnt 0, every one of the total_slot icons gets the locked sprite.
			InternalSetSlotIcon(total_slot, 0, null);
		}

	}

}
