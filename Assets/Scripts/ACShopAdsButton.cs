/*
 * Selectable shop button that stores an ID and a label, and shows whether it is selected by
 * changing its back sprite's name and tint through Select and NonSelect.
 */
using UnityEngine;
using UnityEngine.UI;

public class ACShopAdsButton : MonoBehaviour
{
	const string NON_SELECT_SPRITE = "windowFrameWhite";
	const string SELECT_SPRITE = "windowFrameWhite";

	private int m_ID;

	[SerializeField]
	private UILabel m_Label;
	[SerializeField]
	private UISprite m_BackSprite;

	readonly Color32 NON_SELECT_COLOR = new Color32(255, 255, 255, 255);
	/// <summary>
	/// The selected tint is green at alpha 80, so the frame stays partly see-through.
	/// </summary>
	readonly Color32 SELECT_COLOR = new Color32(84, 255, 0, 80);

	public UILabel Label { get => m_Label; set => m_Label = value; }
	public UISprite Sprite { get => m_BackSprite; set => m_BackSprite = value; }
	public int ID { get => m_ID; set => m_ID = value; }

	public void Select()
	{
		m_BackSprite.spriteName = SELECT_SPRITE;
		m_BackSprite.color = SELECT_COLOR;
	}

	public void NonSelect()
	{
		m_BackSprite.spriteName = NON_SELECT_SPRITE;
		m_BackSprite.color = NON_SELECT_COLOR;
	}
}
