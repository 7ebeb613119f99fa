/*
 * Lays out and wires a portrait touch control pad. On Start it links the shortcut buttons to the
 * player control pad's buttons, positions every control for the device's aspect ratio, then hooks
 * the stick and camera axes to pad input. Each frame while the touch screen is active, its pinch
 * value is copied to the player camera's control pad. All fields are read through virtual
 * properties, which subclasses may override.
 */
using System.Collections.Generic;
using UnityEngine;

public class PortraitControlPad : MonoBehaviour {

    [SerializeField]
    private TouchScreenController _touchScreen;

    [SerializeField]
    private TouchStyckController _touchStick;

    [SerializeField]
    private List<ShortCutTouchButtonRedirect> _touchButtons;

    [SerializeField]
    private ShortCutChangeButtonRedirect _shortcutChangeButton;

    [SerializeField]
    private EmoChangeButton _emoChangeButton;
    [SerializeField]
    private Vector3 _unscaledOffset;

    protected virtual TouchScreenController touchScreen => _touchScreen;
    protected virtual TouchStyckController touchStick => _touchStick;
    protected virtual List<ShortCutTouchButtonRedirect> touchButtons => _touchButtons;
    protected virtual ShortCutChangeButtonRedirect shortcutChangeButton => _shortcutChangeButton;
    protected virtual EmoChangeButton emoChangeButton => _emoChangeButton;
    protected virtual Vector3 unscaledOffset => _unscaledOffset;

    public virtual bool touchStickEnable {
        get => touchStick.gameObject.activeInHierarchy;
        set => touchStick.gameObject.SetActive(value);
    }

    public virtual bool touchScreenEnable {
        get => touchScreen.gameObject.activeInHierarchy;
        set => touchScreen.gameObject.SetActive(value);
    }

    protected virtual void Start () {
        SetSourceButton();
        PosSet();
        RegistTouchEvent();
    }

    protected virtual void Update()
    {
        if (touchScreenEnable) {
            PlayerController.inst.playerCamera.controlPad.PinchMove = touchScreen.PinchMove;
        }
    }

    protected virtual void RegistTouchEvent()
    {
        // The pad axis wins when nonzero; otherwise Unity's "Horizontal" input is used, so pad 0
        // with keyboard 1 yields 1.
        touchStick.StyckHorizontalEvent += () => PadInput.GetAxis(PadInput.Axes.Horizontal) != 0 ? PadInput.GetAxis(PadInput.Axes.Horizontal) : Input.GetAxis("Horizontal");
        // The pad axis is negated before both the test and the return, so pad 0.5 yields -0.5;
        // only when it is zero does the "Vertical" input pass through, unnegated.
        touchStick.StyckVerticalEvent += () => -PadInput.GetAxis(PadInput.Axes.Vertical) != 0 ? -PadInput.GetAxis(PadInput.Axes.Vertical) : Input.GetAxis("Vertical");

        touchScreen.StyckHorizontalEvent += () => PadInput.GetAxis(PadInput.Axes.CameraX);
        touchScreen.StyckVerticalEvent += () => PadInput.GetAxis(PadInput.Axes.CameraY);
    }

    protected virtual void PosSet()
    {
        // Width over height, capped at 1; for example 1080x1920 gives 0.5625.
        var widthRate = Mathf.Min((float) ScreenResolution.PortraitDeviceScreenWidth / ScreenResolution.PortraitDeviceScreenHeight, 1);

        // Works out to 1.5 minus widthRate: 0.5625 gives 0.9375, and a capped 1 gives 0.5.
        var xOffset = 1 - (widthRate - 0.5f);

        var yOffset = UIManager.inst.AdjustmentRate;

        // Only screens wider than 0.65 scale yOffset; for example a ratio of 0.75 gives xOffset
        // 0.75, so yOffset shrinks to three quarters.
        var isAdjust = widthRate > 0.65f;

        if (isAdjust) {
            yOffset *= xOffset;
        }

        var controllerCollider = touchScreen.GetComponent<BoxCollider>();

        // The collider covers the whole UI root; if there is none, sizing is skipped.
        if (controllerCollider) {
            controllerCollider.size = new Vector3(GameSystemBase.UIRootWidth,GameSystemBase.UIRootHeight, 0);
        }

        // Each control takes the ratio-based position first, then the fixed unscaled offset on
        // top.
        touchStick.PosSet(false, xOffset, yOffset);
        touchStick.PosOffset(unscaledOffset);

        for (var i = 0; i < touchButtons.Count; i++) {
            touchButtons[i].PosSet(false, xOffset, yOffset);
            touchButtons[i].PosOffset(unscaledOffset);
        }
        
        shortcutChangeButton.PosSet(false, xOffset, yOffset);
        shortcutChangeButton.PosOffset(unscaledOffset);

        emoChangeButton.PosSet(false, xOffset, yOffset);
        emoChangeButton.PosOffset(unscaledOffset);
    }

    protected virtual void SetSourceButton()
    {
        var source = UIManager.playerControlPad;

        var sourceButtons = new[]
        {
            source.shortcutButton1,
            source.shortcutButton2,
            source.shortcutButton3,
            source.shortcutButton4,
            source.shortcutButton5,
            source.shortcutButton6
        };

        // Only the first min(6, list count) buttons are linked; any further entries keep their
        // existing source.
        var count = Mathf.Min(sourceButtons.Length, touchButtons.Count);

        for (int i = 0; i < count; i++) {
            touchButtons[i].sourceButton = sourceButtons[i];
        }

        shortcutChangeButton.sourceButton = source.shortcutChangeButton;
    }

    /// <summary>
    /// Clears the screen and stick and the shared TouchButtonManager state.
    /// </summary>
    public virtual void Reset()
    {
        touchScreen.Reset();
        touchStick.Reset();
        TouchButtonManager.Reset();
    }
}
