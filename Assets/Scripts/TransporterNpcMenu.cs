/*
 * Drives the transporter NPC menu, which offers transport, base save or close, and reports one
 * bool result through the callback given to Create. Create instantiates the window prefab and
 * calls Init. A nonzero shop number hides the menu at once and opens the level window directly.
 * Each sub-window hides this menu and, on cancel, shows it again. Every path that destroys the
 * menu invokes the callback first, and it passes true only when transport completes.
 */
using System;
using System.Collections.Generic;
using Avabel.AutoGuide;
using UnityEngine;
using TableData = StringTable.TableData;

public class TransporterNpcMenu : UiPanelControl, IAutoGuideFocusable
{
	[SerializeField]
	private UILabel m_TitleLabel;

	[SerializeField]
	private UILabel m_TransportButtonLabel;

	[SerializeField]
	private UILabel m_BaseButtonLabel;

	[SerializeField]
	private UILabel m_CloseButtonLabel;

	[SerializeField]
	private GameObject m_BaseButtonObj;

	[SerializeField]
	private UISlicedSprite m_BaseButtonBack;

	[SerializeField]
	private GameObject m_helpBookButton;

	private UIFocusableComponent m_FocusCom;

	private Action<bool> action;

	private int npcFieldNo;

	private int shop_no;

	private HelpBookElement m_helpBookElement;

	public static TransporterNpcMenu Create(Action<bool> result, int field_no, int in_shop_no)
	{
		TransporterNpcMenu menu = CommonApiBase.CreateUi("UI/Window/TransporterNpcMenu", "TransporterNpcMenu").GetComponent<TransporterNpcMenu>();
		menu.Init(result, field_no, in_shop_no);
		return menu;
	}

	private void Init(Action<bool> result, int field_no, int in_shop_no)
	{
		npcFieldNo = field_no;
		shop_no = in_shop_no;
		action = result;
		// With a shop number set, the menu itself is never shown, and the level window's result is
		// passed straight to the caller.
		if (shop_no != 0)
		{
			CommonUtilBase.SetActiveRecursively(base.gameObject, false);
			MainTowerTransporterLevelWindow.Create(delegate(bool res)
			{
				action(res);
				UnityEngine.Object.Destroy(base.gameObject);
			}, npcFieldNo, shop_no);
		}
	}

	protected override void Awake()
	{
		base.Awake();
		m_TitleLabel.text = StringTable.GetStringTable(TableData.TRANSPORTER_NPC_TITLE);
		m_TransportButtonLabel.text = StringTable.GetStringTable(TableData.BUTTON_TRANSPORT);
		m_BaseButtonLabel.text = StringTable.GetStringTable(TableData.BASE_OPEN);
		m_CloseButtonLabel.text = StringTable.GetStringTable(TableData.BUTTON_CLOSE);
		SetHelpBookElement();
		SetFocus();
	}

	private void SetHelpBookElement()
	{
		// A help book is loaded only when an enabled content invite exists for this window.
		// Otherwise the reference stays null and the help button is hidden.
		Nullable<ContentInviteElement> invite = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.TransporterNpcMenu);
		if (invite.HasValue && invite.Value.isEnable)
		{
			m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(invite.Value.help_book_id);
		}
		if (m_helpBookElement == null)
		{
			m_helpBookButton.SetActive(false);
		}
	}

	public override void OnChildClick(GameObject component)
	{
		switch (component.name)
		{
		// A confirmed base save still reports false, because no transport happened.
		case "BaseButton":
			CommonUtilBase.SetActiveRecursively(base.gameObject, false);
			BaseSaveWindow.Create(delegate(bool res)
			{
				if (res)
				{
					action(false);
					UnityEngine.Object.Destroy(base.gameObject);
				}
				else
				{
					CommonUtilBase.SetActiveRecursively(base.gameObject, true);
					// Recursive reactivation also turns the help button back on, so it is hidden
					// again when no help book exists.
					if (m_helpBookElement == null)
					{
						m_helpBookButton.SetActive(false);
					}
				}
			}, npcFieldNo);
			break;
		case "CloseButton":
			action(false);
			UnityEngine.Object.Destroy(base.gameObject);
			break;
		case "TransportButton":
			CommonUtilBase.SetActiveRecursively(base.gameObject, false);
			MainTowerTransporterLevelWindow.Create(delegate(bool res)
			{
				if (res)
				{
					action(true);
					UnityEngine.Object.Destroy(base.gameObject);
				}
				else
				{
					CommonUtilBase.SetActiveRecursively(base.gameObject, true);
					if (m_helpBookElement == null)
					{
						m_helpBookButton.SetActive(false);
					}
				}
			}, npcFieldNo, shop_no);
			break;
		case "ButtonSupporter":
			OnClickHelpBook();
			break;
		}
	}

	public override void OnBackKey()
	{
		action(false);
		UnityEngine.Object.DestroyImmediate(base.gameObject);
	}

	private void OnClickHelpBook()
	{
		if (!(m_helpBookElement == null))
		{
			// Only this object is deactivated, not its children recursively, and the help
			// content's callback reactivates it.
			base.gameObject.SetActive(false);
			HelpContentExec.Create(delegate
			{
				base.gameObject.SetActive(true);
			}, m_helpBookElement);
		}
	}

	private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.EARN_FOCUS_COMPONENT, base.gameObject);
		// The cancel key moves focus to the close button instead of closing the menu, so closing
		// needs a second confirm.
		m_FocusCom.onCancelKeyAction = delegate
		{
			m_FocusCom.SelectObject(m_CloseButtonLabel.transform.parent.gameObject, false);
		};
	}

	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusObjs = new List<GameObject>();
		// The focus order is transport, base and then close. Each entry is the button object that
		// is the label's parent.
		focusObjs.Add(m_TransportButtonLabel.transform.parent.gameObject);
		focusObjs.Add(m_BaseButtonLabel.transform.parent.gameObject);
		focusObjs.Add(m_CloseButtonLabel.transform.parent.gameObject);
		return focusObjs;
	}

	public void SetAutoGuideFocus(object parameter)
	{
		// The parameter must be a string path to a child, or the cast throws. An unknown path does
		// nothing.
		Transform target = base.transform.Find((string)parameter);
		if (!(target == null))
		{
			UIAutoGuideFocus focus = UIAutoGuideFocus.Create(target);
			focus.DockPosition = UIAutoGuideFocus.DockType.Right;
		}
	}
}
