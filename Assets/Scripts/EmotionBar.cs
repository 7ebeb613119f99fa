using UnityEngine;

public class EmotionBar : MonoBehaviour
{
	[SerializeField]
	private UILabel m_EmotionNameLabel;

	[SerializeField]
	private UISprite m_EmotionTexture;

	[SerializeField]
	private UISlicedSprite m_Background;

	[SerializeField]
	private UILabel m_ShortcutMark;

	private EmotionElement m_Element;

	public EmotionElement Element
	{
		get
		{
			return m_Element;
		}
		set
		{
			m_Element = value;
			// Assigning null only clears the stored element; the icon and name from the previous
			// element stay on screen.
			if (m_Element != null)
			{
				// The atlas is set before the sprite name so that iconPath is looked up in the
				// emotion atlas.
				m_EmotionTexture.atlas = AtlasResources.inst.emotion_atlas1;
				m_EmotionTexture.spriteName = m_Element.iconPath;
				m_EmotionNameLabel.text = m_Element.emotion_name;
			}
		}
	}

	public bool IsShortcutRegist
	{
		set
		{
			// Write-only: true shows the shortcut mark and false hides it.
			m_ShortcutMark.enabled = value;
		}
	}

	public void ChangeColor(bool isSelect)
	{
		// Selected gives a translucent green tint (alpha 80) with the thick border sprite;
		// unselected restores opaque white with the number board sprite.
		if (isSelect)
		{
			m_Background.color = new Color32(84, byte.MaxValue, 0, 80);
			m_Background.spriteName = Singleton<D_3X3_0302_00087>.Instance.thickness_border;
		}
		else
		{
			m_Background.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
			m_Background.spriteName = Singleton<D_3X3_0302_00087>.Instance.number_board;
		}
	}
}
