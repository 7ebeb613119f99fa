/*
 * Turns presses and drags on this object, or values from the horizontal and vertical axis
 * handlers, into a two-axis analog value for TouchButtonManager. PosSet places the stick toward
 * the lower-left of the UI root and records its screen-space center (m_BasePos) and the pixel
 * distance for full deflection (m_ScreenSpriteSize). Press and drag measure the touch or mouse
 * offset from that center, divide it by that size and clamp each axis to [-1, 1]. Each frame
 * Update lets nonzero axis handlers override touch input, sends the delta to TouchButtonManager
 * and moves the glow knob. After a tap release the knob eases back to center until Reset clears
 * all state, so PosSet or ResetBasePos must run before input is handled.
 */
using UnityEngine;

public class TouchStyckController : MonoBehaviour
{
    /// <summary>
    /// Axis provider polled once per frame by Update; with several handlers attached, the multicast
    /// call returns only the last handler's value.
    /// </summary>
    public delegate float StyckEvent();

    [SerializeField] private UISprite m_Background;
    [SerializeField] private Transform m_GlowTr;
    /// <summary>
    /// Lerp fraction applied per 0.03 s of elapsed time while the knob eases back to center.
    /// </summary>
    [SerializeField] private float m_GlowSpead = 0.16f;
    [SerializeField] private TouchButtonManager.StyckTipe m_StyckType;
    [SerializeField] private float m_Radius;
    [SerializeField] private Vector3 m_Offset = Vector3.zero;

    private Vector2 m_BasePos;

    private Vector2 m_vDelta;
    private Vector2 m_TouchingPos;

    private Vector2 m_GlowPos;

    /// <summary>
    /// -1 means no finger is tracked; zero or more is a touch fingerId; values below -1 make press
    /// and drag read Input.mousePosition.
    /// </summary>
    private int m_FingerId = -1;
    private float m_BeforeFrameTime;

    /// <summary>
    /// Reference frame length that scales the easing step, so the return speed does not depend on
    /// frame rate.
    /// </summary>
    private readonly float ONE_FRAME_SECONDS = 0.03f;
    private float m_GlowHalfSize;
    private bool m_isPress;
    private TouchButtonController.TapState m_TapState;
    /// <summary>
    /// Screen-pixel distance from m_BasePos that counts as full deflection; it is the divisor for
    /// every touch delta.
    /// </summary>
    private float m_ScreenSpriteSize;
    private bool m_IsGraduallyReturn;
    /// <summary>
    /// Local position that ResetPos restores, refreshed by PosSet and ResetBasePos.
    /// </summary>
    private Vector3 m_resetPos;

    public event StyckEvent StyckHorizontalEvent
    {
        add { this.m_StyckHorizontalEvent += value; }
        remove { this.m_StyckHorizontalEvent -= value; }
    }

    private event StyckEvent m_StyckHorizontalEvent;

    public event StyckEvent StyckVerticalEvent
    {
        add { this.m_StyckVerticalEvent += value; }
        remove { this.m_StyckVerticalEvent -= value; }
    }

    private event StyckEvent m_StyckVerticalEvent;

    public bool Visible
    {
        get
        {
            return this.m_Visible;
        }

        set
        {
            this.m_Visible = value;
            this.gameObject.SetActive(this.m_Visible);
        }
    }

    public bool StickVisible
    {
        get
        {
            // Reports visible only when both the background and the knob child are active in the
            // hierarchy.
            return stick_bg.activeInHierarchy && stick_glow.activeInHierarchy;
        }

        set
        {
            stick_bg.SetActive(value);
            stick_glow.SetActive(value);
            // The collider is switched with the visuals, so a hidden stick also stops receiving
            // touches.
            stick_boxcol.enabled = value;
        }
    }

    public bool isPress
    {
        get
        {
            return this.m_isPress;
        }
    }

    private bool m_Visible;

    private GameObject stick_bg = null;
    private GameObject stick_glow = null;
    private BoxCollider stick_boxcol = null;

    private void Awake()
    {
        // Looks up child objects by name; if a child is missing, its field stays null.
        var found = transform.Find("stick_bg");
        if (found != null)
        {
            stick_bg = found.gameObject;
        }
        found = transform.Find("stick_set");
        if (found != null)
        {
            stick_glow = found.gameObject;
        }
        stick_boxcol = gameObject.GetComponent<BoxCollider>();
    }

    /// <param name="rescale">Rescale.</param>
    /// <param name="scale">Scale.</param>
    /// <param name="adj_scale">Adj scale.</param>
    public void PosSet(bool rescale, float scale, float adj_scale)
    {
        var size = this.m_Background.transform.localScale;
        // Half the background's local x scale, times adj_scale, is the stick radius in UI units.
        var baseX = size.x * 0.5f * adj_scale;

        if (rescale)
        {
            var spriteSizeWidth = GameSystemBase.UIRootWidth / scale;
            var spriteSizeHeight = GameSystemBase.UIRootHeight / scale;

            // Simplifies to baseX * Screen.height * scale / UIRootHeight; for example baseX 100,
            // scale 1, height 1080 and root height 720 give 150 pixels.
            this.m_ScreenSpriteSize = baseX * scale * (Screen.height / scale) / spriteSizeHeight;

            var boxCol = this.transform.Find("set").GetComponent<BoxCollider>();
            var colChildSize = boxCol.size;

            var childHalfSizeX = colChildSize.x * 0.5f;
            var childHalfSizeY = colChildSize.y * 0.5f;

            // Moves the center in from the left and bottom edges by half the "set" collider, so
            // that collider sits flush in the corner.
            spriteSizeWidth = -spriteSizeWidth * 0.5f + childHalfSizeX;
            spriteSizeHeight = -spriteSizeHeight * 0.5f + childHalfSizeY;

            this.transform.localPosition = new Vector3(spriteSizeWidth, spriteSizeHeight, this.transform.localPosition.z);
        }
        else
        {
            this.transform.localPosition = new Vector3(-GameSystemBase.UIRootWidth * 0.5f + baseX, -GameSystemBase.UIRootHeight * 0.5f, this.transform.localPosition.z);
            this.transform.localPosition += this.m_Offset * adj_scale;

            // Converts the UI-unit radius to pixels by the screen-to-root height ratio.
            this.m_ScreenSpriteSize = baseX * Screen.height / GameSystemBase.UIRootHeight;
        }

        this.transform.localScale = Vector3.one;
        this.m_BasePos = (Vector2)UICamera.mainCamera.WorldToScreenPoint(this.transform.position);
        this.transform.localScale = new Vector3(adj_scale, adj_scale, 1f);

        // Stores the computed position so ResetPos can return to it.
        m_resetPos = this.transform.localPosition;
    }

    public void PosOffset(Vector3 unscaledOffset)
    {
        // The base point is recomputed after the move so deltas are still measured from the
        // stick's new center.
        transform.localPosition = transform.localPosition + unscaledOffset;
        ResetBasePos();
    }

    public void ResetPos()
    {
        transform.localPosition = m_resetPos;
    }

    public void ResetBasePos()
    {
        m_BasePos = (Vector2)UICamera.mainCamera.WorldToScreenPoint(transform.position);
        m_resetPos = transform.localPosition;
    }

    /// <param name="isPress">If set to <c>true</c> is press.</param>
    private void OnPress(bool isPress)
    {
        this.PressExec(isPress, TouchButtonController.TapState.Tap);
    }

    private void PressExec(bool isPress, TouchButtonController.TapState state)
    {
        if (PlayerController.inst == null)
            return;

        // Presses are ignored while the player is dead, but releases still pass so a held stick
        // can let go.
        if (PlayerController.inst.IsDead && isPress)
            return;

        m_isPress = isPress;

        if (isPress == false)
        {
            // Only a tap release starts the eased return; releasing a key state just clears the
            // state and the finger.
            if (state == TouchButtonController.TapState.Tap)
            {
                m_vDelta = Vector2.zero;
                m_IsGraduallyReturn = true;
                m_BeforeFrameTime = Time.time;
            }

            m_TapState = TouchButtonController.TapState.Non;
            TouchManager.RemoveUsedFingerId(m_FingerId);
            m_FingerId = -1;
            return;
        }

        m_TapState = state;
        m_IsGraduallyReturn = false;

        // Key presses stop here because their delta arrives through DragExec.
        if (state != TouchButtonController.TapState.Tap)
            return;

        var boxCol = this.GetComponent<BoxCollider>();
        var pSize = (Vector2)boxCol.size;
        pSize.x /= 2;
        pSize.y /= 2;

        var boxCenterPos = UICamera.mainCamera.WorldToScreenPoint(this.transform.position);

        // Screen rectangle around the stick center, sized by the collider's half extents, used to
        // find which finger made the press.
        var boxRect = Rect.MinMaxRect(boxCenterPos.x - pSize.x, boxCenterPos.y - pSize.y, boxCenterPos.x + pSize.x, boxCenterPos.y + pSize.y);

        TouchButtonController.TouchFingerCheck(ref m_FingerId, boxRect);

        if (m_FingerId >= 0)
        {
            Touch touch;
            var phase = TouchPhase.Ended;
            var position = Vector2.zero;
            var touchCount = Input.touchCount;

            // If no current touch has the tracked id, phase stays Ended and the delta is left
            // unchanged.
            for (var i = 0; i < touchCount; i++)
            {
                touch = Input.GetTouch(i);
                if (touch.fingerId != m_FingerId)
                    continue;

                phase = touch.phase;
                position = touch.position;
                break;
            }

            if (phase != TouchPhase.Ended && phase != TouchPhase.Canceled)
            {
                m_TouchingPos = position;
                m_vDelta = m_TouchingPos - m_BasePos;
                // For example, base (200, 150), touch (260, 150) and size 150 give a delta of
                // (0.4, 0).
                m_vDelta /= m_ScreenSpriteSize;
            }
        }
        else if (m_FingerId < -1)
        {
            m_TouchingPos = Input.mousePosition;
            m_vDelta = m_TouchingPos - m_BasePos;
            m_vDelta /= m_ScreenSpriteSize;
        }

        // Each axis is clamped on its own, so a diagonal delta can reach a magnitude of about
        // 1.41.
        m_vDelta.x = Mathf.Clamp(m_vDelta.x, -1f, 1f);
        m_vDelta.y = Mathf.Clamp(m_vDelta.y, -1f, 1f);
    }

    /// <summary>
    /// Ons the drag.
    /// </summary>
    /// <param name="del">Delta.</param>
    private void OnDrag(Vector2 del)
    {
        this.DragExec(del, TouchButtonController.TapState.Tap);
    }

    private void DragExec(Vector2 del, TouchButtonController.TapState state)
    {
        if (state == TouchButtonController.TapState.Tap)
        {
            if (this.m_isPress == false)
                return;

            // Drags with no tracked finger or mouse are ignored.
            if (this.m_FingerId == -1)
                return;

            if (this.m_FingerId >= 0)
            {
                var touch = TouchButtonController.GetTouchFromFingerId(m_FingerId);

                if (touch.HasValue)
                {
                    this.m_TouchingPos = touch.Value.position;
                    this.m_vDelta = this.m_TouchingPos - this.m_BasePos;
                    this.m_vDelta /= this.m_ScreenSpriteSize;
                }
            }
            else if (this.m_FingerId < -1)
            {
                this.m_TouchingPos = Input.mousePosition;
                this.m_vDelta = this.m_TouchingPos - this.m_BasePos;
                this.m_vDelta /= this.m_ScreenSpriteSize;
            }

            this.m_vDelta.x = Mathf.Clamp(this.m_vDelta.x, -1f, 1f);
            this.m_vDelta.y = Mathf.Clamp(this.m_vDelta.y, -1f, 1f);
        }
        else if (state == TouchButtonController.TapState.Key)
        {
            this.m_TapState = state;
            this.m_vDelta = del;
        }
    }

    private void Update()
    {
        // No input is processed or sent until the network manager exists and reports a login.
        if (NetManager.inst == null)
        {
            return;
        }

        if (NetManager.inst.isLogin == false)
        {
            return;
        }

        var x = (m_StyckHorizontalEvent == null) ? 0f : m_StyckHorizontalEvent();
        var y = (m_StyckVerticalEvent == null) ? 0f : m_StyckVerticalEvent();
        var pos = new Vector2(x, y);

        // Nonzero axis handler values take priority over touch; once they return to zero after
        // being used, the stick resets.
        if (pos.magnitude > 0f)
        {
            DragExec(pos, TouchButtonController.TapState.Key);
        }
        else if (m_TapState == TouchButtonController.TapState.Key)
        {
            Reset();
        }
        else if (m_isPress && m_TapState == TouchButtonController.TapState.Tap)
        {
            // Resets if a tap press has lost its finger id or TouchManager no longer lists that
            // finger.
            if (m_FingerId == -1)
            {
                Reset();
            }
            else if (m_FingerId >= 0 && TouchManager.ContainsFingerId(m_FingerId) == false)
            {
                Reset();
            }
            else
            {
                var distance = Vector3.Distance(m_BasePos, m_TouchingPos);
                // A finger more than three radii from the center is treated as a tap release,
                // which starts the eased return.
                if (m_ScreenSpriteSize * 3f <= distance)
                {
                    OnPress(false);
                }
            }
        }

        if (m_IsGraduallyReturn == true)
        {
            var beforeFrameInterval = Time.time - m_BeforeFrameTime;
            // For example, 0.06 s since the last frame gives magni 2 and a lerp step of 0.32 with
            // the default speed.
            var magni = beforeFrameInterval / ONE_FRAME_SECONDS;
            m_GlowPos = Vector2.Lerp(m_GlowPos, Vector2.zero, m_GlowSpead * magni);
            // Snaps to center once the knob is nearly home; GlowCalc then places it with the
            // zeroed value.
            if (m_GlowPos.magnitude < 0.02f)
            {
                Reset();
            }
            GlowCalc(m_GlowPos);
        }

        // Sent every frame, zero included, so the receiver sees the release.
        TouchButtonManager.SetAnalogData((int)m_StyckType, m_vDelta);

        // During the eased return m_vDelta is zero, so the knob follows m_GlowPos instead of this
        // branch.
        if (m_vDelta.sqrMagnitude > 0f)
        {
            m_GlowPos = m_vDelta;
            GlowCalc(m_vDelta);
        }
    }

    private void LateUpdate()
    {
        if (m_IsGraduallyReturn == true)
        {
            // Records the end-of-frame time so the next Update can measure one frame's elapsed
            // time.
            m_BeforeFrameTime = Time.time;
        }
    }

    private void GlowCalc(Vector2 vec)
    {
        var offset = vec * m_Radius;
        var angle = Mathf.Atan2(offset.y, offset.x);
        // Limits the knob to m_Radius: with radius 50, input (1, 1) gives length 70.7, cut to 50
        // at 45 degrees, or about (35.4, 35.4).
        var length = Mathf.Min(m_Radius, offset.magnitude);
        var x = Mathf.Cos(angle) * length;
        var y = Mathf.Sin(angle) * length;

        m_GlowTr.localPosition = new Vector2(x, y);
    }

    public void Reset()
    {
        m_isPress = false;
        m_vDelta = Vector2.zero;
        m_GlowPos = Vector2.zero;
        m_TouchingPos = Vector2.zero;
        m_IsGraduallyReturn = false;
        m_TapState = TouchButtonController.TapState.Non;
        m_GlowTr.localPosition = Vector3.zero;
        // Releases the tracked finger to TouchManager before clearing the id, so another control
        // can use it.
        TouchManager.RemoveUsedFingerId(m_FingerId);
        m_FingerId = -1;
    }
}
