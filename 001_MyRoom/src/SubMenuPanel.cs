using UnityEngine;
using Elements;

public class SubMenuPanel : TweenStoragePanel
{
	private BelneVan.Presenters.MenuButton[] m_menu_buttons = new BelneVan.Presenters.MenuButton[0];

	protected override void Awake()
	{
		base.Awake();

		m_menu_buttons = GetComponentsInChildren<BelneVan.Presenters.MenuButton>();
	}

	public override void Open()
	{
		// Button enabled states are refreshed before the base open runs, so the panel never shows
		// stale states.
		for( int i = m_menu_buttons.Length - 1; i >= 0; i-- )
		{
			m_menu_buttons[ i ].UpdateEnabled();
		}
		base.Open();
	}

	/// <summary>
	/// Same refresh as Open for the other opening path.
	/// </summary>
	public override bool OpenStart()
	{
		for ( int i = m_menu_buttons.Length - 1; i >= 0; i-- )
		{
			m_menu_buttons[i].UpdateEnabled();
		}
		return base.OpenStart();
	}
}
