/*
 * Runs one character's skill use as a per-frame state machine. A Start call resets the state and
 * adds up attack and cast speed from the controller, the optional adjustment and, for the own
 * character, boost buffs. It then loads motion data and effect objects and picks the first state.
 * Update then moves through AutoApproach, Casting, Appears, DelayAfterCast and SkillForbid,
 * possibly several in one frame, and along the way steers toward a target found in a forward cone,
 * plays animation, sound and voice, sends network messages for the own character and builds the
 * attack collisions. Motion moves merge scripted direction steps with master-bone animation
 * displacement into the controller's moveDirection, and StopSkill returns everything to
 * SkillReady.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class SkillControler {
	/// <summary>
	/// Shared static reference, taken once when the class is first initialised, not per instance.
	/// </summary>
	protected static GlobalResources gr = GlobalResources.GLOBAL_RESOURCES;

  /// <summary>
  /// These four references are filled by the constructor, from the scene singletons or by a
  /// component search.
  /// </summary>
  protected NetManager netManager;
  protected FieldPlayerManager fldPlManager;
  protected EffectManager effManager;
  protected FieldPlayerController playerController;
  private Transform transform;
  /// <summary>
  /// SkillReady is the idle state: isAttacking reports false only here, and Update returns at once
  /// while in it.
  /// </summary>
  private SkillState skillState = SkillState.SkillReady;
  /// <summary>
  /// Point passed to collision generation; each StartSkill resets it to the current position, and
  /// later steps may replace it with a selected or target point.
  /// </summary>
  private Vector3 selectedPosition = Vector3.zero;

  private AttackTest attackTest;
  /// <summary>
  /// State seen on the previous Update pass; Update compares it with skillState to detect entry
  /// into a state and run that state's one-time setup.
  /// </summary>
  private SkillState initializedState;
  /// <summary>
  /// Set only by StartSkillState and cleared by every StartSkill; when Update finds the current
  /// state equal to an Appears limit it moves the limit to DelayAfterCast.
  /// </summary>
  private SkillState? limitSkillState;

  // AdjustMove用のターゲットの位置情報
  private bool validPosTarget;
  /// <summary>
  /// validPosTarget tells AutoApproach whether posTarget is a real goal; posTargetRange is added to
  /// the 1-unit stop distance; targetPlayer is the last found target, used when collisions are
  /// generated.
  /// </summary>
  private Vector3 posTarget;
  private FieldPlayer targetPlayer;
  private float posTargetRange;
  private bool tgtPosSelected = false;

  /// <summary>
  /// Created in PrepareSkillMotion and destroyed by DestroyEffect; the adjust and cast effects are
  /// created only under their own conditions.
  /// </summary>
  private EffectController usedAdjustEffect;
  protected EffectController usedCastEffect;
  protected EffectController usedInvokeEffect;

  public SkillMotionElement usedSkillMotion;

  /// <summary>
  /// Null means no skill is in use, and Update then does nothing.
  /// </summary>
  public SkillElement UsingSkillElement;
  /// <summary>
  /// Item number passed to the boost buff check; it keeps its value until SetUsingSkillItemNo is
  /// called again.
  /// </summary>
  private int usingSkillItemNo = 0;

	// スキル発動開始時刻
  protected float autoApprochStartTime;
  /// <summary>
  /// Time.time at entry to each state, set on the first Update pass in that state and compared with
  /// the scaled elapsed time.
  /// </summary>
  protected float castStartTime;
  protected float invokeStartTime;
  protected float stiffenStartTime;

  // モーション移動用
  private float motionMoveStartTime;
  /// <summary>
  /// Steps copied from the motion data, walked in order by usedMotionMoveIndex; motionMoveStartTime
  /// restarts for each step, and the base direction holds only the yaw taken at motion start.
  /// </summary>
  private MotionMoveElement[] motionMoveUsingElementS;
  private Vector3 baseMotionMoveDirection;
  private int usedMotionMoveIndex;

  /// <summary>
  /// True once the current step's direction has been applied, so later frames in the same step
  /// leave moveDirection alone; reset on each step advance.
  /// </summary>
  private bool isMotionMovedOnce = false;
  private bool isMotionMoving = false;
  // モーション移動のアニメーションスピード、アニメーションクリップを使用する場合は現在の値であることに注意して使用すること
  private float motionMoveSpeed;
  /// <summary>
  /// Master bone local position and the animation velocity from the previous frame, used to turn
  /// bone motion into per-frame deltas; both reset to zero by StartMotionMove.
  /// </summary>
  private Vector3 previousMasterPosition;
  private Vector3 previousAnimationMoveDirection;
  /// <summary>
  /// When either flag is set, UpdateMotionMove measures the animation term against the incoming
  /// moveDirection instead of the previous animation velocity.
  /// </summary>
  private bool gravityDisable = false;
  private bool fullgravityDisable = false;

  // 詠唱モーション時間を考慮した発動時間計算用
  private float invokeTimeFromMotionTime = 0;

  // 各種リソース再生速度
  private float currentSpeed = 1.0f;
  /// <summary>
  /// Multipliers on elapsed time: attack speed scales the invoke and stiffen waits, cast speed
  /// scales the cast wait, and both set animation playback speed.
  /// </summary>
  private float castSpeed = 1.0f;

  // スキル調整ステータス情報
  private SkillAdjustStatus? skill_adjust;
  /// <summary>
  /// Passed unchanged to the invoke network message and to collision generation.
  /// </summary>
  private Vector3 skillDirection;

  /// <summary>
  /// Without a SceneManager instance the services are found by searching the scene instead of read
  /// from singletons.
  /// </summary>
  public SkillControler(FieldPlayerController playerController) {
	  if (SceneManager.inst != null) {
      netManager = NetManager.inst;
      fldPlManager = FieldPlayerManager.inst;
		  effManager = EffectManager.inst;
	  } else {
			netManager = CommonUtilBase.FindUnityComponent<NetManager>();
			fldPlManager = CommonUtilBase.FindUnityComponent<FieldPlayerManager>();
      effManager = CommonUtilBase.FindUnityComponent<EffectManager>();
	  }

    this.playerController = playerController;
    transform = playerController.transform;
  }

  private void setCurrentSpeed(float _atkSpd) {
    currentSpeed = _atkSpd;
  }

  /// <summary>
  /// Speeds combine by addition, for example 1.0 from the controller plus 0.2 from the adjustment
  /// plus a buff value of 15 gives 1.35.
  /// </summary>
  private void addCurrentSpeed(float _atkSpd) { currentSpeed += _atkSpd;
  }

  private void setCastSpeed(float _cstSpd) { castSpeed = _cstSpd;
  }

  private void addCastSpeed(float _cstSpd) { castSpeed += _cstSpd;
  }

  private void setMotionMoveSpeed(float _momvSpd) { motionMoveSpeed = _momvSpd;
  }

  /// <summary>
  /// Hands the attack, cast and motion-move speeds to the three callbacks in that order.
  /// </summary>
  public void ParamAT(System.Action<float> _atkSpeed, System.Action<float> _castSpeed, System.Action<float> _momvSpeed) {
    _atkSpeed(currentSpeed);
    _castSpeed(castSpeed);
    _momvSpeed(motionMoveSpeed);
  }

  public void SetUsingSkillItemNo(int skillItemNo) {
    usingSkillItemNo = skillItemNo;
  }

  public bool CheckSkillState(SkillState state) {
    return (this.skillState == state);
  }

  public bool isAttacking() {
    return !(skillState == SkillState.SkillReady);
  }

  /// <summary>
  /// Only destroys the effect objects; the skill state is left as it is.
  /// </summary>
  public void OnDestroy() {
    DestroyEffect();
  }

  private void DestroyEffect() {
    if (null != usedAdjustEffect) {
      UnityEngine.Object.Destroy(usedAdjustEffect.gameObject);
    }
    if (null != usedCastEffect) {
      UnityEngine.Object.Destroy(usedCastEffect.gameObject);
    }
    if (null != usedInvokeEffect) {
      UnityEngine.Object.Destroy(usedInvokeEffect.gameObject);
    }
  }

  /// <summary>
  /// Clearing the skill and returning to SkillReady makes Update return at once; StopMotionMove
  /// then restores the animation and gravity settings before the effects are destroyed.
  /// </summary>
  public void StopSkill() {
    UsingSkillElement = null;
    skillState = SkillState.SkillReady;
    StopMotionMove();
    DestroyEffect();
  }

  /// <summary>
  /// Runs the chainType 0 path of StartSkill, then forces the given state as both current state and
  /// limit and fixes the target at pos with no extra range. The selection is kept only for MYSTIC
  /// and FORCE characters; for others tgtPosSelected stays as StartSkill left it.
  /// </summary>
  public bool StartSkillState(SkillElement tSkill, SkillState state, Vector3 pos, SkillAdjustStatus? skill_adjust, bool tgtPosSelected, Vector3 skillDirection) {
    if (!StartSkill(tSkill, 0, skill_adjust, skillDirection)) return false;

    skillState = state;
    limitSkillState = state;
    validPosTarget = true;
    posTargetRange = 0;
    posTarget = pos;
    this.skillDirection = skillDirection;

    if (tgtPosSelected
    && (playerController.fieldPlayer.playerType == GameConstants.PlayerType.MYSTIC
    ||  playerController.fieldPlayer.playerType == GameConstants.PlayerType.FORCE)) {
      // 対象選択の場合、選択地点を保持する
      this.tgtPosSelected = tgtPosSelected;
      selectedPosition = pos;
    }
    return true;
  }

	/// <summary>
	/// Same as the overload above but keeps the targeting chosen by StartSkill.
	/// </summary>
	public bool StartSkillState(SkillElement tSkill, SkillState state, SkillAdjustStatus? skill_adjust, Vector3 skillDirection) {
    if (!StartSkill(tSkill, 0, skill_adjust, skillDirection)) return false;

		this.skillState = state;
		this.limitSkillState = state;
		return true;
	}

  /// <summary>
  /// Chained start: whatever state the base call picked, this enters Casting with a fixed, selected
  /// target. The effects were already made by the inner call using the state it picked.
  /// </summary>
  public bool StartSkill(SkillElement tSkill, byte chainType, Vector3 targetPos, SkillAdjustStatus? skill_adjust, bool tgtPosSelected, Vector3 skillDirection) {
    if (!StartSkill(tSkill, chainType, skill_adjust, skillDirection)) return false;

    this.skillState = SkillState.Casting;
    this.validPosTarget = true;
    this.posTarget = targetPos;
    this.tgtPosSelected = tgtPosSelected;
    selectedPosition = targetPos;
	  posTargetRange = 0;
	  return true;
  }

  public bool StartSkill(SkillElement tSkill, byte chainType, SkillAdjustStatus? skill_adjust, Vector3 skillDirection) {
    this.skillState = SkillState.AutoApproach;
    UsingSkillElement = tSkill;
    StopMotionMove();
    // 初回のUpdateでステート変化として扱うため未定義の値にしておく
    initializedState = (SkillState)(-1);
	  this.limitSkillState = null;
    invokeTimeFromMotionTime = 0;
    // Default collision point is where the character stands when the skill starts.
    selectedPosition = transform.position;
    this.skillDirection = skillDirection;
    this.skill_adjust = skill_adjust;

	  // Speeds are rebuilt from scratch on every start, so boosts from an earlier skill do not
	  // carry over.
	  setCurrentSpeed(playerController.attackSpeed);
	  setCastSpeed(playerController.castSpeed);

	  if (skill_adjust != null) {
		  addCurrentSpeed(skill_adjust.Value.attackSpeed);
      addCastSpeed(skill_adjust.Value.castSpeed);
	  }

    List<BuffExElement> targetBuffExElement = null;
    // Boost buffs apply only to the own character; the loop relies on the callback having filled
    // the list whenever the check returns true, and effect_value is a percentage, so 20 adds 0.2.
    if (playerController.isOwnPC
    &&  PlayerController.inst.CheckSkillBoostBuff( (List<BuffExElement> res) => { targetBuffExElement = res; }, usingSkillItemNo, BuffExElement.BuffExEffectType.ATTACK_BOOST, BuffExElement.BuffExEffectType.CAST_BOOST) ) {
      for (int i = 0; i < targetBuffExElement.Count; i++) {
        BuffExElement ele = targetBuffExElement[i];
        if (ele.effect_type == (int) BuffExElement.BuffExEffectType.ATTACK_BOOST) {
          addCurrentSpeed(ele.effect_value * 0.01f);
        } else if (ele.effect_type == (int) BuffExElement.BuffExEffectType.CAST_BOOST) {
          addCastSpeed(ele.effect_value * 0.01f);
        }
      }
    }

    // chainType picks the first state: 1 and 2 approach first; with 2 a coordinate-selecting skill
    // drops its position target, otherwise the selection flag is cleared. Players with auto adjust
    // also approach; all others cast at once with every target cleared.
    if (chainType == 1) {
      // ポータルを使わずに座標位置に対してスキルを発動
      this.skillState = SkillState.AutoApproach;
    } else if (chainType == 2) {
      // ワープから敵に対してスキルを発動
      if (UsingSkillElement.coordinate_selecting) {
        this.skillState = SkillState.AutoApproach;
        validPosTarget = false;
      } else {
        tgtPosSelected = false;
        this.skillState = SkillState.AutoApproach;
      }
    } else if (playerController is PlayerController && (playerController as PlayerController).useAutoAdjust) {
      this.skillState = SkillState.AutoApproach;
    } else {
      this.skillState = SkillState.Casting;
      tgtPosSelected = false;
      targetPlayer = null;
      validPosTarget = false;
    }

    // While jumping, a skill_type 2 skill sets jumpCount to 1; on the ground, horizontal movement
    // stops at skill start.
    if (playerController.isJumping) {
      if (UsingSkillElement.skill_type == 2) {
        playerController.jumpCount = 1;
      }
    } else {
      playerController.moveDirection = Vector3.zero;
    }

    // Old effects go before new ones are made, and PrepareSkillMotion must run after the state is
    // chosen because it reads skillState.
    DestroyEffect();
    PrepareSkillMotion();

    return true;
  }

  /// <summary>
  /// Mobs always use the first weapon motion, players the motion for their weapon category and dual
  /// type. Effect quality is per player when a scene exists and SIMPLE otherwise.
  /// </summary>
  private void PrepareSkillMotion() {
	SkillElement tSkill = UsingSkillElement;
    if (playerController.IsMob) {
      usedSkillMotion = tSkill.skill_motion_by_weapon[0];
    } else {
      usedSkillMotion = GetSkillMotion(tSkill);
    }

    AvatarUtilBase.GraphicsQualityType type = AvatarUtilBase.GraphicsQualityType.NORMAL;
    if (playerController != null && SceneManager.inst != null) {
      type = SceneManager.inst.GetEffectQualityType(playerController.fieldPlayer.playerNo);
    } else {
      type = AvatarUtilBase.GraphicsQualityType.SIMPLE;
    }

    // With no motion, no effects are created and invokeTimeFromMotionTime stays 0.
    if (usedSkillMotion == null) {
      return;
    }

    if (skillState == SkillState.AutoApproach && tSkill.adjustment_target != 0) {
      // 対象への接近中エフェクト
      usedAdjustEffect = EffectManager.GetEffectObject(usedSkillMotion.adjustment_effect_id, usedSkillMotion.adjustment_effect_display_time, usedSkillMotion.adjustment_effect_start_time, type);
    }

    if ((skillState == SkillState.AutoApproach || skillState == SkillState.Casting) && tSkill.spellcasting_time > 0) {
      // 詠唱エフェクト
      usedCastEffect = EffectManager.GetEffectObject(usedSkillMotion.spellcasting_effect_id, usedSkillMotion.spellcasting_effect_display_time, usedSkillMotion.spellcasting_effect_start_time, type);
    }

    // 攻撃用スキルオブジェクトの準備
    usedInvokeEffect = EffectManager.GetEffectObject(usedSkillMotion.invoke_effect_id, usedSkillMotion.invoke_effect_display_time, usedSkillMotion.invoke_effect_start_time, type);

    if (!playerController.isMob && !playerController.isFixedAvatarMonster) {
      PlayerController.AddAnimationClip(usedSkillMotion, playerController.charAnim, playerController.isOwnPC);
    }

    // With invoke_time 0 the wait becomes the invoke clip length; a 1.2 s clip at attack speed 1.5
    // fires after 0.8 s of real time.
    if (tSkill.invoke_time == 0) {
      // 発動時間が0の場合は、invoke_motionの最後で発動
      if (usedSkillMotion.invoke_motion != null && playerController.charAnim[usedSkillMotion.invoke_motion.mot_anim_name] != null) {
        invokeTimeFromMotionTime = playerController.charAnim.GetClip(usedSkillMotion.invoke_motion.mot_anim_name).length;
      }
    }
  }

  /// <summary>
  /// Each pass either sets isEnd to wait for a later frame or changes state and loops, so the new
  /// state's entry setup runs in the same frame; a zero cast time therefore goes from Casting into
  /// Appears at once.
  /// </summary>
  public void Update() {
    bool isEnd = false;
    while (!isEnd) {
      SkillState? limitState = limitSkillState;
      if (limitState.HasValue && skillState == limitState.Value) {
        if (limitState.Value == SkillState.Appears) {
          limitSkillState = SkillState.DelayAfterCast;
        }
      }

      if (UsingSkillElement == null) {
        return;
      }
      if (skillState == SkillState.SkillReady) {
        return;
      }

      SkillElement skill = UsingSkillElement;
      var playerCon = playerController as PlayerController;
      // On the first pass after a start this is true, because initializedState was set to an
      // undefined value.
      bool isStateChanged = !(skillState == initializedState);
      initializedState = skillState;

      switch(skillState) {
        case SkillState.AutoApproach: {
          if (isStateChanged) {
            // Approach time is measured from here; the adjustment animation cross-fades in over
            // 0.2 s.
            autoApprochStartTime = Time.time;
            if (usedSkillMotion != null && usedSkillMotion.adjustment_motion != null) {
              PlayAnimation(playerController, usedSkillMotion.adjustment_motion.mot_anim_name, 1f, 0.2f);
            }
          }

          // The target is searched again every frame, so a moving target is followed and
          // validPosTarget may change.
          UpdateAdjustMoveTarget(playerCon);

          bool isApproached = false;
          if (!validPosTarget) {
            isApproached = true;
          } else {
            // Faces the target horizontally only, and while the approach goes on the own character
            // sends its target and position every frame.
            transform.LookAt(new Vector3(posTarget.x, transform.position.y, posTarget.z));
            if (playerCon != null && playerCon.useAutoAdjust) {
              playerCon.playerCamera.setSkillMode(posTarget, transform.position);
            }
            if (playerController.isOwnPC) {
              netManager.SendAdjustMove(skill.skill_no, posTarget.x, posTarget.y, posTarget.z, transform.position.x, transform.position.y, transform.position.z, tgtPosSelected);
            }

            // Type 1 walks forward until the horizontal distance is under 1 plus the target
            // radius, so with a hit radius of 0.5 it stops inside 1.5 units.
            if (skill.adjustment_type == 1) {
              // 対象の位置まで接近
              Vector3 distance = transform.position - new Vector3(posTarget.x, transform.position.y, posTarget.z);
              if (distance.magnitude < 1f + posTargetRange) {
                isApproached = true;
              } else {
                float approachSpeed = playerController.autoApproachSpeed;
                playerController.moveDirection = transform.rotation * Vector3.forward;
                playerController.moveDirection *= approachSpeed;
                if (playerController.charCtrl.isGrounded) {
                  playerController.jumpCount = 0;
                }
              }
            } else if (skill.adjustment_type == 2) {
              playerController.moveDirection = Vector3.zero;
              isApproached = true;
            } else {
              isApproached = true;
            }
          }

          // The approach ends after 1 second even if the target was not reached.
          if (Time.time - autoApprochStartTime > 1f) {
            isApproached = true;
          }

          if (!isApproached) {
            isEnd = true;
            break;
          }

          // Movement stops, and the character faces the target once more before casting.
          playerController.moveDirection = Vector3.zero;
          skillState = SkillState.Casting;
          if (validPosTarget) {
            transform.LookAt(new Vector3(posTarget.x, transform.position.y, posTarget.z));
          }
          break;
        }
        case SkillState.Casting: {
          if (isStateChanged) {
            // Checked only on entry to Casting: a player who cannot pay the skill cost has the
            // skill stopped without any cast being sent.
            if (playerCon != null && !playerCon.HasSkillCost(skill)) {
              StopSkill();
              return;
            }
            castStartTime = Time.time;

            if (usedSkillMotion != null) {
              // The casting animation and its motion move run only when the skill has a cast time;
              // sound and the cast effect do not depend on it.
              if (usedSkillMotion.spellcasting_motion != null && skill.spellcasting_time > 0f) {
                string castAnimName = usedSkillMotion.spellcasting_motion.mot_anim_name;
                PlayAnimation(playerController, castAnimName, castSpeed, 0f);
                StartMotionMove(usedSkillMotion.spellcasting_motion, castSpeed, castAnimName);

                var ele = usedSkillMotion.spellcasting_motion;
                if ( playerController.isOwnPC ) PlayerCamera.inst.SetCameraEffectPlaybackRate(castSpeed);
                if (!string.IsNullOrEmpty(ele.voiceType)) {
                  CommonUtilBase.StartCoroutine(PlayMotionVoice(ele));
                }
              }

              if (!string.IsNullOrEmpty(usedSkillMotion.spellcasting_sound_id)) {
                // SE 再生
                SceneManager.soundManager.AddSound(usedSkillMotion.spellcasting_sound_id, playerController.transform.position, usedSkillMotion.spellcasting_sound_start_time, playerController.isOwnPC);
              }
            }

            // Skill spell effect Play
            playerController.OccurEffect(usedCastEffect);

            // The cast point is the target for coordinate skills with a valid target, otherwise 3
            // units ahead; the direction_* arguments carry the current position.
            if (playerController.isOwnPC) {
              Vector3 castPosition = (skill.coordinate_selecting && validPosTarget) ? posTarget : transform.position + transform.rotation * (Vector3.forward * 3f);
              NetManager _netManager = netManager;
              int _skill_no = UsingSkillElement.skill_no;
              float position_x = castPosition.x;
              float position_y = castPosition.y;
              float position_z = castPosition.z;
              float direction_x = transform.position.x;
              float direction_y = transform.position.y;
              float direction_z = transform.position.z;
              _netManager.SendCastSpell(_skill_no, position_x, position_y, position_z, direction_x, direction_y, direction_z, tgtPosSelected);
            }
          }

          UpdateMotionMove();

          // Casting ends once castSpeed times elapsed time reaches spellcasting_time; a 2 s cast
          // at speed 1.25 ends after 1.6 s.
          if (castSpeed * (Time.time - castStartTime) < skill.spellcasting_time) {
            isEnd = true;
            break;
          }

          skillState = SkillState.Appears;
          break;
        }
        case SkillState.Appears: {
          if (isStateChanged) {
            invokeStartTime = Time.time;

            // Turns to the selected point before the invoke animation so the motion move takes its
            // yaw from that facing.
            if (tgtPosSelected) {
              transform.LookAt(new Vector3(selectedPosition.x, transform.position.y, selectedPosition.z));
            }

            if (usedSkillMotion != null) {
              if (usedSkillMotion.invoke_motion != null) {
                string invokeAnimName = usedSkillMotion.invoke_motion.mot_anim_name;
                // Stopping a still-playing invoke clip makes the cross-fade restart it from the
                // beginning.
                if (playerController.charAnim.IsPlaying(invokeAnimName)) {
                  playerController.charAnim.Stop(invokeAnimName);
                }
                PlayAnimation(playerController, invokeAnimName, currentSpeed, 0f);

                // FullStopGravity has to be set before StartMotionMove, which copies it into
                // fullgravityDisable.
                playerController.FullStopGravity = usedSkillMotion.invoke_motion.fullStopGravity;
                StartMotionMove(usedSkillMotion.invoke_motion, currentSpeed, invokeAnimName);
                if (playerController.isOwnPC) PlayerCamera.inst.SetCameraEffectPlaybackRate(currentSpeed);

                var invokeMotion = usedSkillMotion.invoke_motion;
                if (!string.IsNullOrEmpty(invokeMotion.voiceType)) {
                  CommonUtilBase.StartCoroutine(PlayMotionVoice(invokeMotion));
                }
              }

              if (!string.IsNullOrEmpty(usedSkillMotion.invoke_sound_id)) {
                // effect sound play
                SceneManager.soundManager.AddSound(usedSkillMotion.invoke_sound_id, playerController.transform.position, usedSkillMotion.invoke_sound_start_time, playerController.isOwnPC);
              }
            }

            if (playerController.isOwnPC) {
              // The invoke point is the selected position if any, otherwise 1 unit ahead.
              Vector3 nextPosition = (tgtPosSelected ? selectedPosition :
                  transform.position + transform.rotation * Vector3.forward);
              NetManager _netManager = netManager;
              int _skill_no = UsingSkillElement.skill_no;
              float position_x = nextPosition.x;
              float position_y = nextPosition.y;
              float position_z = nextPosition.z;
              float direction_x = transform.position.x;
              float direction_y = transform.position.y;
              float direction_z = transform.position.z;
              _netManager.SendInvokeSkill(_skill_no, position_x, position_y, position_z, direction_x, direction_y, direction_z, tgtPosSelected, skillDirection);
            }
          }

          UpdateMotionMove();

          // The comparison is strict, so the invoke fires only after the scaled time passes
          // invoke_time plus the clip wait; then collisions are built, the invoke effect plays and
          // the motion move stops.
          if (currentSpeed * (Time.time - invokeStartTime) <= skill.invoke_time + invokeTimeFromMotionTime) {
            isEnd = true;
            break;
          }

          GenerateUsedSkillAttackCollisions();

          // Skill invoke effect playback
          playerController.OccurEffect(usedInvokeEffect);

          skillState = SkillState.DelayAfterCast;
          StopMotionMove();
          break;
        }
        case SkillState.DelayAfterCast: {
          if (isStateChanged) {
            stiffenStartTime = Time.time;
          }

          UpdateMotionMove();
          // Stiffen time is scaled by attack speed; afterwards the state becomes SkillForbid and
          // the frame ends.
          if (currentSpeed * (Time.time - stiffenStartTime) < skill.stiffen_time) {
            isEnd = true;
            break;
          }
          skillState = SkillState.SkillForbid;
          isEnd = true;
          break;
        }
        // SkillForbid and any other state wait until moveCancelTime reaches 0.2, then play the
        // adjustment animation with no fade for fixedAvatarType 0 and stop the skill.
        default: {
          if (playerController.moveCancelTime < 0.2) {
            isEnd = true;
            break;
          }

          if (usedSkillMotion != null && usedSkillMotion.adjustment_motion != null && (int)playerController.fixedAvatarType == 0) {
            PlayAnimation(playerController, usedSkillMotion.adjustment_motion.mot_anim_name, 1f, 0f);
          }

          StopSkill();
          return;
        }
      }
    }
  }

  /// <summary>
  /// スキルのadjustment_target(対象選択)、adjustment_type(移動方法)の設定より
  /// 移動先座標を求める。
  /// </summary>
  private void UpdateAdjustMoveTarget(PlayerController playerCon) {
    SkillElement skill = UsingSkillElement;

    Vector3 targetPosition = Vector3.zero;
    float targetRadius = 0f;
    // Players search from a position shifted by the camera's horizontal look adjustment; others
    // search from their own position.
    Vector3 position = transform.position + (playerCon != null ? playerCon.playerCamera.LookAtAdjustHorizontal : Vector3.zero);

    GameObject targetObject = null;
    if (playerCon != null) {
      if (playerCon.TargetCameraWork != null) {
        targetObject = playerCon.TargetCameraWork.targetObject;
      }
    } else {
      targetObject = CommonUtilBase.FindUnityComponent<TargetCameraWork>().targetObject;
    }

    // A target already chosen through the camera is checked alone first; if it fails the range and
    // cone test, every candidate is searched instead.
    if (targetObject != null) {
      // 選択中の対象が範囲外の場合は選択しなおす
      if (GetNearestAdjustMoveTarget(skill.adjustment_target, position, skill.adjustment_length, ref targetPosition, ref targetRadius, targetObject) == null) {
        targetObject = null;
      }
    }
    if (targetObject == null) {
      targetObject = GetNearestAdjustMoveTarget(skill.adjustment_target, position, skill.adjustment_length, ref targetPosition, ref targetRadius, null);
    }

    // A found target supplies its controller's hitRadius and transform position, replacing the
    // cylinder values from the search.
    if (targetObject != null) {
      FieldPlayerController targetFieldController = targetObject.GetComponent<FieldPlayerController>();
      targetRadius = targetFieldController.hitRadius;
      targetPosition = targetFieldController.transform.position;
      targetPlayer = targetObject.GetComponent<FieldPlayer>();

      if (skill.adjustment_type == 1) {
        // 対象の位置まで接近する
        posTargetRange = targetRadius;
        validPosTarget = true;
        posTarget = targetPosition;
      } else if (skill.adjustment_type != 0) {
        // 対象の当たり判定の手前の位置を求める
        Vector3 meToTarget = targetPosition - transform.position;
        Vector3 polarCoordinate = AttackTest.cartesianCoord2polarCoord(meToTarget.x, meToTarget.y, meToTarget.z);
        if (polarCoordinate.x > targetRadius) {
          polarCoordinate.x -= targetRadius;
        } else {
          polarCoordinate.x = 0f;
        }
        validPosTarget = true;
        posTarget = transform.position + AttackTest.polarCoord2cartesianCoord(polarCoordinate.x, polarCoordinate.y, polarCoordinate.z);
        posTargetRange = 0;
      } else {
        validPosTarget = false;
        posTarget = Vector3.zero;
        posTargetRange = 0;
      }
    } else {
      // With no target, posTarget sits a quarter of adjustment_length ahead (2 units for length 8)
      // but is marked invalid; collision generation may still use it.
      posTargetRange = 0;
      posTarget = transform.position + transform.rotation * Vector3.forward * (skill.adjustment_length / 4f);
      validPosTarget = false;
      targetPlayer = null;
    }
  }

  ///<summary>
  /// スキルの対象になる対象を探して対象の位置とhitRadiusを持つGameObjectを返す。
  ///</summary>
  private GameObject GetNearestAdjustMoveTarget(byte adjustTgt, Vector3 position, float radius, ref Vector3 nearestPos, ref float nearestDARadius, params GameObject[] forceList) {

    GameObject retObj = null;

    float angle = 90f;             // 前方扇の広さ
    // skill_type 3 widens the vertical tolerance from 2 to 60 units.
    float height = (UsingSkillElement.skill_type == 3) ? 60 : 2; // 上下方向の有効判定範囲
    Vector3 forward = transform.rotation * Vector3.forward; // 前方方向
    // Math.Cos takes radians, so the half angle is converted from degrees; targets with a
    // forward dot product below it are skipped.
    float cos = (float)Math.Cos(angle / 2f * Mathf.Deg2Rad);  // 判定に内積で使用するCOS値

    // A literal null passed to the params array binds to the array itself, so forceList is null
    // and all candidates from the manager are searched; a single object becomes a one-element
    // list.
    List<FieldPlayerController> targetControllers = fldPlManager.GetTargets(playerController.fieldPlayer, adjustTgt);

    List<GameObject> targets;
    if (forceList != null) {
      targets = new List<GameObject>(forceList);
    } else {
      targets = new List<GameObject>();
      foreach (FieldPlayerController fc in targetControllers) {
        targets.Add(fc.gameObject);
      }
    }

    float sqrRadius = radius * radius;

    foreach (GameObject target in targets) {
      FieldPlayerController mob = target.GetComponentInChildren<FieldPlayerController>();
      // Dead, blacklisted and hiding candidates are skipped; each damage cylinder is then tested
      // for height, horizontal range and a 90-degree forward cone.
      if (mob.IsDead || mob.IsBlackList || mob.isHiding) {
        continue;
      }
      foreach (Cylinder cyl in mob.damage_areaS) {
        if (Math.Abs(cyl.Center.y - position.y) > height + cyl.Radius) {
          continue;
        }
        Vector3 vecForward = cyl.Center - position;
        vecForward.y = 0f;
        float distance = vecForward.magnitude;
        if (distance > radius) {
          continue;
        }
        float dot = Vector3.Dot(forward, vecForward.normalized);
        if (dot < cos) {
          continue;
        }
        // skill_type 3 scores by closeness to straight ahead (1 - dot), others by horizontal
        // distance; the lowest score wins, starting from the square of the radius, so a radius of
        // 10 starts at 100.
        float value = (UsingSkillElement.skill_type == 3) ? 1 - dot : distance;
        if (value < sqrRadius) {
          retObj = target;
          nearestPos = cyl.Center;
          nearestDARadius = cyl.Radius;
          sqrRadius = value;
        }
      }
    }
    return retObj;
  }

  private SkillMotionElement GetSkillMotion(SkillElement se) {
    return se.get_skill_motion_by_weapon(playerController.equip_weapon_category, playerController.dual_weapon_type);
  }

  private void GenerateUsedSkillAttackCollisions() {

    float adjustLengthRadius = UsingSkillElement.adjustment_length;

    // Coordinate skills with no selection hit 3 units ahead; a selection beyond adjustment_length
    // is pulled back along the same line, so a point 10 away with length 6 moves to 6 away.
    if (UsingSkillElement.coordinate_selecting) {
      if (!tgtPosSelected) {
        selectedPosition = transform.position + transform.rotation * Vector3.forward * 3;
      } else {
        if (adjustLengthRadius < Vector3.Distance(transform.position, selectedPosition)) {
          Vector3 vertical = selectedPosition - transform.position;
          vertical.Normalize();
          selectedPosition = vertical * adjustLengthRadius + transform.position;
        }
      }
    } else if (!tgtPosSelected) {
      if (targetPlayer != null) {
        // 対象者がいる場合は対象者の位置で発動
        selectedPosition = targetPlayer.transform.position;
        tgtPosSelected = true;
      } else {
        selectedPosition = posTarget;
        tgtPosSelected = true;
      }
    }

    // 攻撃範囲の生成
    CommonApi.GenerateSkillAttackCollisions(playerController, UsingSkillElement, invokeStartTime, targetPlayer, tgtPosSelected, selectedPosition, currentSpeed, skill_adjust, skillDirection);
  }

  /// <summary>
  /// Does nothing unless a motion move is active, so it can be called freely.
  /// </summary>
  private void StopMotionMove() {
    if (isMotionMoving) {
      isMotionMoving = false;
      playerController.FullStopGravity = false;
      playerController.masterAnim.Stop();
      Vector2 analog = TouchButtonManager.GetAnalogData(0);
      Vector3 moveDir = CommonUtilBase.GetInputDirection(analog.x, analog.y);
      // When this is the own player and the stick is pushed past half its range (squared magnitude
      // 0.25), the standby cross-fade is skipped; it is also skipped while jumping.
      bool isMoveInput = (playerController.fieldPlayer.playerName == PlayerController.inst.fieldPlayer.playerName) && moveDir.sqrMagnitude > 0.25f;
      if (!playerController.isJumping && !isMoveInput) {
        playerController.charAnim.CrossFade(playerController.GetAnimationName(FieldPlayerController.ActionAnimationType.Standby), 0.35f);
      }
      playerController.moveDirection = Vector3.zero;
      playerController.masterAnim.enabled = false;
    }
  }

  private void StartMotionMove(MotionElement data, float speed, string anim_name) {
    // Only the yaw is kept, so pitch and roll of the character never tilt the motion move.
    baseMotionMoveDirection = transform.rotation.eulerAngles;
    baseMotionMoveDirection.x = 0;
    baseMotionMoveDirection.z = 0;
    motionMoveUsingElementS = (data != null) ? data.mot_move.ToArray() : null;

    setMotionMoveSpeed(speed);
    AnimationClip anim = playerController.charAnim.GetClip(anim_name);

    // The clip is copied into the master animation so the master bone can be sampled for root
    // motion; without it the move still runs on the scripted steps alone.
    if (null != anim) {
      playerController.masterAnim.AddClip(anim, anim_name);
    }

    isMotionMoving = true;

    usedMotionMoveIndex = 0;
    motionMoveStartTime = Time.time;
    isMotionMovedOnce = false;

    previousMasterPosition = new Vector3(0, 0, 0);
    previousAnimationMoveDirection = new Vector3(0, 0, 0);
    Transform masterBone = playerController.masterBone;
    // The bone starts at the origin so the first animation delta is measured from zero.
    masterBone.localPosition = new Vector3(0, 0, 0);
    gravityDisable = false;
    fullgravityDisable = false;
    if (data != null) {
      gravityDisable = data.gravityDisable;
    }

    fullgravityDisable = playerController.FullStopGravity;

    // Every state in the master animation gets the same speed, keeping the bone in step with the
    // visible clip.
    foreach(AnimationState state in playerController.masterAnim){
	  state.speed = speed;
    }

    if (null != anim) {
      playerController.masterAnim.enabled = true;
      playerController.masterAnim.Play(anim_name);
    }

  }

  private bool UpdateMotionMove() {
    if (!isMotionMoving) {
      return false;
    }

    // The step term is stored as a difference from the incoming moveDirection, so adding it yields
    // the step's direction on the frame it is applied and nothing on later frames.
    Vector3 backupMoveDirection = playerController.moveDirection;
    bool isMoved = false;
    Vector3 motionMovedDirection = Vector3.zero;
    Vector3 retMovedDir = Vector3.zero;

    bool changedMoveDirection = false;
    if (motionMoveUsingElementS != null && motionMoveUsingElementS.Length > 0 && usedMotionMoveIndex < motionMoveUsingElementS.Length) {
      MotionMoveElement mme = motionMoveUsingElementS[usedMotionMoveIndex];
      isMoved = UpdateMotionMove(mme, motionMoveSpeed * (Time.time - motionMoveStartTime), ref changedMoveDirection, ref retMovedDir);
      if (changedMoveDirection) {
        // MotionMoveElementの移動分を加える
        motionMovedDirection = retMovedDir - backupMoveDirection;
      }
    }

    // アニメーションの移動分を加える
    Vector3 animationMoveDirectionDelta = Vector3.zero;
    Vector3 animationMoveDirection = UpdateAnimationMove();
    // With gravity disabled the animation velocity replaces the incoming value; otherwise only its
    // change since last frame is added, so whatever else moveDirection holds is kept.
    if (gravityDisable || fullgravityDisable) {
      animationMoveDirectionDelta = animationMoveDirection - backupMoveDirection;
    } else {
      animationMoveDirectionDelta = animationMoveDirection - previousAnimationMoveDirection;
    }
    previousAnimationMoveDirection = animationMoveDirection;

    playerController.moveDirection = backupMoveDirection + motionMovedDirection + animationMoveDirectionDelta;

    return isMoved;
  }

  /// <summary>
  /// Before move_start_time nothing happens. Within the window the direction is set once; after the
  /// window the index advances, the timer restarts and the last step ends the motion move.
  /// </summary>
  private bool UpdateMotionMove(MotionMoveElement mme, float currentTime, ref bool changedRetMoveDirection, ref Vector3 retMoveDirection) {
    changedRetMoveDirection = false;
    if (!isMotionMoving) {
      return false;
    }

    bool isMoving = false;
    if (currentTime >= mme.move_start_time) {
      if (currentTime >= mme.move_start_time + mme.move_move_time) {
        // 今回の移動時間が終了したプロパティ用に、移動処理は行わず終了だけを知らせる
        retMoveDirection = playerController.moveDirection;
        usedMotionMoveIndex++;
        isMotionMovedOnce = false;
        motionMoveStartTime = Time.time;

        if (usedMotionMoveIndex >= motionMoveUsingElementS.Length) {
          // StopMotionMove zeroes moveDirection, so the value is saved and put back to let the
          // final step's motion carry on.
          Vector3 dir = playerController.moveDirection;
          StopMotionMove();
          playerController.moveDirection = dir;
          changedRetMoveDirection = true;
          return false;
        }
        isMoving = true;
      } else if (!isMotionMovedOnce) {
        isMotionMovedOnce = true;
        isMoving = true;

        Matrix4x4 matrix = Matrix4x4.identity;
        // Angles are added to the base yaw; with yaw 0, horizontal angle 90 and speed 5 the result
        // is (5, 0, 0).
        Vector3 rotateVerticalAndHorizontal = new Vector3(mme.move_vertical_angle, mme.move_horizontal_angle, 0);
        matrix.SetTRS(Vector3.zero, Quaternion.Euler(baseMotionMoveDirection + rotateVerticalAndHorizontal), new Vector3(1, 1, 1));
        retMoveDirection = matrix.MultiplyVector(Vector3.forward);

        float speed = mme.move_speed;
        retMoveDirection = retMoveDirection * speed;
        changedRetMoveDirection = true;
      } else {
        // 一度移動させていて、再度移動を行わない設定
        isMoving = true;
      }
    }

    return isMoving;
  }

  private Vector3 UpdateAnimationMove() {
    if (!isMotionMoving) {
      return Vector3.zero;
    }

    Transform masterBone = playerController.masterBone;

    // Bone displacement becomes a velocity: moving 0.05 in a 0.02 s frame gives 2.5 units per
    // second, which is then rotated by the base yaw into world space.
    Vector3 animationMoveDirection = (masterBone.localPosition - previousMasterPosition);
    animationMoveDirection /= Time.deltaTime;

    Matrix4x4 matrix = Matrix4x4.identity;
    matrix.SetTRS(Vector3.zero, Quaternion.Euler(baseMotionMoveDirection), new Vector3(1, 1, 1));

    Vector3 retMoveDirection = matrix.MultiplyVector(animationMoveDirection);

    previousMasterPosition = masterBone.localPosition;

    return retMoveDirection;
  }

  /// <summary>
  /// Shows or hides the existing effect objects without destroying them.
  /// </summary>
  public void SetEffectRender(bool flag) {
    if (null != usedAdjustEffect) {
      CommonUtilBase.RenderChange(usedAdjustEffect.gameObject, flag);
    }
    if (usedInvokeEffect != null) {
      CommonUtilBase.RenderChange(usedInvokeEffect.gameObject, flag);
    }
    if (null != usedCastEffect) {
      CommonUtilBase.RenderChange(usedCastEffect.gameObject, flag);
    }
  }

	/// <summary>
	/// Plays only if the clip exists; the speed is set on the state after the cross-fade starts.
	/// </summary>
	private void PlayAnimation(FieldPlayerController fldPlayer, string animName, float speed, float fadeLength = 0) {
    if (fldPlayer.charAnim[animName] != null) {
      playerController.charAnim.CrossFade(animName, fadeLength);
      playerController.charAnim[animName].speed = speed;
    }
  }

  /// <summary>
  /// Downloads the voice resource first if it is missing, waiting for the download; the voice info
  /// is sent only if playback started.
  /// </summary>
  private IEnumerator PlayMotionVoice(MotionElement ele) {
    string playVoiceKey = VoiceSoundManager.PlayVoiceName(playerController.VoiceID, ele.voiceType);
    // Downloadしてなかった場合はDownloadに行く
    if (!VoiceSoundManager.IsResourceCheck(playVoiceKey)) {
      yield return CommonUtilBase.StartCoroutine(VoiceSoundManager.DownloadResourceCoroutine(playVoiceKey, playerController.VoiceID));
    }

    // 再生用処理
    var isPlay = VoiceSoundManager.Play(playVoiceKey, playerController.fieldPlayer.playerNo, transform.position, ele.voiceStartTime, true);

    if (isPlay) {
      VoiceSoundManager.SendVoiceInfo(playerController.VoiceID, playVoiceKey, ele.voiceStartTime);
    }
  }
}
