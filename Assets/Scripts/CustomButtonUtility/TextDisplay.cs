/*
 * Text display that reads and writes the text and color of one UILabel directly; the label must be
 * assigned.
 */
using UnityEngine;


namespace CustomButtonUtility
{
	public class TextDisplay : ITextDisplayComponent
	{
		[SerializeField]
		private UILabel m_label;
		public override string label_text{
			get
			{
				return m_label.text;
			}
			set
			{
				m_label.text = value;
			}
		}

		public override Color label_color {
			get {
				return m_label.color;
			}
			set {
				m_label.color = value;
			}
		}
	}
}
