/*
 * Counts down from m_CountMax seconds, draining a progress bar and showing whole seconds left,
 * then hides its own GameObject. Reaching zero sets the public m_isCountZERO flag first, while the
 * cancel button and back key hide the window with the flag left false, so a caller can tell a
 * finished count from a cancel.
 */
using UnityEngine;

public class CharacterDeleteCountWindow : UiPanelControl
{
	[SerializeField]
	private UILabel m_TitleLabel;
	[SerializeField]
	private UILabel m_CancelButtonLabel;

	[SerializeField]
	private float   m_CountMax;
	[SerializeField]
	private GameObject	m_ProgressBar;
	[SerializeField]
	private GameObject	m_CountLabel;

	[HideInInspector]
	public bool		m_isCountZERO;
	private float	m_Count;


	protected override void Awake()
	{
		base.Awake();

		m_isCountZERO = false;

		m_Count = m_CountMax;

		GameObject[] VollanteButtonList = new GameObject[]{
			m_CancelButtonLabel.transform.parent.gameObject
		};
		
		UIFocusableComponent.CreateAndSetFocus( VollanteButtonList,UIFocusableComponent.OperationMode.TOP_ARROW ,this.gameObject );
	}
	public override void OnChildClick(GameObject component)
	{
		var name = component.name;
		if(name != null)
		{
			if(name == "CancelButton")
			{
				this.gameObject.SetActive(false);
			}
		}
	}
	public override void OnBackKey()
	{
		this.gameObject.SetActive(false);
	}
	// Update is called once per frame
	void Update () {

		m_Count -= Time.deltaTime;

		// Example: with m_CountMax 5, after 1.3 s m_Count is 3.7, so the slider reads 0.74 and the
		// label shows 3.
		m_ProgressBar.GetComponent<UISlider>().sliderValue = m_Count / m_CountMax;


		if(m_Count <= 0.0f)
		{
			m_isCountZERO = true;
			this.gameObject.SetActive(false);
		}

        m_CountLabel.GetComponent<UILabel>().text = (Mathf.FloorToInt(m_Count)).ToString();
	}

	void OnGUI()
	{
		if (GameSystemBase.DevelopFlag)
		{
			if (GUI.Button(new Rect((float)(Screen.width / 2), (float)(Screen.height / 2), 100, 50), "Touch Cancel"))
			{
				// Development-only shortcut: the next Update sees zero and finishes as if the time
				// had run out.
				m_Count = 0.0f;
			}
		}


    }

	public void SetText(string inTitleLabel, string inCancelButtonLabel)
	{
		m_TitleLabel.text = inTitleLabel;
		m_CancelButtonLabel.text = inCancelButtonLabel;
	}
}
