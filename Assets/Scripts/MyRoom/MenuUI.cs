/*
 * Sets up a my-room menu panel. On Awake it adds an ActionCommandComponent to each button, fills
 * only empty labels from the string table, gives every button the shared panel control, and wires
 * the shop and help-book buttons itself. Callers then bind the housing, permission, room change,
 * model room and close buttons through the Set...ButtonCommand methods. Each of those reads the
 * component added in Awake, so Awake must run first. The shop and help flows hide part of the UI
 * while their window is open and show it again from the completion callback.
 */
namespace MyRoom
{
	using System;
	using UnityEngine;

	public class MenuUI : MonoBehaviour
	{
		private void Awake()
		{
			// These components are added without an action; the Set...ButtonCommand methods fetch
			// them later with GetComponent. The shop button gets its component further down,
			// together with its action.
			this.m_housing_button.gameObject.AddComponent<ActionCommandComponent>();
			this.m_permission_button.gameObject.AddComponent<ActionCommandComponent>();
			this.m_room_change_button.gameObject.AddComponent<ActionCommandComponent>();
			this.m_model_room_button.gameObject.AddComponent<ActionCommandComponent>();
			this.m_close_button.gameObject.AddComponent<ActionCommandComponent>();
			// Labels already set on the prefab are kept; only empty ones get the default text from
			// the string table.
			if (string.IsNullOrEmpty(this.m_left_title_label.text))
			{
				this.m_left_title_label.text = StringTable.GetStringTable(StringTable.TableData.MYROOM_NAME);
			}
			if (string.IsNullOrEmpty(this.m_housing_button.label_text))
			{
				this.m_housing_button.label_text = StringTable.GetStringTable(StringTable.TableData.MYROOM_MENU_HOUSING);
			}
			if (string.IsNullOrEmpty(this.m_permission_button.label_text))
			{
				this.m_permission_button.label_text = StringTable.GetStringTable(StringTable.TableData.MYROOM_MENU_MEMBERSHIP);
			}
			if (string.IsNullOrEmpty(this.m_room_change_button.label_text))
			{
				this.m_room_change_button.label_text = StringTable.GetStringTable(StringTable.TableData.MYROOM_MODEL_CHANGE);
			}
			if (string.IsNullOrEmpty(this.m_close_button.label_text))
			{
				this.m_close_button.label_text = StringTable.GetStringTable(StringTable.TableData.COMMON_WORD_0001);
			}
			if (string.IsNullOrEmpty(this.m_model_room_button.label_text))
			{
				this.m_model_room_button.label_text = StringTable.GetStringTable(StringTable.TableData.MYROOM_MENU_MODELVIEW);
			}
			if (string.IsNullOrEmpty(this.m_shop_button.label_text))
			{
				this.m_shop_button.label_text = StringTable.GetStringTable(StringTable.TableData.SHOP_GETITEM);
			}
			// Every button, including the help-book one, is handed the same panel control.
			this.m_housing_button.SetPanelControl(this.m_panel_control);
			this.m_permission_button.SetPanelControl(this.m_panel_control);
			this.m_room_change_button.SetPanelControl(this.m_panel_control);
			this.m_model_room_button.SetPanelControl(this.m_panel_control);
			this.m_shop_button.SetPanelControl(this.m_panel_control);
			this.m_close_button.SetPanelControl(this.m_panel_control);
			this.m_helpBookButton.GetComponent<UITextButton>().SetPanelControl(this.m_panel_control);
			// The panel control is hidden while the shop window is open. The callback ignores its
			// result: it always turns the main UI off, sets invalidGamePlay and shows the panel
			// control again.
			this.m_shop_button.gameObject.AddComponent<ActionCommandComponent>().action = delegate()
			{
				this.m_panel_control.gameObject.SetActive(false);
				AcShopManager.Create(delegate(GameConstants.WindowResult result)
				{
					UIManager.MainUIVisible = false;
					SceneManager.invalidGamePlay = true;
					this.m_panel_control.gameObject.SetActive(true);
				}, AcShopTopWindow.AcShopCategory.SALE_ID, null);
			};
			// The help-book button is held as a plain GameObject, so its component is added
			// directly rather than through a UITextButton.
			this.m_helpBookButton.AddComponent<ActionCommandComponent>().action = new Action(this.OnClickHelpBook);
			// Runs last, so the help-book button already has its component and panel control when
			// it may be deactivated.
			this.SetHelpBookElement();
		}

		public UITextButton housing_button
		{
			get
			{
				return this.m_housing_button;
			}
		}

		public UITextButton permission_button
		{
			get
			{
				return this.m_permission_button;
			}
		}

		public UITextButton room_change_button
		{
			get
			{
				return this.m_room_change_button;
			}
		}

		public UITextButton model_room_button
		{
			get
			{
				return this.m_model_room_button;
			}
		}

		public UITextButton shop_button
		{
			get
			{
				return this.m_shop_button;
			}
		}

		public UITextButton close_button
		{
			get
			{
				return this.m_close_button;
			}
		}

		/// <summary>
		/// Replaces the button's action with one that runs dst and then destroys the whole menu
		/// GameObject. Pressing any of these five bound buttons therefore ends this menu. This
		/// needs the component added in Awake, or GetComponent finds none.
		/// </summary>
		public void SetHousingButtonCommand(Action dst)
		{
			this.m_housing_button.GetComponent<ActionCommandComponent>().action = delegate()
			{
				dst();
				UnityEngine.Object.Destroy(this.gameObject);
			};
		}

		public void SetPermissionButtonCommand(Action dst)
		{
			this.m_permission_button.GetComponent<ActionCommandComponent>().action = delegate()
			{
				dst();
				UnityEngine.Object.Destroy(this.gameObject);
			};
		}

		public void SetRoomChangeButtonCommand(Action dst)
		{
			this.m_room_change_button.GetComponent<ActionCommandComponent>().action = delegate()
			{
				dst();
				UnityEngine.Object.Destroy(this.gameObject);
			};
		}

		public void SetModelRoomButtonCommand(Action dst)
		{
			this.m_model_room_button.GetComponent<ActionCommandComponent>().action = delegate()
			{
				dst();
				UnityEngine.Object.Destroy(this.gameObject);
			};
		}

		public void SetCloseButtonCommand(Action dst)
		{
			this.m_close_button.GetComponent<ActionCommandComponent>().action = delegate()
			{
				dst();
				UnityEngine.Object.Destroy(this.gameObject);
			};
		}

		/// <summary>
		/// The help-book button stays visible only if an invite entry for the my-room window
		/// exists, is enabled, and its help_book_id resolves to a help book. If any step fails, the
		/// field stays null and the button is deactivated.
		/// </summary>
		private void SetHelpBookElement()
		{
			ContentInviteElement? contentInviteElement = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.USER_MY_ROOM);
			if (contentInviteElement != null)
			{
				ContentInviteElement value = contentInviteElement.Value;
				if (value.isEnable)
				{
					this.m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(contentInviteElement.Value.help_book_id);
				}
			}
			if (this.m_helpBookElement == null)
			{
				this.m_helpBookButton.SetActive(false);
			}
		}

		private void OnClickHelpBook()
		{
			// This guard covers the case where no help book was resolved, even though the button
			// is normally hidden then.
			if (this.m_helpBookElement == null)
			{
				return;
			}
			// The whole menu is hidden while the help content runs. The callback re-enables it
			// whatever res is.
			this.gameObject.SetActive(false);
			HelpContentExec.Create(delegate(bool res)
			{
				this.gameObject.SetActive(true);
			}, this.m_helpBookElement);
		}

		[SerializeField]
		private UiPanelControl m_panel_control;

		[SerializeField]
		private UILabel m_left_title_label;

		[SerializeField]
		private UITextButton m_housing_button;

		[SerializeField]
		private UITextButton m_permission_button;

		[SerializeField]
		private UITextButton m_room_change_button;

		[SerializeField]
		private UITextButton m_model_room_button;

		[SerializeField]
		private UITextButton m_shop_button;

		[SerializeField]
		private UITextButton m_close_button;

		[SerializeField]
		private GameObject m_helpBookButton;

		/// <summary>
		/// Null unless SetHelpBookElement found an enabled entry; OnClickHelpBook checks it before
		/// use.
		/// </summary>
		private HelpBookElement m_helpBookElement;
	}
}
