/*
 * Handles runtime shortcut behaviour: picking which registered item button gets used, pushing
 * equipment-list info and forced skill-stop times into both stored shortcut data and on-screen
 * buttons, sealing and boosting skill buttons, swapping skills in saved slots, and switching
 * between normal and boarding modes. Item use runs on ItemUseArray. ItemUseArrayAdd packs button
 * numbers at the front with zero as the end marker. ItemUseCheck picks one entry, starts ItemUse
 * and clears the array. Stored data is walked over all SHORTCUT_MAX_COUNT slots, while buttons
 * cover only the page currently shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public partial class ShortCutManager : MonoBehaviour {

	#region ショートカット周りの処理

	/// <summary>
	/// 同じボタンが押されているか確認する処理
	/// </summary>
	public bool SameButtonPressCheck(ShortCutTouchButtonController in_button)
	{
		// Only skill buttons can clash; item and other kinds always return false.
		if (in_button.ShortCutKind != ShortcutKind.Skill) return false;

		if (in_button.SkillInst != null)
		{
			for (int i = 0; i < shortCutButtons.Length; i++)
			{
				if (shortCutButtons[i].ShortCutKind == ShortcutKind.Skill)
				{
					// Priority tells the buttons apart, so the button being checked is never
					// compared with itself.
					if (in_button.Priority != shortCutButtons[i].Priority)
					{
						if (shortCutButtons[i].IsPress)
						{
							// True when a different, already pressed skill button holds the same
							// skill number, for example two buttons both set to skill 12.
							if (in_button.SkillInst.normalSkill.skill_no == shortCutButtons[i].SkillInst.normalSkill.skill_no)
							{
								return true;
							}
						}
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// アイテム使用処理
	/// </summary>
	private void ItemUseCheck()
	{
		// Expects at least one registered entry; entries are 1-based button numbers, so number 3
		// reads shortCutButtons[2].
		ShortCutTouchButtonController wShortCutTouchBtnCtrl = shortCutButtons[ItemUseArray[0] - 1];
		for (int i = 0; i < ItemUseArray.Length; i++)
		{
			// Zero marks the end of the registered entries, because ItemUseArrayAdd fills from the
			// front.
			if (ItemUseArray[i] <= 0) break;


			// The smallest registered number wins over the current pick's Priority: for entries 3
			// then 1, button 3 is taken first and then replaced by button 1.
			if (wShortCutTouchBtnCtrl.Priority > ItemUseArray[i])
			{
				wShortCutTouchBtnCtrl = shortCutButtons[ItemUseArray[i] - 1];
			}

		}

		// 実際に勝ったのは、そのスキル 
		if (wShortCutTouchBtnCtrl != null && null != wShortCutTouchBtnCtrl.ItemInfo)
		{
			ItemUse(wShortCutTouchBtnCtrl);
		}

		// Clears every registered press, so the next check starts from an empty array.
		ItemUseArrayReset();
	}

	/// <summary>
	/// アイテム使用配列への登録
	/// </summary>
	/// <param name="in_priority">ボタンのショートカット番号</param>
	public void ItemUseArrayAdd(byte in_priority)
	{
		// Once the last slot is filled, further presses are dropped; the same number can still be
		// registered twice before that.
		if (ItemUseArray[ItemUseArray.Length - 1] != 0) return;

		for (int i = 0;i <ItemUseArray.Length;i++)
		{
			if (ItemUseArray[i] == 0)
			{
				ItemUseArray[i] = in_priority;
				return;
			}
		}

		return;
	}

	/// <summary>
	/// アイテム使用配列の初期化
	/// </summary>
	private void ItemUseArrayReset()
	{
		// Stops at the first zero, since the entries are packed at the front and nothing after it
		// can be set.
		for (int i = 0; i < ItemUseArray.Length; i++)
		{
			if (ItemUseArray[i] != 0)
			{
				ItemUseArray[i] = 0;
				continue;
			}

			return;
		}
	}

	/// <summary>
	/// アイテムの効果場所
	/// </summary>
	/// <returns>The use.</returns>
	/// <param name="in_shortcutButton">In shortcut button.</param>
	public Coroutine ItemUse(ShortCutTouchButtonController in_shortcutButton)
	{
		return StartCoroutine(itemUse(in_shortcutButton));
	}
	private IEnumerator itemUse(ShortCutTouchButtonController in_shortcutButton)
	{
		// The item number is wrapped in SkillShortcutData only to get the ShortcutValue that is
		// passed to ApplyItem.
		SkillShortcutData wIn_Skill_data = new SkillShortcutData(in_shortcutButton.ItemInfo.m_itemNo);
		
		// In inactive areas, plays the failure sound, shows a message and ends without applying
		// the item.
		if ( ShortCutTouchButtonController.IsInactive == true )
		{
			SoundManager.Play2D("UiSe_UseItemFail");

			GuiManager.OpenMessageWindow("このエリアでは効果を発揮しない", GuiManager.DISPLAY_SINGLE_TIME, true);
			yield break;
		}

		// Applying the item waits until any running fade has finished.
		while (FadeEvent_SC.IsProcessing)
		{
			yield return new WaitForEndOfFrame();
		}

		// アイテム消費しないように変更
		StartCoroutine(SkillManager.Instance.ApplyItem(in_shortcutButton.ItemInfo.m_itemNo,
														(byte)wIn_Skill_data.ShortcutValue));
	}
	#endregion




	#region 装備リスト取得処理関係


	/// <summary>
	/// ショートカットに入っている武器スキル主体発動の装備リストを取得する[装備由来]
	/// </summary>
	void SetUsedWeaponCheckEqlistInfo(EquipListResponsePacket EqListPacket, InventoryListResponsePacket.Bag[] bags, float eqPacketUseTime)
	{
		// Covers every stored slot across all pages first, then the visible buttons, so stored
		// data and displayed buttons carry the same equipment info.
		for (int j = 0; j < SHORTCUT_MAX_COUNT; j++)
		{
			SkillShortcutData wSkillShorCut = myCharaShortcut.shortcutData[j] as SkillShortcutData;
			if (wSkillShorCut != null)
			{
				wSkillShorCut.UsedWeaponCheckEqlistInfo(EqListPacket, bags, eqPacketUseTime);
			}
		}

		if (shortCutButtons != null)
		{
			for (int i = 0; i < shortCutButtons.Length; i++)
			{
				shortCutButtons[i].SetUsedWeaponCheckEqlistInfo(EqListPacket, bags, eqPacketUseTime);
			}
		}
	}


	/// <summary>
	/// ショートカットに入っている武器スキル主体発動の装備リストを取得する[装備由来]初期化
	/// </summary>
	void ResetUsedWeaponCheckEqlistInfo()
	{
		for (int j = 0; j < SHORTCUT_MAX_COUNT; j++)
		{
			SkillShortcutData wSkillShorCut = myCharaShortcut.shortcutData[j] as SkillShortcutData;
			if (wSkillShorCut != null)
			{
				wSkillShorCut.ResetUsedWeaponCheckEqlistInfo();
			}
		}

		if (shortCutButtons != null)
		{
			for (int i = 0; i < shortCutButtons.Length; i++)
			{
				shortCutButtons[i].ResetUsedWeaponCheckEqlistInfo();
			}
		}
	}


	/// <summary>
	/// 発動停止時間を設定する
	/// </summary>
	/// <param name="forceNotUseSkillTime">ショートカットスキルを発動停止をする時間</param>
	public void SetForceNotUseSkill(float forceNotUseSkillTime)
	{
		for (int j = 0; j < SHORTCUT_MAX_COUNT; j++)
		{
			SkillShortcutData wSkillShorCut = myCharaShortcut.shortcutData[j] as SkillShortcutData;
			if (wSkillShorCut != null)
			{
				wSkillShorCut.ForceNotUseSkill(forceNotUseSkillTime);
			}
		}

		if (shortCutButtons != null)
		{
			int pageStart = ShortCutGetIndex();
			for (int i = 0; i < shortCutButtons.Length; i++)
			{
				// Each button maps to shortcutData at the current page start plus its index, so only
				// buttons whose slot holds skill data receive the stop time.
				if (myCharaShortcut.shortcutData[pageStart + i] is SkillShortcutData)
				{
					shortCutButtons[i].SetForceNotUseSkill(forceNotUseSkillTime);
				}
			}
		}
	}


	/// <summary>
	/// 発動停止時間を初期化する
	/// </summary>
	void ResetForceNotUseSkill()
	{
		for (int j = 0; j < SHORTCUT_MAX_COUNT; j++)
		{
			SkillShortcutData wSkillShorCut = myCharaShortcut.shortcutData[j] as SkillShortcutData;
			if (wSkillShorCut != null)
			{
				wSkillShorCut.ResetForceNotUseSkill();
			}
		}

		if (shortCutButtons != null)
		{
			for (int i = 0; i < shortCutButtons.Length; i++)
			{
				shortCutButtons[i].ResetForceNotUseSkill();
			}
		}
	}

	#endregion //装備リスト取得処理関係



	#region インベントリ取得処理関係

	/// <summary>
	/// 所持している武器防具の情報を取得する[素材アイテム由来]
	/// </summary>
	/// <returns>The UsedCheckItemlistInfo.</returns>
	IEnumerator GetEquipList()
	{

		yield break;
	}
	
	
	
	/// <summary>
	/// 所持アイテムリストを取得する
	/// </summary>
	IEnumerator GetInventoryItemList()
	{
		yield break;
	}

	#endregion //インベントリ取得処理関係



	#region 素材チェック関係

	/// <summary>
	/// スキル発動完了時コールバック
	/// </summary>
	public bool SetCreateExecReservation(byte value)
	{
		// A reservation is stored only when no creation is running and none is already pending;
		// the return value says whether it was stored.
		if (!m_IsCreateProcessing)
		{
			if (m_CreateExecReservation > 0)
			{
				return false;
			}
			m_CreateExecReservation = value;
			return true;
		}
		return false;
	}
	/// <summary>
	/// 素材チェックタスク(コルーチンのスタート)
	/// </summary>
	public Coroutine CreateMaterialCheckTask(ShortCutTouchButtonController in_shortcutButton)
	{
		return StartCoroutine(createMaterialCheckTask(in_shortcutButton));
	}
	/// <summary>
	/// 素材チェックタスク
	/// </summary>
	private IEnumerator createMaterialCheckTask(ShortCutTouchButtonController in_shortcutButton)
	{

		yield break;
	}

	/// <summary>
	/// 素材チェック効果場所
	/// </summary>
	/// <param name="res">成功結果取得</param>
	/// <param name="ele">スキル情報</param>
	/// <returns></returns>
	public IEnumerator CreateMaterialCheck(Action<CreateSkillResult, int, int, long[]> res, SkillElement ele)
	{
		yield break;
	}

	#endregion


	#region スキル習得済みスキルのショートカット処理

	/// <summary>
	/// 覚えたスキルのショートカット設定
	/// </summary>
	public IEnumerator ShortcutSkillLearningCheck()
	{
		yield break;
	}

	/// <summary>
	/// 覚えたスキルのショートカット設定
	/// </summary>
	public IEnumerator ShortcutSkillLearningCheck(InventoryListResponsePacket.Bag[] bags, EquipListResponsePacket equipResponse, float use_eqlist_time_skillbtn, bool _jobchange)
	{
		yield break;
	}

	#endregion

	/// <summary>
	/// 通常のショートカットに戻す
	/// </summary>
	public void SetNormalMode()
	{
		// The menu icon changes from on to off only when the mode actually changes.
		if (Mode != ShortcutMode.Normal)
		{
			Mode = ShortcutMode.Normal;
			MenuIconExec.DeleteIcon(MenuIconDatas.IconKind.EmotionShortCutOn);
			MenuIconExec.AddIcon(MenuIconDatas.IconKind.EmotionShortCutOff);
		}
	}

	public void SetSealedSkillButton(bool is_sealed, int skill_item_no)
	{
		// The sealed skill manager is updated for all slots, while only the buttons holding this
		// skill item are flagged.
		m_sealed_skill_manager.SetSealedSkill(is_sealed, skill_item_no);

		foreach(var button in shortCutButtons){
			if( button.IsInSkillItem(skill_item_no))
			{
				button.is_sealed_skill = is_sealed;
			}
		}
	}

	public void ResetSealedSkillButton()
	{
		m_sealed_skill_manager.ResetSealedSkill();

		foreach(var button in shortCutButtons){
			// Clears the flag on every visible button.
			button.is_sealed_skill = false;
		}
	}

	public void InformSkillBoost(bool isBoost)
	{
		List<int> wSkillBoostList = myCharaShortcut.GetSkillBoostList();
		// With no boosted slots, returns early and leaves the button boost states as they are.
		if (wSkillBoostList.Count == 0)
			return;

		// wFrom is the first slot index of the shown page. With 8 buttons and shortCutIndex 2,
		// wFrom is 16, so boosted slot 19 maps to button 3 and slot 5 is skipped.
		int wFrom = shortCutIndex * shortCutButtons.Length;
		for (int i = 0; i < wSkillBoostList.Count; i ++)
		{
			int wTo = wSkillBoostList[i] - wFrom;
			if (wTo >= shortCutButtons.Length)
				continue;
			if (wTo < 0)
				continue;

			shortCutButtons[wSkillBoostList[i] - wFrom].SetSkillBoostEnable(isBoost);
		}
	}

	public void DisableBoostEffect()
	{
		for (int i = 0; i < shortCutButtons.Length; i ++)
		{
			// Buttons without a boost effect object are skipped.
			if (shortCutButtons[i].BoostEffect == null)
				continue;

			shortCutButtons[i].BoostEffect.SetActive(false);
		}
	}

	public void ChangeSkill(int target_skill, int new_skill)
	{
		// Every slot holding target_skill is saved with the same new SkillShortcutData instance.
		// The buttons are refreshed once after all saves.
		int[] wTargetSkillIndexs = myCharaShortcut.GetSkillIndexs(target_skill);
		SkillShortcutData wSkillData = new SkillShortcutData(new_skill);

		for (int i = 0; i < wTargetSkillIndexs.Length; i ++)
		{
			int wTargetSkillButtonIndex = wTargetSkillIndexs[i];
			this.ShortcutSave(wSkillData, ShortcutKind.Skill, wTargetSkillButtonIndex, new_skill.ToString());
		}

		ShortCutButtonUpdate();
	}

	public void ChangeBoardingMode(List<WvWWeaponSkillTableElement> skillList)
	{
		// skillList must be set before DispBoardingShortcutChangeButton reads its Count, and
		// weaponSkill is replaced with a new Shortcut before CreateWeaponSkillData runs.
		m_mode = ShortcutMode.Boarding;

		this.skillList = skillList;
		DispBoardingShortcutChangeButton();

		weaponSkill = new Shortcut();
		CreateWeaponSkillData();

		// Boarding always starts on the first page.
		shortCutIndex = 0;
		ShortCutButtonUpdate();
	}

	public void DispBoardingShortcutChangeButton()
	{
		//	ショートカット入替ボタンの状態更新
		if (skillList.Count <= 1)
		{
			// With one or no skill set there is nothing to switch between, so the change button is
			// hidden; it is never shown here, and ChangeDeplaning turns it back on.
			UIManager.playerControlPad.shortcutChangeButton.gameObject.SetActive(false);
		}
	}

	public void ChangeDeplaning()
	{
		// Only acts in boarding mode. It drops the boarding skill data, returns to normal mode,
		// shows the change button again and goes back to page 0.
		if (Mode == ShortcutMode.Boarding)
		{
			skillList = null;
			weaponSkill = null;

			SetNormalMode();
			UIManager.playerControlPad.shortcutChangeButton.gameObject.SetActive(true);
			ShortCutChange(0);
		}
	}
}
