/*
 * Runs one frame of a field character's behaviour, for players, NPCs, other players' characters
 * and monsters. The frame is bracketed by moveFloor.Update and moveFloor.LateUpdate. It refreshes
 * a near-ground flag, drives monster idle or walk, then peeks the queued action input and dequeues
 * it only once that input's guard passes. After that it runs shared tasks, the sheathe timer,
 * camera-shake offset, fall recovery, fade-out, party-status refresh and avatar tasks.
 */
using UnityEngine;
using UnityEngine.UI;
using MiniJSON;

public partial class FieldPlayerController : MonoBehaviour
{
	void Update()
	{
		moveFloor.Update();

		// A mob with no monster bound skips the whole frame, including the closing
		// moveFloor.LateUpdate.
		if (isMob && monster == null)
			return;

		if (IsPlayerSummon && IsBlackList)
			return;

		// Removes last frame's shake offset by restoring the unshaken position saved in the shake
		// block below.
		if (enableFrameEndPos && viewModelTrans != null)
			viewModelTrans.localPosition = frameEndPos;

		isGroundedNear = false;
		Vector3 curPos = transform.position;
		// If the character has not moved horizontally from groundPos, a vertical distance test
		// decides: threshold 0.2 and 0.15 above groundPos gives true. Otherwise a physics sphere
		// of that radius at the current position decides.
		if (groundPos.x == curPos.x && groundPos.z == curPos.z)
		{
			if (Mathf.Abs(curPos.y - groundPos.y) <= groundNearThreshold)
				isGroundedNear = true;
		}
		else
		{
			isGroundedNear = Physics.CheckSphere(transform.position, groundNearThreshold);
		}

		bool actable = !isAnyAction() && (!isEmotioning || isEmotionBreakUsable);
		bool grounded = !isJumping && (charCtrl.isGrounded || isGroundedNear);
		bool delayAfterCast = skillContoroler.CheckSkillState(SkillState.DelayAfterCast);

		// The jump count resets only while grounded and not rising.
		if (grounded && moveDirection.y <= 0f)
			jumpCount = 0;

		if (isDead && skillContoroler.isAttacking())
			skillContoroler.StopSkill();

		if (isMob && !isDead && !isFixedAvatarMonster)
		{
			// While blown back or in hit motion, the move target is pinned to the current
			// position, so walking does not resume toward a stale target.
			if (blowedEnable || hitMotionRestTime != 0f)
			{
				moveToPos = transform.position;
			}
			else if (moveToPosFinished || transform.position == moveToPos)
			{
				//	몬스터 탭 아이들링
				DoMobIdling();
			}
			else
			{
				//	몬스터 탭 이동중
				DoMobWalking();
			}
		}

		FieldPlayerController.ActionInputType peek;

		peek = PeekInputType();

		// forced lets the skill inputs skip the actable check: for NPCs when correctFlag is false,
		// for everyone else when IsMob is true.
		bool forced = fieldPlayer.playerType == GameConstants.PlayerType.NPC ? !correctFlag : IsMob;

		// A blocked input is not dequeued, so it stays at the head of the queue and is retried
		// next frame.
		switch (peek)
		{
			case ActionInputType.EmotionStart:
				DequeueInputType();

				emotionEle = GlobalResources.GLOBAL_RESOURCES.emotionData.find(emotionID, isOPC);

				StartEmotion(emotionEle);

				break;
			case ActionInputType.EmotionEnd:
				if (isEmotioning)
				{
					EndEmotion();
					EmotionInit();
				}
				DequeueInputType();
				break;
			case ActionInputType.CastSpell:
				if (!actable && !forced)
					break;

				if (!isMob)
					SheatheCancel();

				DequeueInputType();

				var playerCastSkill = GetReserveSkillInfo(ActionInputType.CastSpell);

				if (playerCastSkill.HasValue)
				{
					// Turns only on the horizontal plane, because the target's y is replaced with
					// the character's own.
					transform.LookAt(new Vector3(playerCastSkill.Value.target.x, transform.position.y, playerCastSkill.Value.target.z));

					// If the skill lookup fails, the input has already been dequeued and is
					// dropped.
					var skillEle = gr.skillData.find(playerCastSkill.Value.skillID);
					if (skillEle != null)
					{
						charCtrl.Move(playerCastSkill.Value.position - transform.position);

						skillContoroler.StartSkillState(skillEle, SkillState.Casting, playerCastSkill.Value.target, null, playerCastSkill.Value.tgtPosSelected, Vector3.zero);

					}
				}
				break;
			case ActionInputType.InvokeSkill:
				if (!actable && !forced)
					break;

				if (!isMob)
					SheatheCancel();

				DequeueInputType();

				var invokeSkill = GetReserveSkillInfo(ActionInputType.InvokeSkill);

				if (invokeSkill.HasValue)
				{
					transform.LookAt(new Vector3(invokeSkill.Value.target.x, transform.position.y, invokeSkill.Value.target.z));

					var skillEle = gr.skillData.find(invokeSkill.Value.skillID);
					if (skillEle != null)
					{
						charCtrl.Move(invokeSkill.Value.position - transform.position);

						skillContoroler.StartSkillState(skillEle, SkillState.Skill, invokeSkill.Value.target, invokeSkill.Value.skill_adjust, invokeSkill.Value.tgtPosSelected, invokeSkill.Value.CameraDirection);
						break;
					}
				}
				break;
			case ActionInputType.AdjustMove:
				if (!actable && !forced)
					break;

				if (!isMob)
					SheatheCancel();

				DequeueInputType();

				var adjustAction = GetReserveSkillInfo(ActionInputType.AdjustMove);

				if (adjustAction.HasValue)
				{
					var skillEle = gr.skillData.find(adjustAction.Value.skillID);
					if (skillEle != null)
					{
						charCtrl.Move(adjustAction.Value.position - transform.position);

						skillContoroler.StartSkillState(skillEle, SkillState.AdjustMove, adjustAction.Value.target, null, adjustAction.Value.tgtPosSelected, Vector3.zero);
					}
				}
				break;
			case ActionInputType.Rolling:
				// Rolling ignores forced, and it also needs ground contact and no after-cast
				// delay.
				if (!actable || !grounded || delayAfterCast)
					break;

				charCtrl.Move(rollingFromPos - transform.position);

				DequeueInputType();

				StartRolling(Quaternion.Euler(rollingRotation));

				if (isEmotioning)
					EmotionInit();
				break;
			case ActionInputType.JumpFrom:
				if (!actable || !grounded)
					break;

				DequeueInputType();

				var curSpeed = runSpeed;
				// Direction is divided by runSpeed: (4,0,0) at runSpeed 8 gives (0.5,0,0).
				var jumpSpeed = new Vector3(jumpDirectionX, 0, jumpDirectionZ) * (1f / curSpeed);

				charCtrl.Move(jumpFromPos - transform.position);

				StartJump(jumpSpeed);
				break;
			default:
				DequeueInputType();
				break;
		}

		updateCommonTask();

		// A non-mob idle on the ground starts the sheathe countdown once, stamped with the current
		// time. If any condition fails, a running countdown is cancelled.
		if (!isMob && !skillContoroler.isAttacking() && charCtrl.isGrounded && !isSheathMotion && !isSheathe && hitMotionRestTime == 0f && !delayAfterCast)
		{
			if (!isSheatheCount)
				SetSheatheCount(Time.time);
		}
		else if (isSheatheCount)
		{
			SheatheCountCancel();
		}

		if (isShaking)
		{
			if (viewModelTrans != null)
			{
				frameEndPos = viewModelTrans.localPosition;
				viewModelTrans.localPosition = viewModelTrans.localPosition + Camera.main.transform.up.normalized * shakeVerticalVal;
				viewModelTrans.localPosition = viewModelTrans.localPosition + Camera.main.transform.right.normalized * shakeHorizontalVal;
			}
			else
			{
				isShaking = false;
			}
		}
		// The restore at the top of the next frame happens only if shaking continued through this
		// one.
		enableFrameEndPos = isShaking;

		// Falling below y -1000 moves the character back to moveToPos and moveEndRot.
		if (transform.position.y < -1000f)
			SetMoveImmediate(moveToPos, moveEndRot);

		if (isHiding)
		{
			if (Time.time > remTime - fadeOutTime)
			{
				// Alpha falls linearly over the final fadeOutTime seconds before remTime: with 2 s
				// and 0.5 s left, it is 0.25.
				float alpha = (remTime - Time.time) / fadeOutTime;
				fieldPlayer.SetAlpha(alpha);
			}
		}

		if (isOPC)
		{
			isPartyMember = PartyManager.inst.IsPartyMember(fieldPlayer.playerNo);
			// Graphics quality and the minimap icon are refreshed only on the frame party
			// membership changes.
			if (isPartyMember != isPartyMemberPrevFrame)
			{
				UpdateGraphicsQualityByOptionSetting(SceneManager.inst.GQAccess_Current);
				MiniMapWindow.inst.CheckChangeOPCIcon();
			}
			isPartyMemberPrevFrame = isPartyMember;
		}

		UpdateSetAvatarTask();

		moveFloor.LateUpdate();
	}
}
