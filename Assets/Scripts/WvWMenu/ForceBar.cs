/*
 * Shows one force's name, its formatted point total and a bar scaled along X to a fraction of a
 * set maximum.
 */
using UnityEngine;

namespace WvWMenu
{
	public class ForceBar : MonoBehaviour
	{
		[SerializeField]
		private UILabel m_name_label;
		[SerializeField]
		private UISprite m_bar_sprite;
		[SerializeField]
		private UILabel m_point_label;

		[SerializeField]
		private float m_max_bar_size;

		public void SetNameText(string text)
		{
			m_name_label.text = text;
		}

		public void SetPoint(int point)
		{
			m_point_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.kForce), point);
		}

		public void SetBarLength(float rate)
		{
			float bar_size = m_max_bar_size * rate;
			// Zero or negative sizes become 0.001, so a rate of 0 still gives a tiny positive
			// scale.
			if (bar_size <= 0.0f)
			{
				bar_size = 0.001f;
			}
			m_bar_sprite.transform.SetLocalScaleX(bar_size);
		}
	}
}
