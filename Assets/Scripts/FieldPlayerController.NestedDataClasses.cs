/*
 * Nested data types and coroutines for the field player controller. WvWData is built only through
 * its Create factories, which check the team value and rank ID and otherwise hand back a
 * caller-supplied default. ReserveSkillInfo and AvatarInfo bundle values for a queued skill and an
 * avatar display. UpdateGuildInfo refreshes the player's guild profile and then the name label and
 * minimap. HitEffectAnimation fades the damage tint in, holds it, and fades it out.
 * MotionClipLoader adds a loaded animation clip to the owner and plays it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// プレイヤーの見た目、アニメーション、移動を司る
/// </summary>
public partial class FieldPlayerController : MonoBehaviour
{
    /// <summary>
    /// 移動速度
    /// </summary>
    public class PlayerConstantData
    {
        /// <summary>歩行速度</summary>
        public float walkSpeed = 2.0f;
        /// <summary>走行速度</summary>
        public float runSpeed = 4.9f;
    }
    /// <summary>
    /// The private constructor means instances come only from Create, so every instance carries a
    /// rank ID that was found in the global rank data.
    /// </summary>
    public class WvWData
    {
        /// <summary>階級のID</summary>
        public int RankId { get { return rank_id; } }
        /// <summary>プレイヤーのチームタイプ</summary>
        public WvWPrepareWindow.eGroupKind WvWTeamType { get { return wvwTeamType; } }

        private WvWData() { }

        /// <summary>
        /// データ作成
        /// </summary>
        /// <param name="rank_id">階級のID(合わない場合はdefaultDataが返ってくる)</param>
        /// <param name="wvwTeamType">WvWのチーム</param>
        /// <param name="defaultData">合わない場合はnullが帰るデフォルト値</param>
        /// <returns></returns>
        public static WvWData Create(int rank_id, int wvwTeamType, WvWData defaultData = null)
        {
            // An integer that is not a defined eGroupKind value returns defaultData directly,
            // without the rank ID ever being checked.
            if (System.Enum.IsDefined(typeof(WvWPrepareWindow.eGroupKind), wvwTeamType))
            {
                return Create(rank_id, (WvWPrepareWindow.eGroupKind)wvwTeamType, defaultData);
            }
            return defaultData;
        }
        /// <summary>
        /// データ作成
        /// </summary>
        /// <param name="rank_id">階級のID(合わない場合はdefaultDataが返ってくる)</param>
        /// <param name="wvwTeamType">WvWのチーム</param>
        /// <param name="defaultData">合わない場合はnullが帰るデフォルト値</param>
        /// <returns></returns>
        public static WvWData Create(int rank_id, WvWPrepareWindow.eGroupKind wvwTeamType, WvWData defaultData = null)
        {
            // For a class, default(WvWData) is null; it is replaced only once the rank lookup
            // succeeds.
            WvWData data = default(WvWData);
            // An unknown rank ID returns defaultData, which is null when the argument is omitted,
            // so callers must handle a null result.
            if (GlobalResources.GLOBAL_RESOURCES.wvwRankData.IsExist(rank_id))
            {
                data = new WvWData()
                {
                    rank_id = rank_id,
                };
            }
            else
            {
                return defaultData;
            }
            // The team is assigned after the rank check, so the enum overload accepts any
            // eGroupKind value without validating it.
            data.wvwTeamType = wvwTeamType;
            return data;
        }

        /// <summary>階級のID(ランクの見た目を変えるのに派手数字として使う)</summary>
        private int rank_id;
        /// <summary>プレイヤーのチームタイプ</summary>
        private WvWPrepareWindow.eGroupKind wvwTeamType;
    }


    /// <summary> 予約攻撃種別</summary>
    public struct ReserveSkillInfo
    {
        /// <summary>
        /// This overload sets CameraDirection to Vector3.zero. The second overload takes an
        /// explicit direction. Both assign every field, as a struct constructor must.
        /// </summary>
        public ReserveSkillInfo(Vector3 in_position, Vector3 in_target, int in_skillID, ActionInputType in_actionType, System.Nullable<SkillAdjustStatus> skill_adjust,bool tgtPosSelected)
        {
            position = in_position;
            target = in_target;
            skillID = in_skillID;
            actionType = in_actionType;
            this.skill_adjust = skill_adjust;
            this.tgtPosSelected = tgtPosSelected;
            this.CameraDirection = Vector3.zero;
        }
        public ReserveSkillInfo(Vector3 in_position, Vector3 in_target, int in_skillID, ActionInputType in_actionType, System.Nullable<SkillAdjustStatus> skill_adjust, bool tgtPosSelected,Vector3 Direction)
        {
            position = in_position;
            target = in_target;
            skillID = in_skillID;
            actionType = in_actionType;
            this.skill_adjust = skill_adjust;
            this.tgtPosSelected = tgtPosSelected;
            this.CameraDirection = Direction;
        }
        public Vector3 position;
        public Vector3 target;
        public int skillID;
        public ActionInputType actionType;
        public System.Nullable<SkillAdjustStatus> skill_adjust;
        public bool tgtPosSelected;
        public Vector3 CameraDirection;
    }

    private class AvatarInfo
    {
        public AvatarInfo(AvatarDisplay ava, byte wepCate, AvatarUtilBase.GraphicsQualityType gQuality)
        {
            avaDisp = ava;
            weaponCate = wepCate;
            this.gQuality = gQuality;
        }

        public AvatarDisplay                   avaDisp;
        public byte                            weaponCate;
        public AvatarUtilBase.GraphicsQualityType gQuality;
    }

    IEnumerator UpdateGuildInfo()
    {
        // The callback writes the guild and alliance numbers only while fieldPlayer exists, but it
        // always stores guildName.
        object request = CommonApi.GetCharacterProfileStart((prof) =>
        {
            if (fieldPlayer != null)
            {
                fieldPlayer.guildNo = prof.guild_no;
                fieldPlayer.alliNo = prof.alli_no;
            }
            guildName = prof.guild_name;
        }, fieldPlayer.playerNo);
        // Yielding the request holds the name and minimap refresh until the profile callback has
        // had its chance to run.
        yield return request;

        if (lifeBarPanel != null)
        {
            lifeBarPanel.NameUpdate();
        }

        MiniMapWindow.inst.CheckChangeOPCIcon();
    }

    /// <summary>
    /// ダメージ色の演出
    /// </summary>
    private IEnumerator HitEffectAnimation()
    {
        if (viewModelRenderer == null)
        {
            yield break;
        }

        IsHitEffectAnim = true;
        float fadeInTime = 0.15f;
        float dispTime = HitEffectDispTime;
        float fadeOutTime = 0.15f;
        // The timer counts down from fadeInTime, so the lerp factor goes from 1 to 0 and the tint
        // moves from the default colour to HitEffectColor. For example, 0.075 s in, the factor is
        // 0.5, giving a colour halfway between the two.
        HitEffectCurrentTime = fadeInTime;
        Color color;

        while (HitEffectCurrentTime > 0f)
        {
            yield return null;
            HitEffectCurrentTime -= Time.deltaTime;
            // Clamping to zero makes the last frame of the loop apply exactly HitEffectColor.
            if (HitEffectCurrentTime < 0f)
            {
                HitEffectCurrentTime = 0f;
            }
            color = Color.Lerp(HitEffectColor, AvabelShaders.defaultDamageEffectColor, HitEffectCurrentTime / fadeInTime);
            SetDamageEffectColor(ref color);
        }

        yield return new WaitForSeconds(dispTime);

        HitEffectCurrentTime = fadeOutTime;
        // The fade-out applies the colour before it tests for zero, so the default colour is
        // written on the final pass before IsHitEffectAnim is cleared.
        while (true)
        {
            HitEffectCurrentTime -= Time.deltaTime;
            if (HitEffectCurrentTime < 0f)
            {
                HitEffectCurrentTime = 0f;
            }
            color = Color.Lerp(AvabelShaders.defaultDamageEffectColor, HitEffectColor, HitEffectCurrentTime / fadeOutTime);
            SetDamageEffectColor(ref color);
            if (HitEffectCurrentTime <= 0f)
            {
                break;
            }
            yield return null;
        }

        IsHitEffectAnim = false;
    }

    private sealed partial class MotionClipLoader
    {
        internal SysmotionElement ele;
        internal FieldPlayerController owner;

        internal void OnClipLoaded(AnimationClip animation_clip)
        {
            // These checks use Unity's object truthiness, so a destroyed owner, a missing
            // Animation component or a failed clip load is ignored without error.
            if (!owner)
            {
                return;
            }
            if (!owner.charAnim)
            {
                return;
            }
            if (!animation_clip)
            {
                return;
            }

            // The clip is registered under its own name but played by the element's motion_name.
            owner.charAnim.AddClip(animation_clip, animation_clip.name);
            owner.charAnim.Play(ele.motion_name);

            // Motion voice plays only for the own player character whose fixedAvatarType is zero
            // and whose element has a non-empty voiceType.
            if (owner.isOwnPC && (int)owner.fixedAvatarType == 0 && !string.IsNullOrEmpty(ele.voiceType))
            {
                owner.StartCoroutine(owner.PlayMotionVoice(ele));
            }
        }
    }
}
