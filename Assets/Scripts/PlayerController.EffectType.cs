/*
 * Lists the kinds of player presentation effects.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// プレイヤーコントローラ
/// </summary>
public partial class PlayerController : FieldPlayerController
{
    /// <summary>
    /// 演出種別
    /// </summary>
    public enum EffectType
    {
        LvUp,
        Achieve,
        RareDrop,
        DigialCurrency,

        /// <summary>
        /// Counts the kinds above it, so it equals 4.
        /// </summary>
        EFFECTTYPE_NUMMAX
    }
}
