/*
 * Shows up to three lists of fixed chat phrases and two side buttons, filled from
 * GameSystem.inst.fixedChatListAcquisiton on Start, OpenStart and Open, with focus rebuilt after
 * each fill. Each frame it updates its FixedChatManager and tints every list white or gray by
 * remark_enabled. Clicking a bar sends that bar's text as a remark, or closes the panel when
 * remarks are disabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class FixedChatSelectUI : TweenStoragePanel
{
	[SerializeField]
	private CustomColorBarList[] m_fixed_chat_lists;

	[SerializeField]
	private TweenAlphaAllWidgets m_alpha_tween;

	[SerializeField]
	private GameObject m_left_button;

	[SerializeField]
	private GameObject m_right_button;

	private bool m_update_alpha_tween_widgets;

	private FixedChatManager m_fixed_chat_manager = new FixedChatManager();

	private Color m_enabled_color = Color.white;

	private Color m_disable_color = Color.gray;

	protected override void Awake()
	{
		base.Awake();
		int listIndex = m_fixed_chat_lists.Length - 1;
		while (listIndex >= 0)
		{
			m_fixed_chat_lists[listIndex].SetBarClickAction(ClickFixedChatBar);
			listIndex--;
		}
	}

	public void UpdateFixedChatText()
	{
		FixedChatListAcquisiton fixedChatListAcquisiton = GameSystem.inst.fixedChatListAcquisiton;
		int listCount = m_fixed_chat_lists.Length;
		// Only the first three lists are filled; any further list keeps its data.
		if(listCount >= 1)
			m_fixed_chat_lists[0].meta_datas = fixedChatListAcquisiton.meta_datas1;
		if(listCount >= 2)
			m_fixed_chat_lists[1].meta_datas = fixedChatListAcquisiton.meta_datas2;
		if(listCount >= 3)
			m_fixed_chat_lists[2].meta_datas = fixedChatListAcquisiton.meta_datas3;
	}

	private void Start()
	{
		UpdateFixedChatText();
		SetFocus();
		UIFocusManager.Add(focus);
		// The alpha tween's widget refresh is deferred to the first Update, after the lists are
		// filled.
		m_update_alpha_tween_widgets = true;
	}

	private void Update()
	{
		if (m_update_alpha_tween_widgets)
		{
			m_alpha_tween.UpdateWidgets();
			m_update_alpha_tween_widgets = false;
		}
		m_fixed_chat_manager.Update();
		// Reapplied every frame, so the tint follows remark_enabled as soon as it changes.
		Color color = ((!m_fixed_chat_manager.remark_enabled) ? m_disable_color : m_enabled_color);
        int listIndex = m_fixed_chat_lists.Length - 1;
		while (listIndex >= 0)
		{
			m_fixed_chat_lists[listIndex].SetColor(color);
			listIndex--;
		}
	}

	private void ClickFixedChatBar(BarBase bar)
	{
		if (m_fixed_chat_manager.remark_enabled)
		{
			// Bars must carry FixedChatBar2.BarMetaData; other metadata throws on this cast.
			FixedChatBar2.BarMetaData barMetaData = (FixedChatBar2.BarMetaData)bar.MetaData;
			m_fixed_chat_manager.Remark(barMetaData.text);
		}
		else
		{
			CloseStart();
		}
	}

	public override bool OpenStart()
	{
		bool result = base.OpenStart();
		if (result)
		{
			UpdateFixedChatText();
			SetFocus();
		}
		return result;
	}

	public override void Open()
	{
		// A panel already opening is not refilled.
		if (!base.is_opening)
		{
			UpdateFixedChatText();
			SetFocus();
		}
		base.Open();
	}

	private void SetFocus()
	{
		// 17 is only the starting capacity. Focus order is the list items, then the left and right
		// buttons.
		List<GameObject> focusObjects = new List<GameObject>(17);
		int listCount = m_fixed_chat_lists.Length;
		if(listCount >= 1)
			focusObjects.AddRange(m_fixed_chat_lists[0].GetFocusObjects());
		if(listCount >= 2)
			focusObjects.AddRange(m_fixed_chat_lists[1].GetFocusObjects());
		if(listCount >= 3)
			focusObjects.AddRange(m_fixed_chat_lists[2].GetFocusObjects());
		focusObjects.Add(m_left_button);
		focusObjects.Add(m_right_button);
		focus.SetParts(focusObjects, true);
	}
}
