/*
 * Draws a horizontal filled bar from one sprite and switches between two colours by fill level.
 * CreateGauge must run before the other methods; it replaces any earlier sprite and stores the
 * colours that SetGaugeRate reads.
 */
using UnityEngine;

public partial class DoubleColorGauge
{
	private UISprite m_gauge_sprite;
	private float m_gauge_width;
	private Color m_gauge_color1;
	private Color m_gauge_color2;
	
	public bool visible {
		get { return 	m_gauge_sprite.enabled; } 
		set { m_gauge_sprite.enabled = value; }
	}
	public float gauge_sprite_width {
		get { return m_gauge_sprite.transform.localScale.x; }
	}

	public void CreateGauge(Color gauge_color1, Color gauge_color2, Vector2 gauge_size, int depth, GameObject parent)
	{
		DestroyGauge ();
		m_gauge_sprite = UIUtil.CreateUISprite (AtlasResources.inst.main_atlas2, SPRITE_NAME, parent, "Gauge_Test");
		m_gauge_sprite.depth = depth;
		m_gauge_sprite.type = UISprite.Type.Filled;
		m_gauge_sprite.fillDirection = UISprite.FillDirection.Horizontal;
		m_gauge_sprite.transform.parent = parent.transform;
		m_gauge_sprite.pivot = UIWidget.Pivot.Left;
		// A left pivot at minus half the width centres the full bar on the parent.
		m_gauge_sprite.transform.localPosition = new Vector3 (gauge_size.x * -0.5f, 0, 0);
		m_gauge_sprite.transform.localScale = gauge_size;
		m_gauge_width = gauge_size.x;
		m_gauge_sprite.color = m_gauge_color1 = gauge_color1;
		m_gauge_color2 = gauge_color2;
	}
	public void SetGaugeRate(float rate)
	{
		float draw_rate = Mathf.Clamp01 (rate);
		// A zero rate still draws 0.0001 of the bar; rates up to 0.5 use the second colour, so 0.5
		// gives color2 and 0.7 gives color1.
		if (draw_rate <= 0) {
			draw_rate = 0.0001f;
		}
		
		m_gauge_sprite.fillAmount = draw_rate;
		if (draw_rate <= 0.5f) {
			m_gauge_sprite.color = m_gauge_color2;
		} else {
			m_gauge_sprite.color = m_gauge_color1;
		}
	}
	/// <summary>
	/// New colours show only at the next SetGaugeRate call.
	/// </summary>
	public void SetColor(Color color1, Color color2)
	{
		m_gauge_color1 = color1;
		m_gauge_color2 = color2;
	}
	public void DestroyGauge()
	{
		if (m_gauge_sprite != null) {
			Object.Destroy (m_gauge_sprite.gameObject);
		}
	}
}
