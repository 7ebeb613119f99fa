/*
 * Base for status-up panels, holding a list of bars and a cap on their values; its helpers switch
 * every bar's plus button off together.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class StatusUpWindowBase : UiPanelControl
{
	public short		currentStatusPt;

	protected List<StatusUpBar> m_BarList;

	public int			STATUS_CAP	= 150;

	public abstract void UpdateStatusPt();

	protected override void Awake()
	{
		base.Awake();
	}

	protected void AllOffPlusButton()
	{
		for(int i = 0 ; i < m_BarList.Count ; i++)
		{
			m_BarList[i].PlusOff();
		}
	}

	protected void AllOnPlusButton()
	{
		for(int i = 0 ; i < m_BarList.Count ; i++)
		{
			// A bar's plus button is re-enabled only while its value is below STATUS_CAP, so a bar
			// at 150 stays off.
			if(m_BarList[i].m_NowValue < STATUS_CAP)
			{
				m_BarList[i].PlusOn();
			}
		}
	}
}
