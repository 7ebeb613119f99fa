/*
 * Coroutines for shortcut actions that talk to the server: loading bag items and the equipment
 * list into fields, using a recovery item from a shortcut button, and running a crafting skill.
 * Item use sends one request. On OK it lowers the count, refreshes each visible button bound to
 * the same item number and restarts cool times, and it always ends with AllItemUseFlag(false).
 * Crafting starts a material-check coroutine whose callback fills locals and clears
 * m_IsCreateProcessing, while the caller polls every frame until that flag drops or login is lost.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//======================================================================
//		クラス名			ShortCutManager
//		ショートカットの管理
//======================================================================
public partial class ShortCutManager : MonoBehaviour
{
	//	保有アイテム取得パケット
	private IEnumerator ShortCutGetItemPacket()
	{
		yield return CommonApi.GetInventoryItemListStart(
			(list) => {
				m_ItemList = list.inBag;
			});
	}

	//	装備品一覧取得パケット
	private IEnumerator EquipmentListPacket()
	{
		// Stays false while the request is pending and becomes true only after the list and
		// interval are reset, so readers can tell the list is fresh.
		m_EqListUpdate = false;
		yield return CommonUtil.GetEquipList(
			(list) => {
				m_EqListPacket = list;
			});
		m_EqListUpdateInterval = EQLIST_UPDATE_INTERVAL;
		m_EqListUpdate = true;
	}

	//	ショートカットで回復アイテムを使用するとき
	public IEnumerator ShortCutItemUse(ShortCutTouchButtonController in_shortcutButton)
	{
		//	ショートカットアイテムを取得
		var itemInfo = in_shortcutButton.ItemInfo;

		//	アイテム使用パケット
		InventoryUseResponsePacket useResponse = null;
		// The response is captured into the local so it can be read after the yield.
		yield return NetManager.inst.ExchangePacket<InventoryUseResponsePacket>(
			(response) =>
			{
				useResponse = response;
			},
			new InventoryUseRequestPacket(itemInfo.m_itemUniqueID));

		//	アイテムを使用
		if(useResponse.inResult == InventoryUseResponsePacket.Result.OK)
		{
			Chat.AddMessage("", StringTable.GetStringTable(StringTable.TableData.ProcessOK_ItemUse), ChatType.SYSTEM);

			//	所持数を減らす
			itemInfo.m_itemNum--;

			//	登録されているアイテムを全て確認し、同じものがあったらタッチボタンにセット
			List<int> itemIndexs = myCharaShortcut.GetItemIndexs(itemInfo.m_itemNo);
			// Slots index to index + POKET_ITEM_COUNT - 1 are shown on buttons idx - index. For
			// example, with index 8 and a count of 4, slots 8 to 11 map to buttons 0 to 3, and
			// slot 12 is skipped.
			if(itemIndexs.Count > 0)
			{
				//	表示中のショートカットの先頭番号
				int index = ShortCutGetIndex();

				//ショートカットスロット変更
				foreach(int idx in itemIndexs)
				{
					if(idx >= index && idx < index + POKET_ITEM_COUNT)
					{
						//アイテム情報取得
						ItemShortcutData itemShortcutData = null;
						// A matching slot may not hold item shortcut data, in which case its
						// button is cleared instead of updated.
						if(myCharaShortcut.shortcutData[idx] as ItemShortcutData != null)
						{
							itemShortcutData = (ItemShortcutData)myCharaShortcut.shortcutData[idx];
							itemShortcutData.itemInfo = itemInfo;
							myCharaShortcut.ShortcutSet(idx, itemShortcutData);
							shortCutButtons[idx - index].ShortCutSet
							(
								itemInfo,
								itemShortcutData.coolStartTime,
								itemShortcutData.coolEndTime
							);
						}
						else
						{
							//以前の情報を消去
							shortCutButtons[idx - index].ButtonReset();
						}
					}
				}
			}

			//	クエストインフォパネルのクエスト強調色を再設定
			QuestInfoPanelManager.Instance.SetTargetItemInfo(itemInfo.m_itemNo, -1);
			QuestInfoPanelManager.Instance.UpdateLabelText();

			// Restarts every item cool time from the current frame time.
			ItemAllSetCoolTime(Time.time, isPvRule, false, null);

		}
		else
		{
			switch(useResponse.inResult)
			{
				case InventoryUseResponsePacket.Result.ERROR_NO_EFFECT:		//使っても効果がない
					Chat.AddMessage("", StringTable.GetStringTable(StringTable.TableData.ProcessNG_AlreadyMax), ChatType.SYSTEM);
					break;
				case InventoryUseResponsePacket.Result.ERROR_PARAM:			//そのアイテムは使えない
					Chat.AddMessage("", StringTable.GetStringTable(StringTable.TableData.ProcessNG_CannotUse), ChatType.SYSTEM);
					break;
				default:
					break;

			}

		}

		// Runs for success and error results alike, so item use is re-enabled either way.
		AllItemUseFlag(false);

	}

	//	スキルを発動させたときの挙動（処理）
	public IEnumerator CreateSkillUse(ShortCutTouchButtonController in_shortcutButton)
	{
		// Set before the check starts so the wait loop below does not exit at once. Only the
		// callback clears it.
		m_IsCreateProcessing = true;

		CreateSkillResult		result			= CreateSkillResult.Failed;
		int						create_count	= 0;
		int						recipe_no		= 0;
		long[]					material_uid	= null;

		StartCoroutine(CreateMaterialCheck(new System.Action<CreateSkillResult, int, int, long[]>((res, count, r_no, uids)=>{
			result			= res;
			create_count	= count;
			recipe_no		= r_no;
			material_uid	= uids;

			m_IsCreateProcessing = false;

			// Every non-OK result marks the button cancelled and unavailable. The listed cases
			// also show a message window.
			switch(res)
			{
				case CreateSkillResult.OK:
					in_shortcutButton.ChargeEffectReset();
					break;
				case CreateSkillResult.Inventory_Over:
					GainItemWindow.ShowGainItemWindow(StringTable.GetStringTable(StringTable.TableData.FunctionNG_PouchOver), true);
					in_shortcutButton.CancelFlag		= true;
					in_shortcutButton.IsUnavailable		= true;
					break;
				case CreateSkillResult.Stack_Over:
					GainItemWindow.ShowGainItemWindow(StringTable.GetStringTable(StringTable.TableData.CheckNG_StackOver), true);
					in_shortcutButton.CancelFlag		= true;
					in_shortcutButton.IsUnavailable		= true;
					break;
				case CreateSkillResult.Material_Lock:
					GainItemWindow.ShowGainItemWindow(StringTable.GetStringTable(StringTable.TableData.ProcessNG_LockMaterial), true);
					in_shortcutButton.CancelFlag		= true;
					in_shortcutButton.IsUnavailable		= true;
					break;
				case CreateSkillResult.Not_Possess:
					GainItemWindow.ShowGainItemWindow(StringTable.GetStringTable(StringTable.TableData.ProcessNG_Not_Possess), true);
					in_shortcutButton.CancelFlag		= true;
					in_shortcutButton.IsUnavailable		= true;
					break;
				default:
					in_shortcutButton.CancelFlag		= true;
					in_shortcutButton.IsUnavailable		= true;
					break;
			}

			return;

		}), in_shortcutButton.SkillInst.normalSkill));

		//	タッチボタン制御
		TouchButtonManager.ButtonType buttonType = in_shortcutButton.ButtonType;

		//	生産処理が終わるまで待機
		while(m_IsCreateProcessing && NetManager.inst.isLogin)
		{
			// Each frame while waiting, the button is kept unavailable and its type is re-asserted
			// as the current one.
			in_shortcutButton.IsUnavailable		= true;
			TouchButtonManager.SetNow(buttonType);
			yield return null;
		}

		// If login dropped before the callback ran, result is still Failed and the button is left
		// as it was.
		if(result == CreateSkillResult.OK)
		{
			in_shortcutButton.CancelFlag		= false;
			in_shortcutButton.IsUnavailable		= false;
			TouchButtonManager.SetNow(buttonType);

			//	残りの個数分の生産を依頼
			if(create_count > 1 && material_uid != null)
			{
				// Sends create_count - 1 further requests with the same recipe and materials,
				// ignoring their results. For example, a count of 3 sends 2 requests.
				for(int i = 0; i < create_count - 1; i++)
				{
					CommonApi.CreationStart((createRes) => {}, false, recipe_no, material_uid);
				}
			}
		}
	}
}
