/*
 * Plain holder, not a component, for a shop image's atlas, sprite name and loading flag.
 */
using UnityEngine;

public class ACShopImageClass
{
	private UIAtlas m_Atlas;
	private string m_SpriteName;
	private bool m_IsLoading;

	public UIAtlas Atlas { get => m_Atlas; set => m_Atlas = value; }
	public string SpriteName { get => m_SpriteName; set => m_SpriteName = value; }
	public bool IsLoading { get => m_IsLoading; set => m_IsLoading = value; }
}
