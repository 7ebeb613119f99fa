/*
 * Declares data types nested in the partial FieldPlayerController class: a resolved StatusInfo,
 * additive passive values, timed buff pairs, a partial nullable status, and two enums naming
 * action inputs and animation states. No logic lives here; these types only define fields and
 * named values.
 */
using UnityEngine;

public partial class FieldPlayerController : MonoBehaviour
{

    /// <summary>
    /// Every field here is a plain value type, so an unset entry reads as false or 0 rather than as
    /// absent.
    /// </summary>
    [System.Serializable]
    public struct StatusInfo
    {
        // EffectInfo.tableからまとめられたステータス
        public bool hidding;
        public float attackSpeed;
        public float coolSpeed;
        public float castSpeed;
        public float chargeSpeed;
        public float rangeRate;
        public float collisionRate;
        public float moveSpeed;
        public float rolling_coolTimeAdd;
        public float rolling_invincibleTimeAdd;
        public bool superarmor_enable;
        public int sp_costAdd;
        public float sp_costAdd_rate;

        //パッシブスキルによって加算されるアバターの大きさ
        public float avatar_scaleAdd;

        //一定時間スケールを変更するもの
        public float vip_chara_scale_add;
    }

    [System.Serializable]
    public struct IncompletePassibInfo
    {
        //オーバーライド式でなく、加算式のパッシブスキル
        public float chargeSpeed;
        public float moveSpeed;
    }

    /// <summary>
    /// NoInput is the first member, so it is the default (0) for an uninitialised field of this
    /// type.
    /// </summary>
    public enum ActionInputType
    {
        NoInput,
        JumpFrom,
        Rolling,
        CastSpell,
        AdjustMove,
        InvokeSkill,
        EmotionStart,
        EmotionEnd
    }

    public enum ActionAnimationType
    {
        /// <summary>
        /// None is the first member, so it is the default value of this enum.
        /// </summary>
        None,
        Standby,
        Walk,
        Run,
        JumpBegin,
        Jumping,
        JumpEnd,
        Step,
        Dead,
        DeadDown,
        Damage,
        Blowed
    };

    /// <summary>
    /// Each buff is a pair of a remaining time and its value; hide pairs its time with
    /// hide_walkRate instead of a _val field.
    /// </summary>
    [System.Serializable]
    public struct IncompleteBufInfo
    {
        public float speed_restTime;
        public float speed_val;

        public float attackSpeed_restTime;
        public float attackSpeed_val;

        public float coolSpeed_restTime;
        public float coolSpeed_val;

        public float castSpeed_restTime;
        public float castSpeed_val;

        public float chargeSpeed_restTime;
        public float chargeSpeed_val;

        public float rangeRate_restTime;
        public float rangeRate_val;

        public float collisionRate_restTime;
        public float collisionRate_val;

        public float weaponRate_restTime;
        public float weaponRate_val;

        public float armorRate_restTime;
        public float armorRate_val;

        public float hide_restTime;
        public float hide_walkRate;

        public float scale_restTime;
        public float scale_val;
    }

    /// <summary>
    /// Nullable fields let a stat stay unspecified (null), as distinct from being set to false or
    /// 0.
    /// </summary>
    [System.Serializable]
    public struct IncompleteStatusInfo
    {
        public bool? hidding;
        public float? attackSpeed;
        public float? coolSpeed;
        public float? castSpeed;
        public float? chargeSpeed;
        public float? rangeRate;
        public float? collisionRate;

        public float? moveSpeed;

        public float? avatarScale;
    }
}
