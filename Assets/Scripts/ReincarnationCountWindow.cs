/*
 * Shows a countdown from COUNT_MAX seconds, filling a progress bar and showing the whole seconds
 * left, then has the manager run the reincarnation once the count reaches zero. The cancel button
 * or back key asks the manager to close instead. Manager must be set before the first Update.
 */
using UnityEngine;

public class ReincarnationCountWindow : UiPanelControl
{
	[SerializeField]
	private UILabel m_titleLabel;

	[SerializeField]
	private UILabel m_cancelButtonLabel;

	[SerializeField]
	private UISlider m_progressBar;

	[SerializeField]
	private UILabel m_countLabel;

	private ReincarnationManager m_mane;

	private float m_Count;

	private readonly float COUNT_MAX = 30f;

	public ReincarnationManager Manager
	{
		set
		{
			m_mane = value;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		m_Count = COUNT_MAX;
		SetText();
		SetFocus();
	}

	public void SetText()
	{
		m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData.MY_14_0);
		m_cancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MY_14_17);
	}

	private void Update()
	{
		m_Count -= Time.deltaTime;
		// Rises from 0 to 1; with 15 seconds left, 1 - 15/30 = 0.5.
		m_progressBar.sliderValue = 1f - m_Count / COUNT_MAX;
		// Rounds up: 29.98 left shows 30, and 0.3 shows 1.
		m_countLabel.text = (Mathf.FloorToInt(m_Count) + 1).ToString();
		if (m_Count <= 0f)
		{
			m_mane.ReincarnationExc();
		}
	}

	public override void OnChildClick(GameObject component)
	{
		string name = component.name;
		if (name != null && name == "okButton")
		{
			m_mane.Close();
		}
	}

	public override void OnBackKey()
	{
		m_mane.Close();
	}

	private void SetFocus()
	{
		// The label's parent is taken as the cancel button.
		UIFocusableComponent.CreateAndSetFocus(new GameObject[1] { m_cancelButtonLabel.transform.parent.gameObject }, UIFocusableComponent.OperationMode.LEGACY, base.gameObject);
	}
}
