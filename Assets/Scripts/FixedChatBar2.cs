/*
 * Shows one fixed chat phrase as a list bar: assigning MetaData pushes its index and text into the
 * wrapped FixedChatBar, and alpha and color go to the labels and background.
 */
using UnityEngine;

public class FixedChatBar2 : CustomColorBar
{
	public class BarMetaData
	{
		public int index;

		public string text;

		public BarMetaData()
		{
		}

		public BarMetaData(int index, string text)
		{
			this.index = index;
			this.text = text;
		}
	}

	[SerializeField]
	private FixedChatBar m_fixed_chat_bar;

	[SerializeField]
	private UILabel m_index_label;

	[SerializeField]
	private UILabel m_text_label;

	[SerializeField]
	private UISprite m_back_sprite;

	private BarMetaData m_meta_data;

	public override object MetaData
	{
		get
		{
			return m_meta_data;
		}
		set
		{
			// Any value that is not a BarMetaData throws here, and null fails on the next line.
			m_meta_data = (BarMetaData)value;
			m_fixed_chat_bar.CountLabel = m_meta_data.index.ToString();
			m_fixed_chat_bar.SetFixedString(m_meta_data.text);
		}
	}

	public override void SetAlpha(float alpha)
	{
		m_index_label.alpha = alpha;
		m_text_label.alpha = alpha;
		m_back_sprite.alpha = alpha;
	}

	public override void SetColor(Color color)
	{
		// Assigning a color also sets alpha, so the current alpha is saved and restored to keep
		// any fade.
		float alpha = m_text_label.alpha;
		m_text_label.color = color;
		m_text_label.alpha = alpha;
	}
}
