/*
 * Handles weapon sheathing, a scripted mob emotion, and some render and nameplate toggles.
 * SheatheMotionPlay starts the sheathe animation and records its start time, length and per-hand
 * hide times, which this file only writes. SheatheWeapon moves one hand's weapon onto a storage
 * bone, and SheatheCancel moves both back onto the hand bones. These methods share the per-hand
 * flags isRightWeaponsheathe and isLeftWeaponsheathe along with isSheathe, isSheatheCount and
 * isSheathMotion. SetMobEmotion starts or ends the emotion; OnMimesisEmotioning returns it to its
 * loop motion, and OnEndMimesisEmotion plays the closing motion and sets emotionEndTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//------------------------------------------------------------------------------
/// <summary>
/// フィールド中でのプレイヤー制御、レンダリング
/// </summary>
public partial class FieldPlayerController : MonoBehaviour
{
    #region private function メソッド定義
    /// <summary>
    /// レンダラー描画切替
    /// </summary>
    /// <param name="isHiding">消しかどうか</param>
    private void ChangeModelRendererForHide(bool isHiding)
    {
        //非表示処理
        this.gameObject.SetActive(!isHiding);

        if (m_PetCtrl != null)
        {
            m_PetCtrl.IsVisible = !isHiding;
        }

        this.isChangedModelDisplayForHide = isHiding;

        WeaponTrailDispChange(!isHiding);
    }
    #endregion

    /// <summary>
    /// 武器位置元回復
    /// </summary>
    public void InitWeaponTrans()
    {
        // Only rotation and scale are reset; localPosition is left as it is. Each hand is checked
        // on its own, so a model with just one weapon bone still works.
        if (this.rightWeaponTrans != null)
        {
            //右手武器位置を戻す
            rightWeaponTrans.localRotation = Quaternion.identity;
            rightWeaponTrans.localScale = new Vector3(1, 1, 1);
        }

        if (this.leftWeaponTrans != null)
        {
            //左手武器位置を戻す
            leftWeaponTrans.localRotation = Quaternion.identity;
            leftWeaponTrans.localScale = new Vector3(1, 1, 1);
        }
    }

    /// <summary>
    /// nameplate を直接戦闘NPCを選択する用のシーンマテリアルに変更
    /// </summary>
    public void SetTargetNameLabelMode()
    {
        // Only mobs switch nameplate mode; for any other character, this and
        // ReleaseTargetNameLabelMode do nothing.
        if (this.isMob)
        {
            if (lifeBarPanel != null)
            {
                lifeBarPanel.SetTargetMode();
            }
        }
    }

    /// <summary>
    /// nameplate から直接戦闘NPC選択モードを解除
    /// </summary>
    public void ReleaseTargetNameLabelMode()
    {
        if (this.isMob)
        {
            if (lifeBarPanel != null)
            {
                lifeBarPanel.SetNormalMode();
            }
        }
    }

    protected void SheatheMotionPlay()
    {
        // Starting the motion stops any countdown begun by SetSheatheCount.
        isSheatheCount = false;

        this.isSheathMotion = true;
        this.sheatheStartTime = Time.time;

        //再生モーション取得
        SysmotionElement sysmotion = gr.sysMotionData[(byte)ava.sex_no, this.rightAvatarWeaponType, this.dualAvatarWeaponType, "Sheathe"];

        //納刀モーション再生
        AnimCrossFadeWrapper(sysmotion);

        // If there is no Sheathe motion entry or the Animation has no state for it, the recorded
        // motion length is 0.
        string sheatheAnimationName = sysmotion != null ? sysmotion.motion_name : null;
        AnimationState sheatheState = sheatheAnimationName != null ? this.charAnim[sheatheAnimationName] : null;
        this.sheatheMotionLength = sheatheState != null ? (float)sheatheState.length : 0f;
        SheatheSettingsElement setting = GlobalResources.GLOBAL_RESOURCES.sheatheSettingsData[
          rightAvatarWeaponType,
          leftAvatarWeaponType,
          dualAvatarWeaponType];
        // Without a settings row for this weapon combination, both hands use default SheatheData;
        // otherwise slot 0 is the right hand and slot 1 the left.
        SheatheSettingsElement.SheatheData rightSheatheData = new SheatheSettingsElement.SheatheData();
        SheatheSettingsElement.SheatheData leftSheatheData = new SheatheSettingsElement.SheatheData();
        if (setting != null)
        {
            rightSheatheData = setting.sheath_datas[0];
            leftSheatheData = setting.sheath_datas[1];
        }
        this.sheatheRightWeaponHideTime = rightSheatheData.set_start_time;
        this.sheatheLeftWeaponHideTime = leftSheatheData.set_start_time;

        // The left hand counts as sheathed at once when it has no storage bone name or a hide time
        // of zero or less. For example, a right time of 0.3 and a left time of 0 hides only the
        // right weapon on a timer.
        if (leftSheatheData.storage_name == string.Empty || this.sheatheLeftWeaponHideTime <= 0f)
        {
            this.isLeftWeaponsheathe = true;
        }
    }

    protected void SetSheatheCount(float startTime)
    {
        this.isSheatheCount = true;
        this.sheatheCountStartTime = startTime;
    }

    /// <summary>
    /// While hiding, the weapons are not moved, so the per-hand flags keep their values; the three
    /// shared flags below are cleared in every case.
    /// </summary>
    protected void SheatheCancel()
    {
        if (!isHiding)
        {
            FindWeaponObject();

            //右武器
            if (isRightWeaponsheathe && this.weaponObj != null && rightWeaponTrans != null)
            {
                // The weapon's trunk transform is reparented, not weaponObj itself, and it snaps
                // to the hand bone with no offset or rotation.
                Transform weaponTrunk = SetSkillEffect.FindTrunkOfTransform(this.weaponObj);
                weaponTrunk.SetParent(rightWeaponTrans);

                weaponTrunk.localPosition = Vector3.zero;
                weaponTrunk.localRotation = Quaternion.identity;
                isRightWeaponsheathe = false;
                weaponTrunk.localScale = Vector3.one;
            }

            //左武器
            if (isLeftWeaponsheathe && this.leftWeaponObj != null && leftWeaponTrans != null)
            {
                Transform weaponTrunk = SetSkillEffect.FindTrunkOfTransform(this.leftWeaponObj);
                weaponTrunk.SetParent(leftWeaponTrans);

                weaponTrunk.localPosition = Vector3.zero;
                weaponTrunk.localRotation = Quaternion.identity;
                isLeftWeaponsheathe = false;
                // The left weapon is mirrored on x, matching the scale that SheatheWeapon gives it
                // in storage.
                weaponTrunk.localScale = new Vector3(-1, 1, 1);
            }
        }

        isSheathe = false;
        isSheatheCount = false;
        isSheathMotion = false;
    }

    protected void SheatheCountCancel()
    {
        isSheatheCount = false;

        // Only a sheathe motion already in progress restores the weapons and cross-fades back to
        // Standby; otherwise only the countdown stops.
        if (isSheathMotion)
        {
            if (isLeftWeaponsheathe || isRightWeaponsheathe) isSheathe = true;
            SheatheCancel();

            AnimCrossFadeWrapper(GetSysMotion(ActionAnimationType.Standby));

            isSheathMotion = false;
        }
    }

    /// <summary>
    /// 納刀処理
    /// </summary>
    protected void SheatheWeapon(bool isRight)
    {
        if (this.allTransforms == null)
        {
            // This fills the transform list from the current avatar when SetAvatar has not done so
            // yet, which requires m_avatar to be set.
            this.allTransforms = m_avatar.GetComponentsInChildren<Transform>();
        }
        FindWeaponObject();

        //右武器の格納位置を設定
        if (weaponObj != null && isRight)
        {
            //装備する武器によって、納刀時の武器配置を取得
            SheatheSettingsElement setting = GlobalResources.GLOBAL_RESOURCES.sheatheSettingsData[
              rightAvatarWeaponType,
              leftAvatarWeaponType,
              dualAvatarWeaponType];

            SheatheSettingsElement.SheatheData sheatheData = new SheatheSettingsElement.SheatheData();
            if (setting != null)
            {
                sheatheData = setting.sheath_datas[0];
            }

            // If the storage bone name is empty or the bone is missing, the right weapon stays in
            // hand and its flag is left unchanged.
            if (sheatheData.storage_name != string.Empty)
            {
                Transform weapon = getBone(sheatheData.storage_name);
                if (weapon != null)
                {
                    //右側の武器格納
                    Transform weaponTrunk = SetSkillEffect.FindTrunkOfTransform(weaponObj);
                    weaponTrunk.SetParent(weapon);
                    weaponTrunk.localPosition = sheatheData.set_position;
                    weaponTrunk.localRotation = Quaternion.Euler(sheatheData.set_rotation);

                    isRightWeaponsheathe = true;
                    weaponTrunk.localScale = Vector3.one;
                }
            }
        }
        else if (isRight)
        {
            // With no right weapon object, the hand is simply marked sheathed, so nothing waits on
            // a weapon that is not there.
            isRightWeaponsheathe = true;
        }

        //左武器の格納位置を設定
        if (leftWeaponObj != null && !isRight)
        {
            SheatheSettingsElement leftSetting = GlobalResources.GLOBAL_RESOURCES.sheatheSettingsData[
              rightAvatarWeaponType,
              leftAvatarWeaponType,
              dualAvatarWeaponType];

            SheatheSettingsElement.SheatheData leftSheatheData = new SheatheSettingsElement.SheatheData();
            if (leftSetting != null)
            {
                // The left hand reads slot 1 of the same settings row that the right hand reads
                // slot 0 from.
                leftSheatheData = leftSetting.sheath_datas[1];
            }

            if (leftSheatheData.storage_name != string.Empty)
            {
                Transform leftWeapon = getBone(leftSheatheData.storage_name);
                if (leftWeapon != null)
                {
                    //左側の武器を格納
                    Transform weaponTrunk = SetSkillEffect.FindTrunkOfTransform(leftWeaponObj);
                    weaponTrunk.SetParent(leftWeapon);
                    weaponTrunk.localPosition = leftSheatheData.set_position;
                    weaponTrunk.localRotation = Quaternion.Euler(leftSheatheData.set_rotation);

                    this.isLeftWeaponsheathe = true;
                    weaponTrunk.localScale = new Vector3(-1, 1, 1);
                }
            }
        }
        else if (!isRight)
        {
            // As on the right, a missing left weapon object just marks the left hand as sheathed.
            this.isLeftWeaponsheathe = true;
        }
    }
    #region public function メソッド定義
    public bool isGeneralIcon()
    {
        if (lifeBarPanel != null)
        {
            if (lifeBarPanel.isGeneralIcon())
            {
                return true;
            }
        }
        // Without a life bar panel, this always reports no icon.
        return false;
    }

    public IEnumerator CreateGeneralIcon(UIAtlas atlas, string name, Vector2 scale)
    {
        if (lifeBarPanel != null)
        {
            // The caller waits for the icon coroutine to finish; without a panel, this coroutine
            // ends at once.
            yield return StartCoroutine(CreateGeneralIconCoroutine(atlas, name, scale));
        }
    }

    public void DeleteGeneralIcon()
    {
        if (lifeBarPanel != null)
        {
            lifeBarPanel.DeleteGeneralIcon();
        }
    }

    //感情表現
    public void SetMobEmotion(int emotionNo)
    {
        // Any positive number starts an emotion. Zero or a negative number ends one only if an
        // emotion is playing; otherwise the call does nothing.
        if (emotionNo > 0)
        {
            StartMimesisEmotion(emotionNo);
        }
        else if (isEmotioning == true)
        {
            EndMimesisEmotion();
        }
    }

    //感情表現パターン
    EmotionElement GetMimesisEmotionElement(int emotionNo)
    {
        // Only emotion number 1 is defined, with motion names for the start, loop and end phases.
        // Any other number returns null, and StartMimesisEmotion then does nothing.
        EmotionElement emotionEle = new EmotionElement();

        switch (emotionNo)
        {
            case 1:	//喜ぶ
                emotionEle.emotion_no = emotionNo;
                emotionEle.motion_type1 = "mimesis_oo-kini-hanoi-ru_aa";
                emotionEle.motion_type2 = "mimesis_oo-kini-hanoi-ru_bb";
                emotionEle.motion_type3 = "mimesis_oo-kini-hanoi-ru_cc";
                emotionEle.loopFlag = true;
                break;

            default:
                return null;
        }
        return emotionEle;
    }

    //感情表現開始
    void StartMimesisEmotion(int emotionNo)
    {
        // isAnyAction also counts an emotion in progress, so a new emotion cannot replace a
        // running one.
        if (isAnyAction())
        {
            return;
        }

        EmotionElement element = GetMimesisEmotionElement(emotionNo);
        if (element == null)
        {
            return;
        }

        // The element is stored so the loop and end handlers can find its motions, and so
        // SetAvatar can replay the loop motion after an avatar swap.
        this.emotionID = emotionNo;
        this.emotionEle = element;

        //感情表現中
        this.isEmotionEnding = false;

        //モーション再生
        AnimPlayWrapper(emotionEle.motion_type1);

        if (this.m_isMimesisEndCall || isEmotioning == false)
        {
            AnimPlayWrapper(emotionEle.motion_type2);
        }

        isEmotioning = true;
    }

    //感情表現終了
    void EndMimesisEmotion()
    {
        //感情表現終了処理
        EndEmotion();
    }

    //感情表現終了開始
    private void OnEndMimesisEmotion()
    {
        // With no stored element, ending does nothing, and emotionEndTime keeps its old value.
        if (emotionEle != null)
        {
            // The element's play time is the fallback; if the Animation holds the end motion's
            // state, that clip's length is used instead. A 1.5 s clip sets emotionEndTime to
            // Time.time + 1.5.
            float playTime = emotionEle.motion3_playTime;
            foreach (AnimationState state in charAnim)
            {
                if (state.name == emotionEle.motion_type3)
                {
                    playTime = state.length;
                    break;
                }
            }

            //感情表現終了ループフラグセット
            this.isEmotionEnding = true;
            this.m_isMimesisEndCall = true;

            //モーション再生
            AnimPlayWrapper(emotionEle.motion_type3);

            //感情表現終了
            this.emotionEndTime = Time.time + playTime;
        }

    }

    //感情表現中
    void OnMimesisEmotioning()
    {
        // Once the current clip stops playing, the loop motion is cross-faded in and breaking out
        // of the emotion becomes allowed. This works only if the method is called repeatedly while
        // emoting.
        if (charAnim.isPlaying == false)
        {
            AnimCrossFadeWrapper(emotionEle.motion_type2, null);
            this.isEmotionBreakUsable = true;
        }
    }
    #endregion

    protected bool isCancelStart
    {
        get { return b_is_cancel_start; }
        set { b_is_cancel_start = value; }
    }

    public void SetEffectRender(bool flag)
    {
        // Either manager may be missing. The IsBlackList setter calls this with the inverse of the
        // blacklist flag.
        if (m_condition_manager != null)
        {
            m_condition_manager.SetEffectRender(flag);
        }
        if (skillContoroler != null)
        {
            skillContoroler.SetEffectRender(flag);
        }
    }

    void batchRenderQueue(Renderer renderer, int queue)
    {
        Material mat;
        // Reading renderer.materials gives this renderer its own material instances, so the queue
        // change does not touch shared materials.
        Material[] materials = renderer.materials;

        for (int i = 0; i < materials.Length; i++)
        {
            mat = materials[i];
            if (mat != null)
            {
                mat.renderQueue = queue;
            }
        }
    }

    public void SetRenderQueue(int queue)
    {
        if (viewModelRenderer != null)
        {
            batchRenderQueue(viewModelRenderer, queue);
        }
        if (weaponObjRenderer != null)
        {
            batchRenderQueue(weaponObjRenderer, queue);
        }
        if (leftWeaponObjRenderer != null)
        {
            batchRenderQueue(leftWeaponObjRenderer, queue);
        }
    }

    public void ResetRenderQueue()
    {
        // In Unity, a render queue of -1 makes each material use its shader's own queue again.
        SetRenderQueue(-1);
    }

    public void ShowAutoIcon(bool enable)
    {
        // The flag is stored even when there is no life bar panel to show it.
        this.autoEnabled = enable;
        if (lifeBarPanel != null)
        {
            lifeBarPanel.SetAutoEnable(autoEnabled);
        }
    }
}
