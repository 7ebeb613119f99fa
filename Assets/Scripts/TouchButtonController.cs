/*
 * Makes a UI button pressable either by a touch or click (Tap) or by polled input delegates (Key),
 * and tracks which touch finger owns a tap press. Taps reach PressExec through OnPress; on press
 * it claims a free finger inside a screen rectangle around the button, and on release it gives
 * that finger back to TouchManager. Each frame, Update polls the three ButtonEvent delegates to
 * drive Key presses, but only when all three are subscribed and NetManager reports a login. Update
 * also ends a tap press once its finger is gone, and reports the button type to TouchButtonManager
 * while pressed. PosSet and PosOffset place the button relative to the UI root size.
 */
using UnityEngine;

public class TouchButtonController : MonoBehaviour
{
    public delegate bool ButtonEvent();

    /// <summary>
    /// Records what started the current press: Non when released, Tap for a touch or click, and Key
    /// for the polled delegates.
    /// </summary>
    public enum TapState
    {
        Non,
        Tap,
        Key,
    }

    [SerializeField]
    protected string m_KeyName = string.Empty;

    [SerializeField]
    protected TouchButtonManager.ButtonType m_ButtonType;

    [SerializeField]
    protected Vector3 m_Offset = Vector3.zero;

    /// <summary>
    /// Set by PressExec and read by Update to choose which release check applies while the button
    /// is pressed.
    /// </summary>
    private TapState m_TapState = TapState.Non;
    /// <summary>
    /// PosSet reads only the y of this value, as the button's base vertical position.
    /// </summary>
    protected Vector3 m_BornPos;

    /// <summary>
    /// The down and up exec events fire from PressExec for both tap and key presses, and take no
    /// arguments.
    /// </summary>
    private event UiPanelControl.InputEventHandler m_ButtonDownExecEvent;
    protected event UiPanelControl.InputEventHandler ButtonDownExecEvent
    {
        add { m_ButtonDownExecEvent += value; }
        remove { m_ButtonDownExecEvent -= value; }
    }

    private event UiPanelControl.InputEventHandler m_ButtonUpExecEvent;
    protected event UiPanelControl.InputEventHandler ButtonUpExecEvent
    {
        add { m_ButtonUpExecEvent += value; }
        remove { m_ButtonUpExecEvent -= value; }
    }

    /// <summary>
    /// Update polls these three delegates each frame. Their bool result says whether the down, up
    /// or still-held condition is true now. With several subscribers, the multicast call returns
    /// the result of the last handler.
    /// </summary>
    private event ButtonEvent m_ButtonDownEvent;
    public event ButtonEvent ButtonDownEvent 
    {
        add { m_ButtonDownEvent += value; }
        remove { m_ButtonDownEvent -= value; }
    }

    private event ButtonEvent m_ButtonUpEvent;
    public event ButtonEvent ButtonUpEvent
    {
        add { m_ButtonUpEvent += value; }
        remove { m_ButtonUpEvent -= value; }
    }

    private event ButtonEvent m_ButtonPressingEvent;
    public event ButtonEvent ButtonPressingEvent
    {
        add { m_ButtonPressingEvent += value; }
        remove { m_ButtonPressingEvent -= value; }
    }

    protected bool m_isPress;
    public bool IsPress
    {
        get { return m_isPress; }
    }
    protected bool m_Visible;
    public virtual bool Visible
    {
        get { return m_Visible; }
        set
        {
            m_Visible = value;
            gameObject.SetActive(m_Visible);
        }
    }

    public string KeyName { get { return m_KeyName; } }

    /// <summary>
    /// -1 means no finger is claimed. -2 stands for a mouse press with no touches. Values of 0 or
    /// more are touch finger ids registered with TouchManager.
    /// </summary>
    protected int m_FingerId = -1;

    //==============================================================================================

    private void OnPress(bool isPress)
    {
        if (enabled)
        {
            PressExec(isPress, TapState.Tap);
        }
    }

    //==============================================================================================

    public virtual void PressExec(bool isPress, TapState state)
    {
        // The flag is stored first, so the handlers fired below already see the new IsPress.
        m_isPress = isPress;

        if(isPress)
        {
            m_TapState = state;

            if (state == TapState.Tap)
            {
                // A Tap press needs a BoxCollider on the same object, because reading size from a
                // missing collider throws.
                Vector2 size = (Vector2)GetComponent<BoxCollider>().size;
                Vector3 pos = UICamera.mainCamera.WorldToScreenPoint(transform.position);
                // The rectangle's left edge is one collider width left of the button's screen
                // point, its width is two collider widths, and it spans one collider height above
                // and below. With size (50, 40) at screen point (300, 200), x runs 250..350 and y
                // runs 160..240.
                Rect collider_area = new Rect(pos.x - size.x, pos.y - size.y, size.x * 2, size.y * 2);
                // Claims the first unclaimed touch inside the rectangle. An id that is already 0
                // or more is left as it is.
                TouchFingerCheck(ref m_FingerId, collider_area);
            }

            if (m_ButtonDownExecEvent != null)
            {
                m_ButtonDownExecEvent();
            }
        }
        else
        {
            m_TapState = TapState.Non;

            if (state == TapState.Tap)
            {
                // Gives the finger back so other buttons can claim it. Key releases skip this
                // step.
                TouchManager.RemoveUsedFingerId(m_FingerId);
                m_FingerId = -1;
            }

            if (m_ButtonUpExecEvent != null)
            {
                m_ButtonUpExecEvent();
            }
        }
    }

    protected virtual void Update()
    {
        // Unless all three delegates are subscribed, the button reacts only to taps.
        if (m_ButtonDownEvent == null || m_ButtonUpEvent == null || m_ButtonPressingEvent == null)
        {
            return;
        }

        if (NetManager.inst == null || !NetManager.inst.isLogin)
        {
            return;
        }

        // Only one branch runs per frame: down is checked first, then up, then held. A frame where
        // down returns true presses the button again even if it is already pressed.
        if (m_ButtonDownEvent())
        {
            PressExec(true, TapState.Key);
        }
        else if (m_ButtonUpEvent())
        {
            PressExec(false, TapState.Key);
        }
        else if (m_isPress)
        {
            if (m_TapState == TapState.Key)
            {
                if (!m_ButtonPressingEvent())
                {
                    PressExec(false, TapState.Key);
                }
            }
            else if (m_TapState == TapState.Tap)
            {
                // A tap press ends when no finger was claimed (-1) or when TouchManager no longer
                // lists the claimed finger. The mouse value -2 fails both tests, so a mouse press
                // lasts until OnPress(false) arrives.
                if (m_FingerId == -1 || (m_FingerId >= 0 && !TouchManager.ContainsFingerId(m_FingerId)))
                {
                    // Goes through OnPress, so this release is skipped while the component is
                    // disabled.
                    OnPress(false);
                }
            }
        }

        if (m_isPress)
        {
            TouchButtonManager.SetNow(m_ButtonType);
        }
    }

    public virtual void PosSet(bool rescale, float scale, float adj_scale)
    {
        if (rescale)
        {
            float width = GameSystemBase.UIRootWidth / scale;
            float height = GameSystemBase.UIRootHeight / scale;

            // With root 1280x720 and scale 0.5, width is 2560 and height 1440, so x becomes 1280
            // and y becomes m_BornPos.y - 360.
            transform.localPosition = new Vector3(width * 0.5f, m_BornPos.y - (height - GameSystemBase.UIRootHeight) * 0.5f, transform.localPosition.z);

            transform.localScale = new Vector3(adj_scale, adj_scale, 1);

            transform.localPosition -= m_Offset;
        }
        else
        {
            transform.localPosition = new Vector3(GameSystemBase.UIRootWidth * 0.5f, m_BornPos.y, transform.localPosition.z);

            transform.localPosition -= m_Offset;
        }

        // Pulls the position toward (UIRootWidth/2, -UIRootHeight/2) by the fraction 1 -
        // adj_scale. With adj_scale 0.8, root width 1280 and x 1000, x moves by (640 - 1000) * 0.2
        // = -72, to 928. With adj_scale 1 the button does not move.
        float percent = 1 - adj_scale;
        float x_offset = ((GameSystemBase.UIRootWidth * 0.5f) - transform.localPosition.x) * percent;
        float y_offset = (-(GameSystemBase.UIRootHeight * 0.5f) - transform.localPosition.y) * percent;
        transform.localPosition = new Vector3(transform.localPosition.x + x_offset, transform.localPosition.y + y_offset, transform.localPosition.z);
    }

    public virtual void PosOffset(Vector3 unscaledOffset)
    {
        Transform t = transform;
        t.localPosition = t.localPosition + unscaledOffset;
    }

    /// <summary>
    /// Returns the current touch with a matching fingerId, or null when none matches, as for -1 or
    /// -2.
    /// </summary>
    public static System.Nullable<Touch> GetTouchFromFingerId(int f_id)
    {
        int tc = Input.touchCount;
        for (int i = 0; i < tc; i++)
        {
            Touch tch = Input.GetTouch(i);
            if (tch.fingerId == f_id)
            {
                return tch;
            }
        }
        return null;
    }

    //---------------------------------------------------------

    public static void TouchFingerCheck(ref int m_finger_id) 
    {
        int tc = Input.touchCount;
        if (tc > 0)
        {
            for (int i = 0; i < tc; i++)
            {
                Touch cur_touch = Input.GetTouch(i);
                if (!TouchManager.ContainsFingerId(cur_touch.fingerId))
                {
                    if (m_finger_id < 0)
                    {
                        if (cur_touch.phase == TouchPhase.Began ||
                            cur_touch.phase == TouchPhase.Moved ||
                            cur_touch.phase == TouchPhase.Stationary)
                        {
                            m_finger_id = cur_touch.fingerId;
                            TouchManager.AddUsedFingerId(m_finger_id);
                            return;
                        }
                    }
                }
            }
        }
        else
        {
            // With no touches, a held left mouse button sets -2, which is never registered with
            // TouchManager.
            if (Input.GetMouseButton(0))
            {
                m_finger_id = -2;
            }
        }
    }

    public static void TouchFingerCheck(ref int m_finger_id, Rect rect)
    {
        int tc = Input.touchCount;
        if (tc > 0)
        {
            for (int i = 0; i < tc; i++)
            {
                Touch cur_touch = Input.GetTouch(i);
                if (!TouchManager.ContainsFingerId(cur_touch.fingerId))
                {
                    Vector2 pos = cur_touch.position;
                    // The bounds are inclusive on all four edges and are in screen pixels,
                    // matching Touch.position.
                    if (rect.x <= pos.x &&
                        rect.xMax >= pos.x &&
                        rect.y <= pos.y &&
                        rect.yMax >= pos.y)
                    {
                        if (m_finger_id < 0)
                        {
                            if (cur_touch.phase == TouchPhase.Began ||
                                cur_touch.phase == TouchPhase.Moved ||
                                cur_touch.phase == TouchPhase.Stationary)
                            {
                                m_finger_id = cur_touch.fingerId;
                                TouchManager.AddUsedFingerId(m_finger_id);
                                return;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            if (Input.GetMouseButton(0))
            {
                m_finger_id = -2;
            }
        }
    }

    //---------------------------------------------------------
}
