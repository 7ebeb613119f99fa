/*
 * Shows HP as stacked coloured layers: each color pair in the description covers an equal share of
 * the rate, a forward bar shows the current layer partly filled and a back bar shows the next
 * layer full beneath it. CreateGauge builds a host with a sliced base, a sliced frame and two
 * DoubleColorGauge bars, and stores the color list. SetGaugeRate maps a rate to a layer index and
 * a fill inside that layer, recolouring both bars. The visible setter and SetGaugeRate share that
 * index to hide the forward bar on the last layer.
 */
using UnityEngine;
using System;


/// <summary>
/// Input for CreateGauge: gauge_colors lists layers from full HP downward and needs at least two
/// entries, since indexes 0 and 1 are read; gauge_size sizes base, frame and bars.
/// </summary>
public class LifeBarHPGaugeMultiBarDesc
{
    public DoubleColor[] gauge_colors;
    public Vector2 gauge_size;
    public string name;
    public class DoubleColor
    {
        public Color color1;
        public Color color2;
    }
}

public class LifeBarHPGaugeMultiBar : LifeBarHPGauge
{
    private const string BaseSpriteName = "IngameLifeGage_Base";
    private GameObject m_game_object = null;
    private UISprite m_frame_sprite = null;
    private UISprite m_base_sprite = null;
    DoubleColorGauge m_forward_bar = null;
    DoubleColorGauge m_back_bar = null;
    /// <summary>
    /// Index into m_colors of the layer drawn by the forward bar; written by SetGaugeRate and read
    /// by the visible setter.
    /// </summary>
    private int m_forward_bar_color_index = 0;
    private LifeBarHPGaugeMultiBarDesc.DoubleColor[] m_colors = new LifeBarHPGaugeMultiBarDesc.DoubleColor[0];

    public GameObject gameObject
    {
        get { return m_game_object; }
    }
    public bool visible
    {
        get { return m_forward_bar.visible; }
        set
        {
            m_frame_sprite.enabled = value;
            m_base_sprite.enabled = value;
            // The forward bar stays hidden on the last layer, where only the back bar shows the
            // remaining fill.
            m_forward_bar.visible = value && (m_forward_bar_color_index + 1 < m_colors.Length);
            m_back_bar.visible = value;
        }
    }

    public Vector3 position
    {
        get { return m_game_object.transform.position; }
    }

    public Vector3 local_position
    {
        get { return m_game_object.transform.localPosition; }
        set { m_game_object.transform.localPosition = value; }
    }

    public int base_depth
    {
        get { return m_frame_sprite.depth; }
    }

    public void SetGaugeRate(float rate)
    {
        var base_rate = Mathf.Clamp01(rate);
        float color_count = m_colors.Length;
        float rate_per_one_range = 1.0f / color_count;
        // Example with three colors and rate 0.5: each range is 1/3 and color_index is 1.5, so
        // layer 1 is forward; filled_count is (int)1.5 = 1, the rate inside the layer is 0.5 - 1/3
        // ≈ 0.167, scaled by 3 to a 0.5 fill.
        float color_index = (1 - base_rate) / rate_per_one_range;
        // At rate 0 the index would equal color_count, so it is pulled back to the last layer.
        if (color_index >= color_count)
        {
            color_index = color_count - 1;
        }
        m_forward_bar_color_index = (int)color_index;
        int filled_count = (int)(color_count - color_index);
        // At full rate filled_count would equal color_count; capping it keeps the top layer, e.g.
        // three colors and rate 1 give 1 - 2/3 = 1/3, scaled to a full 1.
        if (filled_count >= color_count)
        {
            filled_count = (int)color_count - 1;
        }
        rate = base_rate - (rate_per_one_range * filled_count);
        // A rate exactly on a layer boundary, e.g. 2/3 with three colors, leaves 0 here; it is
        // reset to one whole range so that layer shows full instead of empty, while a rate of
        // exactly 0 is left alone.
        if (rate <= 0 && base_rate > 0)
        {
            rate = rate_per_one_range;
        }
        rate *= color_count;

        // With a next layer, the forward bar takes the current colors at the computed fill and the
        // back bar the next layer's colors at full; on the last layer only the back bar is used,
        // at the computed fill.
        var color = m_colors[m_forward_bar_color_index];
        if ((m_forward_bar_color_index + 1) < m_colors.Length)
        {
            m_forward_bar.SetColor(color.color1, color.color2);
            color = m_colors[m_forward_bar_color_index + 1];
            m_back_bar.SetColor(color.color1, color.color2);
            m_forward_bar.SetGaugeRate(rate);
            m_back_bar.SetGaugeRate(1f);
            // Follows the frame's enabled state so a bar hidden through visible stays hidden.
            m_forward_bar.visible = m_frame_sprite.enabled;
        }
        else
        {
            m_back_bar.SetColor(color.color1, color.color2);
            m_forward_bar.visible = false;
            m_back_bar.SetGaugeRate(rate);
        }
    }

    public void DestroyGauge()
    {
        if (m_game_object != null)
        {
            GameObject.Destroy(m_game_object);
            m_game_object = null;
        }
        if (m_frame_sprite != null)
        {
            GameObject.Destroy(m_frame_sprite.gameObject);
            m_frame_sprite = null;
        }
        if (m_base_sprite != null)
        {
            GameObject.Destroy(m_base_sprite.gameObject);
            m_base_sprite = null;
        }
        if (m_forward_bar != null)
        {
            m_forward_bar.DestroyGauge();
            m_forward_bar = null;
        }
        if (m_back_bar != null)
        {
            m_back_bar.DestroyGauge();
            m_back_bar = null;
        }
        // Resets the color list so nothing from the destroyed bar carries over into the next
        // CreateGauge.
        m_colors = new LifeBarHPGaugeMultiBarDesc.DoubleColor[0];
    }

    public void SetGaugeName(string name)
    {
    }

    public float GetGaugeLenght()
    {
        return m_frame_sprite.transform.localScale.x;
    }

    public void CreateGauge(LifeBarHPGaugeMultiBarDesc desc,  Transform parent)
    {
        // Destroys any previous bar first, so a repeated call replaces it.
        DestroyGauge();
        m_game_object = new GameObject(StaticParameters.SprCmnGaugeHost + desc.name + "Default");
        m_game_object.transform.SetParent(parent, false);
        m_forward_bar = new DoubleColorGauge();
        m_back_bar = new DoubleColorGauge();
        m_frame_sprite = UIUtil.CreateUISprite(AtlasResources.inst.main_atlas2, StaticParameters.SprCmnGaugeNokoriHp, m_game_object, StaticParameters.SprCmnGaugeFrame);
        m_base_sprite = UIUtil.CreateUISprite(AtlasResources.inst.main_atlas2, BaseSpriteName, m_game_object, StaticParameters.SprCmnGaugeFrame);
        // Depth values: base 1, back bar 2, forward bar 3, frame 5, so the forward bar is given a
        // higher depth than the back bar and the frame the highest.
        m_base_sprite.depth = 1;
        m_frame_sprite.depth = m_base_sprite.depth + 4;
        m_forward_bar.CreateGauge(desc.gauge_colors[0].color1, desc.gauge_colors[0].color2, desc.gauge_size, m_base_sprite.depth + 2, m_game_object);
        m_back_bar.CreateGauge(desc.gauge_colors[1].color1,    desc.gauge_colors[1].color2, desc.gauge_size, m_base_sprite.depth + 1, m_game_object);
        m_frame_sprite.type = m_base_sprite.type = UISprite.Type.Sliced;

        m_frame_sprite.pivot = m_base_sprite.pivot = UIWidget.Pivot.Left;
        m_frame_sprite.transform.parent = m_base_sprite.transform.parent = m_game_object.transform;
        // Base and frame are left-pivoted, so this position is their left edge, placed half the
        // gauge width left of the host origin, e.g. -100 for width 200.
        m_frame_sprite.transform.localPosition = m_base_sprite.transform.localPosition = new Vector3(desc.gauge_size.x * -0.5f, 0, 0);
        m_frame_sprite.transform.localScale = m_base_sprite.transform.localScale = desc.gauge_size;

        m_game_object.transform.localPosition = Vector3.zero;
        m_game_object.transform.localScale = Vector3.one;
        m_game_object.layer = AvabelLayerMask.inst.UI;
        // Starts on the top layer; the bars keep colors 0 and 1 as set above until the first
        // SetGaugeRate.
        m_forward_bar_color_index = 0;
        m_colors = desc.gauge_colors;
    }
}
