/*
 * Shows one panel at a time and switches pages with a left and a right button, sliding and
 * cross-fading the current and the next panel together. m_panel_index is the state they share:
 * Start shows only the panel at that index, each click moves it with wraparound, and a panel
 * deactivates itself when its fade ends at zero. Awake wires the buttons and each panel's fade
 * callback, so it must run before any click.
 */
using System;
using UnityEngine;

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
			// Without this callback the outgoing page would stay active after it has faded to
			// invisible.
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

		private void OnFinishedAlphaTween(UITweener tween)
		{
			// Tests the end value rather than which panel it is, so the incoming page, which
			// finishes at alpha 1, stays active.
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
		// Setting this panel as the buttons' panelControll lets their clicks reach OnChildClick.
		CommonApi.GetOrAddComponent<UiComponentControl>(m_left_button).panelControll = this;
		CommonApi.GetOrAddComponent<UiComponentControl>(m_right_button).panelControll = this;
		m_left_button.AddComponent<ActionCommandComponent>().action = ClickLeftButton;
		m_right_button.AddComponent<ActionCommandComponent>().action = ClickRightButton;
		for (int i = m_fade_panels.Length - 1; i >= 0; i--)
		{
			m_fade_panels[i].Initialize();
		}
	}

	private void Start()
	{
		for (int panelIndex = m_fade_panels.Length - 1; panelIndex >= 0; panelIndex--)
		{
			m_fade_panels[panelIndex].SetActive(panelIndex == m_panel_index);
		}
	}

	public override void OnChildClick(GameObject component)
	{
		ButtonCommandComponent command = component.GetComponent<ButtonCommandComponent>();
		Collider buttonCollider = component.GetComponent<Collider>();
		// A disabled collider suppresses the command, so turning off a button's collider blocks
		// it.
		if (command != null && buttonCollider != null && buttonCollider.enabled)
		{
			command.Execute();
		}
	}

	private void ClickLeftButton()
	{
		int pageCount = m_fade_panels.Length;
		// With fewer than two pages there is nothing to switch to, and the outgoing and incoming
		// panel would be the same.
		if (pageCount < 2)
		{
			return;
		}
		// Adding pageCount keeps the left operand non-negative, since C# % of a negative number is
		// negative: with 3 pages at index 0, (0 + 3 - 1) % 3 = 2, the last page.
		int nextIndex = (m_panel_index + pageCount - 1) % pageCount;
		FadePanel outgoingPanel = m_fade_panels[m_panel_index];
		FadePanel incomingPanel = m_fade_panels[nextIndex];
		outgoingPanel.SetLocalPosition(m_right_position);
		incomingPanel.SetLocalPosition(m_center_position);
		m_panel_index = nextIndex;
		TweenPosition outgoingSlide = outgoingPanel.slide_tween;
		TweenPosition incomingSlide = incomingPanel.slide_tween;
		TweenAlpha outgoingAlpha = outgoingPanel.alpha_tween;
		TweenAlpha incomingAlpha = incomingPanel.alpha_tween;
		// Going left, the current page slides from center to the right while the new page comes in
		// from the left to center.
		outgoingSlide.from = m_center_position;
		outgoingSlide.to = m_right_position;
		incomingSlide.from = m_left_position;
		incomingSlide.to = m_center_position;
		// Chained assignments: the outgoing page fades from 1 to 0 and the incoming page from 0 to
		// 1.
		incomingAlpha.from = (outgoingAlpha.to = 0f);
		outgoingAlpha.from = (incomingAlpha.to = 1f);
		// Both are active while they animate; the outgoing page's alpha callback hides it
		// afterwards.
		outgoingPanel.SetActive(active: true);
		incomingPanel.SetActive(active: true);
		outgoingSlide.Play(forward: true);
		incomingSlide.Play(forward: true);
		outgoingAlpha.Play(forward: true);
		incomingAlpha.Play(forward: true);
		outgoingSlide.Reset(forward: false);
		incomingSlide.Reset(forward: false);
		outgoingAlpha.Reset(forward: false);
		incomingAlpha.Reset(forward: false);
	}

	private void ClickRightButton()
	{
		int pageCount = m_fade_panels.Length;
		if (pageCount >= 2)
		{
			// Wraps forward: with 3 pages at index 2, (2 + 1) % 3 = 0.
			int nextIndex = (m_panel_index + 1) % pageCount;
			FadePanel outgoingPanel = m_fade_panels[m_panel_index];
			FadePanel incomingPanel = m_fade_panels[nextIndex];
			outgoingPanel.SetLocalPosition(m_left_position);
			incomingPanel.SetLocalPosition(m_center_position);
			m_panel_index = nextIndex;
			TweenPosition outgoingSlide = outgoingPanel.slide_tween;
			TweenPosition incomingSlide = incomingPanel.slide_tween;
			TweenAlpha outgoingAlpha = outgoingPanel.alpha_tween;
			TweenAlpha incomingAlpha = incomingPanel.alpha_tween;
			// Mirrors ClickLeftButton: outgoing slides center to left, incoming right to center,
			// with the same fade and play steps.
			outgoingSlide.from = m_center_position;
			outgoingSlide.to = m_left_position;
			incomingSlide.from = m_right_position;
			incomingSlide.to = m_center_position;
			incomingAlpha.from = (outgoingAlpha.to = 0f);
			outgoingAlpha.from = (incomingAlpha.to = 1f);
			outgoingPanel.SetActive(active: true);
			incomingPanel.SetActive(active: true);
			outgoingSlide.Play(forward: true);
			incomingSlide.Play(forward: true);
			outgoingAlpha.Play(forward: true);
			incomingAlpha.Play(forward: true);
			outgoingSlide.Reset(forward: false);
			incomingSlide.Reset(forward: false);
			outgoingAlpha.Reset(forward: false);
			incomingAlpha.Reset(forward: false);
		}
	}
}
