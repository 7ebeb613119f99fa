/*
 * A row in a scrolling job list that shows a job's name and tracks its state; it can instead be
 * shown as a grayed, hidden placeholder, and toggled between selected and unselected looks.
 */
using UnityEngine;

public class ThirdJobChangeMenuBar : ScrollBarBase
{
	public ThirdJobChangeMenuBar()
	{
	}

	public JobElement JobInfo
	{
		get
		{
			return this.m_JobInfo;
		}
		set
		{
			// Setting a job also updates the label, so value must not be null.
			this.m_JobInfo = value;
			this.NameLabel.text = value.name;
		}
	}

	public ThirdJobChangeMenuBar.ThirdJobState JobState
	{
		get
		{
			return this.m_JobState;
		}
		set
		{
			this.m_JobState = value;
		}
	}

	private void Start()
	{
		base.GetPanelRange();
	}

	public void SetQuestionBar()
	{
		this.NameLabel.text = Module.gwn<string>(1328086343u);
		this.m_BackSprite.color = Color.gray;
		// The name stays gray afterwards, since Select and NotSelect only recolor the background.
		this.m_NameLabel.color = Color.gray;
		this.m_JobState = ThirdJobChangeMenuBar.ThirdJobState.Hide;
	}

	public void Select()
	{
		this.m_BackSprite.color = SELECT_COLOR;
		this.m_BackSprite.spriteName = SELECT_SPRITE;
	}

	public void NotSelect()
	{
		this.m_BackSprite.color = NON_SELECT_COLOR;
		this.m_BackSprite.spriteName = NON_SELECT_SPRITE;
	}

	[SerializeField]
	private UISprite m_BackSprite;

	private JobElement m_JobInfo;

	private ThirdJobChangeMenuBar.ThirdJobState m_JobState;

	public enum ThirdJobState
	{
		Hide,
		Lock,
		Unlock,
		Master
	}
}
