/*
 * Component that holds a shop image sprite and a flag for whether it is still loading.
 */
using UnityEngine;

public class ACShopImage : MonoBehaviour
{
	[SerializeField]
	private UISprite m_Image;

	private bool m_IsLoading;

	public UISprite Image { get => m_Image; set => m_Image = value; }
	public bool IsLoading { get => m_IsLoading; set => m_IsLoading = value; }
}
