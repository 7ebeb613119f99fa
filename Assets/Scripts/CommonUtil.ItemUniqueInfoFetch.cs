/*
 * Gathers per-item weapon and armour details for a list of inventory bags and hands them to the
 * caller once every request has answered. Each bag whose master data is flagged weapon or armour
 * starts a fetch coroutine on the given MonoBehaviour, and its callback adds the result to a
 * dictionary keyed by uid. The gathering method then polls every frame until the dictionaries
 * together hold the expected count or the user cancels. After a timeout, a yes/no prompt lets the
 * user extend the wait or give up. Afterwards either cancel or dst runs, never both.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 汎用機能
/// </summary>
public partial class CommonUtil : CommonApiBase {

	/// <summary> 武器・防具情報が指定数揃うまで待つ </summary>
	public static IEnumerator WaitItemUniqueInfo(CompactDictionary<long, ItemInfoWeaponResponsePacket> wepDic, CompactDictionary<long, ItemInfoClothingResponsePacket> clothDic, int cnt) {
		// There is no timeout here: it yields until the combined count reaches cnt, and finishes
		// at once if cnt is already met.
		while (wepDic.Count + clothDic.Count < cnt) {
			yield return null;
		}
	}

	/// <summary> リストのインベントリから情報収集を行う
	/// 汎用である事を保つ為に成功失敗の判定は処理側に渡す </summary>
	public static IEnumerator GetItemUniqueInfo(List<InventoryListResponsePacket.Bag> itemList, MonoBehaviour coroutineObj, Action cancel, Action<CompactDictionary<long, ItemInfoWeaponResponsePacket>, CompactDictionary<long, ItemInfoClothingResponsePacket>> dst) {
		var wepDic = new CompactDictionary<long, ItemInfoWeaponResponsePacket>();
		var clothDic = new CompactDictionary<long, ItemInfoClothingResponsePacket>();

		var total_count = 0;
		foreach (var bag in itemList) {
			// An item flagged as both weapon and armour starts two fetches and adds two to
			// total_count.
			var wep_data = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);

			// 武器情報取得
			if (wep_data.isWeapon) {
				++total_count;
				coroutineObj.StartCoroutine(GetWeaponUniqueInfo(bag, (unique_obj) => {
					// 同じ情報があるか調べて、あったら無視する
					ItemInfoWeaponResponsePacket wepData;
					// Only the first response for a uid is stored, so a repeated uid leaves the
					// dictionary count unchanged.
					if (!wepDic.TryGetValue(unique_obj.uid, out wepData)) {
						wepDic.Add(unique_obj.uid, unique_obj.wepPacket);
					}
				}));
			}

			// 鎧情報取得
			if (wep_data.isArmor) {
				++total_count;
				coroutineObj.StartCoroutine(GetClothUniqueInfo(bag, (unique_obj) => {
					// 同じ情報があるか調べて、あったら無視する
					ItemInfoClothingResponsePacket clothData;
					if (!clothDic.TryGetValue(unique_obj.uid, out clothData)) {
						clothDic.Add(unique_obj.uid, unique_obj.clothPacket);
					}
				}));
			}

		}

		var waitTimer = 15f;
		var addTime = 15f;
		// For example, starting at Time.time 10 gives a first deadline of 25.
		var limit_time = UnityEngine.Time.time + waitTimer;
		var isCancel = false;
		OkWindowExec okw = null;
		YesNoExec ynw = null;

		while (
			wepDic.Count + clothDic.Count < total_count
			&& !isCancel
		) {
			// Since ynw is not cleared inside the loop, the yes/no prompt is created at most once
			// per call.
			if (limit_time < UnityEngine.Time.time && ynw == null) {
				ynw = YesNoExec.Create(res => {
					if (!res) {
						isCancel = true;
					} else {
						// Extending makes waitTimer 30, so answering yes at time 27 sets the
						// deadline to 57. Pressing the OK window's single button, relabelled as
						// cancel, stops the wait.
						waitTimer += addTime;
						limit_time = waitTimer + UnityEngine.Time.time;
						okw = OkWindowExec.Create((okRes) => {
							isCancel = true;
						}, StringTable.GetStringTable(StringTable.TableData.TEXT_WAIT_EXTEND), StringTable.GetStringTable(StringTable.TableData.BUTTON_LABEL_EXTEND));
						okw.SetButtonLabelText(StringTable.GetStringTable(StringTable.TableData.BUTTON_LABEL_CANCEL));
						TransformExtend.SetLocalPosZ(okw.transform, -599f);
					}
				}, StringTable.GetStringTable(StringTable.TableData.TEXT_RETRY), StringTable.GetStringTable(StringTable.TableData.TEXT_RETRY_CANCEL));
				TransformExtend.SetLocalPosZ(ynw.transform, -599f);
				// The connecting dialog is moved to local Y 225 and is not moved back in this
				// method.
				if (ConnectingDialogBase.Inst != null)
					TransformExtend.SetLocalPosY(ConnectingDialogBase.Inst.transform, 225f);
			}

			// Yielding lets the fetch coroutines run their callbacks, which fill the dictionaries
			// between frames.
			yield return null;
		}

		// Here the prompts are destroyed before cancel or dst runs.
		DestroyWaitPrompts(ynw, okw);
		if (isCancel) {
			cancel();
		} else {
			dst(wepDic, clothDic);
		}
		ynw = null;
		okw = null;
		yield break;
	}

	/// <summary> リストのインベントリから情報収集を行う（取得情報をそのまま返す）
	/// 汎用である事を保つ為に成功失敗の判定は処理側に渡す </summary>
	public static IEnumerator GetItemUniqueInfos(List<InventoryListResponsePacket.Bag> itemList, MonoBehaviour coroutineObj, Action cancel, Action<CompactDictionary<long, CommonUtilBase.WeaponUniqueInfos>, CompactDictionary<long, CommonUtilBase.ClothUniqueInfos>> dst) {
		// Unlike GetItemUniqueInfo, this keeps the whole info objects rather than only their
		// packets.
		var wepDic = new CompactDictionary<long, CommonUtilBase.WeaponUniqueInfos>();
		var clothDic = new CompactDictionary<long, CommonUtilBase.ClothUniqueInfos>();

		var total_count = 0;
		foreach (var bag in itemList) {
			var wep_data = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);

			// 武器情報取得
			if (wep_data.isWeapon) {
				++total_count;
				coroutineObj.StartCoroutine(GetWeaponUniqueInfo(bag, (unique_obj) => {
					// 同じ情報があるか調べて、あったら無視する
					CommonUtilBase.WeaponUniqueInfos wepData;
					if (!wepDic.TryGetValue(unique_obj.uid, out wepData)) {
						wepDic.Add(unique_obj.uid, unique_obj);
					}
				}));
			}

			// 鎧情報取得
			if (wep_data.isArmor) {
				++total_count;
				coroutineObj.StartCoroutine(GetClothUniqueInfo(bag, (unique_obj) => {
					// 同じ情報があるか調べて、あったら無視する
					CommonUtilBase.ClothUniqueInfos clothData;
					if (!clothDic.TryGetValue(unique_obj.uid, out clothData)) {
						clothDic.Add(unique_obj.uid, unique_obj);
					}
				}));
			}

		}

		var waitTimer = 15f;
		var addTime = 15f;
		var limit_time = UnityEngine.Time.time + waitTimer;
		var isCancel = false;
		OkWindowExec okw = null;
		YesNoExec ynw = null;

		while (
			wepDic.Count + clothDic.Count < total_count
			&& !isCancel
		) {
			if (limit_time < UnityEngine.Time.time && ynw == null) {
				ynw = YesNoExec.Create(res => {
					if (!res) {
						isCancel = true;
					} else {
						waitTimer += addTime;
						limit_time = waitTimer + UnityEngine.Time.time;
						okw = OkWindowExec.Create((okRes) => {
							isCancel = true;
						}, StringTable.GetStringTable(StringTable.TableData.TEXT_WAIT_EXTEND), StringTable.GetStringTable(StringTable.TableData.BUTTON_LABEL_EXTEND));
						TransformExtend.SetLocalPosZ(okw.transform, -599f);
						okw.SetButtonLabelText(StringTable.GetStringTable(StringTable.TableData.BUTTON_LABEL_CANCEL));
					}
				}, StringTable.GetStringTable(StringTable.TableData.TEXT_RETRY), StringTable.GetStringTable(StringTable.TableData.TEXT_RETRY_CANCEL));
				TransformExtend.SetLocalPosZ(ynw.transform, -599f);
				if (ConnectingDialogBase.Inst != null)
					TransformExtend.SetLocalPosY(ConnectingDialogBase.Inst.transform, 225f);
			}

			yield return null;
		}

		if (isCancel) {
			cancel();
		} else {
			dst(wepDic, clothDic);
		}
		// Here, unlike GetItemUniqueInfo, the prompts are destroyed after cancel or dst has run.
		DestroyWaitPrompts(ynw, okw);
		ynw = null;
		okw = null;
		yield break;
	}

	/// <summary>
	/// Either prompt may never have been created, hence the null checks. Unity's Destroy removes
	/// the objects at the end of the frame.
	/// </summary>
	private static void DestroyWaitPrompts(YesNoExec ynw, OkWindowExec okw) {
		if (ynw != null)
			UnityEngine.Object.Destroy(ynw.gameObject);
		if (okw != null)
			UnityEngine.Object.Destroy(okw.gameObject);
	}
}
