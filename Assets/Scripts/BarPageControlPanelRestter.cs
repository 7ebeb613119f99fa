/*
 * Records the panel's starting world position and clip range. On every page update from the bar
 * page control, it puts both back, so each page is shown from the same starting scroll state.
 */
using UnityEngine;

public class BarPageControlPanelRestter : MonoBehaviour
{
    [SerializeField] BarPageControl m_bar_page_control;

    [SerializeField] UIPanel m_panel;

    Vector3 m_panel_position;
    Vector4 m_clipping_range;
    Vector2 m_clipping_size;

    void Start()
    {
        m_panel_position = new Vector3(m_panel.transform.position.x, m_panel.transform.position.y, m_panel.transform.position.z);
        m_clipping_range = new Vector4(m_panel.clipRange.x, m_panel.clipRange.y, m_panel.clipRange.z, m_panel.clipRange.w);
        // Subscribed once in Start, and the page argument is unused.
        m_bar_page_control.UpdateFunc += (page) => 
        {
            m_panel.transform.position = new Vector3(m_panel_position.x, m_panel_position.y, m_panel_position.z);
            m_panel.clipRange = new Vector4(m_clipping_range.x,m_clipping_range.y,m_clipping_range.z,m_clipping_range.w);
        };
    }
}
