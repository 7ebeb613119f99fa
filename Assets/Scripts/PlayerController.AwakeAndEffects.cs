/*
 * Sets up the local player character and attaches timed visual effects to it. It also wires a
 * virtual control pad's joystick and six shortcut buttons into the controller. Awake runs the base
 * setup, initialises the field player, reads an optional cooldown rate, and creates condition and
 * skill-boost state. SequentialAwake separately publishes the static instance, builds player
 * status, chooses the control setting from the battle style, and hands cachedTransform to the
 * sound manager's listener. StartEffect keeps each effect in a per-type slot until its scheduled
 * destruction.
 */
using UnityEngine;
using System.Globalization;

public partial class PlayerController : FieldPlayerController
{
    //===============================================================================
    //　Private関数
    //===============================================================================
    //--------------------------------------------
    // エフェクトを再生する共通関数（StartEffect）
    //--------------------------------------------
    private bool StartEffect(EffectType type, GameObject effectObject, float durationTime_s)
    {
        // The slot is overwritten even when effectObject is null, so a null call clears that
        // effect type's slot and returns false.
        playingEffObj[(int)type] = effectObject;
        if (playingEffObj[(int)type] == null)
        {
            return false;
        }
        
        //座標を取得
        Vector3 localPos = playingEffObj[(int)type].transform.localPosition;
        
        //自分の子にする
        playingEffObj[(int)type].transform.parent = this.transform;
        
        //座標をセット
        playingEffObj[(int)type].transform.localPosition = localPos;
        // The local position read before reparenting is reapplied because assigning
        // transform.parent keeps the world position, which would shift the offset. Destruction is
        // then scheduled, e.g. 1.5 removes the object after 1.5 seconds, and the slot keeps its
        // reference until then.
        Destroy(playingEffObj[(int)type], durationTime_s);

        return true;
    }


    //===============================================================================
    //　Public関数
    //===============================================================================
    //---------------------------------------
    // 仮想パッドをセットする
    //---------------------------------------
    public void SetControlPad(PlayerControlPad pad)
    {
        // The pad must not be null, since its members are read at once; pad buttons 1 to 6 fill
        // indices 0 to 5 of shortcutButtonS.
        controlPad = pad;
        directionJoystick = controlPad.directionJoystick;
        shortcutButtonS[0] = controlPad.shortcutButton1;
        shortcutButtonS[1] = controlPad.shortcutButton2;
        shortcutButtonS[2] = controlPad.shortcutButton3;
        shortcutButtonS[3] = controlPad.shortcutButton4;
        shortcutButtonS[4] = controlPad.shortcutButton5;
        shortcutButtonS[5] = controlPad.shortcutButton6;
    }
    
    public void SetLifeBarIconEnable(bool isShow) {
        lifeBarPanel.IconEnable = isShow;
    }

    /// <summary>
    /// Both speed overrides only forward the value to the base class.
    /// </summary>
    public override void SetWalkBaseSpeed(float value)
    {
        base.SetWalkBaseSpeed(value);
    }

    public override void SetRunBaseSpeed(float value)
    {
        base.SetRunBaseSpeed(value);
    }
    
    //===============================================================================
    //　MonoBehaviour関連
    //===============================================================================
    //---------------------------------------
    // Awake処理
    //---------------------------------------
    protected override void Awake()
    {

        // Base setup runs before fieldPlayer is initialised with this controller.
        base.Awake();
        fieldPlayer.Init(this);

        // The rate is only replaced when the setting exists; float.Parse throws if its first value
        // is not a dot-decimal number.
        var param = GlobalResources.GLOBAL_RESOURCES.constData.GetValue("PARAM_00_COOLTIME_ADJUST_RATE");
        if (param != null)
        {
            COOLTIME_ADJUST_RATE = float.Parse(param.value[0], CultureInfo.InvariantCulture);
        }


        condition_manager = new PlayerConditionManager();
        InitSkillBoost();

        isCancelStart = true;
        isOwnPC = true;

        // A new AutoGuidePlayerController component is added on every Awake call.
        autoGuideController = gameObject.AddComponent<Avabel.AutoGuide.AutoGuidePlayerController>();
    }


    //---------------------------------------
    // 順序が必要な初期化処理
    //---------------------------------------
    private void SequentialAwake()
    {
        // The static instance is published before player status is created.
        inst = this;

        playerStatus = new PlayerStatus();

        //戦闘スタイル設定処理
        switch ((OptionControlSettingWindow.BattleStyleNum)OptionControlSettingWindow.GetCurrentBattleStyle())
        {
            // The SUPPORT battle style passes true to SetControlSetting, and every other style
            // passes false.
            case OptionControlSettingWindow.BattleStyleNum.SUPPORT:
                SetControlSetting(true);
                break;
            default:
                SetControlSetting(false);
                break;
        }

        SceneManager.soundManager.audioListenerTransform = cachedTransform;
    }

}
