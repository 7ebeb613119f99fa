/*
 * Refreshes the enabled state of each child MenuButton, found once in Awake, before the base
 * panel's Open or OpenStart runs; before Awake the empty array makes both loops skip.
 */
using UnityEngine;

public class SubMenuPanel : TweenStoragePanel
{
	private MenuButton[] m_menu_buttons = new MenuButton[0];

	protected override void Awake()
	{
		base.Awake();

		m_menu_buttons = GetComponentsInChildren<MenuButton>();
	}

	public override void Open()
	{
		for( int i = m_menu_buttons.Length - 1; i >= 0; i-- )
		{
			m_menu_buttons[ i ].UpdateEnabled();
		}
		base.Open();
	}

	public override bool OpenStart()
	{
		for ( int i = m_menu_buttons.Length - 1; i >= 0; i-- )
		{
			m_menu_buttons[i].UpdateEnabled();
		}
		return base.OpenStart();
	}
}
