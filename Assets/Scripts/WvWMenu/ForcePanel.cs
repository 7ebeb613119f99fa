/*
 * Groups the red, blue and green force bars under one heading, names them in Start, and sizes each
 * bar relative to the largest of the three point totals.
 */
using UnityEngine;

namespace WvWMenu
{
	public class ForcePanel : MonoBehaviour
	{
		[SerializeField]
		private UILabel m_name_label;
		[SerializeField]
		private ForceBar m_red_bar;
		[SerializeField]
		private ForceBar m_blue_bar;
		[SerializeField]
		private ForceBar m_green_bar;

		private void Start()
		{
			m_red_bar.SetNameText(StringTable.GetStringTable(StringTable.TableData.kRedForceName));
			m_blue_bar.SetNameText(StringTable.GetStringTable(StringTable.TableData.kBlueForceName));
			m_green_bar.SetNameText(StringTable.GetStringTable(StringTable.TableData.kGreenForceName));
		}

		public void SetNameText(string text)
		{
			m_name_label.text = text;
		}

		public void SetPoint(int red, int blue, int green)
		{
			m_red_bar.SetPoint(red);
			m_blue_bar.SetPoint(blue);
			m_green_bar.SetPoint(green);
			
			// Example: red 50, blue 100, green 25 give rates 0.5, 1 and 0.25; if all three are 0
			// the divisor becomes 1, so every rate is 0.
			float base_count = Mathf.Max(red, blue, green);
			if (base_count == 0f)
			{
				base_count = 1f;
			}
			m_red_bar.SetBarLength(red / base_count);
			m_blue_bar.SetBarLength(blue / base_count);
			m_green_bar.SetBarLength(green / base_count);
		}
	}
}
