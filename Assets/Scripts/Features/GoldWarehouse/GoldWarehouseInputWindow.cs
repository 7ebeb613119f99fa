/*
 * Create builds this window from its GoldWarehouse path under the UI root, and Start sets up
 * cursor focus over focusObjects. Each edit and each submit of the one input field raises OnInput
 * with the field and its current text. The OK button raises OnEnterButtonClick only while the
 * enter button is enabled, and the close button or back key raise OnCancelButtonClick.
 */
using System;
using UnityEngine;

namespace GoldWarehouse.UI
{
	/// <summary>
	/// Amount input of the gold warehouse: the controller sets every label, checks each input and
	/// enables the enter button itself.
	/// </summary>
	public class GoldWarehouseInputWindow : UiPanelControl
	{
		[SerializeField] private UILabel m_titleLabel;
		[SerializeField] private UILabel m_titleInputMoneyLabel;
		[SerializeField] private UILabel m_titleDepositLabel;
		[SerializeField] private UILabel m_depositLabel;
		[SerializeField] private UILabel m_titleHaveMoneyLabel;
		[SerializeField] private UILabel m_haveMoneyLabel;
		[SerializeField] private UILabel m_messageLabel;
		[SerializeField] private UILabel m_enterButtonLabel;
		[SerializeField] private UILabel m_cancelButtonLabel;
		[SerializeField] private UIInput m_input;
		[SerializeField] private UIButton m_enterButton;
		[SerializeField] private GameObject[] focusObjects;

		private UIFocusableComponent focusComponent;

		/// <summary>
		/// Each event starts with an empty handler, so it can be raised with no subscriber
		/// attached.
		/// </summary>
		public event Action<UIInput, string> OnInput = (input, text) => { };
		public event Action OnEnterButtonClick = () => { };
		public event Action OnCancelButtonClick = () => { };

		public string TitleLabel { set { m_titleLabel.text = value; } }
		public string TitleInputMoneyLabel { set { m_titleInputMoneyLabel.text = value; } }
		/// <summary>
		/// Sets the placeholder text the UIInput shows while the field is empty, rather than a
		/// label.
		/// </summary>
		public string InputDefaultLabel { set { m_input.defaultText = value; } }
		public string TitleDepositLabel { set { m_titleDepositLabel.text = value; } }
		public string DepositLabel { set { m_depositLabel.text = value; } }
		public string TitleHaveMoney { set { m_titleHaveMoneyLabel.text = value; } }
		public string HaveMoneyLabel { set { m_haveMoneyLabel.text = value; } }
		public string MessageLabel { set { m_messageLabel.text = value; } }
		public string EnterButtonLabel { set { m_enterButtonLabel.text = value; } }
		public string CancelButtonLabel { set { m_cancelButtonLabel.text = value; } }
		/// <summary>
		/// The only place the enter button's state changes here; the click guard in OnChildClick
		/// reads it back.
		/// </summary>
		public bool EnterButtonEnabled { set { m_enterButton.isEnabled = value; } }

		public static GoldWarehouseInputWindow Create()
		{
			var container = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "GoldWarehouse/GoldWarehouseInputWindow", true);
			return container.GetComponent<GoldWarehouseInputWindow>();
		}

		private void Start()
		{
			focusComponent = UIFocusableComponent.CreateAndSetFocus(focusObjects, UIFocusableComponent.OperationMode.CURSOR_POSITION, gameObject);
		}

		/// <summary>
		/// Every change of the field goes to the controller, which may rewrite the text.
		/// </summary>
		public override void OnChildInput(GameObject component, string text)
		{
			// Input from any other child is ignored.
			if (component == m_input.gameObject)
			{
				// Passes m_input.text instead of the text argument, so the handler sees the
				// field's current value and can rewrite it through the UIInput it receives.
				OnInput(m_input, m_input.text);
			}
		}

		public override void OnChildSubmit(GameObject component)
		{
			if (component == m_input.gameObject)
			{
				// Submit raises the same OnInput as an edit, so a controller cannot tell typing
				// from pressing enter.
				OnInput(m_input, m_input.text);
			}
		}

		public override void OnChildClick(GameObject component)
		{
			var buttonName = component.name;
			if (buttonName == GameConstants.WAREHOUSE_OKBUTTON_NAME)
			{
				// A disabled button still receives the click message, so the state is checked here.
				if (m_enterButton.isEnabled)
				{
					OnEnterButtonClick();
				}
			}
			else if (buttonName == GameConstants.WAREHOUSE_CLOSEBUTTON_NAME)
			{
				OnCancelButtonClick();
			}
		}

		public override void OnBackKey()
		{
			// The back key counts as cancel, not as enter.
			OnCancelButtonClick();
		}
	}
}
