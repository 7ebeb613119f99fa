/*
 * Drives one row of a fixed-phrase chat list. It owns the count and text labels, a background
 * sprite found under the child "Chat_Table_Button" in Awake, and the full phrase string, which may
 * be longer than what the label shows. Text colour and selection look are switched by separate
 * calls.
 */
using UnityEngine;

public class FixedChatBar : MonoBehaviour
{
    private readonly string OriginalSpriteName = "chat_table_cell_normal";

    private readonly Color OriginalColor = new Color32(255, 255, 255, 255);

    private readonly Color32 BuleColor = new Color32(76, 204, 255, 255);

    private readonly string SelectSpriteName = "chat_table_cell_select";

    /// <summary>
    /// An alpha of 80 out of 255 makes the selected background partly transparent.
    /// </summary>
    private readonly Color SelectColor = new Color32(84, 255, 0, 80);

    [SerializeField]
    private int m_MaxString;

    [SerializeField]
    private UILabel m_CountLabel;
    public string CountLabel
    {
        get { return m_CountLabel.text; }
        set { m_CountLabel.text = value; }
    }

    [SerializeField]
    private UILabel m_Label;
    public string Label
    {
        get { return m_Label.text; }
        set { m_Label.text = value; }
    }

    /// <summary>
    /// データ本体側の方で保持されている固定文字列を取得・設定する用
    /// </summary>
    private string m_FixedString;
    public string FixedString
    {
        get { return m_FixedString; }
        set { m_FixedString = value; }
    }

    private UISprite m_BackSprite;

    /// <summary>
    /// SayText・OriginalColor状態
    /// </summary>
    public void SetBlueColor()
    {
        m_Label.color = (Color)BuleColor;
    }

    /// <summary>
    /// SayText・UnSelect状態
    /// </summary>
    public void SetWhiteColor()
    {
        m_Label.color = OriginalColor;
    }

    /// <summary>
    /// クエストに設定されているため、灰色
    /// </summary>
    public void SetGreyColor()
    {
        m_Label.color = Color.gray;
    }

    /// <summary>
    /// SayText・OriginalColorに戻す
    /// </summary>
    public void UpdateWhiteColor()
    {
        // Only a label that is not blue goes back to white, so a blue label keeps its colour while
        // a grey one is reset.
        if (m_Label.color != (Color)BuleColor)
        {
            m_Label.color = OriginalColor;
        }
    }

    void Awake()
    {
        m_CountLabel.text = string.Empty;

        // m_MaxString is copied into maxLineCount here, and SetFixedString later compares against
        // it, so Awake must run before that call.
        m_Label.maxLineCount = m_MaxString;
        m_Label.text = string.Empty;

        m_FixedString = string.Empty;

        // Throws if the child is missing or has no UISlicedSprite, which leaves ChangeColor
        // without a sprite to change.
        m_BackSprite = transform.Find("Chat_Table_Button").GetComponent<UISlicedSprite>();
    }

    /// <summary>
    /// 選択状態のバーの見た目を変更する
    /// </summary>
    public void ChangeColor(bool isSelect)
    {
        if (isSelect)
        {
            m_BackSprite.spriteName = SelectSpriteName;
            m_BackSprite.color = SelectColor;
            return;
        }
        m_BackSprite.spriteName = OriginalSpriteName;
        m_BackSprite.color = OriginalColor;
    }

    /// <summary>
    /// サブ窓用の SetFixedString メソッド。
    /// テーブルデータから読み取ってバーに表示させつつ、文字列データも格納させておく
    /// </summary>
    /// <param name="fixedString">テーブルデータから引っ張ってきた文字列</param>
    public void SetFixedString(string fixedString)
    {
        string displayText = null;
        if (m_Label.maxLineCount < fixedString.Length)
        {
            // With m_MaxString at 10 and a 14-character phrase, the label shows the first 10
            // characters while m_FixedString keeps all 14.
            displayText = fixedString.Substring(0, m_MaxString);
        }
        else
        {
            displayText = fixedString;
        }

        m_Label.text = displayText;

        m_FixedString = fixedString;
    }
}
