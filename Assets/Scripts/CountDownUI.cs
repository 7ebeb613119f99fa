/*
 * Shows a countdown dialog that draws the remaining whole seconds with one digit sprite per digit,
 * next to a slider that drains from full to empty. Init clones the template digit sprite so there
 * is one sprite per digit of the start value. Update counts down, removes leading sprites as the
 * number gets shorter and re-centres the row. The callback gets true when time runs out and false
 * when the Close button or the back key ends the countdown early, and the dialog destroys itself
 * in each case.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CountDownUI : UiPanelControl
{
    [SerializeField] private UILabel m_Title;

    [SerializeField] private UILabel m_Msg;

    [SerializeField] private UILabel m_BtnLabel;

    [SerializeField] private UISprite m_Num;

    [SerializeField] private UIGrid m_NumRoot;

    [SerializeField] private UISlider m_Bar;

    private System.Action<bool> m_Func;

    private double m_Timer;

    private int m_SetTime;

    private List<UISprite> m_NumList;

    public static CountDownUI Create(int seconds, string title, string msg, string btnstr, System.Action<bool> func)
    {
        CountDownUI countDown =
            CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Window/System/CountDownUI").GetComponent<CountDownUI>();
        countDown.Init(seconds, title, msg, btnstr, func);
        return countDown;
    }

    protected override void Awake()
    {
        base.Awake();
        // The template sprite is the first entry, and Init adds its clones after it.
        m_NumList = new List<UISprite>();
        m_NumList.Add(m_Num);
    }

    public override void OnChildClick(GameObject component)
    {
        string name = component.name;
        if (name == "Close")
        {
            if (m_Func != null)
            {
                m_Func(obj: false);
            }

            Destroy(gameObject);
        }
    }

    public override void OnBackKey()
    {
        if (m_Func != null)
        {
            m_Func(obj: false);
        }

        Destroy(gameObject);
    }

    private void Init(int seconds, string title, string msg, string btnstr, System.Action<bool> func)
    {
        m_Timer = m_SetTime = seconds;
        int wholeSeconds = (int)m_Timer;
        // For 120 seconds the string "120" has three characters, so two clones join the template.
        int extraDigits = wholeSeconds.ToString().Length - 1;
        for (int i = 0; i < extraDigits; i++)
        {
            GameObject digitObject = Instantiate(m_Num.gameObject);
            digitObject.transform.parent = m_NumRoot.transform;
            digitObject.transform.localScale = m_Num.transform.localScale;
            m_NumList.Add(digitObject.GetComponent<UISprite>());
        }

        m_Title.text = title;
        m_Msg.text = msg;
        m_BtnLabel.text = btnstr;
        m_Func = func;
        Vector3 localPosition = m_NumRoot.transform.localPosition;
        // Shifts the row left by half its spread to centre it; for example, three cells of width
        // 40 move it to x = -40.
        localPosition.x = -(m_NumRoot.cellWidth / 2f * (m_NumList.Count - 1));
        m_NumRoot.transform.localPosition = localPosition;
        m_NumRoot.Reposition();
    }

    private void Update()
    {
        m_Timer -= Time.deltaTime;
        if (!(m_Timer <= 0.0))
        {
            // Ceiling rounds any part of a second up, so 9.5 shows as 10 and the last value shown
            // is 1, never 0.
            int shownSeconds = (int)Math.Ceiling(m_Timer);
            string digits = shownSeconds.ToString();
            if (m_NumList.Count != digits.Length)
            {
                // When 10 becomes 9, two sprites are one more than the single digit, so one sprite
                // is removed from the front.
                int surplus = m_NumList.Count - digits.Length;
                for (int i = 0; i < m_NumList.Count; i++)
                {
                    if (i < surplus)
                    {
                        // Destroy only takes effect later, so the sprite is detached first to keep
                        // the grid's Reposition this frame from counting it.
                        m_NumList[i].transform.parent = null;
                        Destroy(m_NumList[i].gameObject);
                    }
                }

                m_NumList.RemoveRange(0, surplus);
                Vector3 localPosition = m_NumRoot.transform.localPosition;
                localPosition.x = -(m_NumRoot.cellWidth / 2f * (m_NumList.Count - 1));
                m_NumRoot.transform.localPosition = localPosition;
                m_NumRoot.Reposition();
            }

            char[] digitChars = digits.ToCharArray();
            for (int j = 0; j < digitChars.Length; j++)
            {
                m_NumList[j].spriteName = digitChars[j].ToString();
            }

            m_Bar.sliderValue = (float)(m_Timer / m_SetTime);
            return;
        }

        if (m_Func != null)
        {
            m_Func(obj: true);
        }

        Destroy(gameObject);
    }
}
