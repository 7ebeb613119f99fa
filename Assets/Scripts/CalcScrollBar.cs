/*
 * Scrolls a target object vertically through a list of bars with a slider whose thumb shows how
 * much of the list is visible. Awake records the target's starting Y and attaches a
 * UiComponentControl to the thumb, so thumb presses come back through OnChildPress. Init stores
 * the bar height and count, sizes the slider in CalcSlider, and turns on Update. After that, each
 * frame either drives the target from the slider while the thumb is held, or drives the slider
 * from the target's position.
 */
using UnityEngine;

public class CalcScrollBar : UiPanelControl
{
	[SerializeField]
	private GameObject m_SliderObj;
	[SerializeField]
	private int m_BarMax;
	[SerializeField]
	private GameObject m_TargetObj;

	public float m_BarScaleY;

	private int m_BarNum;

	private UISlider m_SliderCom;

	private float m_ScrollRaito;

	[SerializeField]
	private GameObject m_SlideBack;

	[SerializeField]
	private GameObject m_Thumb;

	private bool m_isThumbPush;

	private float m_TargetStartPosY;

	private bool m_isInit;

	protected override void Awake()
	{
		base.Awake();
		m_SliderCom = m_SliderObj.GetComponent<UISlider>();
		m_Thumb.AddComponent<UiComponentControl>().panelControll = this;
		m_isInit = false;
		m_TargetStartPosY = m_TargetObj.transform.localPosition.y;
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (m_isInit)
		{
			UpdateThumbPos();
		}
	}

	public override void OnChildPress(GameObject component, bool isPressed)
	{
		string name = component.name;
		// Only the thumb's press state matters; presses reported by any other child are ignored.
		if (name != null && name == "SliderThumb")
		{
			m_isThumbPush = isPressed;
		}
	}

	public void Init(float in_BarScale, int in_BarNum)
	{
		m_BarScaleY = in_BarScale;
		m_BarNum = in_BarNum;
		CalcSlider();
		m_isInit = true;
	}

	private void CalcSlider()
	{
		float thumbHeight = 0f;
		// When every bar fits, the thumb fills the track and the slider is hidden, so
		// m_ScrollRaito keeps its earlier value (0 before any scrolling setup).
		if (m_BarNum <= m_BarMax)
		{
			thumbHeight = m_SlideBack.gameObject.transform.localScale.y;
			Transform thumbTransform = m_Thumb.transform;
			Vector3 thumbScale = m_Thumb.gameObject.transform.localScale;
			thumbTransform.localScale = new Vector3(thumbScale.x, thumbHeight);
			m_SliderCom.fullSize = new Vector2(m_SliderCom.fullSize.x, 1f);
			CommonUtilBase.SetActiveRecursively(m_SliderObj, state: false);
		}
		else
		{
			CommonUtilBase.SetActiveRecursively(m_SliderObj, state: true);
			// This reduces to m_BarMax / m_BarNum. For example, 5 of 20 bars visible gives 0.25,
			// and a track scale of 400 then gives a thumb of 100 and a travel length of 300.
			m_ScrollRaito = m_BarScaleY * (float)m_BarMax / (m_BarScaleY * (float)m_BarNum);
			thumbHeight = m_ScrollRaito * m_SlideBack.gameObject.transform.localScale.y;
			UISlider sliderCom = m_SliderCom;
			Vector2 fullSize = m_SliderCom.fullSize;
			float x = fullSize.x;
			Vector3 localScale = m_SlideBack.transform.localScale;
			sliderCom.fullSize = new Vector2(x, localScale.y - thumbHeight);
			m_Thumb.transform.localScale = new Vector3(m_Thumb.gameObject.transform.localScale.x, thumbHeight);
		}
		m_TargetObj.transform.localPosition = new Vector3(m_TargetObj.transform.localPosition.x, m_TargetStartPosY, m_TargetObj.transform.localPosition.z);
	}

	private void UpdateThumbPos()
	{
		if (m_isThumbPush)
		{
			// The spring is switched off so it does not fight the position set from the slider.
			if (m_TargetObj.GetComponent<SpringPosition>() != null)
			{
				m_TargetObj.GetComponent<SpringPosition>().enabled = false;
			}
			// For example, a slider value of 0.5 with 20 bars, 5 visible and a bar height of 80
			// gives 0.5 * 15 * 80 = 600 above the starting Y.
			float targetY = m_SliderCom.sliderValue * (float)(m_BarNum - m_BarMax) * m_BarScaleY + m_TargetStartPosY;
			m_TargetObj.transform.localPosition = new Vector3(m_TargetObj.transform.localPosition.x, targetY, -2f);
			return;
		}
		// In the example, a target 600 above its start gives -600, and -(-600) / 300 * 0.25 = 0.5.
		float scrolledY = m_TargetStartPosY - m_TargetObj.transform.localPosition.y;
		m_SliderCom.sliderValue = -scrolledY / m_SliderCom.fullSize.y * m_ScrollRaito;
	}
}
