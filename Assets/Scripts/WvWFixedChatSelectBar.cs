/*
 * One row of a fixed-chat pick list. It shows a display number and a word and keeps a separate
 * word index. Its back and index sprites switch between the base class's selected and normal
 * looks.
 */
using UnityEngine;

public class WvWFixedChatSelectBar : ScrollBarBase
{
    [SerializeField]
    protected UISprite m_BackSprite;
    [SerializeField]
    protected UISprite m_IndexSprite;
    [SerializeField]
    protected UILabel m_IndexLabel;

    private int m_WordIndex;

    public string WordIndex { get { return m_WordIndex.ToString(); } }

    public static string ResPath { get { return "UI/UMP/WvWFixedChatCellBar"; } }

    protected virtual void Awake()
    {

    }

    protected virtual void Start()
    {
        this.GetPanelRange();
    }

    public void ChangeSelectColor()
    {
        m_BackSprite.spriteName = SELECT_SPRITE;
        m_BackSprite.color = SELECT_COLOR;
        m_IndexSprite.spriteName = SELECT_SPRITE;
        m_IndexSprite.color = SELECT_COLOR;
    }

    public void ChangeNormalColor()
    {
        m_BackSprite.spriteName = NON_SELECT_SPRITE;
        m_BackSprite.color = NON_SELECT_COLOR;
        m_IndexSprite.spriteName = NON_SELECT_SPRITE;
        m_IndexSprite.color = NON_SELECT_COLOR;
    }

    /// <summary>
    /// index is only the number shown on the row. wordIndex is stored apart from it and read back
    /// as a string through WordIndex.
    /// </summary>
    public void SetParameter(int index, int wordIndex, string word)
    {
        m_IndexLabel.text = index.ToString();
        m_WordIndex = wordIndex;
        NameLabel.text = word;
    }
}
