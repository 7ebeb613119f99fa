/*
 * Extends the bar list so every bar shares one color and alpha. SetColor and SetAlpha store the
 * value and push it to the cached bars. RecreateBar rebuilds that cache after the base creates the
 * bars and applies the stored values, so new bars match.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// バー　リスト
/// </summary>
public class CustomColorBarList : BarListManager {

	[SerializeField]
	private CustomColorBar m_custom_color_bar_prefab = null;
	[SerializeField]
	private Color m_bar_color = Color.white;
	[SerializeField]
	private float m_bar_alpha = 1f;

	/// <summary>
	/// Starts empty, so calls made before the first RecreateBar only store the values.
	/// </summary>
	private CustomColorBar[] m_custom_color_bar_list = new CustomColorBar[0];

	public CustomColorBar dynamic_size_bar_prefab {
		set {
			bar_prefab = value;
			m_custom_color_bar_prefab = value;
		}
	}

	public void SetColor(Color color) {
		m_bar_color = color;

		CustomColorBar temp_bar;
		CustomColorBar[] bar_list = m_custom_color_bar_list;
		for (int i = 0; i < bar_list.Length; i++) {
			temp_bar = bar_list[i];
			temp_bar.SetColor(color);
		}
	}

	public void SetAlpha(float alpha) {
		m_bar_alpha = alpha;

		CustomColorBar temp_bar;
		CustomColorBar[] bar_list = m_custom_color_bar_list;
		for (int i = 0; i < bar_list.Length; i++) {
			temp_bar = bar_list[i];
			temp_bar.SetAlpha(alpha);
		}
	}

	protected override void RecreateBar(int start_index) {
		base.RecreateBar(start_index);
		List<BarBase> temp_bar_list = bar_list;
		var bar_num = temp_bar_list.Count;
		m_custom_color_bar_list = new CustomColorBar[bar_num];

		CustomColorBar temp_dynamic_size_bar;
		for (int i = 0; i < bar_num; i++) {
			// Every bar in the base list must carry a CustomColorBar component.
			temp_dynamic_size_bar = temp_bar_list[i].GetComponent<CustomColorBar>();
			temp_dynamic_size_bar.SetAlpha(m_bar_alpha);
			temp_dynamic_size_bar.SetColor(m_bar_color);

			m_custom_color_bar_list[i] = temp_dynamic_size_bar;
		}
	}
}
