/*
 * Shows a tournament's name and a localized label for its session state, and keeps the element,
 * team data and state it was given. SetInfo must run first: it stores a receiver and method name
 * that a click messages with this bar, and GetInfo passes the stored values to a callback.
 */
using System;
using UnityEngine;

public class OfficialPvInSessionBar : MonoBehaviour
{
	/// <summary>
	/// Before SetInfo runs, these are field defaults, such as a null element.
	/// </summary>
	public void GetInfo(Action<OfficialPvElement, OfficialPvpTeamdata?, OfficialPvMenuManager.OfficialPvState> dst)
	{
		dst(this.inSessionEle, this.teamData, this.pvState);
	}

	public void SetInfo(GameObject in_eventReceiver, string callName, OfficialPvElement ele, OfficialPvpTeamdata? in_teamData, OfficialPvMenuManager.OfficialPvState in_state)
	{
		this.eventReceiver = in_eventReceiver;
		this.callWhenSelected = callName;
		this.inSessionEle = ele;
		this.teamData = in_teamData;
		this.pvState = in_state;
		this.NameLabel.text = this.inSessionEle.tournament_name;
		string stateText = string.Empty;
		// Each of the three named states has its own string entry, and any other state gets a
		// fourth.
		if (this.pvState == OfficialPvMenuManager.OfficialPvState.Qualifying)
		{
			stateText = StringTable.GetStringTable((StringTable.TableData)3379);
		}
		else if (this.pvState == OfficialPvMenuManager.OfficialPvState.FinalSelection)
		{
			stateText = StringTable.GetStringTable((StringTable.TableData)3380);
		}
		else if (this.pvState == OfficialPvMenuManager.OfficialPvState.End)
		{
			stateText = StringTable.GetStringTable((StringTable.TableData)3381);
		}
		else
		{
			stateText = StringTable.GetStringTable((StringTable.TableData)3382);
		}
		this.StateLabel.text = stateText;
	}

	private void OnClick()
	{
		if (this.eventReceiver != null)
		{
			// DontRequireReceiver means a receiver without the named method raises no error.
			if (this.callWhenSelected != string.Empty)
			{
				this.eventReceiver.SendMessage(this.callWhenSelected, this, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	[SerializeField]
	private UILabel NameLabel;

	[SerializeField]
	private UILabel StateLabel;

	private GameObject eventReceiver;

	private string callWhenSelected;

	private OfficialPvElement inSessionEle;

	private OfficialPvpTeamdata? teamData;

	private OfficialPvMenuManager.OfficialPvState pvState;
}
