/*
 * Fills one reward row with an item's name, icon and frame, drawing the frame from the icon's
 * atlas.
 */
using UnityEngine;

public class ChallengeDungeonRewardItemBar : MonoBehaviour
{
	[SerializeField]
	private UILabel m_ItemNameLabel;

	[SerializeField]
	private UISprite m_ItemTexture;

	[SerializeField]
	private UISprite m_FrameTexture;

	public void SetData(string name, string icon_name, string frame_name)
	{
		m_ItemNameLabel.text = name;
		AtlasResources.inst.SetItemSpriteAtlas(m_ItemTexture, icon_name);
		// Runs after the call above, so the frame takes whatever atlas that call left on the icon.
		m_FrameTexture.atlas = m_ItemTexture.atlas;
		m_FrameTexture.spriteName = frame_name;
	}
}
