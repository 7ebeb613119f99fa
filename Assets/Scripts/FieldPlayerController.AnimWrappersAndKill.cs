/*
 * Queues skill and emotion inputs, syncs long-running skills from a received packet, tracks the
 * avatar's lifetime and death, and wraps legacy Animation playback on charAnim. Kill and
 * KillException set isDead and a remTime deadline that IsAlive compares with Time.time; live
 * clears isDead and restarts that timer through ResetAliveTime. The animation wrappers look for a
 * clip under the motion name in charAnim; when it is missing they load it through
 * GetAnimationClip, add it, and call themselves again so playback starts once the clip exists.
 * OnDestroy releases the pet, collisions, instanced materials and the avatar object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public partial class FieldPlayerController : MonoBehaviour
{
    //スキル発動をキューに登録
    public void SetCastSpell(Vector3 position, Vector3 target, int skillID, bool tgtPosSelected)
    {
        // Each call adds one entry to the input queue and one to reserveSkills, so the two stores
        // grow together.
        EnqueueInputType(ActionInputType.CastSpell);
        reserveSkills.Add(new ReserveSkillInfo(position, target, skillID, ActionInputType.CastSpell, null,tgtPosSelected));
    }
    //invoke発動をキューに登録
    public void SetInvokeSkill(Vector3 position, Vector3 target, int skillID, SkillAdjustStatus? skill_adjust,bool tgtPosSelected,Vector3 CameraDirection)
    {
        EnqueueInputType(ActionInputType.InvokeSkill);
        // Same as SetCastSpell, but also carries the optional adjust status and the camera
        // direction.
        reserveSkills.Add(new ReserveSkillInfo(position, target, skillID, ActionInputType.InvokeSkill, skill_adjust,tgtPosSelected,CameraDirection));
    }
    public virtual void SetEmotionStartFrom(int emotionNo, int emotion_effect_random_value)
    {
        // Emotions are dropped while any action runs; the ID and random value are stored before
        // the input is queued.
        if (isAnyAction()) { return; }
        emotionID = emotionNo;
        m_emotion_effect_random_value = emotion_effect_random_value;
        EnqueueInputType(ActionInputType.EmotionStart);
    }

    public virtual void SetEmotionEndFrom()
    {
        // Unlike the start, the end input is queued even while another action runs.
        EnqueueInputType(ActionInputType.EmotionEnd);
    }
    

    public void SetLogTimeSkill(LongTimeSkillInfoPacket paket)
    {
        FieldPlayerControllerInfo.LongTimeSkillInfo received;
        int i;
        bool find;
        int j;
        SkillElement skill;
        float endTime;

        // The received array later replaces usingLongTimeSkillS whole, expired entries included,
        // so a skill absent from the packet is forgotten without any effect being generated.
        FieldPlayerControllerInfo.LongTimeSkillInfo[] arr = paket.dataS;

        for (i = 0; i < arr.Length; i++)
        {
            //受信したパケットから対象のスキルを探す
            received = arr[i];
            find = false;
            for (j = 0; j < usingLongTimeSkillS.Length; j++)
            {
                if (received.skillElemId == usingLongTimeSkillS[j].skillElemId)
                {
                    find = true;
                    break;
                }
            }

            //パケット受信時に終了していないスキルだけ
            endTime = received.endTime;
            // Expired entries are skipped whether new or known; endTime is compared with the local
            // Time.time.
            if (endTime < Time.time)
            {
                continue;
            }

            if (!find) //新規スキル
            {
                // Only skills not already known get their effect and collisions, with start time
                // endTime minus cool_time, e.g. endTime 20 and cool_time 8 give 12.
                skill = gr.skillData.Element(received.skillElemId);
                //発動エフェクトと当たり判定生成
                CommonApi.GenerateSkillAttackCollisions(this, skill, endTime - skill.cool_time, null, true,
                    received.pos, 1.0f, null, null);
            }
        }

        //使用しているスキルを上書きで受信したものへ
        this.usingLongTimeSkillS = arr;
    }


    //削除リソース
    //余命設定をリセット
    public void ResetAliveTime()
    {
        // A dead avatar keeps the deadline set by Kill or KillException.
        if (isDead)
        {
            return;
        }
        // Example: Time.time 100 and aliveTime 30 give a deadline of 130.
        remTime = Time.time + aliveTime;
    }

    //生存確認
    public bool IsAlive()
    {
        // Alive strictly before remTime; at equality this returns false.
        return (remTime > Time.time) ? (true) : (false);
    }
    //死亡させる
    public virtual void Kill()
    {
        // IsAlive stays true after this until the death animation and fade are over.
        isDead = true;
        if (navMeshObstacle != null)
        {
            Destroy(navMeshObstacle);
        }
        moveDirection = Vector3.zero;

        if (objectCollision != null)
        {
            Destroy(objectCollision);
        }

        // Example: now 100, deadAnimTime 2, fadeOutTime 1 give a deadline of 103.
        remTime = Time.time + deadAnimTime + fadeOutTime;
        InitWeaponTrans();
        AnimCrossFadeWrapper(GetSysMotion(ActionAnimationType.Dead), 0.3f);
        // DeadDown is queued to follow Dead rather than interrupt it.
        AnimCrossFadeQueuedWrapper(GetSysMotion(ActionAnimationType.DeadDown), 0.3f);
    }

    //暗転処理付き
    public void KillException()
    {
        //アニメ無で霧散させる;
        isDead = true;

        // No death animation, so the deadline covers only the fade; weapon transforms are not
        // reset here.
        remTime = Time.time + fadeOutTime;
        if (navMeshObstacle != null)
        {
            Destroy(navMeshObstacle);
        }
        moveDirection = Vector3.zero;

        if (objectCollision != null)
        {
            Destroy(objectCollision);
        }
    }


    //再生
    public void live()
    {
        // isDead must be cleared first, because ResetAliveTime returns early while dead.
        isDead = false;
        fieldPlayer.SetAlpha(1.0f);
        ResetAliveTime();
    }

    public Transform getBone(string bone_name)
    {
        // Linear search over allTransforms; the first name match wins, and null is returned when
        // the list is null or nothing matches.
        Transform bone = null;

        if (allTransforms == null)
        {
            return bone;
        }

        foreach (Transform t in allTransforms)
        {
            if (t != null && t.name.Equals(bone_name))
            {
                bone = t;
                break;
            }
        }
        return bone;
    }

    //エフェクトを設置する場所が特殊な場合
    public void OccurEffect(EffectController effObj)
    {
        if (effObj != null)
        {
            // The effect's own Euler angles are added to the avatar's, e.g. effect yaw 30 plus
            // avatar yaw 90 give 120.
            Vector3 oldAngle = effObj.transform.rotation.eulerAngles;
            Quaternion tQuat = transform.rotation;
            Vector3 parentAngle = tQuat.eulerAngles;
            //エフェクトの向きをアバターの回転に合わせる
            effObj.transform.position = transform.position;
            effObj.transform.rotation = Quaternion.Euler(oldAngle + parentAngle);
            effManager.AddEffect(effObj);
        }
    }
    public void OccurHitStop(float time)
    {
        // Every state in charAnim is frozen at speed 0; hitStopEndTime records when the stop
        // should end, but speeds are not restored here.
        isHitStoping = true;
        hitStopEndTime = Time.time + time;
        foreach (AnimationState animState in charAnim)
        {
            animState.speed = 0.0f;
        }
    }
    /// <summary>
    /// Toggles both the Animation components and the state of each one's default clip.
    /// </summary>
    public void OccurMobAnimation(bool state)
    {
        if (charAnim != null)
        {
            charAnim.enabled = state;
            charAnim[charAnim.clip.name].enabled = state;//本物をチェックoff
        }
        if (masterAnim != null)
        {
            masterAnim.enabled = state;
            masterAnim[masterAnim.clip.name].enabled = state;
        }
    }

    /// <summary>
    /// Same body as OccurMobAnimation.
    /// </summary>
    public void OccurOpcAnimation(bool state)
    {
        if (charAnim != null)
        {
            charAnim.enabled = state;
            charAnim[charAnim.clip.name].enabled = state;
        }
        if (masterAnim != null)
        {
            masterAnim.enabled = state;
            masterAnim[masterAnim.clip.name].enabled = state;
        }
    }

    /// <summary>
    /// attackCollisionManager, moveFloor and skillContoroler are used without null checks.
    /// </summary>
    protected virtual void OnDestroy()
    {
        if (this.PetCtrl != null)
        {
            this.PetCtrl.Delete();
        }
        this.attackCollisionManager.Dispose();
        if (this.fieldPlayer != null) fieldPlayer.TerminateMaterialController();
        // Must run before m_avatar is destroyed, since it reads renderers from it.
        UnloadAvatarAsset();
        if (m_avatar != null) Destroy(m_avatar);
        m_avatar = null;
        this.moveFloor.OnDestroy();

        this.skillContoroler.OnDestroy();
    }

    private void UnloadAvatarAsset()
    {
        if (m_avatar == null) return;
        //NPCの場合インスタンスのアンロードをしない　NPC専用のRenderMaterialListを使用しているため
        if (this.isMob || this.tempAvatarSexNo != null) return;
        // Includes inactive children, so hidden parts also lose their instanced materials.
        var renderers = m_avatar.GetComponentsInChildren<Renderer>(true);
        for (var i = 0; i < renderers.Length; i++)
        {
            AvatarUtil.DestroyInstancedMaterials(renderers[i]);
        }
        if (this.viewModelRenderer != null)
        {
            AvatarUtil.DestroyInstancedMaterials(this.viewModelRenderer);
        }
        // The avatar itself is unloaded only at High graphics quality.
        if (this.currentGraphicQuality == AvatarUtilBase.GraphicsQualityType.High)
        {
            AvatarUtil.UnloadAvatar(m_avatar);
        }
    }

    // AnimPlayWrapper ---------- ---------- ---------- ---------- ----------
    /// <summary>
    /// motionNameのアニメーションを再生する
    /// </summary>
    /// <param name="motionName">アニメーションの名前</param>
    public void AnimPlayWrapper( string motionName ) {
        // No null check or clip loading; the clip must already be in charAnim.
        charAnim.Play( motionName );
    }

    public void AnimPlayWrapper( SysmotionElement ele ) {
        if ( ele == null ) {
            return;
        }

        // After loading, the call repeats and finds the clip; a null clip means nothing plays.
        if ( charAnim[ ele.motion_name ] == null ) {
            //クリップを読み込んでから再生
            ele.GetAnimationClip( clip => {
                if ( clip == null ) {
                    return;
                }
                charAnim.AddClip( clip, ele.motion_name );
                AnimPlayWrapper( ele );
            } );
            return;
        }

        charAnim.Play( ele.motion_name );

        // Motion voice plays only for the own player, with a voice type set and no fixed avatar.
        if ( isOwnPC && !string.IsNullOrEmpty( ele.voiceType ) && this.fixedAvatarType == FixedAvatarType.None ) {
            StartCoroutine(this.PlayMotionVoice(ele));
        }
    }
    /// <summary>
    /// システムアニメーションの再生
    /// 
    /// アニメーションが無い場合はsysMotionデータから要素を取得してクリップを読み込む。
    /// </summary>
    /// <param name="motionName"></param>
    /// <param name="fadeTime"></param>

    public void AnimCrossFadeWrapper( string motionName, float? fadeTime = null ) {

        SysmotionElement ele = null;

        // Existing clips are looked up by the full motion name.
        if ( charAnim[ motionName ] != null ) {
            if ( fadeTime.HasValue ) {
                charAnim.CrossFade( motionName, fadeTime.Value );
            } else {
                charAnim.CrossFade( motionName );
            }
            return;
        }

        if ( ava == null ) {
            return;
        }

        // Sheathed lookups use 255 and 0 for weapon category and dual type with the full name;
        // drawn lookups use the equipped values and drop the first three characters, e.g. "abcRun"
        // looks up "Run".
        if ( isSheathe ) {
            ele = ( SysmotionElement ) gr.sysMotionData.Element( ( byte ) ava.sex_no, 255, 0, motionName );
        } else {
            ele = ( SysmotionElement ) gr.sysMotionData.Element( ( byte ) ava.sex_no, equip_weapon_category, dual_weapon_type, motionName.Substring( 3 ) );
        }

        if ( ele == null ) {
            return;
        }

        //クリップを読み込んでから再生
        ele.GetAnimationClip( clip => {
            if ( clip == null ) {
                return;
            }
            // The clip is stored under the full motionName so the repeated call finds it.
            charAnim.AddClip( clip, motionName );
            AnimCrossFadeWrapper( motionName, fadeTime );
        } );
    }
    /// <summary>
    /// Unlike the string overload, this one can also start the motion voice.
    /// </summary>
    public void AnimCrossFadeWrapper( SysmotionElement ele, float? fadeTime = null ) {
        if ( ele == null ) {
            return;
        }

        if ( charAnim[ ele.motion_name ] == null ) {
            //クリップを読み込んでから再生
            ele.GetAnimationClip( clip => {
                if ( clip == null ) {
                    return;
                }
                charAnim.AddClip( clip, ele.motion_name );
                AnimCrossFadeWrapper( ele, fadeTime );
            } );
            return;
        }

        if ( fadeTime.HasValue ) {
            charAnim.CrossFade( ele.motion_name, fadeTime.Value );
        } else {
            charAnim.CrossFade( ele.motion_name );
        }

        if ( isOwnPC && !string.IsNullOrEmpty( ele.voiceType ) && this.fixedAvatarType == FixedAvatarType.None ) {
            StartCoroutine( this.PlayMotionVoice( ele ) );
        }
    }

    /// <summary>
    /// 保证上一个动作被打断后继续播放下一个动作
    /// </summary>
    /// <param name="ele"></param>
    /// <param name="fadeTime"></param>
    protected void AnimCrossFadeQueuedWrapper( SysmotionElement ele, float? fadeTime = null ) {
        if ( ele == null ) {
            return;
        }

        // Same loading pattern, but CrossFadeQueued waits for the current motion to end.
        if ( charAnim[ ele.motion_name ] == null ) {
            //クリップを読み込んでから再生
            ele.GetAnimationClip( clip => {
                if ( clip == null ) {
                    return;
                }
                charAnim.AddClip( clip, ele.motion_name );
                AnimCrossFadeQueuedWrapper( ele, fadeTime );
            } );
            return;
        }

        if ( fadeTime.HasValue ) {
            charAnim.CrossFadeQueued( ele.motion_name, fadeTime.Value );
        } else {
            charAnim.CrossFadeQueued( ele.motion_name );
        }

        // The voice starts when the motion is queued, not when it begins playing.
        if ( isOwnPC && !string.IsNullOrEmpty( ele.voiceType ) && this.fixedAvatarType == FixedAvatarType.None ) {
            StartCoroutine( this.PlayMotionVoice( ele ) );
        }
    }

}
