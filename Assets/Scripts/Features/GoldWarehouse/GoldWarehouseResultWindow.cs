/*
 * Create builds this window from its GoldWarehouse path under the UI root and returns the
 * component, and Start sets up cursor focus over focusObjects. The window has one answer: clicking
 * the OK-named button or pressing back both raise OnOkButtonClick, and closing is left to the
 * subscriber. Every label is a write-only setter filled by the caller.
 */
using System;
using UnityEngine;

namespace GoldWarehouse.UI
{
	/// <summary>
	/// Shows the balances after a deposit or withdrawal; its OK button ends the flow.
	/// </summary>
	public class GoldWarehouseResultWindow : UiPanelControl
	{
		[SerializeField] private UILabel m_titleLabel;
		[SerializeField] private UILabel m_titleDepositLabel;
		[SerializeField] private UILabel m_depositLabel;
		[SerializeField] private UILabel m_titleHaveMoneyLabel;
		[SerializeField] private UILabel m_haveMoneyLabel;
		[SerializeField] private UILabel m_messageLabel;
		[SerializeField] private UILabel m_okButtonLabel;
		[SerializeField] private GameObject[] focusObjects;

		private UIFocusableComponent focusComponent;

		/// <summary>
		/// An empty default handler lets the event be raised with no subscriber.
		/// </summary>
		public event Action OnOkButtonClick = () => { };

		public string TitleLabel { set { m_titleLabel.text = value; } }
		public string TitleDepositLabel { set { m_titleDepositLabel.text = value; } }
		public string DepositLabel { set { m_depositLabel.text = value; } }
		public string TitleHaveMoney { set { m_titleHaveMoneyLabel.text = value; } }
		public string HaveMoneyLabel { set { m_haveMoneyLabel.text = value; } }
		public string MessageLabel { set { m_messageLabel.text = value; } }
		public string OkButtonLabel { set { m_okButtonLabel.text = value; } }

		public static GoldWarehouseResultWindow Create()
		{
			var container = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "GoldWarehouse/GoldWarehouseResultWindow", true);
			return container.GetComponent<GoldWarehouseResultWindow>();
		}

		private void Start()
		{
			focusComponent = UIFocusableComponent.CreateAndSetFocus(focusObjects, UIFocusableComponent.OperationMode.CURSOR_POSITION, gameObject);
		}

		public override void OnChildClick(GameObject component)
		{
			// Only the OK button name is checked; clicks on any other child do nothing.
			if (component.name == GameConstants.WAREHOUSE_OKBUTTON_NAME)
			{
				OnOkButtonClick();
			}
		}

		public override void OnBackKey()
		{
			// Back behaves exactly like OK, so the window cannot be left without raising the
			// event.
			OnOkButtonClick();
		}
	}
}
