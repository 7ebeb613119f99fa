/*
 * Backs one row of a channel list: its label text, channel number and traffic value. The row also
 * switches its background between a normal look and a selected look. Awake finds the label and
 * background and resets the row to empty text and zero values, so both lookups must succeed before
 * Label or ChangeColor is used. The label's text colour is set separately, by SetBlueColor and
 * SetWhiteColor.
 */
using UnityEngine;

public class ChannelSelectBar : MonoBehaviour
{
    private UILabel m_Label;
    private int m_ChannelNo;
    private int m_Traffic;
    private UISprite m_BackSprite;
    private readonly string OriginalSpriteName = "lobby_chlist_main_node02";
    private readonly Color OriginalColor = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
    private readonly string SelectSpriteName = "lobby_chlist_main_node02_over";
    /// <summary>
    /// The selected tint is green with alpha 80 out of 255, so the highlighted background is
    /// semi-transparent.
    /// </summary>
    private readonly Color SelectColor = new Color32(84, byte.MaxValue, 0, 80);

    public string Label
    {
        get
        {
            return this.m_Label.text;
        }
        set
        {
            this.m_Label.text = value;
        }
    }

    public int ChannelNo
    {
        get
        {
            return this.m_ChannelNo;
        }
        set
        {
            this.m_ChannelNo = value;
        }
    }

    public int Traffic
    {
        get
        {
            return this.m_Traffic;
        }
        set
        {
            this.m_Traffic = value;
        }
    }

    public void SetBlueColor()
    {
        // Tints only the label text and leaves the background selection state untouched.
        this.m_Label.color = new Color32(76, 204, byte.MaxValue, byte.MaxValue);
    }

    public void SetWhiteColor()
    {
        this.m_Label.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
    }

    void Awake()
    {
        this.m_Label = transform.Find("Sprite_Back/charselect_title_text_add").GetComponent<UILabel>();
        this.m_Label.text = string.Empty;
        this.m_ChannelNo = 0;
        this.m_Traffic = 0;
        // A sliced sprite is held through the UISprite type, since ChangeColor needs only its
        // spriteName and color.
        this.m_BackSprite = transform.Find("Sprite_Back").GetComponent<UISlicedSprite>();
    }

    /// <summary>
    /// Passing true swaps in the "_over" sprite with the green tint, and passing false restores the
    /// base sprite in opaque white.
    /// </summary>
    public void ChangeColor(bool isSelect)
    {
        if (isSelect)
        {
            this.m_BackSprite.spriteName = this.SelectSpriteName;
            this.m_BackSprite.color = this.SelectColor;
        }
        else
        {
            this.m_BackSprite.spriteName = this.OriginalSpriteName;
            this.m_BackSprite.color = this.OriginalColor;
        }
    }
}
