/*
 * Scrolls notice strings leftward through a label one at a time, looping back to the first after
 * the last. Awake records the starting x positions, ScrollStart loads the first text and measures
 * it, and while scrolling Update moves the label and calls NextText once the text has passed the
 * frame.
 */
using UnityEngine;

public class AcShopScrollText : MonoBehaviour
{
	[SerializeField]
	private UIPanel m_Panel;

	[SerializeField]
	private UILabel m_TextLabel;

	[SerializeField]
	private Transform m_FrameTr;

	[SerializeField]
	private float m_ScrollSpead = 120f;

	private float m_LabelDefPosX;

	private float m_FrameDefPosX;

	private int m_DispTextIdx;

	private float m_TextLength;

	private Transform m_LabelTr;

	private bool m_IsScrolling;

	private string[] m_NoticeTexts;

	public bool IsScrolling
	{
		get
		{
			return m_IsScrolling;
		}
		set
		{
			m_IsScrolling = value;
			// Any assignment also snaps the label back to its recorded starting x.
			m_TextLabel.transform.SetLocalPosX(m_LabelDefPosX);
		}
	}

	public string[] NoticeTexts
	{
		get
		{
			return m_NoticeTexts;
		}
		set
		{
			m_NoticeTexts = value;
		}
	}

	public void ScrollStart(string[] texts)
	{
		m_NoticeTexts = texts;
		ScrollStart();
	}

	public void ScrollStart()
	{
		if (m_NoticeTexts == null)
		{
			return;
		}
		if (m_NoticeTexts.Length > 0)
		{
			IsScrolling = true;
			m_DispTextIdx = 0;
			m_TextLabel.text = m_NoticeTexts[m_DispTextIdx];
			// Width in local units, which Update uses to find the text's right edge.
			m_TextLength = m_TextLabel.relativeSize.x * m_LabelTr.localScale.x;
		}
	}

	private void Awake()
	{
		m_LabelTr = m_TextLabel.transform;
		m_LabelDefPosX = m_LabelTr.localPosition.x;
		m_FrameDefPosX = m_FrameTr.localPosition.x;
	}

	private void Update()
	{
		if (!m_IsScrolling)
		{
			return;
		}
		float scrollStep = Time.deltaTime * m_ScrollSpead;
		m_LabelTr.AddLocalPosX(0f - scrollStep);
		Vector3 labelPos = m_LabelTr.localPosition;
		// With the frame at x 0, label at -250 and width 200: -50 < -30, so the next text starts.
		if (labelPos.x + m_TextLength < m_FrameDefPosX - 30f)
		{
			NextText();
		}
	}

	private void NextText()
	{
		// Wraps to 0 after the last entry, so the texts repeat.
		m_DispTextIdx++;
		if (m_DispTextIdx >= m_NoticeTexts.Length)
		{
			m_DispTextIdx = 0;
		}
		IsScrolling = true;
		m_TextLabel.text = m_NoticeTexts[m_DispTextIdx];
		m_TextLength = m_TextLabel.relativeSize.x * m_LabelTr.localScale.x;
	}
}
