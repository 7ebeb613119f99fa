/*
 * Provides a bounded integer spinner made of up and down buttons and a text input, keeping a
 * current count within a minimum and maximum and reporting each change through an optional
 * callback. Clicks step the count once; holding a button makes Update repeat the step, first at
 * 0.25 s intervals and at 0.05 s after 5 s of holding. Typed text is checked on submit. The Max,
 * Min and Now setters clamp against each other and refresh the button colliders and colours, while
 * the repeat path writes the field directly and calls ConfirmMax and ConfirmMin afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CountInput : UiPanelControl
{
    private const float COUNT_INTERVAL_TIME_NORMAL = 0.25f;

    private const float COUNT_INTERVAL_TIME_FAST = 0.05f;

    private const float COUNT_SPD_CHANGE_TIME = 5f;

    [SerializeField]
    private UISprite m_UpBtnSprite;

    [SerializeField]
    private UISprite m_DownBtnSprite;

    [SerializeField]
    private UIInput m_Input;

    [SerializeField]
    private BoxCollider m_UpBtnCol;

    [SerializeField]
    private BoxCollider m_DownBtnCol;

    private int m_MaxCnt = 0;

    private int m_MinCnt = 0;

    private int m_NowCnt = 0;

    private bool m_isPush = false;

    /// <summary>
    /// Seconds since the last repeat step while held. Reset to zero after each step, so frame time
    /// past the interval is dropped.
    /// </summary>
    private float m_PushDeltaTime = 0f;

    /// <summary>
    /// Seconds since the current hold began. Decides when repeating switches to the fast interval.
    /// </summary>
    private float m_PushStartDeltaTime = 0f;

    /// <summary>
    /// Current repeat interval, set to 0.25 on each press or click and lowered to 0.05 by
    /// CalcPushTime.
    /// </summary>
    private float m_CountIntervalTime = 0f;

    private BUTTON_KIND m_ButtonKind;

    private Action<int> m_CountChangeFunc;

    public GameObject DownArrowObj => m_DownBtnSprite.transform.parent.gameObject;

    public bool isEnableDownArrow => m_DownBtnCol.enabled;

    public GameObject UpArrowObj => m_UpBtnSprite.transform.parent.gameObject;

    public bool isEnableUpArrow => m_UpBtnCol.enabled;

    public GameObject InputObj => m_Input.gameObject;

    public int MaxCnt
    {
        get
        {
            return m_MaxCnt;
        }
        // Lowering the max below the min drags the min down with it. That MinCnt call finds max >=
        // min, so the setters do not recurse again. Example: min 1, now 5, MaxCnt = 3 clamps the
        // count to 3 through the NowCnt setter, which fires the callback and greys the up button.
        set
        {
            m_MaxCnt = value;
            m_isPush = false;
            if (m_MaxCnt < m_MinCnt)
            {
                MinCnt = m_MaxCnt;
            }
            if (m_MaxCnt < m_NowCnt)
            {
                NowCnt = m_MaxCnt;
            }
            if (m_MaxCnt <= m_NowCnt)
            {
                m_UpBtnCol.enabled = false;
                m_UpBtnSprite.color = Color.gray;
            }
            else
            {
                m_UpBtnCol.enabled = true;
                m_UpBtnSprite.color = Color.white;
            }
            if (m_MinCnt < m_NowCnt)
            {
                m_DownBtnCol.enabled = true;
                m_DownBtnSprite.color = Color.white;
            }
            else
            {
                m_DownBtnCol.enabled = false;
                m_DownBtnSprite.color = Color.gray;
            }
        }
    }

    public int MinCnt
    {
        get
        {
            return m_MinCnt;
        }
        // Mirrors MaxCnt. A min above the max lifts the max, and a count below the new min is
        // raised to it through the NowCnt setter.
        set
        {
            m_MinCnt = value;
            m_isPush = false;
            if (m_MaxCnt < m_MinCnt)
            {
                MaxCnt = m_MinCnt;
            }
            if (m_NowCnt < m_MinCnt)
            {
                NowCnt = MinCnt;
            }
            if (m_MaxCnt > m_NowCnt)
            {
                m_UpBtnCol.enabled = true;
                m_UpBtnSprite.color = Color.white;
            }
            else
            {
                m_UpBtnCol.enabled = false;
                m_UpBtnSprite.color = Color.gray;
            }
            if (m_NowCnt <= m_MinCnt)
            {
                m_DownBtnCol.enabled = false;
                m_DownBtnSprite.color = Color.gray;
            }
            else
            {
                m_DownBtnCol.enabled = true;
                m_DownBtnSprite.color = Color.white;
            }
        }
    }

    public int NowCnt
    {
        get
        {
            return m_NowCnt;
        }
        // Any assignment stops an active hold, clamps into [min, max], refreshes both buttons and
        // the label, and always invokes the callback even when the value did not change.
        set
        {
            m_NowCnt = value;
            m_isPush = false;
            if (m_NowCnt < m_MinCnt)
            {
                m_NowCnt = m_MinCnt;
            }
            if (m_NowCnt > m_MaxCnt)
            {
                m_NowCnt = m_MaxCnt;
            }
            if (m_MaxCnt > m_NowCnt)
            {
                m_UpBtnCol.enabled = true;
                m_UpBtnSprite.color = Color.white;
            }
            else
            {
                m_UpBtnCol.enabled = false;
                m_UpBtnSprite.color = Color.gray;
            }
            if (m_NowCnt <= m_MinCnt)
            {
                m_DownBtnCol.enabled = false;
                m_DownBtnSprite.color = Color.gray;
            }
            else
            {
                m_DownBtnCol.enabled = true;
                m_DownBtnSprite.color = Color.white;
            }
            m_Input.label.text = m_NowCnt.ToString();
            if (m_CountChangeFunc != null)
            {
                m_CountChangeFunc(m_NowCnt);
            }
        }
    }

    public Action<int> CountChangeFunc
    {
        get
        {
            return m_CountChangeFunc;
        }
        set
        {
            m_CountChangeFunc = value;
        }
    }

    /// <summary>
    /// The order matters. Starting from all zeros, MaxCnt = 99 comes first so that MinCnt = 1 does
    /// not move the max, and that MinCnt call already raises the count from 0 to 1.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        m_isPush = false;
        MaxCnt = 99;
        MinCnt = 1;
        NowCnt = 1;
    }

    private void Update()
    {
        CalcPushTime();
    }

    /// <summary>
    /// Runs every frame but only counts while a button is held. At 60 fps (about 0.0167 s per
    /// frame) a step fires on the 16th frame, near 0.267 s, so roughly 4 steps a second at first
    /// and one step every 4 frames after the 5 s switch.
    /// </summary>
    private void CalcPushTime()
    {
        if (m_isPush)
        {
            m_PushDeltaTime += Time.deltaTime;
            m_PushStartDeltaTime += Time.deltaTime;
            if (m_CountIntervalTime < m_PushDeltaTime)
            {
                ItemCountChange();
                m_PushDeltaTime = 0f;
            }
            if (5f < m_PushStartDeltaTime)
            {
                m_CountIntervalTime = 0.05f;
            }
        }
    }

    /// <summary>
    /// Writes m_NowCnt directly rather than through NowCnt, because the setter clears m_isPush and
    /// would end the hold after a single step. ConfirmMax and ConfirmMin then refresh the buttons
    /// and stop the hold once a limit is reached.
    /// </summary>
    private void ItemCountChange()
    {
        if (m_ButtonKind == BUTTON_KIND.UP)
        {
            if (m_NowCnt < m_MaxCnt)
            {
                m_NowCnt++;
                m_Input.label.text = m_NowCnt.ToString();
                if (m_CountChangeFunc != null)
                {
                    m_CountChangeFunc(m_NowCnt);
                }
            }
        }
        else if (m_MinCnt < m_NowCnt)
        {
            m_NowCnt--;
            m_Input.label.text = m_NowCnt.ToString();
            if (m_CountChangeFunc != null)
            {
                m_CountChangeFunc(m_NowCnt);
            }
        }
        ConfirmMax();
        ConfirmMin();
    }

    /// <summary>
    /// Dispatches on the clicked child's GameObject name. Any name other than ButtonUp or
    /// ButtonDown is ignored.
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        string name = component.name;
        if (name != null)
        {
            if (name == "ButtonUp")
            {
                ClickUpButton();
            }
            else if (name == "ButtonDown")
            {
                ClickDownButton();
            }
        }
    }

    /// <summary>
    /// Resets the hold timers and direction, then steps once through the NowCnt setter, which
    /// clamps, refreshes the buttons and label, and invokes the callback. The lines after the
    /// increment then set the label and call the callback again.
    /// </summary>
    protected virtual void ClickUpButton()
    {
        m_PushDeltaTime = 0f;

        m_PushStartDeltaTime = 0f;

        m_CountIntervalTime = 0.25f;

        m_ButtonKind = BUTTON_KIND.UP;

        if (m_MaxCnt > NowCnt)
        {
            NowCnt++;

            m_Input.label.text = NowCnt.ToString();

            if (m_CountChangeFunc != null)
            {
                m_CountChangeFunc(NowCnt);
            }
        }
    }

    protected virtual void ClickDownButton()
    {
        m_PushDeltaTime = 0f;

        m_PushStartDeltaTime = 0f;

        m_CountIntervalTime = 0.25f;

        m_ButtonKind = BUTTON_KIND.DOWN;
        if (m_MinCnt < NowCnt)
        {
            NowCnt--;

            m_Input.label.text = NowCnt.ToString();

            if (m_CountChangeFunc != null)
            {
                m_CountChangeFunc(NowCnt);
            }

        }
    }

    private void OnSubmit()
    {
        // On acceptance the count is stored in the field directly, bypassing the setter, so both
        // buttons are refreshed by hand here.
        string acceptedText = string.Empty;
        // PageInputSubmit checks the typed text against min and max and writes the accepted value
        // to acceptedText, which is then parsed. On rejection the label falls back to the current
        // count.
        if (CommonUtilBase.PageInputSubmit(m_Input.text, m_MinCnt, m_MaxCnt, ref acceptedText))
        {
            m_NowCnt = int.Parse(acceptedText);
            m_Input.text = m_NowCnt.ToString();
            if (m_MaxCnt > m_NowCnt)
            {
                m_UpBtnCol.enabled = true;
                m_UpBtnSprite.color = Color.white;
            }
            else
            {
                m_UpBtnCol.enabled = false;
                m_UpBtnSprite.color = Color.gray;
            }
            if (m_NowCnt > m_MinCnt)
            {
                m_DownBtnCol.enabled = true;
                m_DownBtnSprite.color = Color.white;
            }
            else
            {
                m_DownBtnCol.enabled = false;
                m_DownBtnSprite.color = Color.gray;
            }
        }
        else
        {
            m_Input.label.text = string.Format("{0}", m_NowCnt.ToString());
        }
        // Runs for accepted and rejected input alike. After a rejection it reports the unchanged
        // count.
        if (m_CountChangeFunc != null)
        {
            m_CountChangeFunc(m_NowCnt);
        }
        ConfirmMax();
        ConfirmMin();
    }

    /// <summary>
    /// Press events drive the hold. A press arms repeating and a release only clears m_isPush.
    /// </summary>
    public override void OnChildPress(GameObject component, bool isPressed)
    {
        string name = component.name;
        if (name != null)
        {
            if (name == "ButtonUp")
            {
                PressUpButton(isPressed);
            }
            else if (name == "ButtonDown")
            {
                PressDownButton(isPressed);
            }
        }
    }

    /// <summary>
    /// Disables the down collider so the opposite button cannot start a hold at the same time.
    /// ItemCountChange's ConfirmMin restores it on the first repeat step, and a release alone does
    /// not.
    /// </summary>
    private void PressUpButton(bool isPressed)
    {
        if (isPressed)
        {
            m_PushDeltaTime = 0f;
            m_PushStartDeltaTime = 0f;
            m_CountIntervalTime = 0.25f;
            m_isPush = isPressed;
            m_ButtonKind = BUTTON_KIND.UP;
            m_DownBtnCol.enabled = false;
            return;
        }
        m_isPush = isPressed;
    }

    /// <summary>
    /// Same as PressUpButton with the direction reversed, disabling the up collider for the
    /// duration of the hold.
    /// </summary>
    private void PressDownButton(bool isPressed)
    {
        if (isPressed)
        {
            m_ButtonKind = BUTTON_KIND.DOWN;
            m_CountIntervalTime = 0.25f;
            m_isPush = isPressed;
            m_PushDeltaTime = 0f;
            m_PushStartDeltaTime = 0f;
            m_UpBtnCol.enabled = false;
        }
        else
        {
            m_isPush = isPressed;
        }
    }

    /// <summary>
    /// Also clears m_isPush, so a hold stops automatically when the count reaches the max.
    /// </summary>
    protected virtual void ConfirmMax()
    {
        if (m_MaxCnt <= m_NowCnt)
        {
            m_isPush = false;
            m_UpBtnCol.enabled = false;
            m_UpBtnSprite.color = Color.gray;
        }
        else
        {
            m_UpBtnCol.enabled = true;
            m_UpBtnSprite.color = Color.white;
        }
    }

    /// <summary>
    /// Counterpart of ConfirmMax: at or below the min it greys the down button and ends any hold.
    /// </summary>
    protected virtual void ConfirmMin()
    {
        if (m_MinCnt >= m_NowCnt)
        {
            m_DownBtnCol.enabled = false;
            m_DownBtnSprite.color = Color.gray;
            m_isPush = false;
        }
        else
        {
            m_DownBtnSprite.color = Color.white;
            m_DownBtnCol.enabled = true;
        }
    }

    /// <summary>
    /// Clears the hold so that a panel enabled again does not resume repeating from a stale press.
    /// </summary>
    private void OnDisable()
    {
        m_isPush = false;
    }

    /// <summary>
    /// Returns a new list on each call, ordered down button, input, up button.
    /// </summary>
    public virtual List<GameObject> GetFocusObjList()
    {
        List<GameObject> list = new List<GameObject>();
        list.Add(m_DownBtnCol.gameObject);
        list.Add(m_Input.gameObject);
        list.Add(m_UpBtnCol.gameObject);
        return list;
    }

    private enum BUTTON_KIND
    {
        UP = 0,
        DOWN = 1
    }
}
