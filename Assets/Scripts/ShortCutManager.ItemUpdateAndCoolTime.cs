/*
 * Keeps the item and skill entries in myCharaShortcut.shortcutData in step with item use,
 * inventory and skill cooldowns, and mirrors them onto the on-screen shortCutButtons. The item-use
 * coroutines find the matching slot or slots by item number or unique ID. They stamp cool start
 * and end times from PhotonNetwork.time and write the entry back through ShortcutSet.
 * ApplyItemButtonCoolTime then saves it and shows the cooldown if the slot is on the visible page.
 * shortCutIndex selects which block of POKET_ITEM_COUNT slots the buttons show, and ShortCutChange
 * and ShortCutButtonUpdate move between pages and redraw them.
 */
using ItemGroup = ItemElement.ITEM_GROUP;

using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public partial class ShortCutManager : MonoBehaviour
{
	//! スキル情報の作成処理
	//	@param in_skillItemNo スキルのアイテム番号
	//	@param skillShortcutData スキル情報の格納先
	//	@return 無し
	private void SkillInfoCreate(int in_skillItemNo, ref SkillShortcutData skillShortcutData)
	{
		//スキル
		SkillItemElement skillItemData = GlobalResources.GLOBAL_RESOURCES.skillItemData.RowData("skill_item_no", in_skillItemNo);		//スキルの元になるベースアイテム
		// The skill row is looked up by name using the item's charge0_normal_skill_id. The name,
		// level and icon come from the skill item, while the skill point cost and skill number
		// come from this skill row.
		SkillElement	 skillData = GlobalResources.GLOBAL_RESOURCES.skillData.RowData("name", skillItemData.charge0_normal_skill_id);	//実際のスキル情報

		SkillInfo skillInfo=new SkillInfo(skillItemData.japanese_name,
										  skillItemData.skill_level,
										  skillData.consume_skill_point,
										  skillItemData.icon_texture_name);
		//スキルナンバーを取得しておく
		skillInfo.skillNo = skillData.skill_no;
		//スキルのアイテムNoを取得
		skillInfo.skillItemNo = skillItemData.skill_item_no;
		//ショートカットに情報をセット
		skillShortcutData.skillInfo =skillInfo;
	}

	//! アイテムを使用した際のクールタイム更新処理
	//	@param in_itemNo 使用したアイテムの登録No
	//	@return 無し
	public IEnumerator ItemShortCutUpdate(int in_itemNo)
	{
		//使用したスロット番号を取得
		int usedNo;
		ItemShortcutData iData=default(ItemShortcutData);

		// The search ends the whole coroutine at the first slot that is not an item shortcut, so a
		// matching item placed after such a slot is never reached.
		for(usedNo = 0;usedNo < myCharaShortcut.shortcutData.Length;usedNo++)
		{
			//アイテムの場合
			if(myCharaShortcut.shortcutData[usedNo] is ItemShortcutData)
			{
				iData = (ItemShortcutData)myCharaShortcut.shortcutData[usedNo];
				if(iData.itemInfo != null)
				{
					//同じナンバーの場合
					if(iData.itemInfo.m_itemNo == in_itemNo)
					{
						// Leaving the loop here keeps usedNo at the matching slot; usedNo reaches
						// Length only when no slot matched, which the next check relies on.
						break;
					}
				}
			}
			else
			{
				//アイテムではなかったので処理終了
				yield break;
			}
		}
		
		//使用したアイテムが存在しなかった場合
		if(usedNo >= myCharaShortcut.shortcutData.Length)
		{
			yield break;	//処理終了
		}

		ItemElement itemData = GlobalResources.GLOBAL_RESOURCES.itemData.RowData("item_no",iData.itemInfo.m_itemNo);

		float stime = (float)PhotonNetwork.time;					//使用時刻
		// Despite its comment, etime is a duration that is added to stime below, e.g. cooltime 10
		// with a multiplier of 1.5 gives coolEndTime = stime + 15.
		float etime = itemData.cooltime * m_ItemUsedCoolTime;	//終了時刻の計算
		iData.coolStartTime = stime;
		iData.coolEndTime = stime + etime;

		//新規ショートカットデータを設定
		myCharaShortcut.ShortcutSet(usedNo,iData);

		ApplyItemButtonCoolTime(iData, usedNo, stime);

		yield return null;
	}

	private void ApplyItemButtonCoolTime(ItemShortcutData iData, int usedNo, float stime)
	{
		// Converts the absolute slot to a button on the current page, e.g. with 4 pocket slots on
		// page 1, slot 6 maps to button 2. Slots on other pages give an index outside the button
		// array, so they are neither saved nor shown.
		int buttonIndex = usedNo - POKET_ITEM_COUNT*shortCutIndex;
		//アイテムのショートカットボタンの場合クールタイム設定を行う
		if(buttonIndex >= 0 && buttonIndex < shortCutButtons.Length && shortCutButtons[buttonIndex].ShortCutKind == ShortcutKind.Item)
		{
			ShortcutSave(iData,iData.kind,usedNo,iData.itemUniqueID.ToString(),iData.coolStartTime,iData.coolEndTime);
			shortCutButtons[buttonIndex].SetCoolTime(stime,iData.coolEndTime);
		}
	}

	//! アイテムを使用した際のクールタイム更新処理
	//	@param in_itemNo 使用したアイテムの登録No
	//	@return 無し
	public Coroutine itemShortCutUpdate(int[] in_itemNo)
	{
		// Starts the int[] overload as a coroutine and returns the Coroutine so the caller can
		// yield on it.
		return StartCoroutine(ItemShortCutUpdate(in_itemNo));
	}

	//! アイテムを使用した際のクールタイム更新処理
	//	@param in_itemNo 使用したアイテムの登録No
	//	@return 無し
	public IEnumerator ItemShortCutUpdate(int[] in_itemNo)
	{
		//使用したスロット番号を取得
		int usedNo;
		int usedPoket;
		ItemShortcutData iData = default(ItemShortcutData);

		// Unlike the single-number overload, this loop skips non-item slots instead of stopping,
		// so it can match several slots in one pass.
		for(usedNo = 0;usedNo < myCharaShortcut.shortcutData.Length;usedNo++)
		{
			//アイテムの場合
			if(myCharaShortcut.shortcutData[usedNo] is ItemShortcutData)
			{
				iData = (ItemShortcutData)myCharaShortcut.shortcutData[usedNo];
				if(iData.itemInfo == null )
				{
					continue;
				}
				// Arrays implement IList<T>, so this cast gives IndexOf. Slots whose item number
				// appears nowhere in the array are skipped.
				if(((IList<int>)in_itemNo).IndexOf(iData.itemInfo.m_itemNo) == -1)
				{
					continue;
				}

				// in_itemNo is also read by pocket position. Zeroing the entry at usedNo %
				// POKET_ITEM_COUNT consumes it so that position fires once and the item number
				// drops out of later IndexOf checks. For example, with {5,0,7,0} and 4 pockets,
				// slot 2 holding item 7 clears entry 2. Slot 6 holding item 7 then no longer
				// matches. The caller's array is modified, and its length must exceed the pocket
				// index.
				usedPoket = usedNo % POKET_ITEM_COUNT;

				//ショートカットナンバーで使うスロットが違う場合
				if(in_itemNo[usedPoket] == 0)
				{
					continue;
				}
				else
				{
					//使うスロットを変更
					in_itemNo[usedPoket] = 0;
				}

				//ショートカットスロットを使用中に変更
				iData.useWait = true;

				ItemElement itemData = GlobalResources.GLOBAL_RESOURCES.itemData.RowData("item_no", iData.itemInfo.m_itemNo);

				float stime = (float)PhotonNetwork.time;           //使用時刻
				float etime = itemData.cooltime * m_ItemUsedCoolTime;   //終了時刻の計算
				iData.coolStartTime = stime;
				iData.coolEndTime = stime + etime;

				//新規ショートカットデータを設定
				myCharaShortcut.ShortcutSet(usedNo, iData);

				ApplyItemButtonCoolTime(iData, usedNo, stime);
			}
		}
		yield return null;
	}

	//! アイテムを使用した際のクールタイム更新処理
	//	@param in_uniqueID 使用したアイテムのユニークID
	//	@return 無し
	public IEnumerator ItemShortCutUpdate(long in_uniqueID)
	{
		//使用したスロット番号を取得
		int usedNo;
		ItemShortcutData iData = default(ItemShortcutData);

		for(usedNo = 0;usedNo < myCharaShortcut.shortcutData.Length;usedNo++)
		{
			//アイテムの場合
			if(myCharaShortcut.shortcutData[usedNo] is ItemShortcutData)
			{
				// Matches on the per-instance unique ID rather than the item number. The cooldown
				// length still comes from the item number's table row.
				iData = (ItemShortcutData)myCharaShortcut.shortcutData[usedNo];
				if(iData.itemInfo != null)
				{
					//同じナンバーの場合
					if(iData.itemInfo.m_itemUniqueID == in_uniqueID)
					{
						break;
					}
				}
			}
			else
			{
				//アイテムではなかったので処理終了
				yield break;
			}
		}

		//使用したアイテムが存在しなかった場合
		if(usedNo >= myCharaShortcut.shortcutData.Length)
		{
			yield break;    //処理終了
		}

		ItemElement itemData = GlobalResources.GLOBAL_RESOURCES.itemData.RowData("item_no", iData.itemInfo.m_itemNo);

		float stime = (float)PhotonNetwork.time;                   //使用時刻
		float etime = itemData.cooltime * m_ItemUsedCoolTime;   //終了時刻の計算
		iData.coolStartTime = stime;
		iData.coolEndTime = stime + etime;

		//新規ショートカットデータを設定
		myCharaShortcut.ShortcutSet(usedNo, iData);

		ApplyItemButtonCoolTime(iData, usedNo, stime);

		yield return null;
	}

	//! アイテムを使用した際のクールタイム更新処理
	//	@param in_uniqueID 使用したアイテムの登録No
	//	@return 無し
	public IEnumerator ItemShortCutUpdate(long[] in_uniqueID)
	{
		//使用したスロット番号を取得
		int usedNo;
		int usedPoket;
		ItemShortcutData iData = default(ItemShortcutData);

		for(usedNo = 0;usedNo < myCharaShortcut.shortcutData.Length;usedNo++)
		{
			//アイテムの場合
			if (myCharaShortcut.shortcutData[usedNo] is ItemShortcutData)
			{
				iData = (ItemShortcutData)myCharaShortcut.shortcutData[usedNo];
				if(iData.itemInfo == null)
				{
					continue;
				}
				// Here usedPoket is the position of this slot's unique ID in the array, not a
				// pocket derived from the slot number. Zeroing that entry means each listed ID
				// starts a cooldown on only the first slot that holds it.
				usedPoket = ((IList<long>)in_uniqueID).IndexOf(iData.itemInfo.m_itemUniqueID);
				if(usedPoket == -1)
				{
					continue;
				}

				//ショートカットナンバーで使うスロットが違う場合
				if(in_uniqueID[usedPoket] == 0)
				{
					// IndexOf found an entry equal to this slot's ID, so this skip happens only
					// when the ID itself is 0. This makes zero the marker for an entry that has
					// already been used.
					continue;
				}
				else
				{
					//使うスロットを変更
					in_uniqueID[usedPoket] = 0;
				}

				ItemElement itemData = GlobalResources.GLOBAL_RESOURCES.itemData.RowData("item_no", iData.itemInfo.m_itemNo);

				float stime = (float)PhotonNetwork.time;//使用時刻
				float etime = itemData.cooltime * m_ItemUsedCoolTime;   //終了時刻の計算
				iData.coolStartTime = stime;
				iData.coolEndTime = stime + etime;

				//新規ショートカットデータを設定
				myCharaShortcut.ShortcutSet(usedNo, iData);

				//ショートカットスロットを使用中に変更
				iData.useWait = true;

				ApplyItemButtonCoolTime(iData, usedNo, stime);
			}
		}
		yield return null;
	}

	//! アイテムのショートカットボタン情報の全体の更新
	//	@param 無し
	//	@return 無し
	public IEnumerator AllItemShortCutUpdate()
	{
		int start;
		int end;
		start = 0;
		// Always clears buttons 0 to POKET_ITEM_COUNT-1 whatever the current page, so
		// shortCutButtons needs at least that many entries.
		end = 0 + POKET_ITEM_COUNT;

		//表示されているショートカットボタンの受け皿を最初にクリアしておく
		for(int buttonIndex = start;buttonIndex < end;buttonIndex++)
		{
			shortCutButtons[buttonIndex].DataReset();
		}
		yield return null;
	}

	//! アイテムのショートカットボタン情報の全体の更新
	//	@param bag アイテムの持ち物情報
	//	@return 無し
	public void AllItemUpdate(InventoryListResponsePacket.Bag[] bags, EquipListResponsePacket equipInfo)
	{
		//使っているスロットを決め打ち(今はサーバー側がどのスロットを使用しているか返ってくるパケットがないため)
		for(int slot = 0;slot < myCharaShortcut.shortcutData.Length; slot++)
		{
			// Skill and other shortcut kinds give null here and are left untouched.
			ItemShortcutData iData = myCharaShortcut.shortcutData[slot] as ItemShortcutData;
			//アイテム以外のショートカットは対象外
			if(iData == null)
			{
				continue;
			}

			ItemInfo itemData;
			//持ち物からショートカットに存在するアイテムを検索
			int findNo = System.Array.FindIndex<InventoryListResponsePacket.Bag>(bags,(data) => iData.itemInfo != null && iData.itemInfo.m_itemUniqueID == data.itemUniqueNo);

			if(findNo >= 0)
			{
				//一致するアイテムがあったら、ショートカットに反映
				itemData = new ItemInfo(bags[findNo].itemUniqueNo,bags[findNo].itemNo,bags[findNo].itemCount);
				ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.RowData("item_no",itemData.m_itemNo);
				itemData.m_itemTexture = itemElement.iconPath;
				itemData.m_itemName = itemElement.jpName;

				iData.itemInfo = itemData;
				myCharaShortcut.ShortcutSet(slot,iData);
			}
			else
			{
				//ショートカット設定のリセット
				ShortcutReset(slot);
			}
		}	
		// Buttons are redrawn only after every slot has been rebuilt or reset, so they never show
		// a half-updated page.
		ShortCutButtonUpdate(equipInfo,bags);
	}

	//! アイテムのショートカットボタン情報の全体の更新
	//	@param bag アイテムの持ち物情報
	//	@return 無し
	public void AllItemUpdate(List<InventoryListResponsePacket.Bag> bagList, EquipListResponsePacket equipInfo)
	{
		//使っているスロットを決め打ち(今はサーバー側がどのスロットを使用しているか返ってくるパケットがないため)
		for(int slot = 0; slot < myCharaShortcut.shortcutData.Length; slot++)
		{
			ItemShortcutData iData = myCharaShortcut.shortcutData[slot] as ItemShortcutData;
			//アイテム以外のショートカットは対象外
			if(iData == null)
			{
				continue;
			}

			ItemInfo itemData;
			//持ち物からショートカットに存在するアイテムを検索
			int findNo = bagList.FindIndex((data) => 
					iData.itemInfo != null && 
					iData.itemInfo.m_itemUniqueID == data.itemUniqueNo);

			if(findNo >= 0)
			{
				//一致するアイテムがあったら、ショートカットに反映
				long uniqueNo = bagList[findNo].itemUniqueNo;
				int itemNo = bagList[findNo].itemNo;
				int itemCount = bagList[findNo].itemCount;
				itemData = new ItemInfo(uniqueNo, itemNo, itemCount);
				ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.RowData("item_no", itemData.m_itemNo);
				itemData.m_itemTexture = itemElement.iconPath;
				itemData.m_itemName = itemElement.jpName;

				iData.itemInfo = itemData;
				myCharaShortcut.ShortcutSet(slot, iData);
			}
			else
			{
				//ショートカット設定のリセット
				ShortcutReset(slot);
			}
		}
		// Converts the list to an array because the button refresh takes the array form of the
		// bags.
		ShortCutButtonUpdate(equipInfo, bagList.ToArray());
	}

	//! ショートカットの項目の変更の切り替え
	//	@param 無し
	//	@return 無し
	public void ShortCutChange()
	{
		//ページ移動処理
		shortCutIndex++;
		// Cycles pages and wraps to the first one, e.g. with ShortcutPageMax 3 the index goes 0,
		// 1, 2, 0.
		if(shortCutIndex >= ShortcutPageMax)
		{
			shortCutIndex = 0;
		}
		// Redraws from the cached equipment and inventory packets, because no new packet is passed
		// in.
		ShortCutButtonUpdate(m_EqListPacket,m_ItemList);
	}

	//! ショートカットの項目の変更の切り替え
	//	@param index 変更後のインデックス
	//	@return 無し
	public void ShortCutChange(int index)
	{
		shortCutIndex = index;
		// An out-of-range index is not clamped to the nearest page; it falls back to page 0.
		if(shortCutIndex >= ShortcutPageMax || shortCutIndex < 0)
		{
			shortCutIndex = 0;
		}
		ShortCutButtonUpdate(m_EqListPacket,m_ItemList);
		// Updates the page label, which the argument-less overload does not do.
		UIManager.playerControlPad.shortcutChangeButton.ShortCutIndexLabelChange();
	}

	//! ショートカットボタンの更新を行う専用関数(外部から)
	//	@param 無し
	//	@return 無し
	public void ShortCutButtonUpdate()
	{
		// Redraws without equipment or inventory packets by passing null for both.
		StartCoroutine(ShortCutButtonUpdateTask(null, null));
	}

	//! ショートカットボタンの更新を行う専用関数
	//	@param EqListPacket 装備のリスト
	//	@param itemList 持ち物情報
	//	@return 無し
	public void ShortCutButtonUpdate(EquipListResponsePacket EqListPacket,InventoryListResponsePacket.Bag[] ItemList)
	{
		StartCoroutine(ShortCutButtonUpdateTask(EqListPacket,ItemList));
	}

	//! ショートカットボタンの更新を行う専用関数
	//	@param EqListPacket 装備のリスト
	//	@param itemList 持ち物情報
	//	@return 無し
	private IEnumerator ShortCutButtonUpdateTask(EquipListResponsePacket EqListPacket,InventoryListResponsePacket.Bag[] ItemList)
	{
		int start;
		int end;
		// ShortCutGetIndex multiplies by shortCutButtons.Length, while other methods offset by
		// POKET_ITEM_COUNT * shortCutIndex. Slot-to-button mapping agrees only while the two
		// counts are equal.
		start = ShortCutGetIndex();
		end = start + POKET_ITEM_COUNT;

		//表示されているショートカットボタンの受け皿を最初にクリアしておく
		for(int slotIndex = start;slotIndex < end;slotIndex++)
		{
			// Subtracting start turns absolute slot numbers back into button positions 0 onward.
			shortCutButtons[slotIndex - start].DataReset();
		}
		yield return ShortCutChange(EqListPacket,ItemList);
	}

	//! ショートカットボタンの初期化
	//	@param なし
	//	@return なし
	public void ResetShortcutButton()
	{
		for(int buttonIndex = 0;buttonIndex < shortCutButtons.Length;buttonIndex++)
		{
			// Uses ButtonReset on every button, unlike the page redraw, which calls DataReset only
			// on one page's worth of buttons.
			shortCutButtons[buttonIndex].ButtonReset();
		}
	}

	//! ショートカットインデックスを取得
	//	@param なし
	//	@return ショートカットインデックス
	private int ShortCutGetIndex()
	{
		return shortCutIndex * shortCutButtons.Length;
	}

	//! アイテムのクールタイムを全ショートカットに設定する
	//	@param sTime 開始時刻
	//	@param isPvRule 使用したルールがアークIの場合のみon
	//	@param isEquip 装備か？
	//	@param equipItem 装備ショートカット
	//	@return 無し
	private void ItemAllSetCoolTime(float sTime, bool isPvRule, bool isEquip, ItemElement equipItem)
	{
		int start;
		int end;
		ItemShortcutData iData = default(ItemShortcutData);
		ItemElement itemData;
		float etime;
		int listIndex;
		bool isSave;
		start = ShortCutGetIndex();
		end = start + POKET_ITEM_COUNT;

		// Walks SHORTCUT_MAX_COUNT slots directly, so shortcutData must hold at least that many
		// entries.
		for(int slotIndex = 0;slotIndex < SHORTCUT_MAX_COUNT;slotIndex++)
		{
			//ショートカットにアイテムが設定されていない場合
			if(!(myCharaShortcut.shortcutData[slotIndex] is ItemShortcutData))
			{
				continue;       //何もせず次の処理へ
			}

			iData = (ItemShortcutData)myCharaShortcut.shortcutData[slotIndex];
			if(iData.itemInfo == null)
			{
				continue;
			}

			// クールタイム中の場合
			if(iData.coolEndTime > sTime)
			{
				continue;
			}

			itemData = GlobalResources.GLOBAL_RESOURCES.itemData.RowData("item_no",iData.itemInfo.m_itemNo);
			etime = 0;

			// 「アークⅠ」で使用した場合
			if (isPvRule == true)
			{
				// The duration is chosen in priority order: the PV rule scales the item's
				// cooltime, and an active TowerAttackController gives a flat siege time. Otherwise
				// an item with no cooltime gets the flat m_ItemUsedCoolTime, and any other item
				// uses its own cooltime. For example, cooltime 0 outside PV and siege gives
				// m_ItemUsedCoolTime.
				etime = itemData.cooltime * m_PvItemUsedCoolTime;
			}
			// 防衛戦の場合
			else if(TowerAttackController.m_inst != null)
			{
				etime = m_SiegeItemUsedCoolTime;
			}
			// クールタイムがない場合
			else if(itemData.cooltime <= 0.0f)
			{
				etime = m_ItemUsedCoolTime;
			}
			else
			{
				etime = itemData.cooltime;
			}

			isSave = false;
			// 装備を使用した場合、同じグループのアイテムには装備のクールタイムを反映
			if(isEquip)
			{
				// Overrides the duration with the equipment cooldown when both items are COMMON,
				// or when both are RENEW and share one of PV, TOWER, ARK1, AA or TEST. equipItem
				// must be non-null whenever isEquip is true.
				if((equipItem.IsGroupItem(ItemGroup.COMMON) && itemData.IsGroupItem(ItemGroup.COMMON)) ||
				   (equipItem.IsGroupItem(ItemGroup.RENEW) && equipItem.IsGroupItem(ItemGroup.PV) && itemData.IsGroupItem(ItemGroup.RENEW) && itemData.IsGroupItem(ItemGroup.PV)) ||
				   (equipItem.IsGroupItem(ItemGroup.RENEW) && equipItem.IsGroupItem(ItemGroup.TOWER) && itemData.IsGroupItem(ItemGroup.RENEW) && itemData.IsGroupItem(ItemGroup.TOWER)) ||
				   (equipItem.IsGroupItem(ItemGroup.RENEW) && equipItem.IsGroupItem(ItemGroup.ARK1) && itemData.IsGroupItem(ItemGroup.RENEW) && itemData.IsGroupItem(ItemGroup.ARK1)) ||
				   (equipItem.IsGroupItem(ItemGroup.RENEW) && equipItem.IsGroupItem(ItemGroup.AA) && itemData.IsGroupItem(ItemGroup.RENEW) && itemData.IsGroupItem(ItemGroup.AA)) ||
				   (equipItem.IsGroupItem(ItemGroup.RENEW) && equipItem.IsGroupItem(ItemGroup.TEST) && itemData.IsGroupItem(ItemGroup.RENEW) && itemData.IsGroupItem(ItemGroup.TEST)))
				{
					etime = m_ShortCutEquipCoolTime;
					// Only these equipment-linked cooldowns are persisted through ShortcutSave
					// below. Ordinary cooldowns are stored in shortcutData only.
					isSave = true;
				}
			}
			
			iData.coolStartTime = sTime;
			iData.coolEndTime = sTime + etime;

			//クールタイムのみ変更
			myCharaShortcut.ShortcutSet(slotIndex,iData);

			//使った場所がショートカットのアイテムポケット欄の場合はクールタイムを反映
			if(slotIndex >= start && slotIndex < end)
			{
				// Maps the slot to its button on the current page, as in ApplyItemButtonCoolTime.
				listIndex = slotIndex - POKET_ITEM_COUNT * shortCutIndex;
				if(shortCutButtons[listIndex].ShortCutKind == ShortcutKind.Item)
				{
					shortCutButtons[listIndex].SetCoolTime(sTime,iData.coolEndTime);
				}
			}

			if(isSave)
			{
				ShortcutSave(iData,iData.kind,slotIndex,iData.itemUniqueID.ToString(),iData.coolStartTime,iData.coolEndTime);
			}
		}
	}

	//スキルのクールタイムのみ設定する 
	//@param sInst スキルのインスタンス
	//@param inSkillNo スキルNo
	//@param sTime クールタイムの開始時間
	//@param eTime クールタイムの終了時間
	//@return 無し
	public void SkillCoolTimeSet(SkillInstance sInst,int inSkillNo, float sTime, float eTime)
	{
		//ショートカットを使用していない場合
		if(inSkillNo <= 0)
		{
			// A skill number of 0 or below means no skill shortcut, so no slot is searched.
			return;	//何もせず処理終了
		}

		int start;
		int end;
		start = ShortCutGetIndex();
		end = start + POKET_ITEM_COUNT;

		//搭乗中の場合
		if(m_mode == ShortcutMode.Boarding)
		{
			// Boarding mode hands the whole update to BoardingSkillCoolTimeSet with the page start
			// and does not touch the normal slots.
			BoardingSkillCoolTimeSet(start,sInst,inSkillNo,sTime,eTime);
			return;
		}

		//スキルスロット数分ループして処理検索開始
		int button;
		SkillShortcutData skillShortcutInfo=default(SkillShortcutData);
		for(int loop=0;loop<SHORTCUT_MAX_COUNT;loop++)
		{
			//スキルの場合
			if(myCharaShortcut.shortcutData[loop] is SkillShortcutData)
			{
				skillShortcutInfo=(SkillShortcutData)myCharaShortcut.shortcutData[loop];
				if(skillShortcutInfo.skillInfo==null)
				{
					continue;
				}
				//スキルが一致していない場合
				if(skillShortcutInfo.skillInfo.skillNo != inSkillNo)
				{
					continue;
				}

				// Every slot holding this skill number gets the instance, so duplicate shortcuts
				// of one skill all share it.
				skillShortcutInfo.skill=sInst;
				myCharaShortcut.ShortcutSet(loop,skillShortcutInfo);

				//ショートカットボタンの場合処理実行
				if(loop >= start && loop < end)
				{
					button = loop - POKET_ITEM_COUNT*shortCutIndex;

					//スキルスロットのボタンのコマンドアイテムNo
					if(shortCutButtons[button].ShortCutKind == ShortcutKind.Skill)
					{
						// The button's cooldown is taken from the skill instance's own start and
						// end times.
						shortCutButtons[button].ShortCutSet(skillShortcutInfo.skill,skillShortcutInfo.skillInfo.textureName,skillShortcutInfo.skill.CoolStartTime,skillShortcutInfo.skill.CoolEndTime);
					}
				}
			}
		}
	}

	//!すべてのボタンのキャンセルを行う
	//	@param 無し
	//	@return 無し
	public void AllButtonCancel()
	{
		for(int buttonIndex = 0;buttonIndex < shortCutButtons.Length;buttonIndex++)
		{
			// Cancels every button, including those on other pages.
			shortCutButtons[buttonIndex].ButtonCancel();
		}
	}

	//!すべてのボタンの使用中のフラグを設定する
	//	@param in_useFlag 使用中のフラグ
	//	@return 無し
	public void AllItemUseFlag(bool in_useFlag)
	{
		for(int buttonIndex = 0;buttonIndex < shortCutButtons.Length;buttonIndex++)
		{
			// Sets the same use flag on every button at once.
			shortCutButtons[buttonIndex].UsedFlag = in_useFlag;
		}
	}
}
