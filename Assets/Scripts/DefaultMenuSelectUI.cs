/*
 * Drives a main menu bar of four tab buttons: three open and close their own sub-menu panels, and
 * the fourth swaps this bar for a chat menu panel. Awake wires each button to a click handler.
 * Through clicks, ClickTabButton keeps one sub-menu open, closes the others and syncs an exclusion
 * group so only that sub-menu's tab stays on. Guide markers are encoded as an int whose tens digit
 * picks the menu as a 1-based flag position and whose units digit picks a button inside it.
 * Markers placed while the bar is closed sit on the chat menu's default button, and Update or a
 * tab click re-aims them later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Avabel.AutoGuide;
using UnityEngine;

public class DefaultMenuSelectUI : TweenStoragePanel, IAutoGuideFocusable
{
	/// <summary>
	/// Flag values let one mask select several menus. All sets every bit, so the bits that match no
	/// entry in menuTypeList are simply ignored.
	/// </summary>
	[Flags]
	public enum MenuType : byte
	{
		None = 0x0,
		Character = 0x1,
		Comunity = 0x2,
		Option = 0x4,
		ChangeToChat = 0x8,
		All = 0xff
	}

	/// <summary>
	/// Live instance, set in Awake and cleared in OnDestroy.
	/// </summary>
	public static DefaultMenuSelectUI inst;

	/// <summary>
	/// Fixed iteration order for GetCustomButtons and GetSubMenus. Position i holds flag 1 &lt;&lt;
	/// i, which SetSubMenuVisibleMask and the focus parameter decoding rely on.
	/// </summary>
	private readonly MenuType[] menuTypeList = new MenuType[4]
	{
		MenuType.Character,
		MenuType.Comunity,
		MenuType.Option,
		MenuType.ChangeToChat
	};

	[SerializeField]
	private CustomButton m_character_button;

	[SerializeField]
	private CustomButton m_community_button;

	[SerializeField]
	private CustomButton m_option_button;

	[SerializeField]
	private CustomButton m_chat_menu_button;

	[SerializeField]
	private TweenStoragePanel m_character_sub_menu;

	[SerializeField]
	private TweenStoragePanel m_community_sub_menu;

	[SerializeField]
	private TweenStoragePanel m_option_sub_menu;

	[SerializeField]
	private TweenStoragePanel m_chat_menu;

	/// <summary>
	/// Holds only the three sub-menu tabs, so switching one on switches the others off; the chat
	/// button is not in it.
	/// </summary>
	private ExclusionSelectGroup m_exclusion_select_group;

	/// <summary>
	/// Auto-guide marker waiting to be re-aimed, with the parameter needed to rebuild it; null when
	/// no re-aim is pending.
	/// </summary>
	private UIAutoGuideFocus savedFocusObject;

	private int savedFocusParameter;

	/// <summary>
	/// Persistent tutorial finger and its parameter, rebuilt whenever the menu state changes;
	/// tutorialMainMenuType records which tab's sub-menu it targets.
	/// </summary>
	private UIAutoGuideFocus tutorialFocus;

	private int tutorialFocusParameter;

	private MenuType? tutorialMainMenuType = null;

	/// <summary>
	/// True while this bar or any of the three sub-menus is tweening; the chat menu panel is not
	/// checked. Both click handlers return early while this holds.
	/// </summary>
	public bool isMenuTweening
	{
		get
		{
			if (isTweening)
			{
				return true;
			}
			IEnumerator<TweenStoragePanel> enumerator = GetSubMenus(MenuType.All & ~MenuType.ChangeToChat).GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					if (enumerator.Current.isTweening)
					{
						return true;
					}
				}
			}
			finally
			{
				if (enumerator != null)
				{
					enumerator.Dispose();
				}
			}
			return false;
		}
	}

	/// <summary>
	/// When a sub-menu finishes closing by any route, its tab's is_on is cleared, which keeps tab
	/// state in step with the panel.
	/// </summary>
	protected override void Awake()
	{
		inst = this;
		base.Awake();
		m_character_button.SetPanelControl(this);
		m_community_button.SetPanelControl(this);
		m_option_button.SetPanelControl(this);
		m_chat_menu_button.SetPanelControl(this);
		m_character_button.gameObject.AddComponent<ActionCommandComponent>().action = ClickCharacterButton;
		m_community_button.gameObject.AddComponent<ActionCommandComponent>().action = ClickCommunityButton;
		m_option_button.gameObject.AddComponent<ActionCommandComponent>().action = ClickOptionButton;
		m_chat_menu_button.gameObject.AddComponent<ActionCommandComponent>().action = ClickChatMenuButton;
		m_character_button.label_text = StringTable.GetStringTable((StringTable.TableData)40);
		m_community_button.label_text = StringTable.GetStringTable((StringTable.TableData)42);
		m_option_button.label_text = StringTable.GetStringTable((StringTable.TableData)44);
		m_chat_menu_button.label_text = StringTable.GetStringTable((StringTable.TableData)1369);
		m_character_sub_menu.OnFinishedClose += delegate
		{
			m_character_button.is_on = false;
		};
		m_community_sub_menu.OnFinishedClose += delegate
		{
			m_community_button.is_on = false;
		};
		m_option_sub_menu.OnFinishedClose += delegate
		{
			m_option_button.is_on = false;
		};
		m_exclusion_select_group = new ExclusionSelectGroup();
		m_exclusion_select_group.AddRange(new ISwitch[3] { m_character_button, m_community_button, m_option_button });
	}

	/// <summary>
	/// Sub-menus start closing before this bar does; Close follows the same order with the
	/// immediate variant.
	/// </summary>
	public override bool CloseStart()
	{
		CloseSubMenuStart();
		return base.CloseStart();
	}

	public override void Close()
	{
		CloseSubMenu();
		base.Close();
	}

	public CustomButton GetCustomButton(MenuType type)
	{
		switch (type)
		{
		case MenuType.Character:
			return m_character_button;
		case MenuType.Comunity:
			return m_community_button;
		case MenuType.Option:
			return m_option_button;
		case MenuType.ChangeToChat:
			return m_chat_menu_button;
		default:
			return null;
		}
	}

	/// <summary>
	/// Lazily yields the button for each flag set in type, in menuTypeList order. Unset or unknown
	/// bits yield nothing.
	/// </summary>
	private IEnumerable<CustomButton> GetCustomButtons(MenuType type)
	{
		MenuType[] menus = menuTypeList;
		foreach (MenuType target in menus)
		{
			if ((type & target) != 0)
			{
				CustomButton button = GetCustomButton(target);
				if (button != null)
				{
					yield return button;
				}
			}
		}
	}

	public TweenStoragePanel GetSubMenu(MenuType type)
	{
		switch (type)
		{
		case MenuType.Character:
			return m_character_sub_menu;
		case MenuType.Comunity:
			return m_community_sub_menu;
		case MenuType.Option:
			return m_option_sub_menu;
		case MenuType.ChangeToChat:
			return m_chat_menu;
		default:
			return null;
		}
	}

	private IEnumerable<TweenStoragePanel> GetSubMenus(MenuType type)
	{
		MenuType[] menus = menuTypeList;
		foreach (MenuType target in menus)
		{
			if ((type & target) != 0)
			{
				TweenStoragePanel subMenu = GetSubMenu(target);
				if (subMenu != null)
				{
					yield return subMenu;
				}
			}
		}
	}

	/// <summary>
	/// Hides every button, then re-activates those whose flag is in type. For example, Character |
	/// Option leaves the community and chat buttons hidden.
	/// </summary>
	public void SetVisibleMask(MenuType type)
	{
		List<CustomButton> visibleButtons = new List<CustomButton>(GetCustomButtons(type));
		foreach (CustomButton customButton in GetCustomButtons(MenuType.All))
		{
			customButton.gameObject.SetActive(value: false);
			if (visibleButtons.Contains(customButton))
			{
				customButton.gameObject.SetActive(value: true);
			}
		}
	}

	/// <summary>
	/// index is 0-based, so 0 is Character and 3 is ChangeToChat. The mask is read from its top bit
	/// down: bit 7 enables child button 0, bit 6 enables button 1, and so on for at most eight
	/// buttons, inactive ones included. For example, 0xA0 (1010 0000) enables buttons 0 and 2 and
	/// disables the rest.
	/// </summary>
	public void SetSubMenuVisibleMask(int index, byte mask)
	{
		TweenStoragePanel subMenu = GetSubMenu((MenuType)(1 << index));
		MenuButton[] menuButtons = subMenu.GetComponentsInChildren<MenuButton>(includeInactive: true);
		for (int i = 0; i < menuButtons.Length && i < 8; i++)
		{
			MenuButton menuButton = menuButtons[i];
			menuButton.enabled = (mask >> 7 - i) % 2 == 1;
			menuButton.UpdateEnabled();
		}
	}

	/// <summary>
	/// Places a short-lived tilted marker. Parameter 23 decodes to menu 2, which is flag 1 &lt;&lt;
	/// 1 (Comunity), and button 3.
	/// </summary>
	public void SetAutoGuideFocus(object parameter)
	{
		// Any earlier pending marker is destroyed first, so only one re-aim is tracked at a time.
		if (savedFocusObject != null)
		{
			UnityEngine.Object.DestroyImmediate(savedFocusObject.gameObject);
		}
		savedFocusObject = null;
		savedFocusParameter = 0;
		int focusParameter = (int)parameter;
		int menuIndex = focusParameter / 10;
		int buttonIndex = focusParameter % 10;
		if (menuIndex < 0)
		{
			return;
		}
		// With this bar open and still, the marker goes on the sub-menu button if that sub-menu is
		// open, and otherwise on its tab. A menu index of 5 gives flag 16, matches no sub-menu and
		// places nothing.
		if (is_opening && !isTweening)
		{
			MenuType menu = (MenuType)(1 << menuIndex - 1);
			TweenStoragePanel subMenu = GetSubMenu(menu);
			if (subMenu == null)
			{
				return;
			}
			if (subMenu.is_opening)
			{
				MenuButton[] menuButtons = subMenu.GetComponentsInChildren<MenuButton>();
				// Only active buttons are counted here, and buttonIndex is 1-based. A button index
				// of 0, or one beyond the count, places no marker.
				if (0 < buttonIndex && buttonIndex <= menuButtons.Length)
				{
					UIAutoGuideFocus buttonFocus = UIAutoGuideFocus.Create(menuButtons[buttonIndex - 1].transform);
					buttonFocus.transform.localRotation = Quaternion.Euler(0f, 0f, 120f);
					buttonFocus.transform.localScale = Vector3.one;
					buttonFocus.DestroyWhenHidden = true;
					buttonFocus.Duration = 3f;
				}
				return;
			}
			CustomButton customButton = GetCustomButton(menu);
			UIAutoGuideFocus tabFocus = UIAutoGuideFocus.Create(customButton.transform);
			tabFocus.transform.localRotation = Quaternion.Euler(0f, 0f, 120f);
			tabFocus.transform.localScale = Vector3.one;
			tabFocus.DestroyWhenHidden = true;
			tabFocus.Duration = 3f;
			// Saving the tab marker lets ClickTabButton call this again once the tab is clicked.
			// With button 0 the tab marker is the final target, so nothing is saved.
			if (buttonIndex > 0)
			{
				savedFocusObject = tabFocus;
				savedFocusParameter = focusParameter;
			}
			return;
		}
		// While this bar is closed or tweening, the marker points at the chat menu's default
		// button. It is saved so that Update re-runs this once the bar is open and still.
		UIAutoGuideFocus chatFocus = UIAutoGuideFocus.Create(ChatMenuSelectUI.inst.DefaultMenuButton.transform);
		chatFocus.transform.localRotation = Quaternion.Euler(0f, 0f, 120f);
		chatFocus.transform.localScale = Vector3.one;
		chatFocus.DestroyWhenHidden = true;
		chatFocus.Duration = 3f;
		savedFocusObject = chatFocus;
		savedFocusParameter = focusParameter;
	}

	/// <summary>
	/// Places the persistent tutorial finger. When isMainMenu is null the target is derived from
	/// the sub-menu: closed puts it on the tab, open puts it on the sub-menu button.
	/// </summary>
	public void SetTutorialGuideFocus(object parameter, bool? isMainMenu = null)
	{
		DestroyTutorialGuideFocus();
		int focusParameter = (int)parameter;
		int menuIndex = focusParameter / 10;
		if (menuIndex < 0)
		{
			return;
		}
		UIAutoGuideFocus focus = null;
		if (is_opening && !isTweening)
		{
			MenuType menu = (MenuType)(1 << menuIndex - 1);
			TweenStoragePanel subMenu = GetSubMenu(menu);
			if (subMenu != null)
			{
				bool isMain = isMainMenu.HasValue ? isMainMenu.Value : !subMenu.is_opening;
				focus = CreateFinger(focusParameter, isMain);
				// ClickTabButton reads this value to tell whether the tab it just opened belongs
				// to the tutorial's menu.
				tutorialMainMenuType = menu;
			}
		}
		else
		{
			// Passing null makes CreateFinger point at the chat menu's default button.
			focus = CreateFinger(focusParameter, null);
		}
		if (focus != null)
		{
			tutorialFocus = focus;
			tutorialFocusParameter = focusParameter;
		}
	}

	public void DestroyTutorialGuideFocus()
	{
		if (tutorialFocus != null)
		{
			UnityEngine.Object.DestroyImmediate(tutorialFocus.gameObject);
		}
		tutorialFocus = null;
		tutorialFocusParameter = 0;
		tutorialMainMenuType = null;
	}

	/// <summary>
	/// Builds an unrotated marker at 0.6 scale with Duration -1 that is not destroyed when hidden,
	/// so it stays until DestroyTutorialGuideFocus removes it.
	/// </summary>
	private UIAutoGuideFocus CreateFinger(int parameter, bool? isMain)
	{
		int menuIndex = parameter / 10;
		int buttonIndex = parameter % 10;
		// With isMain true the marker goes on the tab; with isMain false it goes on the sub-menu
		// button.
		if (isMain.HasValue)
		{
			MenuType menu = (MenuType)(1 << menuIndex - 1);
			TweenStoragePanel subMenu = GetSubMenu(menu);
			// A button index beyond the sub-menu's button count falls back to the tab marker.
			if (!isMain.Value && 0 < buttonIndex)
			{
				MenuButton[] menuButtons = subMenu.GetComponentsInChildren<MenuButton>();
				if (buttonIndex <= menuButtons.Length)
				{
					UIAutoGuideFocus buttonFocus = UIAutoGuideFocus.Create(menuButtons[buttonIndex - 1].transform);
					buttonFocus.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
					buttonFocus.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
					buttonFocus.DestroyWhenHidden = false;
					buttonFocus.Duration = -1f;
					return buttonFocus;
				}
			}
			CustomButton customButton = GetCustomButton(menu);
			UIAutoGuideFocus tabFocus = UIAutoGuideFocus.Create(customButton.transform);
			tabFocus.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
			tabFocus.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
			tabFocus.DestroyWhenHidden = false;
			tabFocus.Duration = -1f;
			return tabFocus;
		}
		UIAutoGuideFocus chatFocus = UIAutoGuideFocus.Create(ChatMenuSelectUI.inst.DefaultMenuButton.transform);
		chatFocus.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		chatFocus.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
		chatFocus.DestroyWhenHidden = false;
		chatFocus.Duration = -1f;
		return chatFocus;
	}

	/// <summary>
	/// Runs only while this bar is open and still. A marker still on the chat menu button was
	/// placed while the bar was closed, so it is rebuilt against the tab or sub-menu.
	/// </summary>
	private void Update()
	{
		if (!is_opening || isTweening)
		{
			return;
		}
		if (savedFocusObject != null && savedFocusObject.FocusTarget == ChatMenuSelectUI.inst.DefaultMenuButton.gameObject)
		{
			SetAutoGuideFocus(savedFocusParameter);
		}
		if (tutorialFocus != null && tutorialFocus.FocusTarget == ChatMenuSelectUI.inst.DefaultMenuButton.gameObject)
		{
			SetTutorialGuideFocus(tutorialFocusParameter);
		}
	}

	/// <summary>
	/// Closes the three sub-menus with Close rather than CloseStart and leaves the chat menu panel
	/// as it is.
	/// </summary>
	public void Hide()
	{
		gameObject.SetActive(value: false);
		IEnumerator<TweenStoragePanel> enumerator = GetSubMenus(MenuType.All & ~MenuType.ChangeToChat).GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				enumerator.Current.Close();
			}
		}
		finally
		{
			if (enumerator != null)
			{
				enumerator.Dispose();
			}
		}
	}

	public void Show()
	{
		gameObject.SetActive(value: true);
		// After reactivation, the bar's current opening state is reapplied through the base Open
		// or Close.
		if (is_opening)
		{
			base.Open();
		}
		else
		{
			base.Close();
		}
		if (tutorialFocus != null)
		{
			SetTutorialGuideFocus(tutorialFocusParameter);
		}
	}

	public override void OnChildClick(GameObject component)
	{
		ButtonCommandComponent command = component.GetComponent<ButtonCommandComponent>();
		Collider collider = component.GetComponent<Collider>();
		// A command runs only when the child has both a command component and an enabled collider.
		if (!(collider == null) && !(command == null) && collider.enabled)
		{
			command.Execute();
		}
	}

	public bool IsOpeningSubMenu()
	{
		IEnumerator<TweenStoragePanel> enumerator = GetSubMenus(MenuType.All & ~MenuType.ChangeToChat).GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				if (enumerator.Current.is_opening)
				{
					return true;
				}
			}
		}
		finally
		{
			if (enumerator != null)
			{
				enumerator.Dispose();
			}
		}
		return false;
	}

	private void ClickTabButton(MenuType menu)
	{
		// The click is ignored while anything tweens, when there is no player, or while the player
		// is dead.
		if (isMenuTweening || PlayerController.inst == null || PlayerController.inst.isDead)
		{
			return;
		}
		TweenStoragePanel subMenu = GetSubMenu(menu);
		CustomButton customButton = GetCustomButton(menu);
		// The XOR drops the clicked flag. For Comunity, 0xF7 ^ 0x02 = 0xF5 still matches Character
		// and Option, so only the other two sub-menus start closing.
		IEnumerator<TweenStoragePanel> enumerator = GetSubMenus((MenuType.All & ~MenuType.ChangeToChat) ^ menu).GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				enumerator.Current.CloseStart();
			}
		}
		finally
		{
			if (enumerator != null)
			{
				enumerator.Dispose();
			}
		}
		// A true result from CloseStart is treated as the clicked sub-menu having been open, so
		// the click toggles it shut, clears the tab group and returns focus to the top UI.
		// Otherwise the sub-menu opens and its tab becomes the group's only active switch.
		if (subMenu.CloseStart())
		{
			m_exclusion_select_group.ChangeOFF();
			UIFocusManager.RequestFocus(UIManager.inst.top_ui_focus);
			if (tutorialFocus != null)
			{
				SetTutorialGuideFocus(tutorialFocusParameter, true);
			}
		}
		else
		{
			subMenu.OpenStart();
			m_exclusion_select_group.ChangeON(customButton);
			if (tutorialFocus != null)
			{
				// The finger moves onto the sub-menu button only when this tab is the tutorial's
				// menu. Opening any other tab sends it back to the tutorial's tab.
				if (tutorialMainMenuType == menu)
				{
					SetTutorialGuideFocus(tutorialFocusParameter, false);
				}
				else
				{
					SetTutorialGuideFocus(tutorialFocusParameter, true);
				}
			}
		}
		// If a saved auto-guide marker sits on the clicked tab, it is rebuilt against the new
		// sub-menu state.
		if (savedFocusObject != null && savedFocusObject.FocusTarget == customButton.gameObject)
		{
			SetAutoGuideFocus(savedFocusParameter);
		}
	}

	private void ClickCharacterButton()
	{
		ClickTabButton(MenuType.Character);
	}

	private void ClickCommunityButton()
	{
		ClickTabButton(MenuType.Comunity);
	}

	private void ClickOptionButton()
	{
		ClickTabButton(MenuType.Option);
	}

	/// <summary>
	/// Unlike tab clicks, this skips the player check. It closes the sub-menus, opens the chat
	/// menu, closes this bar and resets the top UI selection.
	/// </summary>
	private void ClickChatMenuButton()
	{
		if (isMenuTweening)
		{
			return;
		}
		IEnumerator<TweenStoragePanel> enumerator = GetSubMenus(MenuType.All & ~MenuType.ChangeToChat).GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				enumerator.Current.CloseStart();
			}
		}
		finally
		{
			if (enumerator != null)
			{
				enumerator.Dispose();
			}
		}
		m_chat_menu.OpenStart();
		CloseStart();
		m_exclusion_select_group.ChangeOFF();
		UIManager.inst.top_ui_focus.SelectReset();
	}

	/// <summary>
	/// Clears the tabs' on-state whenever the bar is disabled, including through Hide.
	/// </summary>
	private void OnDisable()
	{
		m_exclusion_select_group.ChangeOFF();
	}

	/// <summary>
	/// Starts closing the three sub-menus through CloseStart and clears the tab group. CloseSubMenu
	/// does the same with Close.
	/// </summary>
	public void CloseSubMenuStart()
	{
		IEnumerator<TweenStoragePanel> enumerator = GetSubMenus(MenuType.All & ~MenuType.ChangeToChat).GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				enumerator.Current.CloseStart();
			}
		}
		finally
		{
			if (enumerator != null)
			{
				enumerator.Dispose();
			}
		}
		m_exclusion_select_group.ChangeOFF();
	}

	public void CloseSubMenu()
	{
		IEnumerator<TweenStoragePanel> enumerator = GetSubMenus(MenuType.All & ~MenuType.ChangeToChat).GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				enumerator.Current.Close();
			}
		}
		finally
		{
			if (enumerator != null)
			{
				enumerator.Dispose();
			}
		}
		m_exclusion_select_group.ChangeOFF();
	}

	/// <summary>
	/// Clears the static reference so inst does not keep pointing at this destroyed bar.
	/// </summary>
	private void OnDestroy()
	{
		inst = null;
	}
}
