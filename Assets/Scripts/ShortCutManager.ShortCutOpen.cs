/*
 * Refreshes the learned, slot-set and bonus skill lists, fetches job storage only on title login
 * or job change, and reuses the equipment and item data passed in or fetches it when null. It then
 * checks every shortcut slot holding a skill and resets any slot whose skill appears in none of
 * those lists, before rebuilding button highlighting and calling ResetForceNotUseSkill.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public partial class ShortCutManager : MonoBehaviour {

	/// <summary>
	/// スロット情報に応じたショートカット内容を開く
	/// </summary>
	public IEnumerator ShortCutOpen ( bool _jobchange, EquipListResponsePacket equipResponse, InventoryListResponsePacket.Bag[] bags, float use_eqlist_time_skillbtn ) {

		// Empty arrays let the checks below run zero times if the callback never assigns them.
		int[] learnSkill = new int[0];
		int[] slotSkill = new int[0];
		int[] reinBonusSkill = new int[0];
		// Stays null unless job info is fetched; a null value makes any learned skill usable
		// without job checks.
		JobStrageRespons.JobStrageInfo[] jobStrageInfos = null;

		//スキルデータを更新して本日のスキルを更新
		yield return CommonApi.LerningSkillLoadListStart( (infos,slotInfos,reinBonusInfoS)=> {
								learnSkill = infos;		  //レベル覚えているスキル
								slotSkill = slotInfos;       //スロットに設定したスキル
								reinBonusSkill = reinBonusInfoS;  //本日使用可能なスキル
						}, false, false );

		if( NetManager.inst.isTitleLogin || _jobchange ){
			//ジョブ情報を取りに行く
			yield return CommonApi.GetJobStrageList( (responseData)=>{
				jobStrageInfos = responseData;

			});
		}

		if( equipResponse != null ){
			m_EqListPacket = equipResponse;
		} else {
			//装備情報を取りに行く
			yield return GetEquipList();
		}

		if( bags != null ){
			m_ItemList = bags;
		} else {
			yield return GetInventoryItemList();
		}

		JobElement jobElement = GlobalResources.GLOBAL_RESOURCES.jobData.FindByJobID(PlayerController.inst.playerStatus.featureNo);

		int index;
		for ( index = 0; index < SHORTCUT_MAX_COUNT; index+=1) {
			SkillShortcutData shortcutData = myCharaShortcut.shortcutData[index] as SkillShortcutData;
			if ( shortcutData == null) {
				continue;
			}
			if ( shortcutData.skillInfo == null) {
				continue;
			}

			bool isUsable = false;

			int l;
			int knowSkillNo;
			SkillItemElement skillItemElement;
			// Only the first learned entry matching the slot's skill decides; every path through
			// it ends in break.
			for ( l = 0; l < learnSkill.Length; l+=1) {
				knowSkillNo = learnSkill[l];
				if ( knowSkillNo != shortcutData.skillInfo.skillItemNo) {
					continue;
				}

				if ( jobStrageInfos == null) {
					isUsable = true;
					break;
				}

				skillItemElement = GlobalResources.GLOBAL_RESOURCES.skillItemData.find(knowSkillNo);
				// With no skill data the learned check leaves isUsable false, so only the slot and
				// bonus lists can keep the shortcut.
				if ( skillItemElement == null) {
					break;
				}

				// A learned skill is blocked when it equals some job's master_skillitem_no while
				// jobRank is below 2, for example jobRank 1 with a match gives false.
				if ( skillItemElement.isMasterRegist != 2) {
					isUsable = true;
					foreach ( JobStrageRespons.JobStrageInfo jobStrageInfo in jobStrageInfos) {
						if ( jobStrageInfo.master_skillitem_no == knowSkillNo && jobElement.jobRank < 2) {
							isUsable = false;
							break;
						}
					}
				} else {
					isUsable = true;
				}
				break;
			}

			//スロットに設定したスキル
			if ( !isUsable && slotSkill != null) {
				int n;
				for ( n = 0; n < slotSkill.Length; n+=1) {
					if ( slotSkill[n] == shortcutData.skillInfo.skillItemNo) {
						isUsable = true;
						break;
					}
				}
			}

			//本日使用可能なスキル
			if ( !isUsable && reinBonusSkill != null) {
				int r;
				for ( r = 0; r < reinBonusSkill.Length; r+=1) {
					if ( reinBonusSkill[r] == shortcutData.skillInfo.skillItemNo) {
						isUsable = true;
						break;
					}
				}
			}

			// Reaching here false means the skill was in none of the three lists.
			if ( !isUsable) {
				ShortcutReset( index );
			}
		}

		// Highlighting is rebuilt when an item list is available, passed in or fetched, and the time is positive.
		if( m_ItemList != null && use_eqlist_time_skillbtn > 0f ){
			//使用中の武器、防具、シールドの情報からスキルライトアップテーブルを生成する
			SetUsedWeaponCheckEqlistInfo( m_EqListPacket , m_ItemList ,use_eqlist_time_skillbtn );

			//更新
			ShortCutButtonUpdate( m_EqListPacket , m_ItemList );
		}

		ResetForceNotUseSkill();
	}
}
