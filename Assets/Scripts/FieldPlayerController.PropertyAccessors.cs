/*
 * Exposes the controller's state to other code through properties and small methods, most of them
 * wrapping private fields or values derived from finalStatus. Some values are computed on read:
 * the damage-area cylinders are rebuilt only after damage_area_updated is set, and the avatar
 * scale limits are read once from constData and kept in static fields. Timed states such as
 * knockback, invincibility and hit motion are started here by setting rest times. Life-bar, pet
 * and shadow helpers pass calls on to their objects and skip them when those objects are absent.
 */
using UnityEngine;
using System;
using System.Globalization;

public partial class FieldPlayerController : MonoBehaviour
{
	/// <summary>
	/// Returns the index of the first stateOrder entry equal to inType, or -1 when the type is not
	/// listed.
	/// </summary>
	private int GetStateOrder(FieldPlayerController.ActionInputType inType)
	{
		for (int i = 0; i < this.stateOrder.Length; i++) {
			if (this.stateOrder[i] == inType) {
				return i;
			}
		}
		return -1;
	}

	public float runSpeed
	{
		get
		{
			return this._runSpeed;
		}
		private set
		{
			this._runSpeed = value;
		}
	}

	public void SetRunSpeed(float _v)
	{
		this.runSpeed = _v;
	}

	public float autoApproachSpeed
	{
		get
		{
			return 12f;
		}
	}

	/// <summary>
	/// Recomputed on every read, so a change to rolling_coolTimeAdd takes effect on the next step
	/// without refreshing anything.
	/// </summary>
	public float stepCoolTime
	{
		get
		{
			return this.stepCoolTimeBase + this.finalStatus.rolling_coolTimeAdd;
		}
	}

	protected MoveFloor moveFloor { get; set; }

	protected void setGroundPos(ref Vector3 _ground_pos)
	{
		this.groundPos = _ground_pos;
	}

	protected void setGroundPosY(float _y)
	{
		this.groundPos.y = _y;
	}

	protected void getGroundPos(out Vector3 _gndPos)
	{
		_gndPos = this.groundPos;
	}

	public float groundPosY
	{
		get
		{
			return this.groundPos.y;
		}
	}

	public bool FullStopGravity
	{
		get
		{
			return this.isFullStopGravity;
		}
		set
		{
			this.isFullStopGravity = value;
		}
	}

	/// <summary>
	/// Derived only from jumpCount; actionState below reports JUMPING exactly when this is true.
	/// </summary>
	public bool isJumping
	{
		get
		{
			return this.jumpCount > 0;
		}
	}

	public bool IsBoarding
	{
		get
		{
			return this.isBoarding;
		}
		set
		{
			this.isBoarding = value;
		}
	}

	protected int emotion_effect_random_value
	{
		get
		{
			return this.m_emotion_effect_random_value;
		}
		set
		{
			this.m_emotion_effect_random_value = value;
		}
	}

	public float getJumpStartTime()
	{
		return this.jumpStartTime;
	}

	public float getJumpStartHeight()
	{
		return this.jumpStartHeight;
	}

	public virtual bool IsAppersSkill()
	{
		return this.skillContoroler.CheckSkillState(SkillState.Appears);
	}

	public virtual SkillElement UsingSkillElement()
	{
		return this.skillContoroler.UsingSkillElement;
	}

	public bool IgnoreRangeDisp
	{
		get
		{
			return this.ignore_range_disp;
		}
		set
		{
			this.ignore_range_disp = value;
		}
	}

	/// <summary>
	/// Rebuilds the array only when damage_area_updated is set, then clears the flag, so repeated
	/// reads return the same cached cylinders until the flag is set again.
	/// </summary>
	public Cylinder[] damage_areaS
	{
		get
		{
			if (this.damage_area_updated)
			{
				this.damage_area_updated = false;
				if (this.IsMob)
				{
					// The loop is bounded by damage_area_dataS, and entry i of monster.damage_area
					// fills slot i. Null entries and zero-radius entries are skipped, so their
					// slots keep whatever they held before.
					for (int i = 0; i < this.damage_area_dataS.Length; i++)
					{
						DamageArea damageArea2 = this.monster.damage_area[i];
						if (damageArea2 == null || damageArea2.damage_radius == 0f)
						{
							continue;
						}
						Transform bone = this.getBone(damageArea2.bone_name);
						// A missing bone falls back to a body-sized cylinder at the object's
						// origin built from hitRadius and hitHeight.
						if (bone == null)
						{
							this.damage_area_dataS[i] = new Cylinder(base.transform.position, (float)this.hitRadius, (float)this.hitHeight, i);
							continue;
						}
						// Zero translation and unit scale make this a pure rotation, so
						// MultiplyVector turns the offset into bone space. An offset of (0,1,0) on
						// a bone turned 90° about Z becomes (-1,0,0), which is then added to the
						// bone position.
						Matrix4x4 identity = default(Matrix4x4);
						identity.SetTRS(Vector3.zero, bone.rotation, new Vector3(1f, 1f, 1f));
						Vector3 vector2 = bone.position + identity.MultiplyVector(new Vector3(damageArea2.position_x, damageArea2.position_y, damageArea2.position_z));
						float damage_radius = damageArea2.damage_radius;
						// The radius doubles as the height, giving a cylinder as tall as it is
						// wide.
						this.damage_area_dataS[i] = new Cylinder(vector2, damage_radius, damage_radius, i);
					}
				}
				else
				{
					// Every other controller has a single cylinder in slot 0, raised 0.9 above the
					// transform origin.
					Vector3 vector = base.transform.position;
					vector.y += 0.9f;
					this.damage_area_dataS[0] = new Cylinder(vector, (float)this.hitRadius, (float)this.hitHeight, 0);
				}
			}
			return this.damage_area_dataS;
		}
	}

	public AvatarDisplay GetAvatar
	{
		get
		{
			return this.ava;
		}
	}

	public GameObject avatar
	{
		protected get
		{
			return this.m_avatar;
		}
		set
		{
			this.m_avatar = value;
		}
	}

	private int? tempAvatarSexNo { get; set; }

	public int EventstaffType
	{
		get
		{
			return this.eventstaff_type;
		}
		set
		{
			this.eventstaff_type = value;
		}
	}

	public int GeneralValue
	{
		get
		{
			return this.generalValue;
		}
		set
		{
			this.generalValue = value;
		}
	}

	public float ScaleAdd
	{
		get
		{
			return this.finalStatus.avatar_scaleAdd + this.finalStatus.vip_chara_scale_add;
		}
		set
		{
			// Does nothing until an avatar object is assigned. Only the avatar part is clamped;
			// the VIP part is added unclamped. With value 0.5, an upper limit of 0.3 and a VIP add
			// of 0.1, the result is 1 + 0.3 + 0.1 = 1.4 on every axis.
			if (this.m_avatar != null)
			{
				float newAvaScale = Mathf.Clamp(value, FieldPlayerController.ScaleAddLowerLimit, FieldPlayerController.ScaleAddUpperLimit);
				this.SetFinalStatus_AvatarScaleAdd(newAvaScale);
				// Reads finalStatus as it stands after SetFinalStatus_AvatarScaleAdd has run.
				float scale = 1f + this.finalStatus.avatar_scaleAdd + this.finalStatus.vip_chara_scale_add;
				this.avatar.transform.localScale = new Vector3(scale, scale, scale);
			}
		}
	}

	/// <summary>
	/// Parsed once and cached in a static nullable, so all controllers share it. The constant is
	/// treated as a percentage, so "30" gives 0.3, and a missing constant gives 0. The invariant
	/// culture makes the parse read "12.5" the same on every locale.
	/// </summary>
	private static float ScaleAddUpperLimit
	{
		get
		{
			if (FieldPlayerController.scaleAddUpperLimit == null)
			{
				ConstElement constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find("avatar_scale_add_upper");
				if (constElement != null)
				{
					FieldPlayerController.scaleAddUpperLimit = new float?(float.Parse(constElement.value[0], CultureInfo.InvariantCulture) / 100f);
				}
				else
				{
					FieldPlayerController.scaleAddUpperLimit = new float?(0f);
				}
			}
			return FieldPlayerController.scaleAddUpperLimit.Value;
		}
	}

	/// <summary>
	/// Cached the same way as the upper limit, from the "avatar_scale_add_lower" constant.
	/// </summary>
	private static float ScaleAddLowerLimit
	{
		get
		{
			if (FieldPlayerController.scaleAddLowerLimit == null)
			{
				ConstElement constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find("avatar_scale_add_lower");
				if (constElement != null)
				{
					FieldPlayerController.scaleAddLowerLimit = new float?(float.Parse(constElement.value[0], CultureInfo.InvariantCulture) / 100f);
				}
				else
				{
					FieldPlayerController.scaleAddLowerLimit = new float?(0f);
				}
			}
			return FieldPlayerController.scaleAddLowerLimit.Value;
		}
	}

	public virtual int ReincarnationCount
	{
		get
		{
			return this.reincarnationCount;
		}
		set
		{
			this.reincarnationCount = value;
		}
	}

	public void SetHpBarShowStartTime()
	{
		if (this.lifeBarPanel != null)
		{
			this.lifeBarPanel.SetHpBarShowStartTime();
		}
	}

	public virtual void IsInHpBarViewDist(bool isIn)
	{
		if (this.lifeBarPanel != null)
		{
			this.lifeBarPanel.isInViewDist = isIn;
		}
	}

	public void LifeBarUpdate()
	{
		if (this.lifeBarPanel != null)
		{
			this.lifeBarPanel.NameUpdate();
		}
	}

	public void LifeBarColorUpdate()
	{
		if (this.lifeBarPanel != null)
		{
			this.lifeBarPanel.LifeBarColorChange();
		}
	}

	public void LifeBarInit()
	{
		if (this.lifeBarPanel != null)
		{
			this.lifeBarPanel.Init();
		}
	}

	public Coroutine GuildInfoUpdate()
	{
		return base.StartCoroutine(this.UpdateGuildInfo());
	}

	public bool IsCondtion()
	{
		return this.condition_manager.IsAnyCondition();
	}

	public bool IsNotActionCondition()
	{
		return this.condition_manager.IsNotAction();
	}

	/// <summary>
	/// Only positive costs are adjusted. With _sp 20, a rate of 0.25 and a flat add of -3, the cost
	/// becomes 20 + 5 - 3 = 22. The cast truncates, so 10 × 0.25 adds 2, not 3. The clamp raises
	/// any result below 1 to 1, so modifiers cannot make a positive cost free. Zero or negative
	/// input is returned unchanged.
	/// </summary>
	public int CalcSkillCost(int _sp)
	{
		if (_sp > 0)
		{
			_sp += (int)((float)_sp * this.finalStatus.sp_costAdd_rate) + this.finalStatus.sp_costAdd;
			_sp = Mathf.Clamp(_sp, 1, _sp);
		}
		return _sp;
	}

	public byte AttackElementNo
	{
		get
		{
			// The own-player and other-player branches both read atkElementNo when the object is a
			// PlayerController. Monsters map their own element number through MonsterUtil, and
			// every other case yields 0.
			if (this.isOwnPC)
			{
				PlayerController playerController = this as PlayerController;
				if (playerController != null)
				{
					return (byte)playerController.playerStatus.atkElementNo;
				}
			}
			else if (this.IsOPC)
			{
				PlayerController playerController = this as PlayerController;
				if (playerController != null)
				{
					return (byte)playerController.playerStatus.atkElementNo;
				}
			}
			else if (this.IsMob)
			{
				if (this.monster != null)
				{
					return MonsterUtil.getElementNo(this.monster.atk_element_no);
				}
			}
			return 0;
		}
	}

	public SkillInstance.ActionState actionState
	{
		get
		{
			return (!this.isJumping) ? SkillInstance.ActionState.NORMAL : SkillInstance.ActionState.JUMPING;
		}
	}

	public bool IsSuperArmor
	{
		get
		{
			return this.finalStatus.superarmor_enable;
		}
	}

	public bool IsStepping
	{
		get
		{
			return this.isStepping;
		}
	}

	public bool IsSheathe()
	{
		return this.isSheathe;
	}

	public bool getIsEmotioning()
	{
		return this.isEmotioning;
	}

	public bool isAnyAction()
	{
		return this.skillContoroler.isAttacking() || this.isStepping || this.isUsingItem || this.isLandingWaiting || this.isEmotioning;
	}

	public bool isAnyActionNotEmotion()
	{
		return this.skillContoroler.isAttacking() || this.isStepping || this.isUsingItem || this.isLandingWaiting;
	}

	public string VoiceID { get; set; }

	public bool invincible
	{
		get
		{
			// Any nonzero remaining time counts as invincible.
			return this.invincible_resttime != 0f;
		}
	}

	public void StartInvincible(float x)
	{
		this.invincible_resttime = x;
	}

	public bool blowedEnable
	{
		get
		{
			return this.blowedRestTime > 0f;
		}
	}

	/// <summary>
	/// While jumping the vertical part of dir is dropped. The last part of the distance, up to
	/// blowedBreakDist, is braked at blowedBreakAccel and takes sqrt(2d/a); the remainder runs at
	/// full speed. With dist 5, break distance 2, speed 10 and accel 4, the rest time is 0.3 + 1 =
	/// 1.3.
	/// </summary>
	public void StartBlowed(Vector3 dir, float dist)
	{
		if (this.isJumping)
		{
			dir.y = 0f;
		}
		float d = Mathf.Min(dist, this.blowedBreakDist);
		float time = (dist - d) / this.blowedMaxVelocitySpeed;
		this.blowedRestTime = time + (float)Math.Sqrt((double)(2f * d / this.blowedBreakAccel));
		// dir is not normalized here, so its length scales the starting velocity.
		this.blowedVel = dir * this.blowedMaxVelocitySpeed;
	}

	public GameObject PlayingHitEffObj
	{
		get
		{
			return this.playingHitEffObj;
		}
		set
		{
			this.playingHitEffObj = value;
		}
	}

	public virtual void StartHitMotion()
	{
		// No hit reaction while any action or emotion runs, for monsters with hit_motion_enabled
		// 0, or for dead characters.
		if (this.isAnyActionNotEmotion() || this.isEmotioning)
		{
			return;
		}
		if (this.monster != null && this.monster.hit_motion_enabled == 0)
		{
			return;
		}
		if (this.isDead)
		{
			return;
		}
		SysmotionElement sysMotion = this.GetSysMotion(FieldPlayerController.ActionAnimationType.Damage);
		AnimationClip animationClip = this.charAnim.GetClip((sysMotion != null) ? sysMotion.motion_name : null);
		// The rest time is set before the super-armor check, so super-armored mobs still get the
		// timer but skip the animation and the resets below.
		if (animationClip != null)
		{
			this.hitMotionRestTime = animationClip.length;
		}
		if (this.isMob && this.IsSuperArmor)
		{
			return;
		}
		this.SheatheCancel();
		this.InitWeaponTrans();
		this.EmotionInit();
		this.AnimPlayWrapper(sysMotion);
	}

	public void DamageHitEffect()
	{
		// Runs only when damage effects are drawn and IsHitEffectAnim is not set, so a second call
		// while the flag is set starts nothing.
		if (SceneManager.inst.IsDmgEffDraw && !this.IsHitEffectAnim)
		{
			base.StartCoroutine(this.HitEffectAnimation());
		}
	}

	public bool IsHitEffectAnim { get; set; }

	protected void SetDamageEffectColor(ref Color col)
	{
		if (!this.viewModelRenderer || this.viewModelRenderer.materials == null)
		{
			return;
		}
		// Writes the color to every material on the view-model renderer through the shared shader
		// property id.
		for (int i = 0; i < this.viewModelRenderer.materials.Length; i++)
		{
			this.viewModelRenderer.materials[i].SetColor(AvabelShaders.damageEffectColorId, col);
		}
	}

	public PetController PetCtrl
	{
		get
		{
			return this.m_PetCtrl;
		}
		set
		{
			this.m_PetCtrl = value;
		}
	}

	public int TakePetNo
	{
		get
		{
			return this.m_TakePetNo;
		}
		set
		{
			this.m_TakePetNo = value;
		}
	}

	public void SetPetInfo(int no)
	{
		this.SetPetInfo(GlobalResources.GLOBAL_RESOURCES.petsData.Find(no));
	}

	/// <summary>
	/// An existing controller is reinitialized with ele, or deleted when ele is null. Without one,
	/// PetController.Create is called with ele even when it is null.
	/// </summary>
	public void SetPetInfo(PetsElement ele)
	{
		if (this.m_PetCtrl != null)
		{
			if (ele != null)
			{
				this.PetCtrl.Init(this, ele);
			}
			else
			{
				this.PetCtrl.Delete();
			}
		}
		else
		{
			PetController.Create(this, ele);
			// This check relies on Create having assigned m_PetCtrl. Only the own player's pet is
			// kept across scene loads.
			if (this.isOwnPC && this.m_PetCtrl != null)
			{
				this.m_PetCtrl.DontDestroyOnLoad();
			}
		}
	}

	public bool IsBlackList
	{
		get
		{
			// Reports true only when both global blacklist-hiding settings are on;
			// IsBlackListResist returns the raw flag.
			return OPCManager.inst.IsBlackListUnDisp && BlackListManager.isBlackListRegistDispSettingField && this.m_isBlackList;
		}
		set
		{
			// The setter also turns this character's effects off while it is blacklisted and back
			// on when the flag is cleared.
			this.m_isBlackList = value;
			this.SetEffectRender(!value);
		}
	}

	public bool IsBlackListResist
	{
		get
		{
			return this.m_isBlackList;
		}
	}

	public void Init()
	{
		// Creates the shadow only once and never for object NPCs; ChangeShadowObject always
		// destroys and replaces it.
		if (this.shadowObj == null && !this.isObjNPC)
		{
			this.shadowObj = EffectManager.SetShadowObject(base.gameObject);
		}
	}

	public void ChangeShadowObject()
	{
		if (this.shadowObj != null)
		{
			UnityEngine.Object.Destroy(this.shadowObj);
		}
		this.shadowObj = EffectManager.SetShadowObject(base.gameObject);
	}

	public void SetLifeBarAndNameEnable(bool flag)
	{
		if (this.lifeBarPanel != null)
		{
			this.lifeBarPanel.SetOptionEnable(flag);
		}
	}

	/// <summary>
	/// Writes to ConstantData rather than to a field of this controller.
	/// </summary>
	public virtual void SetWalkBaseSpeed(float value)
	{
		ConstantData.walkSpeed = value;
	}

	public virtual void SetRunBaseSpeed(float value)
	{
		ConstantData.runSpeed = value;
	}
}
