/*
 * Holds the help entry behind a list row, writes its name on request and shows the new label only
 * while the release state is NEW.
 */
using UnityEngine;

public class HelpItemBar : MonoBehaviour
{
	[SerializeField]
	private UILabel m_HelpName;
	[SerializeField]
	private UILabel m_NewLabel;

	private HelpBookManager.ReleaseState m_ReleaseState;
	public HelpBookManager.ReleaseState ReleaseState
	{
		get { return this.m_ReleaseState; }
		set
		{
			this.m_ReleaseState = value;
			this.m_NewLabel.enabled = this.m_ReleaseState == HelpBookManager.ReleaseState.NEW;
		}
	}

	private HelpBookElement m_Element;
	public HelpBookElement Element
	{
		get { return this.m_Element; }
		set { this.m_Element = value; }
	}
	
	void Awake()
	{
		this.m_NewLabel.text = StringTable.GetStringTable(StringTable.TableData.UIDEFINES_HOUSE_KEEPING_ANNOUNCED);
		this.m_NewLabel.enabled = false;
	}
	
	public void SetLabel()
	{
		// With no element assigned, the name label keeps its previous text.
		if(this.m_Element == null) return;
		
		this.m_HelpName.text = this.m_Element.helpItemName;
	}
}
