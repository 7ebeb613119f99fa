/*
 * Runs the player while seated on a fixed weapon, and also picks which NPC the player can talk to.
 * Boarding stores the weapon, swaps any playing emotion for the weapon's boarding emotion and sets
 * requestNetEmotion. Deplaning acts only while that flag is set and clears it, so it takes effect
 * once per boarding. Each frame BoardingUpdate reads skill buttons through BoardingSkillExec,
 * UpdateBoardingTouchSkill and BookingSkill, aims the weapon from analog input and pins the player
 * to the seat. It then moves the camera and sends position and rotation through the shared
 * m_sent_pos, sent_rotate and m_sent_time fields.
 */
using System;
using UnityEngine;
using InstallationWeapon;

public partial class PlayerController : FieldPlayerController
{
    /// <summary>
    /// 話しかけられるNPCを返す
    /// </summary>
    /// <returns></returns>
    private NPCController GetTalkNPC()
    {
        // The search runs only on the frame Attack is pressed, with pad input enabled and portrait
        // mode off; otherwise the result is null.
        if(PortraitMode.instance == true) return null;
        if(PadInput.IsDisable()) return null;
        if(PadInput.GetButtonDown(PadInput.Axes.Attack) == false) return null;

        NPCController retNPC = null;
        float distance = 0.0f;
        // An NPC qualifies if it is within 2 units vertically and force-displayed, and the XZ
        // segment of length TALK_NPC_DISTANCE ahead of the player touches a circle of
        // TALK_NPC_RADIUS around it. The nearest by full 3D distance wins.
        foreach ( NPCController npc in SceneManager.npcManager )
        {
            Vector3 diff = transform.position - npc.transform.position;
            if(Mathf.Abs(diff.y) >= 2.0f)continue;
            if(npc.IsForceDisp == false) continue;
            Vector2 rayV0 = new Vector2(transform.position.x,transform.position.z);
            Vector3 hitVec = transform.position + transform.forward * TALK_NPC_DISTANCE;
            Vector2 rayV1 = new Vector2(hitVec.x,hitVec.z); 
            Vector2 circleCenter = new Vector2(npc.transform.position.x,npc.transform.position.z);
            if(LineCircleHitTest(rayV0 ,rayV1 ,circleCenter ,TALK_NPC_RADIUS ) == false) continue;
            diff = transform.position - npc.transform.position;
            // The null check lets the first qualifying NPC set distance, which starts at 0 and
            // could never be beaten otherwise.
            if( retNPC == null || diff.magnitude < distance )
            {
                distance = diff.magnitude;
                retNPC = npc;
            }
        }
        if (retNPC != null) {
            return retNPC;
        }
        return null;
    }
    /// <summary>
    /// 線分円の交差判定
    /// </summary>
    /// <param name="aV0">線分の開始点</param>
    /// <param name="aV1">線分の終了点</param>
    /// <param name="aCircleCenter">円の中心</param>
    /// <param name="aCircleRadius">円の半径</param>
    /// <returns></returns>
    bool LineCircleHitTest(Vector2 aV0 ,Vector2 aV1 ,Vector2 aCircleCenter ,float aCircleRadius)
    {
        // 円の半径の２乗を計算.
        float r2 = aCircleRadius * aCircleRadius;
        // 線分のベクトルを計算.
        Vector2 vp = aV1 - aV0;
        // 線分V0から円の中心へのベクトルを求める.
        Vector2 vecC = aCircleCenter - aV0;
        // 内積を求める.
        float dp = Vector2.Dot(vp ,vecC);
        // 場合分け.
        if (dp < 0.0f)
        {
            // 線分V0からCへの長さ.
            return vecC.sqrMagnitude <= r2;	// V0が円の内側にいる.
        }
        // 線分V0の長さの２乗を求める.
        float vp2 = Vector2.Dot(vp ,vp);
        // The centre projects past V1, so V1 is the nearest point. Example: V0=(0,0), V1=(2,0),
        // C=(3,1), r=1.5 gives dp=6 > vp2=4 and dc=2 <= 2.25, a hit.
        if (dp > vp2)
        {
            // 線分V1から円の中心へのベクトル.
            Vector2 vecD = aV1 - aCircleCenter;
            // 線分V1からCへの長さ.
            float dc = vecD.sqrMagnitude;
            return dc <= r2;
        }
        // Cから線分に伸ばした垂線の長さの２乗を求める.
        float s2 = Vector2.Dot(vecC ,vecC) - dp / vp2 * dp;
        // By Pythagoras, |vecC|^2 minus dp^2/vp2 is the squared distance to the projection.
        // Example: V0=(0,0), V1=(4,0), C=(2,1) gives s2 = 5 - 8/16*8 = 1.
        return s2 <= r2;
    }
    /// <summary>
    /// 搭乗中の設置兵器
    /// </summary>
    public InstallationWeaponController boardingWeapon {get; protected set;}
    /// <summary>
    /// 搭乗開始時
    /// </summary>
    /// <param name="weaponCon"></param>
    public void Boarding(InstallationWeaponController weaponCon)
    {
        boardingWeapon = weaponCon;
        // A running emotion is ended and reset first so the boarding emotion replaces it, locally
        // and over the network.
        if(isEmotioning == true)
        {
            SendEndEmotion(emotionEle.loopFlag);
            EmotionInit();
        }
        boardingEmotion = GlobalResources.GLOBAL_RESOURCES.emotionData.GetEmotionEle(weaponCon.weaponInfo.boardingEmotionID, false);
        StartEmotion(boardingEmotion);
        SendStartEmotion(boardingEmotion);
        // requestNetEmotion marks an active boarding for Deplaning. Clearing isDeplaningNow lets
        // BoardingUpdate run again.
        requestNetEmotion = true;
        isDeplaningNow = false;
    }
    /// <summary>
    /// 降車時
    /// </summary>
    public void Deplaning()
    {
        // Without an active boarding this returns at once, so repeated calls do nothing.
        if(requestNetEmotion == false)
        {
            return;
        }
        boardingWeapon = null;
        EndEmotion();
        if(boardingEmotion != null)
        {
            SendEndEmotion(boardingEmotion.loopFlag);
        }
        requestNetEmotion = false;
    }
    /// <summary>
    /// 搭乗中のアップデート
    /// </summary>
    void BoardingUpdate()
    {
        // While deplaning is under way nothing is updated.
        if(isDeplaningNow == true) return;
        // Death resets boarding through InstallationWeaponExec and skips the rest of the frame.
        if(isDead)
        {
            BoardingDead();
            return;
        }
        // The back key starts deplaning and ends this frame's update.
        if( CheckBoardingBackKey())
        {
            StartDeplaning();
            return;
        }
        BoardingSkillExec();
        Vector2 analogData = GetBoardingInput();
        // Zero input leaves the weapon at its last aim.
        if(analogData != Vector2.zero)
        {
            boardingWeapon.SetRotate(analogData);
        }
        // The player takes the weapon's facing and seat position every frame, so the player's own
        // movement has no effect.
        transform.forward = boardingWeapon.transform.forward;
        transform.position = boardingWeapon.seatTrans.position;
        // The camera height range is passed as a minimum and a span (max minus min).
        playerCamera.SetLookAtAndPos(boardingWeapon.gunBarrelTrans.position,
                boardingWeapon.muzzleTrans.position ,boardingWeapon.gunBarrelTrans,
                boardingWeapon.weaponInfo.minCameraHegiht ,
                boardingWeapon.weaponInfo.maxCameraHegiht - boardingWeapon.weaponInfo.minCameraHegiht);

        // Position and rotation are sent when either changed since the last send, or more than 0.5
        // s passed, so a still player still sends about twice a second.
        if(Time.time - m_sent_time > 0.5f
                || m_sent_pos != transform.position
                || sent_rotate != boardingWeapon.rotate)
        {
            SendBoardingNetWork(transform.position,boardingWeapon.rotate);
        }
        BoardingEmotionExec();
        BoardingUpdateCommonTask();
    }

    /// <summary>
    /// パッドの入力取得
    /// </summary>
    /// <returns></returns>
    Vector2 GetBoardingInput()
    {
        // Stick 0 has priority. Stick 1 is read and refreshed only when stick 0 is zero.
        Vector2 analogData = TouchButtonManager.GetAnalogData(0);
        if(analogData == Vector2.zero)
        {
            analogData = TouchButtonManager.GetAnalogData(1);
            TouchButtonManager.AnalogRefresh(1);
        }
        return analogData;
    }
    /// <summary>
    /// 死亡時の搭乗処理
    /// </summary>
    void BoardingDead()
    {
        InstallationWeaponExec.InitBoarding();
    }


    /// <summary>
    /// 搭乗時の一般アップデート処理
    /// </summary>
    void BoardingUpdateCommonTask()
    {
        // Landing during a jump attack stops the skill unless its skill_type is 2, which keeps it
        // and resets jumpCount.
        if(isDead == false)
        {
            // 着地時の攻撃処理
            if(skillContoroler.isAttacking() && isJumping && charCtrl.isGrounded && moveDirection.y <= 0)
            {
                if(skillContoroler.UsingSkillElement.skill_type != 2)
                {
                    skillContoroler.StopSkill();
                }
                else
                {
                    jumpCount = 0;
                }
            }
            attackCollisionManager.Update();
        }
        skillContoroler.Update();
        // The chain log is cleared whenever no attack runs, so BookingSkill compares against the
        // current chain only.
        if(skillContoroler.isAttacking() == false)
        {
            skillChainLog.Clear();
            skillChainLogCnt = 0;
        }
        // 死亡演出更新
        if(isDead && deadLogoutWaiting && deadRemTime <= Time.time)
        {
            deadLogoutWaiting = false;
            return;
        }
        if(isRreviving && deadRemTime <= Time.time)
        {
            isRreviving = false;
        }
    }
    /// <summary>
    /// 搭乗中の座標と向きを送信
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="rot"></param>
    void SendBoardingNetWork(Vector3 pos , Vector3 rot)
    {
        // The sent values are stored before sending so the next BoardingUpdate compares against
        // them.
        m_sent_pos = pos; 
        sent_rotate = rot;
        m_sent_time = Time.time;
        netManager.SendMove(m_sent_pos, rot);
    }

    /// <summary>
    /// 搭乗時のスキル操作
    /// </summary>
    void BoardingSkillExec()
    {
        SkillInstance touchSkill = null;
        float touchTime = 0;

        // スキルボタンのタッチ情報を取得
        UpdateBoardingTouchSkill((instance, time) => { touchSkill = instance; touchTime = time; });
        // With no touch, reservations are kept during an attack so a queued follow-up still fires.
        if (touchSkill == null)
        {
            // 攻撃中でなければ予約を解除
            if (skillContoroler.isAttacking() == false)
            {
                reservedContinuous = false;
                reservedChain = false;
            }
            return;
        }
        if (touchSkill.IsReadyInput == false)
        {
            reservedContinuous = false;
            reservedChain = false;
            return;
        }
        // 入力によるスキルの発動
        int BKlv = BookingSkill(touchSkill, touchTime);
        // 攻撃中でなければ多段攻撃予約を解除
        if (skillContoroler.isAttacking() == false)
        {
            reservedContinuous = false;
        }
        playerCamera.SetWeaponShake(timeT, length, reverceTime);
        // The skill fires from the weapon muzzle's position and rotation.
        BoardingStartSkill(touchSkill, BKlv, null, boardingWeapon.muzzleTrans.rotation.eulerAngles, boardingWeapon.muzzleTrans.position);
    }

    /// <summary>
    /// スキルボタンの情報更新
    /// </summary>
    /// <param name="dst">実行結果を転送するデリゲート</param>
    void UpdateBoardingTouchSkill(Action<SkillInstance, float> dst) {
        // A null dst falls back to a cached DefaultTouchSkillAction delegate held in cowj.
        if (dst == null) {
            if (cowj == null) {
                cowj = new Action<SkillInstance, float>(DefaultTouchSkillAction);
            }
            dst = cowj;
        }
        SkillInstance skillInstance = null;
        float touchedTime = 0f;
        for ( int i = 0; i < shortcutButtonS.Length;i++ ) {
            if(shortcutButtonS[i].isActiveAndEnabled == false) continue;
            if(shortcutButtonS[i].ShortCutKind  != ShortcutKind.Skill) continue;    //技以外(ショートカット不可アイテム等)無視

            // Button i maps to touch button type 1+i. A skill counts only when its button was
            // released and it is not cancelled, locked or unusable.
            if(TouchButtonManager.Off((TouchButtonManager.ButtonType)(1+i) )
                && shortcutButtonS[i].CancelFlag == false                           //キャンセル処理
                && shortcutButtonS[i].IsUnavailable == false                        //ロック中の場合無視
                && shortcutButtonS[i].NotUseButton == false)                        //使用不可処理
            {
                int skillItemNo = shortcutButtonS[i].SkillInst.SkillItemNo;
                // Skill items 94 to 96 start deplaning and return before dst is called, so the
                // caller's touchSkill stays null.
                if(skillItemNo >= 94 && skillItemNo <= 96)
                {
                    StartDeplaning();
                    TouchButtonManager.ButtonRefresh();
                    return;
                }
                //以下ショートカットスキル用
                skillInstance = shortcutButtonS[i].SkillInst;
                touchedTime = shortcutButtonS[i].TouchedTime;
            }

            //スキルボタン更新
            shortcutButtonS[i].SetSkillCoolTime(shortcutButtonS[i].SkillInst.CoolStartTime,shortcutButtonS[i].SkillInst.CoolEndTime);
            //スキルチャージ更新
            UpdateSkillCharge(shortcutButtonS[i]);
        }
        dst(skillInstance, touchedTime);
        TouchButtonManager.ButtonRefresh();
    }
    /// <summary>
    /// スキルのチャージ時間測定（タッチしたままの場合はチャージ継続）
    /// </summary>
    /// <param name="touchButton"></param>
    void UpdateSkillCharge(ShortCutTouchButtonController touchButton)
    {
        SkillAdjustStatus? adjustStatus = GetSkillAdjustStatus(touchButton.SkillInst.skillitem.skill_item_no);
        int lv;
        float time;
        // Charge display runs only while the button is held and the skill can charge; otherwise
        // the ring is cleared.
        if (touchButton.IsPress && touchButton.SkillInst.maxChargeLv > 0)
        {
            lv = touchButton.SkillInst.GetChargeLv(touchButton.TouchedTime, adjustStatus);
            if(lv == 0)
            {
                // At level 0 the ring spans from touch start to the end of the first level's
                // charge time.
                touchButton.SetChargeTime(touchButton.TouchStartTime, touchButton.SkillInst.GetChargeTime(lv, adjustStatus) + touchButton.TouchStartTime);
                return;
            }
            // At max level the charge effect is created and the ring cleared.
            if(lv > 0 && lv >= touchButton.SkillInst.maxChargeLv)
            {
                //チャージサークルを表示
                if(touchButton.ChargingLevel <= touchButton.SkillInst.maxChargeLv)
                {
                    touchButton.ChargeEffectCreate(touchButton.SkillInst.maxChargeLv);
                }
                touchButton.SetChargeTime(0, 0);
                return;
            }
            // Summing the charge times of levels 0 to lv-1 gives when the current level began.
            // Example: start 10, times 1.0 and 1.5, lv 2 gives 12.5.
            time = touchButton.TouchStartTime;
            int i = lv - 1;
            while (i >= 0) {
                time += touchButton.SkillInst.GetChargeTime(i, adjustStatus);
                i--;
            }
            touchButton.SetChargeTime(time, touchButton.SkillInst.GetChargeTime(lv, adjustStatus) + time);
        }
        else
        {
            touchButton.SetChargeTime(0, 0);
        }
    }

    /// <summary>
    /// スキル予約（連撃中のみ）
    /// </summary>
    /// <param name="bookingSkill"></param>
    int BookingSkill(SkillInstance bookingSkill, float touchTime)
    {
        SkillAdjustStatus? adjustStatus = GetSkillAdjustStatus(bookingSkill.skillitem.skill_item_no);
        // Charge is capped by the time since cooldown ended. Example: touchTime 3 with cooldown
        // over for 1 s gives 1.
        float chargeTime = Mathf.Min(touchTime, Time.time - bookingSkill.CoolEndTime);

        int chargeLv = bookingSkill.GetChargeLv(chargeTime,adjustStatus);
        // Cooldown is registered before the state checks, so even a reserved skill, which returns
        // 0, starts cooling.
        ShortCutManager.m_inst.SkillCoolingAdd(bookingSkill);
        if(skillContoroler.isAttacking() == false) return chargeLv;                             //攻撃中ではない
        // During an attack, input counts only in the Appears or DelayAfterCast states; otherwise 0
        // is returned with nothing reserved.
        if(skillContoroler.CheckSkillState(SkillState.Appears) == false
            && skillContoroler.CheckSkillState(SkillState.DelayAfterCast) == false) return 0;

        //連撃中の同じ技は多段攻撃予約
        if(bookingSkill == skillChainLog[skillChainLogCnt -1 ]
            && skillContoroler.UsingSkillElement != null
            && skillContoroler.UsingSkillElement.derivation_type == 1 )
        {
            reservedContinuous = true;	// 予約
            return 0;
        }

        // Any other skill is queued as the next chain step with its charge level.
        reservedChainSkill = bookingSkill;
        reservedChain = true;	// 予約
        reservedChainChargeLv = chargeLv;

        return chargeLv;
    }

}
