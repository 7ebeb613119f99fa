/*
 * Shows a mission description whose visibility depends on the caller's request, a stored
 * permission flag and non-empty text. Init sets the text and permission without changing
 * visibility.
 */
using UnityEngine;

public class GuideLineMissionDescPanel : MonoBehaviour
{
	[SerializeField]
	private UILabel m_coronLabel;

	[SerializeField]
	private UILabel m_descLabel;

	[SerializeField]
	private UILabel m_typeLabel;

	private bool m_isPermitShow = true;

	public bool IsPermitShow
	{
		get
		{
			return m_isPermitShow;
		}
		set
		{
			m_isPermitShow = value;
			// Re-applies visibility at once, so false hides the panel.
			SetActive(value);
		}
    }

	public float DisplayHeight => m_typeLabel.relativeSize.y * m_typeLabel.transform.localScale.y + m_descLabel.relativeSize.y * m_descLabel.transform.localScale.y;

    public bool visible => gameObject.activeSelf;

    public void SetActive(bool enable)
	{
		// Empty text hides the panel regardless of enable or permission.
		if (string.IsNullOrEmpty(m_descLabel.text))
		{
			gameObject.SetActive(value: false);
		}
		else
		{
			gameObject.SetActive(enable && m_isPermitShow);
		}
	}

	public void Init(string missionDesc, bool isPermit)
	{
		// Unity's bool cast is false for a missing or destroyed label.
		if ((bool)m_coronLabel)
		{
			m_coronLabel.text = "[Coron Introduction]";
			m_typeLabel.text = StringTable.GetStringTable(StringTable.TableData.mission_default_briefing);
		}
		m_descLabel.text = missionDesc;
		m_isPermitShow = isPermit;
	}
}
