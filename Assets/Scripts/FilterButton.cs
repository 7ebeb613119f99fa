/*
 * Holds a filter on/off flag, true by default, and shows or hides the on/off sprite every frame to
 * match it.
 */
using UnityEngine;

public class FilterButton : MonoBehaviour 
{
	[SerializeField]
	private UISprite m_onOffSprite;
	
	[SerializeField]
	private UILabel m_filterLabel;
	
	public bool FilterFlg
	{
		get
		{
			return m_filterFlg;
		}
		set
		{
			m_filterFlg = value;
		}
	}
	
	public string LabelText
	{
		set
		{
			m_filterLabel.text = value;
		}
	}
	
	private bool m_filterFlg = true; 
	
	private void Update ()
	{
		m_onOffSprite.gameObject.SetActive(m_filterFlg);
	}
}
