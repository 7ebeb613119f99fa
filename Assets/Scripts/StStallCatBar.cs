/*
 * A category bar that holds a category number, its label and its back sprite.
 */
using UnityEngine;

public class StStallCatBar : MonoBehaviour
{
	[SerializeField]
	private UILabel m_Label;

	private int m_CatNo;

	[SerializeField]
	private UISlicedSprite m_BackSprite;

	private bool m_Select;

	private bool m_isActive;

	private void Awake()
	{
		m_isActive = true;
	}

	public int CatNo
	{
		get
		{
			return m_CatNo;
		}
		set
		{
			m_CatNo = value;
		}
	}

	public bool MyActive
	{
		get
		{
			return m_isActive;
		}
		set
		{
			m_isActive = value;
		}
	}

	public UILabel Label => m_Label;

	public UISlicedSprite sprite => m_BackSprite;

	private void OnEnable()
	{
		// If MyActive is set false, the bar turns itself off again every time it is enabled.
		if (!m_isActive)
		{
			base.gameObject.SetActive(value: false);
		}
	}
}
