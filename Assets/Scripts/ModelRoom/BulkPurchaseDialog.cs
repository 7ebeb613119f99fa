/*
 * Shows the model room bulk-purchase dialog, which BulkPurchaseDialogDirector assembles by driving
 * a builder through a fixed order of steps. The purchase button hides the dialog behind a web item
 * buy window; it shows the dialog again on cancel, or on success shows a message that then closes
 * it. The go-to-my-room button starts entering the room and deletes the dialog. The help button
 * opens help content when an element was found. Back key and close button both run the close
 * command the builder supplied.
 */
namespace ModelRoom
{
	using MyRoomEnter;
	using System;
	using UnityEngine;

	public class BulkPurchaseDialogDirector
	{
		/// <summary>
		/// With BulkPurchaseDialogBuilder, CreateWindow must run first, because every later step
		/// writes into the window it creates.
		/// </summary>
		public BulkPurchaseDialog Create(IBulkPurchaseDialogBuilder builder)
		{
			builder.CreateWindow();
			builder.SetRoomEnterManager();
			builder.SetProductID();
			builder.SetCloseButtonCommand();
			builder.SetHelpBookElement();
			return builder.GetWindow();
		}
	}

	public class BulkPurchaseDialog : UiPanelControl
	{
		[SerializeField]
		private UILabel m_message_label;
		[SerializeField]
		private UITextButton m_bulk_purchase_button;
		[SerializeField]
		private UITextButton m_go_my_room_button;
		[SerializeField]
		private UITextButton m_close_button;

		[SerializeField]
		private GameObject m_helpBookButton;

		private UIFocusableComponent m_focus;

		private IRoomEnterManager m_room_enter_manager;

		private int m_product_id;

		private HelpBookElement m_helpBookElement;

		public static BulkPurchaseDialog Create()
		{
			return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "BulkPurchaseDialog", false).GetComponent<BulkPurchaseDialog>();
		}

		protected override void Awake()
		{
			base.Awake();
			this.m_bulk_purchase_button.gameObject.AddComponent<ActionCommandComponent>().action = new Action(this.ClickBulkPurchaseButton);
			this.m_go_my_room_button.gameObject.AddComponent<ActionCommandComponent>().action = new Action(this.ClickGoMyRoomButton);
			// The close button gets no action here; SetCloseButtonCommand fills it in later.
			this.m_close_button.gameObject.AddComponent<ActionCommandComponent>();

			this.m_helpBookButton.AddComponent<ActionCommandComponent>().action = new Action(this.ClickHelpBookButton);

			this.m_message_label.text = StringTable.GetStringTable(StringTable.TableData.FIELD00_5326);
			this.m_bulk_purchase_button.label_text = StringTable.GetStringTable(StringTable.TableData.FIELD00_5327);
			this.m_go_my_room_button.label_text = StringTable.GetStringTable(StringTable.TableData.FIELD00_5329);
			this.m_close_button.label_text = StringTable.GetStringTable(StringTable.TableData.ID1_52);
		}

		public void SetRoomEnterManager(IRoomEnterManager room_enter_manager)
		{
			this.m_room_enter_manager = room_enter_manager;
		}

		public void SetProductID(int product_id)
		{
			this.m_product_id = product_id;
		}

		public void SetCloseButtonCommand(Action command)
		{
			// Depends on Awake having already added the ActionCommandComponent to the close
			// button.
			this.m_close_button.GetComponent<ActionCommandComponent>().action = command;
		}

		public void SetHelpBookElement()
		{

			var contentInviteElement = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.ModelRoom);

			// With no invite entry, the help button is hidden only if no element was found on an
			// earlier call. When a disabled entry is found, the button is hidden. When an enabled
			// entry is found, the element is looked up by help_book_id and the button is left as
			// it is.
			if(contentInviteElement.HasValue == false)
			{
				if (this.m_helpBookElement == null)
				{
					this.m_helpBookButton.SetActive(false);
				}
				return;
			}

			var helpBook = contentInviteElement.Value;

			if (contentInviteElement.Value.isEnable == false)
			{
				this.m_helpBookButton.SetActive(false);
				return;
			}
			

			this.m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(helpBook.help_book_id);

		}


		private void Start()
		{
			this.UpdateFocus();
		}

		private void UpdateFocus()
		{
			if (this.m_focus != null)
			{
				// The previous focus object is destroyed first, so a repeated call leaves only one
				// focus controller.
				UnityEngine.Object.Destroy(this.m_focus.gameObject);
			}
			this.m_focus = UIFocusableComponent.CreateAndSetFocus(this.GetFocusObjects(), UIFocusableComponent.OperationMode.SELECT_ONLY, base.gameObject);
		}

		protected virtual GameObject[] GetFocusObjects()
		{
			// Only these three buttons take focus; the help button is left out.
			return new GameObject[]
			{
				this.m_bulk_purchase_button.gameObject,
				this.m_go_my_room_button.gameObject,
				this.m_close_button.gameObject
			};
		}

		public override void OnChildClick(GameObject component)
		{
			ButtonCommandComponent component2 = component.GetComponent<ButtonCommandComponent>();
			Collider component3 = component.GetComponent<Collider>();
			// A command runs only when the object has both a command component and an enabled
			// collider, so a disabled collider blocks the button.
			if (component2 != null && component3 != null && component3.enabled)
			{
				component2.Execute();
			}
		}

		public override void OnBackKey()
		{
			// Back key takes the same path as a click on close, including the collider check.
			this.OnChildClick(this.m_close_button.gameObject);
		}

		public void Delete()
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}

		private void ClickBulkPurchaseButton()
		{
			// Captured so the callback can test whether the dialog was destroyed while the buy
			// window was open.
			GameObject game_object = base.gameObject;
			IndividualWebItemBuyWindow window = IndividualWebItemBuyWindow.Create();
			window.Init(delegate (GameConstants.WindowResult result)
			{
				// Confirming the success message closes this dialog through the close button's
				// command.
				if (result == GameConstants.WindowResult.OK)
				{
					OKWindowWithMultiMessage.Create(delegate
					{
						this.OnChildClick(this.m_close_button.gameObject);
					}, string.Empty, string.Format(StringTable.GetStringTable(StringTable.TableData.FIELD00_5328), window.product_name));
				}
				else if (game_object)
				{
					game_object.SetActive(true);
				}
			}, this.m_product_id, IndividualWebItemBuyDialog.ProductSituationCodeType.model_room);
			// Hidden rather than destroyed, so a cancelled purchase can show it again.
			base.gameObject.SetActive(false);
		}

		private void ClickGoMyRoomButton()
		{
			// The enter result is ignored, and the dialog is deleted at once instead of waiting
			// for the callback.
			this.m_room_enter_manager.EnterRoom(delegate (ServerApiResult result)
			{
			});
			this.Delete();
		}

		private void ClickHelpBookButton()
        {
			if(this.m_helpBookElement == null)
            {
				return;
            }

			// Hidden while the help content is open; the callback shows it again whatever the
			// result.
			this.gameObject.SetActive(false);

			var exec = HelpContentExec.Create((bool res) =>
			{
				gameObject.SetActive(true);
			}, this.m_helpBookElement);
		}
	}
}
