/*
 * Drives one selectable gacha entry bar. Assigning element copies the gacha name into the label,
 * and ChangeColor swaps the background sprite and tint to show whether the bar is selected.
 */
using UnityEngine;

public class CopperCoinGashaGashaBar : MonoBehaviour
{
    [SerializeField]
    private UISprite m_back_sprite;
    [SerializeField]
    private UILabel m_label;
    private GameGachasElement m_element;

    public UILabel label => this.m_label;

    public GameGachasElement element
    {
        get => m_element;
        set
        {
            m_element = value;
            // A null element leaves the label showing its previous text.
            if (m_element != null)
            {
                m_label.text = m_element.name;
            }
        }
    }

    public void ChangeColor(bool is_select)
    {
        if (is_select)
        {
            this.m_back_sprite.spriteName = "service06-bar_bg_wh";
            // Selected bars get a tinted, partly transparent background; unselected ones reset to
            // opaque white.
            this.m_back_sprite.color = new Color32(0x54, 0xff, 0, 0x50);
        }
        else
        {
            this.m_back_sprite.spriteName = "service06-bar_bg_dark";
            this.m_back_sprite.color = new Color32(0xff, 0xff, 0xff, 0xff);
        }
    }

    public static readonly string BAR_RES_PATH = "Gasha/CopperCoinGasha/Prefabs/CopperCoinGashaGashaBar";
}
