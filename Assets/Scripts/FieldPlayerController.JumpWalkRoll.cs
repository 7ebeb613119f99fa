/*
 * Handles movement states for a field character: it adjusts velocity on collision with opposing
 * players and mobs, starts jumps and rolls, and drives idling and walking for both input-driven
 * and mob-driven characters. The Start and Do methods set moveDirection as a per-second velocity
 * and play or cross-fade a system motion. StartRolling sets isStepping, and AdjustVelocity_PC
 * reads it so a stepping character passes through other users. Mob walking steers toward moveToPos
 * and sets moveToPosFinished once it is close.
 */
using UnityEngine;
using static GameConstants;

public partial class FieldPlayerController : MonoBehaviour
{
	/// <summary>
	/// Probes the point one frame ahead. It returns true at the first target HitCheck reports,
	/// which can rewrite vel through the ref, and returns false when nothing blocks.
	/// </summary>
	protected virtual bool AdjustVelocity_PC(ref Vector3 vel)
	{
		bool isPvpServer = ServerInfo.currentServerInfo.isPvpServer;
		Vector3 nextPos = base.transform.position + vel;
		// Lifts the probe to the view model's height above the root, so the check runs where the
		// visible model is.
		nextPos.y = nextPos.y + (this.viewModelTrans.position.y - base.transform.position.y);
		float hitHeight = this.colisionHeight * 3f;
		bool ignoreUserCollision;
		// Stepping always passes through users; during an attack, the current skill element
		// decides.
		if (this.isStepping)
		{
			ignoreUserCollision = true;
		}
		else if (this.skillContoroler.isAttacking())
		{
			ignoreUserCollision = this.skillContoroler.UsingSkillElement.ignore_user_collision;
		}
		else
		{
			ignoreUserCollision = false;
		}

		// Other players block only off PvP servers, and only while the tower attack instance and
		// opcManager exist.
		if (!ignoreUserCollision && !isPvpServer && TowerAttackController.m_inst != null && SceneManager.opcManager != null)
		{
			foreach (FieldPlayerController opc in SceneManager.opcManager)
			{
				if (!opc.isRendering)
				{
					continue;
				}
				// Same-team and team-0 characters are skipped, so only rendered, living opponents
				// can block.
				if (opc.fieldPlayer.teamType == this.fieldPlayer.teamType)
				{
					continue;
				}
				if (opc.fieldPlayer.teamType == 0)
				{
					continue;
				}
				if (opc.IsDead)
				{
					continue;
				}
				if (this.HitCheck(opc, nextPos, hitHeight, ref vel))
				{
					return true;
				}
			}
		}

		if (SceneManager.mobManager != null)
		{
			foreach (FieldPlayerController mob in SceneManager.mobManager)
			{
				// While user collision is ignored, only mobs whose monster data sets
				// not_slip_through_by_skill still block; mobs with null monster data are skipped.
				if (ignoreUserCollision && (mob.monster == null || !mob.monster.not_slip_through_by_skill))
				{
					continue;
				}
				if (!mob.isRendering)
				{
					continue;
				}
				if (mob.fieldPlayer.teamType == this.fieldPlayer.teamType)
				{
					continue;
				}
				if (mob.fieldPlayer.teamType == 0)
				{
					continue;
				}
				if (mob.IsDead)
				{
					continue;
				}
				if (this.HitCheck(mob, nextPos, hitHeight, ref vel))
				{
					return true;
				}
			}
		}
		return false;
	}

	public virtual void StartJump(Vector3 inputDirection)
	{
		bool isRunning = inputDirection.magnitude > 0.5f;
		float speed = isRunning ? this.runSpeed : this.walkSpeed;
		// Jumping again while airborne adds to jumpCount; otherwise the count restarts at 1.
		this.jumpCount = this.isJumping ? this.jumpCount + 1 : 1;
		// Converts the moving floor's per-frame delta to per-second speed so the jump carries
		// platform motion; a moveDelta of 0.05 at deltaTime 0.02 adds 2.5.
		this.moveDirection = inputDirection * speed + this.moveFloor.moveDelta / Time.deltaTime;
		this.jumpStartTime = Time.time - Time.deltaTime;
		this.waterSplashNeedShowOnFrame = this.GetWaterHeight(ref this.waterSplashPrePos);
		this.jumpStartHeight = base.transform.position.y;
		this.jumpRevisionFlag = false;
		this.isJumpRise = true;
		this.InitWeaponTrans();
		this.AnimPlayWrapper(this.GetSysMotion(FieldPlayerController.ActionAnimationType.JumpBegin));
	}

	public virtual void DoIdling()
	{
		this.moveDirection = Vector3.zero;
		if (this.blowedEnable)
		{
			this.InitWeaponTrans();
			this.AnimPlayWrapper(this.GetSysMotion(FieldPlayerController.ActionAnimationType.Blowed));
		}
		else if (!(this.hitMotionRestTime > 0f))
		{
			// Standby only starts once no hit motion time remains, so a hit reaction isn't cut
			// short.
			this.AnimCrossFadeWrapper(this.GetSysMotion(FieldPlayerController.ActionAnimationType.Standby), new float?(0.2f));
		}
	}

	public virtual void DoMobIdling()
	{
		if (this.blowedEnable)
		{
			this.InitWeaponTrans();
			this.AnimPlayWrapper(this.GetSysMotion(FieldPlayerController.ActionAnimationType.Blowed));
		}
		else if (this.hitMotionRestTime <= 0f)
		{
			base.transform.rotation = Quaternion.Euler(this.moveEndRot);
			this.InitWeaponTrans();
			this.AnimCrossFadeWrapper(this.GetSysMotion(FieldPlayerController.ActionAnimationType.Standby), new float?(0.2f));
		}
		this.moveDirection = Vector3.zero;
	}

	public virtual void DoWalking(Vector3 inputDirection)
	{
		float speed;
		// Above 0.5 runs, otherwise walks; speed is also scaled by input magnitude.
		if ((double)inputDirection.magnitude > 0.5)
		{
			speed = this.runSpeed;
			this.InitWeaponTrans();
			this.AnimCrossFadeWrapper(this.GetSysMotion(FieldPlayerController.ActionAnimationType.Run), new float?(0.2f));
		}
		else
		{
			speed = this.walkSpeed;
			this.InitWeaponTrans();
			this.AnimCrossFadeWrapper(this.GetSysMotion(FieldPlayerController.ActionAnimationType.Walk), new float?(0.2f));
		}
		this.moveDirection = inputDirection * speed;
		base.transform.LookAt(base.transform.position + this.moveDirection);
	}

	public virtual void DoMobWalking()
	{
		Vector3 delta = this.moveToPos - base.transform.position;
		Vector2 deltaXZ = new Vector2(delta.x, delta.z);
		// 0.0625 is 0.25 squared, so the mob keeps moving while the horizontal gap is at least
		// 0.25.
		if (deltaXZ.sqrMagnitude >= 0.0625f)
		{
			this.moveDirection = this.moveToPos - base.transform.position;
			// Doubling gives the speed needed to close the gap in half a second; 3 units away
			// gives 6, so with walkSpeed 4 the mob runs.
			this.moveDirection /= 0.5f;
			float speed;
			if (this.moveDirection.magnitude <= this.walkSpeed)
			{
				speed = this.walkSpeed;
			}
			else
			{
				speed = this.runSpeed;
			}
			this.moveDirection.Normalize();
			this.moveDirection *= speed;
			Vector3 lookTarget = base.transform.position + this.moveDirection;
			// Flattening the look target keeps the mob upright on slopes.
			lookTarget.y = base.transform.position.y;
			base.transform.LookAt(lookTarget);
			if (speed == this.walkSpeed)
			{
				this.AnimCrossFadeWrapper(this.GetSysMotion(FieldPlayerController.ActionAnimationType.Walk), new float?(0.2f));
			}
			else
			{
				this.AnimCrossFadeWrapper(this.GetSysMotion(FieldPlayerController.ActionAnimationType.Run), new float?(0.2f));
			}
			this.InitWeaponTrans();
		}
		else
		{
			this.moveToPosFinished = true;
			// Off a moving floor the leftover gap is moved directly; on one, the target is reset
			// to the current position.
			if (!this.moveFloor.onMoveFloor)
			{
				this.charCtrl.Move(delta);
			}
			else
			{
				this.moveToPos = base.transform.position;
			}
			this.moveDirection = Vector3.zero;
		}
		// PvPDefender is warped to moveToPos on every call, whichever branch ran.
		if (this.fieldPlayer.playerType == PlayerType.PvPDefender)
		{
			this.TransformWarp(this.moveToPos);
		}
	}

	public void StartRolling(Vector3 inputDirection)
	{
		// Input of 0.1 or less keeps the current facing.
		if ((double)inputDirection.magnitude > 0.1)
		{
			this.StartRolling(Quaternion.LookRotation(inputDirection));
		}
		else
		{
			this.StartRolling(base.transform.rotation);
		}
	}

	public virtual void StartRolling(Quaternion rotation)
	{
		base.transform.rotation = rotation;
		this.moveDirection = base.transform.rotation * Vector3.forward;
		float speed = this.stepSpeed;
		// The upward part is added before scaling, so it is multiplied by stepSpeed too;
		// stepJumpSpeed 0.5 with stepSpeed 10 gives 5 up and 10 forward.
		this.moveDirection.y += this.stepJumpSpeed;
		this.isStepping = true;
		this.stepStartTime = Time.time;
		this.currentStepTime = this.stepTime;
		this.InitWeaponTrans();
		this.AnimPlayWrapper(this.GetSysMotion(FieldPlayerController.ActionAnimationType.Step));
		this.moveDirection *= speed;
		// Invincibility outlasts the step by 0.1 seconds plus the status bonus.
		this.invincible_resttime = this.stepTime + 0.1f + this.finalStatus.rolling_invincibleTimeAdd;
	}
}
