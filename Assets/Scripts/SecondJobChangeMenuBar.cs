/*
 * Shows one job as a row in a scrolling menu. Setting JobInfo puts the job's name on the label,
 * and Select and NonSelect switch the back sprite between two looks. SetQuestionBar greys out a
 * row that can't be chosen.
 */
using UnityEngine;

public class SecondJobChangeMenuBar : ScrollBarBase {

	public enum SecondJobState
	{
		Hide = 0,
		Lock,
		Unlock,
		Master
	}


	[SerializeField] UISprite m_BackSprite;
	[SerializeField] UISprite m_reinIconSprite;

	JobElement	m_JobInfo;
	SecondJobState	m_JobState;

	// Use this for initialization
	void Start () {
		GetPanelRange();
	}

	public JobElement	JobInfo	{
		set
		{
			m_JobInfo = value;
			// The value must not be null, because its name is read directly.
			NameLabel.text = value.name;
		}
		get
		{
			return m_JobInfo;
		}
	}

	public SecondJobState	JobState	{
		set
		{
			m_JobState = value;
		}
		get
		{
			return m_JobState;
		}
	}

	/// <summary>
	/// 輪廻転生マークON/OFF
	/// </summary>
	public bool	ReincarnationIconEnable	{
		set
		{
			m_reinIconSprite.gameObject.SetActive(value);
		}
		get
		{
			// Reports activeSelf, so the icon's own flag, not whether its parents are active.
			return m_reinIconSprite.gameObject.activeSelf;
		}
	}

	// 選択できないボタン
	public void SetQuestionBar()
	{
		NameLabel.text = Module.Locale.Strings.FormatById ((int)Module.Locale.MessageStringsCommon.UNKNOWN);
		m_BackSprite.color = Color.gray;
		m_NameLabel.color = Color.gray;
		// Select and NonSelect change only the back sprite, so the grey label stays.
		m_JobState = SecondJobState.Hide;
	}

	public void Select()
	{
		m_BackSprite.color = SELECT_COLOR;
		m_BackSprite.spriteName = SELECT_SPRITE;
	}
	public void NonSelect()
	{
		m_BackSprite.color = NON_SELECT_COLOR;
		m_BackSprite.spriteName = NON_SELECT_SPRITE;
	}
}
