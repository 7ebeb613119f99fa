/*
 * Links the on-screen touch controls (a direction stick, a camera pad, a shortcut change button
 * and six shortcut buttons) to gamepad and keyboard input, then shows, enables and lays them out
 * as one group. Setup waits for the scene: Update polls GameSystemBase until the main UI stage is
 * allowed, runs SequentialInit once, then advances the scene init state. SequentialInit rescales
 * the controls, registers their input callbacks, clears the finger-ID table and hides the pad.
 * After that, Update only handles field changes. Visible and Enabled pass one flag to every child
 * control, and they call Reset first when turning it off.
 */
using UnityEngine;

//コントロールパッドの操作を各SceneのUIManagerに渡します
public class PlayerControlPad : MonoBehaviour {
    /// <summary>
    /// Sizes fingerIds with one slot per button type, matching the TYPE_ constants 0 to 9 below.
    /// </summary>
    private const int BUTTON_NUM = 10;      //ボタンの数

    //ボタンの種類
    private const int TYPE_DIR_STICK = 0;     //方向入力スティック
    private const int TYPE_JUMP = 1;	        //ジャンプ
    private const int TYPE_ATTACK = 2;	    //攻撃
    private const int TYPE_STEP = 3;	        //ステップ回避
    private const int TYPE_SKILL = 4;	        //スキル1
    private const int TYPE_SKILL2 = 5;	    //スキル2
    private const int TYPE_CAMERA_1 = 6;      //カメラ操作
    private const int TYPE_CAMERA_2 = 7;
    private const int TYPE_SKILL3 = 8;        //スキル3
    private const int TYPE_ITEM = 9;          //ショートカット左にあるメニューボタン

    public TouchStyckController directionJoystick;
    public TouchScreenController cameraControlPad;
    public ShortCutChangeButtonController shortcutChangeButton;
    public ShortCutTouchButtonController shortcutButton1;
    public ShortCutTouchButtonController shortcutButton2;
    public ShortCutTouchButtonController shortcutButton3;
    public ShortCutTouchButtonController shortcutButton4;
    public ShortCutTouchButtonController shortcutButton5;
    public ShortCutTouchButtonController shortcutButton6;

    //各ボタンの開始時のIDを保持
    private int[] fingerIds;

    private bool isFieldChange;	//フィールドシーンが変わったかどうか
    private bool visible;	//コントロールパッドを表示するかどうか

    /// <summary>
    /// Set to the same value by ShortcutVisible, and cleared again whenever Visible is set to true.
    /// </summary>
    public bool isShortcutRegist;

    /// <summary>
    /// Becomes true once SequentialInit has run; until then Update re-checks the scene init state
    /// every frame.
    /// </summary>
    private bool b_init;
	
    /// <summary>
    /// Set by outside code; after init, Update consumes it on its next frame by resetting the
    /// controls and clearing held axes.
    /// </summary>
    public bool IsFieldChange
    {
        get
        {
            return isFieldChange;
        }
        set
        {
            isFieldChange = value;
        }
    }

    public bool Visible
    {
        get
        {
            return visible;
        }

        set
        {
            // Showing clears isShortcutRegist; hiding calls Reset first, so no shortcut or stick
            // stays held while the pad is invisible. TouchButtonManager.Reset runs in both cases.
            if (value == true)
            {
                if (isShortcutRegist)
                    isShortcutRegist = false;
            }
            else
            {
                Reset();
            }
            TouchButtonManager.Reset();


            visible = value;
            // A hidden pad is also disabled, so Unity stops calling its Update and a pending field
            // change is only handled after it is shown again.
            enabled  = visible;

            cameraControlPad.Visible = visible;
            directionJoystick.Visible = visible;

            shortcutChangeButton.Visible = visible;
            shortcutButton1.Visible = visible;
            shortcutButton2.Visible = visible;
            shortcutButton3.Visible = visible;
            shortcutButton4.Visible = visible;
            shortcutButton5.Visible = visible;
            shortcutButton6.Visible = visible;
            MenuIconExec.IconOnOff(MenuIconDatas.IconKind.All, visible);
            // The reward box icon is only toggled while an EvolutionDungeonController instance
            // exists.
            if ( EvolutionDungeonController.m_inst != null)
            {
                RewardBoxIcon.IconOnOff(visible);
            }
        }
    }

    /// <summary>
    /// Touches only the stick graphic, independent of the whole-pad Visible flag.
    /// </summary>
    public bool JoystickVisible
    {
        get
        {
            return directionJoystick.StickVisible;
        }

        set
        {
            directionJoystick.StickVisible = value;
        }
    }

    public bool CameraControlPadVisible
    {
        set
        {
            cameraControlPad.Visible = value;
        }
    }

    //有効かどうか
    public new bool Enabled
    {
        get
        {
            return enabled;
        }
        // Hides Behaviour.enabled; unlike Visible, it switches only the enabled flags of this
        // component and the nine child controls, not their visibility or the menu icons.
        set
        {
            if (value == false)
            {
                Reset();
            }
            TouchButtonManager.Reset();

            enabled = value;

            cameraControlPad.enabled = enabled;
            directionJoystick.enabled = enabled;

            shortcutChangeButton.enabled = enabled;
            shortcutButton1.enabled = enabled;
            shortcutButton2.enabled = enabled;
            shortcutButton3.enabled = enabled;
            shortcutButton4.enabled = enabled;
            shortcutButton5.enabled = enabled;
            shortcutButton6.enabled = enabled;
        }
    }

    public bool ShortcutVisible
    {
        set
        {
            // Affects only the change button and the six shortcut buttons; a later Visible = true
            // clears isShortcutRegist again.
            isShortcutRegist = value;

            shortcutChangeButton.Visible = value;

            shortcutButton1.Visible = value;

            shortcutButton2.Visible = value;
            shortcutButton3.Visible = value;
            shortcutButton4.Visible = value;
            shortcutButton5.Visible = value;
            shortcutButton6.Visible = value;
        }
    }

    /// <summary>
    /// Used when hiding, disabling or changing field: cancels every shortcut press if a
    /// ShortCutManager exists, then resets the stick and camera pad.
    /// </summary>
    public void Reset()
    {
        if (ShortCutManager.m_inst != null)
        {
            ShortCutManager.m_inst.AllButtonCancel();
        }
        directionJoystick.Reset();
        cameraControlPad.Reset();
    }

    /// <summary>
    /// The order matters: callbacks and layout are set up before the pad is hidden. Handlers are
    /// added with +=, so each extra call would register them again; Update's b_init guard runs it
    /// once.
    /// </summary>
    public void SequentialInit()
    {
        SequentialAwake();
        SequentialStart();
    }

    private void SequentialAwake()
    {
        Rescale();

        // ボタンのコールバック登録
        shortcutChangeButton.ButtonDownEvent += delegate() { return PadInput.GetButtonDown(PadInput.Axes.SUBBTN1); };
        shortcutChangeButton.ButtonUpEvent += delegate() { return PadInput.GetButtonUp(PadInput.Axes.SUBBTN1); };
        shortcutChangeButton.ButtonPressingEvent += delegate() { return PadInput.GetButton(PadInput.Axes.SUBBTN1); };

        shortcutButton1.ButtonDownEvent += delegate() { return PadInput.GetButtonDown(PadInput.Axes.BTN2); };
        shortcutButton1.ButtonUpEvent += delegate() { return PadInput.GetButtonUp(PadInput.Axes.BTN2); };
        shortcutButton1.ButtonPressingEvent += delegate() { return PadInput.GetButton(PadInput.Axes.BTN2); };

        shortcutButton2.ButtonDownEvent += delegate() { return PadInput.GetButtonDown(PadInput.Axes.BTN3); };
        shortcutButton2.ButtonUpEvent += delegate() { return PadInput.GetButtonUp(PadInput.Axes.BTN3); };
        shortcutButton2.ButtonPressingEvent += delegate() { return PadInput.GetButton(PadInput.Axes.BTN3); };

        shortcutButton3.ButtonDownEvent += delegate() { return PadInput.GetButtonDown(PadInput.Axes.BTN4); };
        shortcutButton3.ButtonUpEvent += delegate() { return PadInput.GetButtonUp(PadInput.Axes.BTN4); };
        shortcutButton3.ButtonPressingEvent += delegate() { return PadInput.GetButton(PadInput.Axes.BTN4); };

        shortcutButton4.ButtonDownEvent += delegate() { return PadInput.GetButtonDown(PadInput.Axes.BTN5); };
        shortcutButton4.ButtonUpEvent += delegate() { return PadInput.GetButtonUp(PadInput.Axes.BTN5); };
        shortcutButton4.ButtonPressingEvent += delegate() { return PadInput.GetButton(PadInput.Axes.BTN5); };

        shortcutButton5.ButtonDownEvent += delegate() { return PadInput.GetButtonDown(PadInput.Axes.BTN6); };
        shortcutButton5.ButtonUpEvent += delegate() { return PadInput.GetButtonUp(PadInput.Axes.BTN6); };
        shortcutButton5.ButtonPressingEvent += delegate() { return PadInput.GetButton(PadInput.Axes.BTN6); };

        shortcutButton6.ButtonDownEvent += delegate() { return PadInput.GetButtonDown(PadInput.Axes.BTN7); };
        shortcutButton6.ButtonUpEvent += delegate() { return PadInput.GetButtonUp(PadInput.Axes.BTN7); };
        shortcutButton6.ButtonPressingEvent += delegate() { return PadInput.GetButton(PadInput.Axes.BTN7); };

        directionJoystick.StyckHorizontalEvent += 
            delegate()
            {
                // Uses the gamepad's left stick and falls back to the keyboard "Horizontal" axis
                // only when the stick reads exactly 0.
                float dir_x = PadInput.GetAxis(PadInput.Axes.LX);
            if (dir_x == 0)
            {
                return Input.GetAxis("Horizontal");
            }
            return dir_x;
            };

        directionJoystick.StyckVerticalEvent += 
            delegate()
            {
                // The stick's LY value is negated, but the keyboard "Vertical" fallback is used as
                // it is.
                float dir_y = -PadInput.GetAxis(PadInput.Axes.LY);
            if (dir_y == 0)
            {
                dir_y = Input.GetAxis("Vertical");
            }
            return dir_y;
            };

        // The camera pad reads only the right stick, with no keyboard fallback.
        cameraControlPad.StyckHorizontalEvent += delegate() { return PadInput.GetAxis(PadInput.Axes.RX); };
        cameraControlPad.StyckVerticalEvent += delegate() { return PadInput.GetAxis(PadInput.Axes.RY); };
    }

    private void SequentialStart()
    {
        fingerIds = new int[BUTTON_NUM];
        // -1 marks a free slot; IsControling counts any value of 0 or more as a finger in use.
        for (int i = 0; i < fingerIds.Length; i++) { fingerIds[i] = -1; }

        // This also disables the component, because the Visible setter copies the flag to enabled.
        Visible = false;
    }

    private void Update()
    {
        if (b_init)
        {
            if (isFieldChange)
            {
                Reset();

                isFieldChange = false;

                // Clears Unity's axis values so movement from the old field does not carry into
                // the new one.
                Input.ResetInputAxes();
            }
            return;
        }

        if (GameSystemBase.isEnableInit(GameSystemBase.sceneInitState.MAIN_UI) == false)
        {
            return;
        }

        SequentialInit();		    // メインUI

        b_init = true;

        // Runs only after b_init is set, so the next init stage starts just once.
        GameSystemBase.ProgInitSceneState();
    }

    public bool ContainsFingerId(int fid)
    {
        //保持しているIDと一致した場合return
        for (int i = 0; i < fingerIds.Length; i++)
        {
            // A linear search, so passing -1 returns true while any slot is still free.
            if (fingerIds[i] == fid)
            {
                return true;
            }
        }

        return false;
    }

    public bool IsControling()
    {
        for (int i = 0; i < fingerIds.Length; i++)
        {
            if(fingerIds[i] >= 0)
            {
                return true;
            }
        }

        return false;
    }

    public static float GetScreenRate()
    {
        // Height over width; a 1920x1080 landscape screen gives 0.5625.
        return (float)Screen.height / Screen.width;
    }

    public void SetShortcutSendObject(GameObject obj, string method_name)
    {
        shortcutChangeButton.SetSendObject(obj, method_name);
        shortcutButton1.SetSendObject(obj, method_name);
        shortcutButton2.SetSendObject(obj, method_name);
        shortcutButton3.SetSendObject(obj, method_name);
        shortcutButton4.SetSendObject(obj, method_name);
        shortcutButton5.SetSendObject(obj, method_name);
        shortcutButton6.SetSendObject(obj, method_name);
    }

    public void Rescale()
    {
        bool clampingMove = false;

        var rate = GetScreenRate();

        // Capped at 1, so portrait screens are treated as square.
        rate = Mathf.Min(rate, 1.0f);

        clampingMove = rate > 0.65f;

        // addRate equals 1.5 minus rate: at 0.5625 it is 0.9375, at 4:3 (0.75) it is 0.75, and at
        // 1 it is 0.5.
        var addRate = 1.0f - (rate - 0.5f);

        UIManager.inst.CalcDotRate();

        float uiRate = UIManager.inst.AdjustmentRate;

        // rs1 is always scaled by addRate; rs2 is scaled by it only on screens taller than 0.65.
        float rs1 = addRate * uiRate;

        float rs2 = uiRate;

        if (clampingMove)
        {
            // Cleared before the PosSet calls, so they always get false; tall screens are handled
            // through the smaller rs2 and the moved chat window instead. For example, at 4:3 with
            // uiRate 1, rs1 and rs2 are both 0.75.
            clampingMove = false;

            UIManager.inst.mainUi.chat_window.PosSet(addRate);

            rs2 *= addRate;
        }

        UIManager.statusBar.Rescale();

        UIManager.inst.mainUi.chat_window.UpdateTransformButtomMoveArea();

        shortcutChangeButton.PosSet(clampingMove, rs1, rs2);
        shortcutButton1.PosSet(clampingMove, rs1, rs2);
        shortcutButton2.PosSet(clampingMove, rs1, rs2);
        shortcutButton3.PosSet(clampingMove, rs1, rs2);
        shortcutButton4.PosSet(clampingMove, rs1, rs2);
        shortcutButton5.PosSet(clampingMove, rs1, rs2);
        shortcutButton6.PosSet(clampingMove, rs1, rs2);
        directionJoystick.PosSet(clampingMove, rs1, rs2);
        // The camera pad takes addRate itself rather than rs1 or rs2.
        cameraControlPad.PosSet(clampingMove, addRate);
    }
}
