/*
 * Create builds this window from its GoldWarehouse path under the UI root and returns the
 * component, and Start then sets up cursor focus over focusObjects. Clicks are routed by button
 * name: the OK button raises OnYesOrNoButtonClick with true, and the close button or the back key
 * raise it with false. Every label is a write-only setter, so the caller supplies all the text.
 */
using System;
using UnityEngine;

namespace GoldWarehouse.UI
{
	/// <summary>
	/// Yes/No confirmation of a gold warehouse amount; the answer goes to OnYesOrNoButtonClick.
	/// </summary>
	public class GoldWarehouseConfirmWindow : UiPanelControl
	{
		[SerializeField] private UILabel m_titleLabel;
		[SerializeField] private UILabel m_titleMoneyNotationLabel;
		[SerializeField] private UILabel m_moneyNotationLabel;
		[SerializeField] private UILabel m_messageLabel;
		[SerializeField] private UILabel m_yesButtonLabel;
		[SerializeField] private UILabel m_noButtonLabel;
		[SerializeField] private GameObject[] focusObjects;

		private UIFocusableComponent focusComponent;

		/// <summary>
		/// Starts with an empty handler, so raising the event with no subscriber does not throw;
		/// the window never closes itself, so a subscriber must.
		/// </summary>
		public event Action<bool> OnYesOrNoButtonClick = (result) => { };

		public string TitleLabel { set { m_titleLabel.text = value; } }
		public string TitleMoneyNotationLabel { set { m_titleMoneyNotationLabel.text = value; } }
		public string MoneyNotationLabel { set { m_moneyNotationLabel.text = value; } }
		public string MessageLabel { set { m_messageLabel.text = value; } }
		public string YesButtonLabel { set { m_yesButtonLabel.text = value; } }
		public string NoButtonLabel { set { m_noButtonLabel.text = value; } }

		public static GoldWarehouseConfirmWindow Create()
		{
			var container = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "GoldWarehouse/GoldWarehouseConfirmWindow", true);
			return container.GetComponent<GoldWarehouseConfirmWindow>();
		}

		private void Start()
		{
			focusComponent = UIFocusableComponent.CreateAndSetFocus(focusObjects, UIFocusableComponent.OperationMode.CURSOR_POSITION, gameObject);
		}

		public override void OnChildClick(GameObject component)
		{
			var buttonName = component.name;
			// Buttons are matched by GameObject name, so a child click with any other name is
			// ignored.
			if (buttonName == GameConstants.WAREHOUSE_OKBUTTON_NAME)
			{
				OnYesOrNoButtonClick(true);
			}
			else if (buttonName == GameConstants.WAREHOUSE_CLOSEBUTTON_NAME)
			{
				OnYesOrNoButtonClick(false);
			}
		}

		/// <summary>
		/// The back key answers No.
		/// </summary>
		public override void OnBackKey()
		{
			OnYesOrNoButtonClick(false);
		}
	}
}
