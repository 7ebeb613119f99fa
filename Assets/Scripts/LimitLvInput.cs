/*
 * Holds a lower and upper level range typed into two text inputs and keeps the pair consistent.
 * Awake sets the allowed bounds to 0..100 and shows them as the starting values. SubmitHighLevel
 * and SubmitLowLevel check the typed text and clamp it to the player's own level when that is
 * above 0, then to LimitLowLevel..LimitHighLevel. They then move the other box so that low never
 * ends up above high, and call UpdateFunc. The LowLv and HighLv setters write values directly
 * without any clamping, and ChangeState greys out and disables both inputs.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// レベルの下限、上限を入力するボックス
/// </summary>
public class LimitLvInput : MonoBehaviour
{
    //----- field -----
    [SerializeField]
    private UILabel m_LimitLabel;

    /// <summary>
    /// 0 means no own-level rule; only values above 0 take part in the clamping in either submit
    /// method.
    /// </summary>
    private int m_MyLevel = 0;

    public UIInput m_LowLevelInput;
    public UIInput m_HighLevelInput;

    public int m_LowLv = 0;
    public int m_HighLv;

    System.Action m_updateFunc = null;
       
    /// <summary>
    /// Called at the end of each submit that gets past the empty-text check, including when invalid
    /// text was reverted to the previous value.
    /// </summary>
    public System.Action UpdateFunc
    {
        get { return m_updateFunc;  }
        set { m_updateFunc = value; }
    }

    //自分のレベルより上げられないようにするかのフラグ。
    private bool m_myLevelCheck = true;

    void Awake()
    {
        m_LimitLabel.text = StringTable.GetStringTable(StringTable.TableData.LIMIT_LV_TAG);

        // The default allowed range also becomes the initial low and high shown in the two boxes.
        LimitLowLevel = 0;
        LimitHighLevel = 100;

        m_LowLv = LimitLowLevel;
        m_HighLv = LimitHighLevel;

        m_HighLevelInput.label.text = m_HighLv.ToString();
        m_LowLevelInput.label.text = m_LowLv.ToString();
        m_MyLevel = 0;
    }

    public int MyLevel
    {
        set { m_MyLevel = value; }
    }

    public int LowLv
    {
        get { return m_LowLv; }
        // Writes the label directly and does not clamp or reorder the value against HighLv; the
        // same holds for the HighLv setter.
        set { m_LowLv = value; m_LowLevelInput.label.text = m_LowLv.ToString(); }
    }

    public int HighLv
    {
        get { return m_HighLv; }
        set { m_HighLv = value; m_HighLevelInput.label.text = m_HighLv.ToString(); }
    }

    public string LimitLabelText
    {
        set { m_LimitLabel.text = value; }
    }

    public int LimitLowLevel { get; set; }
    public int LimitHighLevel { get; set; }

    public bool isMyLevelCheck
    {
        set { m_myLevelCheck = value; }
    }

    /// <summary>
    /// 一番上の0~100で出力するバージョン
    /// </summary>
    void SubmitHighLevel()
    {
        {
            // Empty text restores the last accepted high value and returns before UpdateFunc is
            // called.
            char[] str = m_HighLevelInput.text.ToCharArray();
            if (str.Length == 0)
            {
                m_HighLevelInput.text = m_HighLv.ToString();
                return;
            }

            bool numCheck = true;
            for (int i = 0; i < str.Length; i++)
            {
                // Any character outside '0'..'9', including a minus sign, rejects the whole entry,
                // and the text is reset to the last accepted value below.
                if (str[i] < '0' || '9' < str[i])
                {
                    m_HighLevelInput.text = "";
                    numCheck = false;
                    break;
                }
            }

            if (numCheck == false)
            {
                m_HighLevelInput.text = "" + m_HighLv;
            }
            else
            {
                // Only digits reach this point, but a digit string beyond int's range still makes
                // int.Parse throw.
                int highLevel = int.Parse(m_HighLevelInput.text);

                // Example: own level 30 and typed "20" give highLevel 30, so the upper bound can't
                // sit below the player's level while this flag is on.
                if (m_myLevelCheck)
                {
                    //自分のレベルより下げられないようにする。
                    if (0 < m_MyLevel)
                    {
                        if (highLevel < m_MyLevel)
                        {
                            highLevel = m_MyLevel;
                        }
                    }
                }

                //ここから上の制限の処理
                {
                    //下限より少なくないかのチェック
                    if (highLevel < LimitLowLevel)
                    {
                        highLevel = LimitLowLevel;
                    }
                    //上限よりが小さくないかチェック
                    if (LimitHighLevel < highLevel)
                    {
                        highLevel = LimitHighLevel;
                    }
                }

                // Reads the low box's label text rather than m_LowLv; if that is above the new
                // high, low is pulled down to it. For example, label 50 and highLevel 30 set low
                // to 30.
                int lowLv = int.Parse(m_LowLevelInput.label.text);

                //もしも最後の方の数値が上になってたら合わせる
                if (highLevel < lowLv)
                {
                    m_LowLevelInput.text = "" + highLevel;
                    m_LowLv = highLevel;
                }

                m_HighLv = highLevel;
                m_HighLevelInput.text = "" + m_HighLv;
            }
        }

        if (m_updateFunc != null)
        {
            m_updateFunc();
        }
    }

    /// <summary>
    /// 下の0~100入力の奴
    /// </summary>
    void SubmitLowLevel()
    {
        {
            char[] str = m_LowLevelInput.text.ToCharArray();
            if (str.Length == 0)
            {
                m_LowLevelInput.text = m_LowLv.ToString();
                return;
            }

            bool numCheck = true;
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] < '0' || '9' < str[i])
                {
                    m_LowLevelInput.text = "";
                    numCheck = false;
                    break;
                }
            }

            if (numCheck == false)
            {
                m_LowLevelInput.text = "" + m_LowLv;
            }
            else
            {
                //ここから高低差チェック                                            
                int lowLevel = int.Parse(m_LowLevelInput.text);

                //自分のレベルより大事はないようにするチェック
                if (0 < m_MyLevel)
                {
                    // Mirror of the high-side rule, but applied whether or not m_myLevelCheck is
                    // set: own level 30 and typed "45" give 30.
                    if (m_MyLevel < lowLevel)
                    {
                        lowLevel = m_MyLevel;
                    }
                }

                //下限より少なくないかのチェック
                if (lowLevel < LimitLowLevel)
                {
                    lowLevel = LimitLowLevel;
                }
                //上限よりが小さくないかチェック
                if(LimitHighLevel<lowLevel)
                {
                    lowLevel = LimitHighLevel;
                }

                // If the high label shows a smaller value, high is pushed up to match. For
                // example, typed "120" with own level 0 clamps to 100, and a high of 40 becomes
                // 100.
                int highLv = int.Parse(m_HighLevelInput.label.text);

                //もしも最後の方の数値が上になってたら合わせる
                if (highLv < lowLevel)
                {
                    m_HighLevelInput.text = "" + lowLevel;
                    m_HighLv = lowLevel;
                }

                m_LowLv = lowLevel;
                m_LowLevelInput.text = "" + lowLevel;
            }
        }

        if (m_updateFunc != null)
        {
            m_updateFunc();
        }
    }

    /// <summary>
    /// Builds a new list on each call, with the low input first and then the high input.
    /// </summary>
    public List<GameObject> GetFocusObjList()
    {
        List<GameObject> focusObjs = new List<GameObject>();

        focusObjs.Add(m_LowLevelInput.gameObject);
        focusObjs.Add(m_HighLevelInput.gameObject);

        return focusObjs;
    }

    /// <summary>
    /// When isEnable is false, the labels turn grey and both input components are disabled; the
    /// stored values are not touched.
    /// </summary>
    public void ChangeState( bool isEnable )
    {
        Color color = isEnable ? Color.white : Color.gray;

        m_LimitLabel.color = color;
        m_LowLevelInput.label.color = color;
        m_HighLevelInput.label.color = color;

        m_LowLevelInput.enabled = isEnable;
        m_HighLevelInput.enabled = isEnable;
    }
}
