/*
 * Handles four jobs for the local player: it corrects each movement step so the player cannot
 * overlap other units' collision cylinders, checks and pays skill point costs, starts skills, and
 * reports the player's position to the server. The StartSkill overloads pick a skill element,
 * reject repeats within the current chain, check the cost and optionally turn the player. They
 * then set an execution type, trigger camera effects, hand off to skillContoroler and, on success,
 * report position through a callback and start the cooldown. SendPosToNetwork records the last
 * sent position and time in m_sent_pos and m_sent_time. DoIdling reads them to decide when to
 * resend.
 */
using UnityEngine;
using System;

public partial class PlayerController : FieldPlayerController
{
    protected override bool AdjustVelocity(ref Vector3 vel)
    {
        // ret starts with the base result and becomes true whenever any cylinder pushes the player
        // out.
        bool ret = base.AdjustVelocity_PC(ref vel);

        Vector3 targetPos = transform.position + vel;
        // The test point is raised by the view model's height offset from the transform, so the
        // cylinder checks use the model's height rather than the transform's.
        float collect_height_y = targetPos.y + (viewModelTrans.position.y - transform.position.y);
        targetPos.y = collect_height_y;

        // The vertical extent used in every hit test is three times the collision height.
        float max_height = colisionHeight * 3f;

        // 적 몬스터 충돌
        if (ServerInfo.currentServerInfo.serverGroupNo == SceneManager.elysion_channel && SceneManager.mobManager != null)
        {
            foreach (FieldPlayerController npc in SceneManager.mobManager)
            {
                // Units on a different team, or dead units, are skipped here, so this loop only
                // blocks against living same-team units.
                if (npc.fieldPlayer.teamType != fieldPlayer.teamType || npc.IsDead)
                {
                    continue;
                }

                // Units without WvW info, or with passFlg set, can be walked through.
                if (npc.WvWObjectInfo == null || npc.WvWObjectInfo.passFlg)
                {
                    continue;
                }

                for (int i = 0; i < npc.damage_areaS.Length; i++)
                {
                    Cylinder t = npc.damage_areaS[i];
                    bool isHit = t.isHit(targetPos, colisionRadius, max_height);
                    if (isHit)
                    {
                        Vector3 pushout = transform.position - t.Center;
                        pushout.y = 0f;
                        // The pushout is the overlap depth measured horizontally. For example, a
                        // cylinder radius of 2, colisionRadius 0.5 and a horizontal distance of
                        // 1.5 give 2 + 0.5 − 1.5 = 1 unit, applied away from the cylinder center.
                        float pushout_distance = t.Radius + colisionRadius - pushout.magnitude;
                        pushout = pushout.normalized * pushout_distance;
                        vel += pushout;
                        // targetPos is recomputed so the remaining cylinders are tested against
                        // the corrected velocity.
                        targetPos = transform.position + vel;
                        ret = true;
                    }
                }
            }
        }

        // 오브젝트 몹 충돌
        if (SceneManager.opcManager != null)
        {
            // Player collision is checked unless an attack is in progress whose skill sets
            // ignore_user_collision.
            if (skillContoroler.isAttacking() == false || !skillContoroler.UsingSkillElement.ignore_user_collision)
            {//사용자 몬스터 충돌 체크
                foreach (FieldPlayerController opc in SceneManager.opcManager)
                {
                    // Only living opponents with more than two damage areas block the player.
                    if (opc.fieldPlayer.teamType != fieldPlayer.teamType && opc.IsDead == false && opc.damage_areaS.Length > 2)
                    {
                        for (int i = 0; i < opc.damage_areaS.Length; i++)
                        {
                            Cylinder t = opc.damage_areaS[i];
                            bool isHit = t.isHit(targetPos, colisionRadius, max_height);
                            if (isHit)
                            {
                                Vector3 pushout = transform.position - t.Center;
                                pushout.y = 0f;
                                float pushout_distance = t.Radius + colisionRadius - pushout.magnitude;
                                pushout = pushout.normalized * pushout_distance;
                                vel += pushout;
                                targetPos = transform.position + vel;
                                ret = true;
                            }
                        }
                    }
                }
            }
        }
        return ret;
    }

    void SendPosToNetwork(Vector3 pos)
    {
        // This stored position and time are what DoIdling compares against to decide on a resend.
        m_sent_pos = pos;
        m_sent_time = Time.time;

        while (true)
        {
            netManager.SendMove(m_sent_pos, transform.rotation.eulerAngles);
            break;
        }
    }

    /// <summary>
    /// 해당 스킬의 비용을 사용할수 있는지 검사한다.
    /// </summary>
    /// <param name="tSkill">검사할 대상 스킬</param>
    public bool HasSkillCost(SkillElement tSkill)
    {
        // A null skill is treated as unaffordable.
        if( tSkill == null)
        {
            return false;
        }

        // The cost goes through CalcSkillCost, so it can differ from consume_skill_point. Only a
        // strictly greater cost fails, so sp 10 against cost 10 is enough.
        int calcCost = CalcSkillCost(tSkill.consume_skill_point);
        if (calcCost > playerStatus.sp)
        {// 비용이 부족하면
            return false;
        }

        return true;
    }

    /// <summary>
    /// 해당 스킬의 비용을 소모시킨다.
    /// </summary>
    public bool UseSkillCost(SkillElement tSkill)
    {
        // sp is reduced only after the same affordability check passes, so this path cannot drive
        // sp below zero.
        if (HasSkillCost(tSkill) == true)
        {
            int calcCost = CalcSkillCost(tSkill.consume_skill_point);

            playerStatus.sp -= calcCost;

            return true;
        }

        return false;
    }

    bool StartSkill(SkillInstance inputSkillInst, int chargeLv, string reservedSkillId)
    {
        // A normal skill has no target position and a zero direction, and its position is reported
        // with SendPosToNetwork.
        return StartSkill(inputSkillInst, chargeLv, reservedSkillId, null, false, Vector3.zero, (pos) => {
            SendPosToNetwork(pos);
        });
    }

    bool BoardingStartSkill(SkillInstance inputSkillInst, int chargeLv, string reservedSkillId, Vector3 skillDirection, Vector3 firePos)
    {
        //탑승 스킬 사용
        return StartSkill(inputSkillInst, chargeLv, reservedSkillId, firePos, true, skillDirection, (pos) =>
        {
            SendBoardingNetWork(pos, boardingWeapon.rotate);
        });
    }

    bool StartSkill(SkillInstance inputSkillInst, int chargeLv, string reservedSkillId, Vector3? targetPos, bool tgtPosSelected, Vector3 skillDirection, Action<Vector3> sendPosPacket)
    {
        SkillElement tSkill;

        // 예약된 스킬이 없다면
        if (reservedSkillId == null)
        {
            tSkill = inputSkillInst.GetSkill(chargeLv, actionState);
        }
        else
        {// 예약된 스킬이 있다면 
            tSkill = gr.skillData.find(reservedSkillId, equip_weapon_category, left_weapon_type);
        }

        if (tSkill == null)
        {
            return false;
        }

        // An instance already in the chain log cannot be started again, unless the player is
        // stepping, waiting to land, or using a reserved skill.
        if (!isStepping && !isLandingWaiting && reservedSkillId == null && inputSkillInst != null)
        {
            for (int i = 0; i < skillChainLogCnt; i++)
            {
                if (skillChainLog[i] == inputSkillInst)
                {
                    return false;
                }
            }
        }

        // 스킬 비용 계산
        if (HasSkillCost(tSkill) == false)
        {
            return false;
        }

        // Facing is only adjusted while not attacking and while the auto guide is not running.
        // Input larger than 0.1 takes priority over the camera's forward direction, and the
        // flattened y limits LookAt to a turn around the vertical axis.
        if (useAutoAdjust && !skillContoroler.isAttacking() && !autoGuideController.IsRunning)
        {
            Vector3 tDir = this.GetInputDirection();
            Vector3 lookDir;

            if (tDir.magnitude > 0.1f)
            {
                lookDir = tDir;
            }
            else
            {
                lookDir = Camera.main.transform.rotation * Vector3.forward;
            }

            Vector3 curPos = base.transform.position;
            Vector3 pos = base.transform.position + lookDir;
            pos.y = curPos.y;
            this.transform.LookAt(pos);
        }

        SkillAdjustStatus? adjustStatus = GetSkillAdjustStatus(inputSkillInst.skillitem.skill_item_no);

        byte skillExecType;

        // The execution type is 0 for a fresh skill, 2 when the chain already holds entries, and 1
        // for a reserved skill.
        if (reservedSkillId == null)
        {
            if (skillChainLogCnt > 0)
            {
                skillExecType = 2;
            }
            else
            {
                skillExecType = 0;
            }
        }
        else
        {
            skillExecType = 1;
        }

        skillContoroler.SetUsingSkillItemNo(inputSkillInst.SkillItemNo);

        // 검은 화면을 통해 연출 처리
        if (tSkill.black_out_time > 0f)
        {
            PlayerCamera.inst.CallFade(tSkill.black_out_time, true);
        }

        // 카메라 연출 데이터 설정
        if (tSkill.camera_zoom_id != 0)
        {
            PlayerCamera.inst.CallZoom(GlobalResources.GLOBAL_RESOURCES.cameraZoomData.find(tSkill.camera_zoom_id), true);
        }

        if (tSkill.camera_shake_id != 0)
        {
            PlayerCamera.inst.CallShake(GlobalResources.GLOBAL_RESOURCES.cameraShakeData.find(tSkill.camera_shake_id), false, true);
        }

        bool result;

        // A supplied target position selects the controller overload that aims at that point.
        if (targetPos != null)
        {
            result = skillContoroler.StartSkill(tSkill, skillExecType, (Vector3)targetPos, adjustStatus, tgtPosSelected, skillDirection);
        }
        else
        {
            result = skillContoroler.StartSkill(tSkill, skillExecType, adjustStatus, skillDirection);
        }

        if (!result)
        {
            return result;
        }

        // Position is reported only after the controller has accepted the skill.
        sendPosPacket(base.transform.position);

        if (inputSkillInst == null)
        {
            return result;
        }

        // Each started instance is logged here, and that log is what blocks immediate repeats
        // above.
        skillChainLog.Add(inputSkillInst);
        skillChainLogCnt++;

        SkillMotionElement act = tSkill.get_skill_motion_by_weapon(equip_weapon_category, dual_weapon_type);

        // The skill's cooldown plus the cooldown of the weapon-specific motion, floored at zero.
        float cooltime = Mathf.Max(0f, tSkill.cool_time + (act != null ? act.cool_time : 0f));

        // adjust cooltime
        if (cooltime != 0f && !ItemUtil.IsTwoHandWeapon(equip_weapon_category) && !gr.skillCoolTimeReduceExcludeData.IsExcludeSkill(inputSkillInst.skillitem.skill_item_no))
        {
            cooltime *= COOLTIME_ADJUST_RATE;
        }

        float reduceTime = 0f;
        BuffExElement buffInfo = null;

        // The callback captures the matching buff, and its effect value is subtracted from the
        // total in seconds.
        if (CheckSkillBoostBuff(new Action<BuffExElement>((reduceInfo) =>
        {
            buffInfo = reduceInfo;
        }), inputSkillInst.SkillItemNo, BuffExElement.BuffExEffectType.COOLTIME_ADJUST_RATE))
        {
            if (buffInfo.effect_value != 0)
            {
                reduceTime = buffInfo.effect_value;
            }
        }

        float speed = coolSpeed + (adjustStatus.HasValue ? adjustStatus.Value.coolSpeed : 0f);
        // For example, a cooldown of 10, a cast time of 1, a reduction of 2 and a speed of 1.5
        // give (10 + 1 − 2) / 1.5 = 6. A negative result is clamped to 0 below.
        float coolTimeCount = (cooltime + tSkill.spellcasting_time - reduceTime) / speed;

        inputSkillInst.StartCoolTimeCount(coolTimeCount > 0f ? coolTimeCount : 0f);

        StartChangeEquipSet(inputSkillInst);

        return result;
    }


    public override void StartJump(Vector3 inputDirection)
    {
        // An in-progress sheathe motion is cancelled before the jump starts.
        if (isSheathMotion)
        {// 발도중이라면
            SheatheCancel();
        }

        base.StartJump(inputDirection);

        if (netManager != null)
        {
            // The position is sent first, so the jump packet follows an up-to-date position.
            SendPosToNetwork(transform.position);
            netManager.SendJump(moveDirection.x, moveDirection.z, this.transform.position.x, this.transform.position.y, this.transform.position.z);  //give last moving direction
        }
    }

    public override void DoIdling()
    {
        base.DoIdling();
        // On a moving floor, the position is resent at most every 0.5 seconds. Otherwise it is
        // resent whenever it differs from the last sent position, or once more than
        // TALK_NPC_DISTANCE seconds have passed since the last send.
        if (moveFloor.onMoveFloor)
        {
            if (Time.time - m_sent_time > 0.5f)
            {
                SendPosToNetwork(transform.position);
            }
        }
        else if (m_sent_pos != transform.position)
        {
            SendPosToNetwork(transform.position);
        }
        else if (Time.time - m_sent_time > TALK_NPC_DISTANCE)
        {
            SendPosToNetwork(transform.position);
        }
    }
}
