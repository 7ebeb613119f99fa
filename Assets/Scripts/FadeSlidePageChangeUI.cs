using System;
using UnityEngine;

/// <summary>
/// Pages cycle with wraparound; the outgoing page slides to one side and fades out while the
/// incoming one slides in from the other side and fades in.
/// </summary>
public class FadeSlidePageChangeUI : UiPanelControl
{
	[Serializable]
	private class FadePanel
	{
		[SerializeField]
		private Transform m_transform;

		[SerializeField]
		private TweenAlpha m_alpha_tween;

		[SerializeField]
		private TweenPosition m_slide_tween;

		public TweenAlpha alpha_tween => m_alpha_tween;

		public TweenPosition slide_tween => m_slide_tween;

		public void Initialize()
		{
			m_alpha_tween.onFinished = OnFinishedAlphaTween;
		}

		public void SetLocalPosition(Vector3 local_position)
		{
			m_transform.localPosition = local_position;
		}

		public void SetActive(bool active)
		{
			m_transform.gameObject.SetActive(active);
		}

		/// <summary>
		/// Hides the page only after a fade that ended at zero alpha, so a page faded in stays
		/// visible.
		/// </summary>
		private void OnFinishedAlphaTween(UITweener tween)
		{
			if (m_alpha_tween.alpha <= 0f)
			{
				m_transform.gameObject.SetActive(value: false);
			}
		}
	}

	[SerializeField]
	private FadePanel[] m_fade_panels;

	[SerializeField]
	private GameObject m_left_button;

	[SerializeField]
	private GameObject m_right_button;

	[SerializeField]
	private Vector3 m_left_position;

	[SerializeField]
	private Vector3 m_center_position;

	[SerializeField]
	private Vector3 m_right_position;

	private int m_panel_index;

	protected override void Awake()
	{
		base.Awake();
		CommonApi.GetOrAddComponent<UiComponentControl>(m_left_button).panelControll = this;
		CommonApi.GetOrAddComponent<UiComponentControl>(m_right_button).panelControll = this;
		m_left_button.AddComponent<ActionCommandComponent>().action = ClickLeftButton;
		m_right_button.AddComponent<ActionCommandComponent>().action = ClickRightButton;
		// Each page must be initialized so the fade-out callback deactivates it once its alpha
		// reaches zero.
		for (int i = m_fade_panels.Length - 1; i >= 0; i--)
		{
			m_fade_panels[i].Initialize();
		}
	}

	private void Start()
	{
		for (int num = m_fade_panels.Length - 1; num >= 0; num--)
		{
			// Only the page at the current index starts visible; every other page starts inactive.
			m_fade_panels[num].SetActive(num == m_panel_index);
		}
	}

	public override void OnChildClick(GameObject component)
	{
		ButtonCommandComponent component2 = component.GetComponent<ButtonCommandComponent>();
		Collider component3 = component.GetComponent<Collider>();
		// A button with a disabled collider is ignored, so turning off its collider also blocks
		// clicks.
		if (component2 != null && component3 != null && component3.enabled)
		{
			component2.Execute();
		}
	}

	private void ClickLeftButton()
	{
		int num = m_fade_panels.Length;
		// With fewer than two pages there is nothing to switch to.
		if (num < 2)
		{
			return;
		}
		// Adding the length before subtracting keeps the index non-negative: with 3 pages, index 0
		// goes to 2.
		int num2 = (m_panel_index + num - 1) % num;
		FadePanel fadePanel = m_fade_panels[m_panel_index];
		FadePanel fadePanel2 = m_fade_panels[num2];
		fadePanel.SetLocalPosition(m_right_position);
		fadePanel2.SetLocalPosition(m_center_position);
		m_panel_index = num2;
		TweenPosition slide_tween = fadePanel.slide_tween;
		TweenPosition slide_tween2 = fadePanel2.slide_tween;
		TweenAlpha alpha_tween = fadePanel.alpha_tween;
		TweenAlpha alpha_tween2 = fadePanel2.alpha_tween;
		slide_tween.from = m_center_position;
		slide_tween.to = m_right_position;
		slide_tween2.from = m_left_position;
		slide_tween2.to = m_center_position;
		TweenAlpha tweenAlpha = alpha_tween;
		// The outgoing page fades from 1 to 0 and the incoming page fades from 0 to 1.
		alpha_tween2.from = (tweenAlpha.to = 0f);
		tweenAlpha.from = (alpha_tween2.to = 1f);
		// Both pages must be active during the slide; the outgoing one is hidden again when its
		// fade reaches zero.
		fadePanel.SetActive(active: true);
		fadePanel2.SetActive(active: true);
		slide_tween.Play(forward: true);
		slide_tween2.Play(forward: true);
		alpha_tween.Play(forward: true);
		alpha_tween2.Play(forward: true);
		// Playing first and then resetting backward restarts each tween from its new from value
		// rather than continuing from where it stopped.
		slide_tween.Reset(forward: false);
		slide_tween2.Reset(forward: false);
		alpha_tween.Reset(forward: false);
		alpha_tween2.Reset(forward: false);
	}

	private void ClickRightButton()
	{
		int num = m_fade_panels.Length;
		if (num >= 2)
		{
			// With 3 pages, index 2 wraps to 0.
			int num2 = (m_panel_index + 1) % num;
			FadePanel fadePanel = m_fade_panels[m_panel_index];
			FadePanel fadePanel2 = m_fade_panels[num2];
			fadePanel.SetLocalPosition(m_left_position);
			fadePanel2.SetLocalPosition(m_center_position);
			m_panel_index = num2;
			TweenPosition slide_tween = fadePanel.slide_tween;
			TweenPosition slide_tween2 = fadePanel2.slide_tween;
			TweenAlpha alpha_tween = fadePanel.alpha_tween;
			TweenAlpha alpha_tween2 = fadePanel2.alpha_tween;
			slide_tween.from = m_center_position;
			slide_tween.to = m_left_position;
			slide_tween2.from = m_right_position;
			slide_tween2.to = m_center_position;
			TweenAlpha tweenAlpha = alpha_tween;
			alpha_tween2.from = (tweenAlpha.to = 0f);
			tweenAlpha.from = (alpha_tween2.to = 1f);
			fadePanel.SetActive(active: true);
			fadePanel2.SetActive(active: true);
			slide_tween.Play(forward: true);
			slide_tween2.Play(forward: true);
			alpha_tween.Play(forward: true);
			alpha_tween2.Play(forward: true);
			slide_tween.Reset(forward: false);
			slide_tween2.Reset(forward: false);
			alpha_tween.Reset(forward: false);
			alpha_tween2.Reset(forward: false);
		}
	}
}
