/*
 * Runs the player character's per-frame update and its death and revival. Each frame it clears the
 * skill chain log when no skill is active, drops a selected target that is out of range or is a
 * dead enemy or boss, handles taps on NPCs and event staff, then applies walking and skill input.
 * Kill and Revival set the dead and reviving flags and store deadRemTime; updateCommonTask
 * compares that time with Time.time to clear the flags later. Helpers scale analog stick input,
 * load motion clips into a shared cache, and find the living player hit most recently.
 */
using UnityEngine;


public partial class PlayerController : FieldPlayerController
{
	protected override void updateCommonTask ()
	{
		base.updateCommonTask ();

		// The chain log and its counter are reset together whenever no skill is running, so the
		// next chain starts empty.
		if (!skillContoroler.isAttacking ()) {
			skillChainLog.Clear ();
			skillChainLogCnt = 0;
		}

		// While gameplay is disabled, a PortraitMode instance exists or the player is dead, the
		// selection is dropped and input is skipped, but the death and revival timers below still
		// run.
		if (SceneManager.invalidGamePlay || PortraitMode.instance != null || IsDead) {
			selTgtPlayer = null;
		} else {
			if (selTgtPlayer != null) {
				Vector3 offset = this.CachedTransformPosition - selTgtPlayer.CachedTransformPosition;
				// Squared distances are compared, so no square root is needed; with
				// targetingMaxDist 10, any target whose squared offset is over 100 is dropped.
				if (offset.sqrMagnitude > targetingMaxDist * targetingMaxDist) {
					selTgtPlayer = null;
				} else if ((selTgtPlayer.playerType == GameConstants.PlayerType.ENEMY ||
					selTgtPlayer.playerType == GameConstants.PlayerType.BOSS) &&
					selTgtPlayer.FieldPlayerCtrl.IsDead) {
					selTgtPlayer = null;
				}
			}

			// The pad's attack button talks to the NPC in front of the player.
			NPCController talkNPC = GetTalkNPC ();
			if (talkNPC != null) {
				talkNPC.ExecNPCTap ();
			}

			Vector2 tapPosition;
			// A tap is handled only when the UI camera's last hit collider is named "Freeze".
			if (TapManager.GetTapPosition (out tapPosition) &&
				UICamera.lastHit.collider != null &&
				UICamera.lastHit.collider.name == "Freeze") {

				float acceptableSelectionRange = 0.3f;
				// The two predicates limit which NPCs and other players can be picked from the
				// tapped screen position.
				FieldPlayer fieldPlayer = fldPlManager.GetFieldPlayerByScreenPosition (
					tapPosition, targetingMaxDist, acceptableSelectionRange,
					EnableTouchNPCPredicate,
					EnableTouchOPCPredicate);
				if (fieldPlayer != null) {
					// A successful pick cancels a running auto guide with a message, and returns
					// the character to idle unless an emote or sheathe motion is playing.
					if (autoGuideController.IsRunning) {
						inst.autoGuideController.StopNodeOnError (StringTable.GetStringTable (StringTable.TableData.AUTO_GUIDE_CANCELED));
					}

					if (!isEmotioning && !isSheathMotion) {
						DoIdling ();
					}

					if (fieldPlayer.playerType == GameConstants.PlayerType.EVENTNPC) {
						fieldPlayer.gameObject.GetComponent<NPCController> ().ExecNPCTap ();
					} else if (fieldPlayer.playerType == GameConstants.PlayerType.OTHER_PLAYER) {
						// Other players react to taps only as event staff, using the same checks
						// as EnableTouchOPCPredicate. Gameplay becomes invalid when receive_damage
						// is false, the main UI is hidden, and the NPC function runs as a
						// coroutine.
						NPCElement npcEvStaff = SceneManager.fieldPlayerManager.GetEventStaffNPC (fieldPlayer.playerNo);
						if (npcEvStaff != null &&
							npcEvStaff.CheckDispTime (SceneManager.serverTimeManager.SeverTime) &&
							npcEvStaff.isPermitLocale) {
							SceneManager.invalidGamePlay = !npcEvStaff.receive_damage;
							UIManager.MainUIVisible = false;
							CommonUtilBase.StartCoroutine (NPCController.ExecNPCFunctionTask (npcEvStaff, 0, fieldPlayer.FieldPlayerCtrl));
						}
					}

					TapManager.Reset ();
				}
			}

			WalkByInput ();
			SkillByInput ();
		}

		// Only one flag is cleared per frame, and the dead state wins. deadRemTime comes from
		// deadAnimTime in Kill or from the clip length in Revival.
		if (isDead && deadLogoutWaiting && deadRemTime <= Time.time) {
			deadLogoutWaiting = false;
		} else if (isRreviving && deadRemTime <= Time.time) {
			isRreviving = false;
		}

		if (reservedTargeting) {
			DoIdling ();
		}

		moveFloor.LateUpdate ();
	}

	private bool EnableTouchNPCPredicate (FieldPlayerController gObj)
	{
		// A direct cast is used, so an object that is not an NPCController throws
		// InvalidCastException.
		NPCController npcCtrl = (NPCController)gObj;
		return npcCtrl.IsForceDisp;
	}

	private bool EnableTouchOPCPredicate (FieldPlayerController gObj)
	{
		// Qualifies only when a staff type is set and the staff entry exists, is within its
		// display time at server time, and is permitted for the locale.
		if (gObj.EventstaffType == FieldPlayerController.EVENT_STAFF_TYPE.NONE) {
			return false;
		}

		NPCElement npcEvStaff = SceneManager.fieldPlayerManager.GetEventStaffNPC (gObj.fieldPlayer.playerNo);
		return npcEvStaff != null &&
			npcEvStaff.CheckDispTime (SceneManager.serverTimeManager.SeverTime) &&
			npcEvStaff.isPermitLocale;
	}

	private void TargetingLandByTouch (ref bool tgtPosSelected, ref Vector3 selectedPosition)
	{
		// The reserved chain skill, at the reserved charge level and the current action state,
		// supplies adjustment_length as the targeting range.
		CommonUtil.TargetingLandByTouch (ref tgtPosSelected, ref selectedPosition,
			CachedTransformPosition,
			reservedChainSkill.GetSkill (reservedChainChargeLv, actionState).adjustment_length);
	}

	public override void Kill ()
	{
		Kill (false);
	}

	public void Kill (bool isDowned)
	{
		// Death and damaged-wait motions are looked up by sex, weapon category and dual weapon
		// type. Each is played only if charAnim has a state under that name.
		isDead = true;
		deadLogoutWaiting = true;

		deadRemTime = Time.time + deadAnimTime;

		SysmotionElement ownEs;
		string animName;
		if (null != (ownEs = GlobalResources.GLOBAL_RESOURCES.sysMotionData.GetDataForAnyNoDualWeaponTypeActionNo
			((byte)ava.sex_no, equip_weapon_category, dual_weapon_type, (int)StringTable.TableData.SYSMOT_DEAD))) {
			animName = ownEs.motion_name;
		} else {
			animName = null;
		}

		SysmotionElement adwEs;
		string damagedWaitAnimName;
		if (null != (adwEs = GlobalResources.GLOBAL_RESOURCES.sysMotionData.GetDataForAnyNoDualWeaponTypeActionNo
			((byte)ava.sex_no, equip_weapon_category, dual_weapon_type, (int)StringTable.TableData.SYSMOT_DAMAGED_WAIT))) {
			damagedWaitAnimName = adwEs.motion_name;
		} else {
			damagedWaitAnimName = null;
		}

		// A downed kill plays the damaged-wait motion at once. A normal kill crossfades into the
		// death motion and queues damaged-wait to start after it completes.
		if (isDowned) {
			if (charAnim [damagedWaitAnimName] != null) {
				AnimPlayWrapper (adwEs);
			}
		} else {
			if (charAnim [animName] != null) {
				AnimCrossFadeWrapper (ownEs, 0.3f);
			}
			if (charAnim [damagedWaitAnimName] != null) {
				charAnim.CrossFadeQueued (damagedWaitAnimName, 0.3f, QueueMode.CompleteOthers);
			}
		}

		// Movement and jumps are zeroed, the sheathe countdown is cancelled, conditions are reset
		// on the life bar, and a running auto guide is stopped.
		moveDirection = Vector3.zero;
		jumpCount = 0;

		SheatheCountCancel ();
		condition_manager.StartNormal (lifeBarPanel);

		if (autoGuideController.IsRunning) {
			autoGuideController.StopNode ();
		}
	}

	public void SetHpRate (int nowHP, int maxHP)
	{
		nowHP = Mathf.Max (nowHP, 0);
		maxHP = Mathf.Max (maxHP, 0);
		// Inputs are clamped to at least 0 and the result is truncated. For example, 45 of 60
		// gives 75, and 2 of 3 gives 66.
		stHpRate = (int)(((float)(nowHP) / (float)maxHP) * 100);
	}

	public void Revival (bool isEffectOn)
	{
		isRreviving = true;

		isDead = false;
		deadLogoutWaiting = false;
		// Any running skill is stopped before the revive motions start.
		skillContoroler.StopSkill ();

		SysmotionElement revive_start;
		string revive;
		if (null != (revive_start = GlobalResources.GLOBAL_RESOURCES.sysMotionData.GetDataForAnyNoDualWeaponTypeActionNo
			((byte)ava.sex_no, rightAvatarWeaponType, dualAvatarWeaponType, (int)StringTable.TableData.SYSMOT_PM10_DOWN))) {
			revive = revive_start.motion_name;
		} else {
			revive = null;
		}

		// Without the clip, 1 second is assumed. The clip length sets how long isRreviving lasts
		// and the damage-annul window: 5 extra seconds when a DefenseController exists, otherwise
		// 1.5. A 2-second clip gives 7 or 3.5 seconds.
		float animationTime = 1.0f;
		AnimationClip clip = charAnim.GetClip (revive);
		if (clip != null)
		{
			animationTime = clip.length;
			AnimCrossFadeWrapper (revive_start, 0.3f);
			// The revival motion is queued to start once the revive-start crossfade completes.
			charAnim.CrossFadeQueued (GlobalResources.GLOBAL_RESOURCES.sysMotionData.GetDataForAnyNoDualWeaponTypeActionNo
				((byte)ava.sex_no, rightAvatarWeaponType, dualAvatarWeaponType, (int)StringTable.TableData.SYSMOT_REVIVAL).motion_name,
				0.3f, QueueMode.CompleteOthers);
		}

		if (DefenseController.instance != null)
		{
			NetManager.inst.SpecifiedSecondDamageAnnul (animationTime + 5.0f);
		}
		else
		{
			NetManager.inst.SpecifiedSecondDamageAnnul (animationTime + 1.5f);
		}

		// The effect is placed at the player and destroyed after 3 seconds, and the revival sound
		// plays at the same position.
		if (isEffectOn) {
			GameObject revivalEffectObject = EffectManager.GetRevivalEffectObject ();
			if (revivalEffectObject != null) {
				revivalEffectObject.transform.position = CachedTransformPosition;
				Destroy (revivalEffectObject, 3.0f);
			}

			SceneManager.soundManager.AddSound (BGM.SE_REVIVAL, CachedTransformPosition, 0f, false);
		}

		deadRemTime = Time.time + animationTime;

		SetHpRate (playerStatus.hp, playerStatus.maxHp);
	}

	public void Revival ()
	{
		FieldElement fieldElement = GlobalResources.GLOBAL_RESOURCES.fieldData.GetDataForFieldMstId (NetManager.inst.channelFieldNo);
		// In a known field that is not a town, only the skill is stopped. In a town, or when the
		// field is not found, the player revives without the effect.
		if (fieldElement != null &&
			fieldElement.field_type != FieldType.TOWN) {
			skillContoroler.StopSkill ();
		} else {
			Revival (false);
		}
	}


	static Vector3 GetInputDirection(float inputH, float inputV)
	{
		// The raw magnitude is doubled for the NORMAL stick type and then applied to the
		// normalized direction. Input (0.3, 0.4) has magnitude 0.5, which becomes 1.0 and gives
		// (0.6, 0, 0.8).
		float magnitude = new Vector3(inputH, 0, inputV).magnitude;
		if (GameSaveData.instance != null)
		{
			if (GameSaveData.instance.optionSaveData.VirtualStickType == GameDefine.VirtualStickType.NORMAL)
			{
				magnitude *= 2.0f;
			}
		}

		return new Vector3(inputH, 0.0f, inputV).normalized * magnitude;
	}

	Vector3 GetInputDirection()
	{
		Vector2 analogInput = TouchButtonManager.GetAnalogData(0);
		return GetInputDirection (analogInput.x, analogInput.y);
	}

	public static void AddAnimationClip (SkillMotionElement skillMotionElement,
		Animation charAnim,
		bool _b_is_pc
		) {
		// Each of the three motions goes through the other overload, which skips null motions.
		if (skillMotionElement == null) {
			return;
		}

		AddAnimationClip (skillMotionElement.adjustment_motion, charAnim, _b_is_pc);
		AddAnimationClip (skillMotionElement.spellcasting_motion, charAnim, _b_is_pc);
		AddAnimationClip (skillMotionElement.invoke_motion, charAnim, _b_is_pc);
	}

	public static void AddAnimationClip (MotionElement me,
		Animation charAnim,
		bool _b_is_resource_sync
	)
	{
		// モーションが無ければ、何もしない
		if (me == null || charAnim == null) {
			return;
		}

		GlobalResources gr
			= GlobalResources.GLOBAL_RESOURCES;

		// ロード済み
		if (GenericDictionaryExtention.ContainsKey (gr.motionAnimClip, me.mot_anim_name)) {
			charAnim.AddClip (gr.motionAnimClip [me.mot_anim_name], me.mot_anim_name);
			return;
		}

		GameObject motionAnimGameObj
			= AssetBundleManager.LoadResourceCR (me.prefab_path_anim_name + ANIM_SUFFIX,
				AssetBundleManager.UnloadTiming.FewSecondsLater,
				(UnityEngine.Object loadedObject) => {
					GameObject loadedGameObj = loadedObject as GameObject;
					if (loadedGameObj == null) {
						return;
					}

					AnimationClip loadedClip = loadedGameObj.GetComponent<Animation> () [me.prefab_path_anim_name];
					if (loadedClip == null) {
						return;
					}

					gr.motionAnimClip [me.mot_anim_name] = loadedClip;
					if (charAnim != null) {
						charAnim.AddClip (loadedClip, me.mot_anim_name);
					}
				}) as GameObject;

		// On a synchronous load the clip is taken from the returned object now and recorded in the
		// cache, even when it is null.
		if (motionAnimGameObj != null && _b_is_resource_sync) {
			AnimationClip animClip
				= motionAnimGameObj.GetComponent<Animation> () [me.prefab_path_anim_name];

			if (animClip != null) {
				charAnim.AddClip (animClip, me.mot_anim_name);
			}

			GenericDictionaryExtention.Add (gr.motionAnimClip, me.mot_anim_name, animClip);
		}
	}

    public FieldPlayerController GetLastDamagedTarget ()
	{
		FieldPlayerController lastDamagedPc = null;
		float lastDamagedTime = 0;

		foreach (AttackCollisionGroupInstance attackCollisionGroup in this.attackCollisionManager.atkColGroupList) {
			foreach (AttackCollisionGroupInstance.HitInfo hitInfo in attackCollisionGroup.hitHistry) {
				// The strict comparison keeps the first of equal times, and hit times of 0 or less
				// never qualify. Returns null when no living Own or Other player was hit.
				if (lastDamagedTime < hitInfo.hitLastTime &&
					hitInfo.player != null && !hitInfo.player.IsDead &&
					(hitInfo.player.playerKind == FieldPlayerController.PlayerKind.Other ||
						hitInfo.player.playerKind == FieldPlayerController.PlayerKind.Own)) {
					lastDamagedTime = hitInfo.hitLastTime;
					lastDamagedPc = hitInfo.player;
				}
			}
		}

		return lastDamagedPc;
	}
}
