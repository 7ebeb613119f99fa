/*
 * Shows a name in a UI label over a backing sprite, created from a prefab under the UI root. The
 * label text can be read or replaced, and an index and two free string attributes are carried for
 * callers. Two methods switch the backing sprite between a highlighted look and a normal look.
 */
using UnityEngine;

public class NameBar : MonoBehaviour
{
    [SerializeField]
    private UILabel m_NameLabel;
    public UILabel NameLabel
    {
        get { return m_NameLabel; }
    }

    public string NameText
    {
        get { return m_NameLabel.text; }
        set { m_NameLabel.text = value; }
    }

    [SerializeField]
    private UISprite m_BackSprite;
    private int m_BarIdx;
    public int BarIdx
    {
        get { return m_BarIdx; }
        set { m_BarIdx = value; }
    }

    private string m_ExAttr1;
    public string ExAttr1
    {
        get { return m_ExAttr1; }
        set { m_ExAttr1 = value; }
    }
    private string m_ExAttr2;
    public string ExAttr2
    {
        get { return m_ExAttr2; }
        set { m_ExAttr2 = value; }
    }

    static public readonly string ResPath = "UI/Prefab/NameBar";
    static public NameBar Create()
    {
        NameBar bar = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, ResPath).GetComponent<NameBar>();

        return bar;
    }

    /// <summary>
    /// Does nothing when no back sprite is assigned. ChangeNormalColor restores the normal sprite
    /// with an opaque white tint.
    /// </summary>
    public void ChangeSelectColor()
    {
        if (m_BackSprite != null)
        {
            m_BackSprite.spriteName = "img_choise_w";
            m_BackSprite.color = new Color32(0x54, 0xFF, 0x00, 0x50);
        }
    }
    public void ChangeNormalColor()
    {
        if (m_BackSprite != null)
        {
            m_BackSprite.spriteName = "node_1";
            m_BackSprite.color = new Color32(0xFF, 0xFF, 0xFF, 0xFF);
        }
    }
}
